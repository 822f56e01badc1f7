/*
 * Handles the secondary weapon's scope. AimSecondaryWeapon toggles between the hip pose at 60
 * degrees field of view and the aim pose at 25. While zoomed it slows the rotate joystick to 2 and
 * disables the move joystick. While zoomed, and while the root object's PlayerHealth reports
 * neither pause nor level completed, OnGUI draws the full-screen scope texture and a vertical
 * scrollbar whose value drives both cameras' field of view on every GUI event.
 */
using UnityEngine;
[System.Serializable]
public class AimSecondary : MonoBehaviour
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
	public GameObject BTNRotate;
	public Texture TXTScope;
	public GameObject BTNMove;
	/// <summary>
	/// Starts at 25 to match the zoomed field of view. It is not reset on zooming, so the next
	/// OnGUI call overrides the 25 set by AimSecondaryWeapon with the scrollbar's last value.
	/// </summary>
	private float FieldOfView = 25f;
	public GUISkin SliderSkin;
	//  menu buttons
	public GameObject BTNPause;
	public GameObject Player;
	
	public virtual void  Start (){
		
	
	transform.localPosition = HipPose;
	
	MainCam = GameObject.FindGameObjectWithTag("MainCamera");
	WeapCam = GameObject.FindGameObjectWithTag("WeaponCamera");
	Player = transform.root. gameObject;
	
	
	ButtonTexture = ZoomWeapon;
        

}
public virtual void  Update (){
	

}
public virtual void  OnGUI (){
	
	GUI.skin = SliderSkin;
	
	if(isZoomed == true && ((PlayerHealth)Player.GetComponent(typeof(PlayerHealth))).PauseMission == false && ((PlayerHealth)Player.GetComponent(typeof(PlayerHealth))).LevelCompleted == false){	
		 GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), TXTScope, ScaleMode.ScaleAndCrop, true, 1.0f);
		Matrix4x4 svMat = GUI.matrix; // save current matrix
// substitute matrix - only scale is altered from standard state
		VirtualScreen.ComputeVirtualScreen();
		VirtualScreen.SetGuiScaleMatrix(); // must be called once per drawing function
// draw your GUI controls here:
		FieldOfView = GUI.VerticalScrollbar (new Rect (((EasyButton)BTNPause.GetComponent(typeof(EasyButton))).NormalTexture.width*0.7f-100,((EasyButton)BTNPause.GetComponent(typeof(EasyButton))).NormalTexture.height*0.7f, 100,300), FieldOfView, 5, 3, 25);
// restore matrix before returning
	GUI.matrix = svMat; // restore matrix
	
	
	MainCam.GetComponent<Camera>().fieldOfView = FieldOfView;
		WeapCam.GetComponent<Camera>().fieldOfView = FieldOfView;

	}
	
}
public virtual void  AimSecondaryWeapon (){
	if(!RaycastGunSecondary.isReloading){
	
	if(!isZoomed){
		
		transform.localPosition = AimPose;
		
	
		MainCam.GetComponent<Camera>().fieldOfView = 25;
		WeapCam.GetComponent<Camera>().fieldOfView = 25;
		
				isZoomed = true;
		
		BTNRotate.GetComponent<EasyJoystick>().speed = new Vector2(2, 2);
		
		BTNMove.GetComponent<EasyJoystick>().enable = false;
	
	}	else if (isZoomed == true) {
		
		
		
		transform.localPosition = HipPose;
	
		
		MainCam.GetComponent<Camera>().fieldOfView = 60;
		WeapCam.GetComponent<Camera>().fieldOfView = 60;
		
		isZoomed = false;
		
		BTNRotate.GetComponent<EasyJoystick>().speed = new Vector2(40, 40);
		
		BTNMove.GetComponent<EasyJoystick>().enable = true;
		}
	}
}
public virtual void  AdjustSecondaryWeapon (){
	
	transform.localPosition = HipPose;
		
	MainCam.GetComponent<Camera>().fieldOfView = 60;
	WeapCam.GetComponent<Camera>().fieldOfView = 60;
	
	isZoomed = false;
	
}
public virtual void  Main (){
}
}
