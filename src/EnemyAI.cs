/*
 * Drives an enemy each frame by its distance to Player. Within 10 it faces the player and shoots
 * in place. Up to 30 it runs toward the player while shooting, and up to 40 it runs without
 * shooting. Beyond 40 it plays Run once spotted, or Idle before that. The two moving bands act
 * only when a 3-unit forward raycast hits nothing.
 */
using UnityEngine;
[System.Serializable]
public class EnemyAI : MonoBehaviour
{
	
	public float MoveSpeed = 5;
	private int MaxDist = 40;
	private int MinDist = 10;
	public Transform Player;
	
	private int InRange = 30;
	
	public float Health = 100;
	public GameObject DeadReplacement;
	public GameObject AnimObject;
	
	/// <summary>
	/// Set in every acting band and never cleared by Update; EnemyGoal reads it.
	/// </summary>
	public bool EnemySpoted = false;
	
	public virtual void  Start (){
	}
	
public virtual void  Update (){
	RaycastHit hit = new RaycastHit();
	Vector3 fwd;
	if(Vector3.Distance(transform.position, Player.position) <= MinDist){ // Within the minimum follow distance
		transform.LookAt(Player);
		
		StartCoroutine(((AIGun)this.gameObject.GetComponent(typeof(AIGun))).Fire());
		
		AnimObject.GetComponent<Animation>().Play("StandingFire");
		
		EnemySpoted = true;
		
			
	} else if(Vector3.Distance(transform.position, Player.position) <= InRange && Vector3.Distance(transform.position, Player.position) > MinDist){
		
		fwd = transform.TransformDirection(Vector3.forward);
		
			if (!Physics.Raycast(transform.position, fwd, 3)) {
		transform.LookAt(Player);
		
		transform.position += transform.forward * MoveSpeed * Time.deltaTime;
		
		StartCoroutine(((AIGun)this.gameObject.GetComponent(typeof(AIGun))).Fire());
		AnimObject.GetComponent<Animation>().Play("RunFire");
		
		EnemySpoted = true;
			
			}
	
	  
	}	else if(Vector3.Distance(transform.position, Player.position) >= InRange && Vector3.Distance(transform.position, Player.position) <= MaxDist){ // is the player closer then the maximum following distance?
		
		fwd = transform.TransformDirection(Vector3.forward);
		if (!Physics.Raycast(transform.position, fwd, 3)) {		
	
		transform.LookAt(Player);
		
			transform.position += transform.forward * MoveSpeed * Time.deltaTime;
			
			AnimObject.GetComponent<Animation>().Play("Run");
			
		EnemySpoted = true;
	}
		
	} else { // The player is too far away
		if(EnemySpoted == true)
		AnimObject.GetComponent<Animation>().Play("Run");
		else
		AnimObject.GetComponent<Animation>().Play("Idle");
	
	}
	// Checked after moving each frame. At zero or below the enemy is destroyed, and a corpse
	// prefab is placed at the animated model's pose and removed after 10 seconds.
	if(Health <=0){
	Destroy(gameObject);
	GameObject DeadGuy = (GameObject)Instantiate(DeadReplacement, AnimObject.transform.position, AnimObject.transform.rotation);
		Destroy(DeadGuy, 10);
	
	}
}
public virtual void  AdjustHealth ( float damage  ){
	Health -= damage;

	
}
public virtual void  Main (){
}
}
