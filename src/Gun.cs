using UnityEngine;
using System.Collections;
[System.Serializable]
public class Gun : MonoBehaviour
{
	//This script manages the gun and its reload rate
	
	/*Use this script and add it to your gun mesh or an empty gameObject where you have it placed in your hierarchy.
	 *This are the things you have to do:
	 * -Set the transform of spawn (an empty gameObject placed where the bullet should shoot out)
	 * -Set your bullet (how you instantiate it)
	 * -Set magazin capacity (AmmoInMag)
	 * -Set how fast your gun shoots (bullet speed)
	 * -Set animations for your gun (optional - remove GunAnimation script if you don't want)
	 */
	
	// Riproducing a bullet
	public Rigidbody Bullet;
	public Transform Spawn;		//empty Gameobject where bullets is spawned
	public float BulletSpeed = 1000;	//Force applied to the bullet
	
	// Reload
	public float ReloadTime = 2;			// Reload rate (seconds)
	public float AmmoInMag = 30;			// How many ammo your weapon magazin fits
	
	// Full auto
	public bool isFullAuto = true;		// Automatic weapon - set false if you want a semi-weapon
	public float FireRate = 0.1F;
	
	public Texture2D BtnShoot;
	public GUIStyle ButtonStyle;
	private bool CanFire = true;

	
	
	/// <summary>
	/// These are static, so every Gun instance shares one ammo count and reload state. Each Start
	/// resets them.
	/// </summary>
	public static float ReloadTTime;
	public static float AmmoLeft;
	public static bool isReloading;
	public virtual void  Start (){
	AmmoLeft = AmmoInMag; // For beginning - you start with magazin full
	ReloadTTime = ReloadTime;
	}
	
public virtual void  Update (){
	
		

}
public virtual void  OnGUI (){
	

}
public virtual void  GunFire (){

	// When the last round is fired, AmmoLeft only drops after FireRate has passed, so the reload
	// starts on a later call that finds it at 0.
	if(AmmoLeft>0){ // If you have ammo left
	BroadcastMessage("FireAnim"); //Fire animation 
	
	StartCoroutine(Fire()); //Fire
	} if(AmmoLeft == 0 && isReloading == false){ // When your ammo is gone and no reload runs yet
	StartCoroutine(Reload()); //Reload
	}
	
	// Overlapping Fire coroutines can decrement past zero, and this clamps the count back to 0.
	if (AmmoLeft < 0){
	AmmoLeft = 0;
	}
}
public virtual IEnumerator  Fire (){
if(CanFire == true && isReloading == false){
		//Spawn and shoot a bullet or whatever the bullet is - this is where you Instantiate (spawn) your bullets
		Rigidbody bullet1 = (Rigidbody)Instantiate (Bullet, Spawn.position, Spawn.rotation);
		bullet1.AddForce (transform.forward * BulletSpeed);
		
		CanFire = false;
		
		yield return new WaitForSeconds (FireRate);
		
		CanFire = true;
		
		
		
		// Ammo is decremented after the fire-rate wait, not when the bullet spawns.
		AmmoLeft -= 1; // Decrease ammo
		
GetComponent<AudioSource>().Play();  //You can change this to play the sound when you instantiate your bullet - not neccesery here

}
}
public virtual IEnumerator  Reload (){
	
	CanFire = false; //Don't fire while reloading
	isReloading = true;
	
	BroadcastMessage("ReloadAnim"); //Reload Animation
	
	// CanFire and isReloading stay blocked for the full ReloadTime, and then the magazine is
	// refilled to AmmoInMag.
	yield return new WaitForSeconds(ReloadTime); //Wait for reload time
	
	CanFire = true; //Fire
	AmmoLeft = AmmoInMag;	//Refill bullets
	isReloading = false;
}
public virtual void  Main (){
}
}
