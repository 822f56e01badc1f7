using UnityEngine;
[System.Serializable]
public class GunAnimations : MonoBehaviour
{
	// This script manages the gun animations
	//Attach this script to your gun mesh
	//Name the objects in your animator tool what the following string variables identifies
	//e.g in Maya you have an object called "Mag" that is your gun magazin - attach the script there, name it "Mag"
	//then change parameters in editor below
	
	public string Fire;
	public string Reload; //A rotation reloading animation
	
	public string FireMag; //Magazin also has a fire animation - this string identifies that animation
	public string ReloadMag; //An objected moved reload animation
	
public virtual void  Start (){
}
public virtual void  FireAnim (){
	GetComponent<Animation>().Play(Fire); //Fire animation
}
public virtual void  ReloadAnim (){
	
	// Playback speed equals clip length divided by reload time, so the clip fills the reload. For
	// example, a 1 second clip with a 2 second reload plays at 0.5. A ReloadTTime of 0 gives
	// infinite speed.
	GetComponent<Animation>()[Reload].speed = GetComponent<Animation>()[Reload].clip.length/RaycastGun.ReloadTTime; //Change the speed of the reload animation to match ReloadTime defined on gun script
	GetComponent<Animation>().Play(Reload);
}
public virtual void  ReloadMagAnim (){
	GetComponent<Animation>()[ReloadMag].speed = GetComponent<Animation>()[ReloadMag].clip.length/RaycastGunSecondary.ReloadTTime; //Change the speed of the reload animation to match ReloadTime defined on gun script
	GetComponent<Animation>().Play(ReloadMag);
}
public virtual void  FireMagAnim (){
	GetComponent<Animation>().Play(FireMag); //Magazin Fire animation 
}
/// <summary>
/// The second Play uses the default StopSameLayer mode, which stops OpenMainGate1 if both clips are
/// on the same layer.
/// </summary>
public virtual void  OpenMainGate1 (){
	GetComponent<Animation>().Play("OpenMainGate1");
	GetComponent<Animation>().Play("OpenMainGate2");
}
public virtual void  Main (){
}
}
