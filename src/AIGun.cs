/*
 * Fires an enemy's hitscan shot. EnemyAI starts Fire every frame the player is close, and clearing
 * CanFire before the wait makes any extra start end at once, so only one shot is pending at a
 * time. After the random delay the shot plays audio and raycasts. It then spawns an impact prefab
 * chosen by tag, or sends AdjustPlayerHealth up from a Player-tagged hit.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class AIGun : MonoBehaviour
{
	public Transform Spawn;
	public float FireRate = 0.1F;
	public int range = 1000;
	public Transform DirtImpact;
	public Transform ConcreteImpact;
	public float DamagePerBullet=1;
	private bool CanFire=true;
	public virtual void  Start (){
	DamagePerBullet = 0.5f;
	}
	public virtual void  Update (){
	}
	public virtual void  OnGUI (){
	}
	public virtual IEnumerator  Fire (){
		if(CanFire == true){
		
		RaycastHit hit = new RaycastHit();
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		
			Debug.DrawRay(Spawn.position, fwd);
		
		float RandomFire = Random.Range(0.1f,0.4f);
		CanFire = false;
		
		// fwd was taken before this wait, so the shot follows where the enemy faced when the delay
		// began.
		yield return new WaitForSeconds (RandomFire);	
		CanFire = true;
		GetComponent<AudioSource>().Play();
		
				if(Physics.Raycast(Spawn.position, fwd, out hit, range)){ 
			if(hit.collider.tag == "Untagged"){
					Instantiate(DirtImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
					
				} else if(hit.collider.tag == "Concrete"){
					Instantiate(ConcreteImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
			
         } else if(hit.collider.tag == "Player"){
				hit.collider.SendMessageUpwards("AdjustPlayerHealth", DamagePerBullet, SendMessageOptions.DontRequireReceiver);
			}
			}
		
				
		
		}		
}
public virtual void  Main (){
}
}
