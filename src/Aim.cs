/*
 * Toggles the primary weapon between hip and aimed poses. Each AimPrimaryWeapon call moves the
 * weapon to the other pose and sets both cameras to 50 (aimed) or 60 (hip) degrees field of view.
 * It also sets the rotate joystick speed to 20 or 40. The crosshair is drawn only while not
 * zoomed.
 */
using UnityEngine;
[System.Serializable]
public class Aim : MonoBehaviour
{
	public Vector3 HipPose;
	public Vector3 AimPose;
	private GameObject MainCam;
	private GameObject WeapCam;	
	public Texture2D ZoomWeapon;
	public Texture2D ZoomWeaponPressed;
	public Texture2D ButtonTexture;
	public GUIStyle ButtonStyle;
	public bool isZoomed = false;
	public int aimSpeed = 100;
	public Texture2D crosshairTexture;
	public GameObject BTNRotate;
	
	public virtual void  Start (){
		
	
	transform.localPosition = HipPose;
	
	MainCam = GameObject.FindGameObjectWithTag("MainCamera");
	WeapCam = GameObject.FindGameObjectWithTag("WeaponCamera");	

	ButtonTexture = ZoomWeapon;
        

}
public virtual void  Update (){
	

}
public virtual void  OnGUI (){
		
	
	if(!isZoomed){
		GUI.Label(new Rect(Screen.width/2-20, Screen.height/2-25, 50,50), crosshairTexture);					
	}
}
public virtual void  AimPrimaryWeapon (){
	
	// This toggle does nothing while the primary gun's static reload flag is set.
	if(!RaycastGun.isReloading){
	
	if(!isZoomed){
		
		transform.localPosition = AimPose;
		
	
		MainCam.GetComponent<Camera>().fieldOfView = 50;
		WeapCam.GetComponent<Camera>().fieldOfView = 50;
		
				isZoomed = true;
		BTNRotate.GetComponent<EasyJoystick>().speed = new Vector2(20, 20);
		
	}	else if (isZoomed == true) {
		
		
		
		transform.localPosition = HipPose;
	
		
		MainCam.GetComponent<Camera>().fieldOfView = 60;
		WeapCam.GetComponent<Camera>().fieldOfView = 60;
		
		
		isZoomed = false;
		
		BTNRotate.GetComponent<EasyJoystick>().speed = new Vector2(40, 40);
		
	}
}	
}
/// <summary>
/// Resets to hip without touching the joystick speed; ChooseEquipment calls it when switching away
/// from this gun.
/// </summary>
public virtual void  AdjustPrimaryWeapon (){
	transform.localPosition = HipPose;
		
	
	MainCam.GetComponent<Camera>().fieldOfView = 60;
	WeapCam.GetComponent<Camera>().fieldOfView = 60;
	
	isZoomed = false;
}
public virtual void  Main (){
}
}
