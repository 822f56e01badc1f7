/*
 * Switches the player between the Primary and Secondary weapon objects, together with their fire,
 * reload and zoom button objects. Start shows the primary set, and each ChangeWeapons call flips
 * to the other set. It refreshes the newly shown gun's ammo through AdjustAmmoLeft and resets the
 * hidden gun's aim to the hip pose. primaryWeapon is true while Secondary is the active set.
 */
using UnityEngine;
[System.Serializable]
public class ChooseEquipment : MonoBehaviour
{
	public GameObject Primary;
	public GameObject Secondary;
	public Texture2D BtnChangeWeapon;
	public Texture2D BtnChangeWeaponPressed;
	public Texture2D BtnTexture;
	public GUIStyle ButtonStyle;
	public bool primaryWeapon = false;
	public GameObject PrimaryFire;
	public GameObject SecondaryFire;
	public GameObject PrimaryReload;
	public GameObject SecondaryReload;
	public GameObject PrimaryZoom;
	public GameObject SecondaryZoom;
	
	public GameObject BTNRotate;
	public GameObject BTNMove;
	
	public virtual void  Start (){
		Secondary.active = false;
		
		
		PrimaryFire.active = true;
		PrimaryReload.active = true;
		
		SecondaryFire.active = false;
		SecondaryReload.active = false;
	
		BtnTexture = BtnChangeWeapon;

		
		}
	
public virtual void  Update (){
	

}
public virtual void  OnGUI (){
	
}
public virtual void  ChangeWeapons (){
	// The move joystick is re-enabled first, even if the switch below is then blocked, which
	// undoes the secondary scope's lock.
	if(!BTNMove.GetComponent<EasyJoystick>().enable)
		BTNMove.GetComponent<EasyJoystick>().enable = true;
	// Together with the next test, this lets a switch through only when both guns' static reload
	// flags match, with neither reloading or both. A reload on just one gun blocks the switch.
	if(!RaycastGun.isReloading || RaycastGunSecondary.isReloading == true){
	if(RaycastGun.isReloading == true || RaycastGunSecondary.isReloading == false) 
			{BTNRotate.GetComponent<EasyJoystick>().speed = new Vector2(40, 40);
			if(primaryWeapon == true){
			
			Primary.SetActiveRecursively(true);
			Secondary.SetActiveRecursively(false);
			primaryWeapon = false;
			
			PrimaryFire.active = true;
			PrimaryReload.active = true;
			PrimaryZoom.active = true;
			
			SecondaryFire.active = false;
			SecondaryReload.active = false;
			SecondaryZoom.active = false;
			
			((RaycastGun)transform.Find("Gun").GetComponent(typeof(RaycastGun))).AdjustAmmoLeft();
			((AimSecondary)transform.Find("Gun-secondary").GetComponent(typeof(AimSecondary))).AdjustSecondaryWeapon();
			
			} else if(!primaryWeapon){
			
			Primary.SetActiveRecursively(false);
			Secondary.SetActiveRecursively(true);
			primaryWeapon = true;
			GameObject.Find("Scope").active = false;
			
			
			
			PrimaryFire.active = false;
			PrimaryReload.active = false;
			PrimaryZoom.active = false;
			
			SecondaryFire.active = true;
			SecondaryReload.active = true;
			SecondaryZoom.active = true;
			
			((RaycastGunSecondary)transform.Find("Gun-secondary").GetComponent(typeof(RaycastGunSecondary))).AdjustAmmoLeft();
			((Aim)transform.Find("Gun").GetComponent(typeof(Aim))).AdjustPrimaryWeapon();
			}
		}
	}
}
public virtual void  Main (){
}
}
