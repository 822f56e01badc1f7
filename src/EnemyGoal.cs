/*
 * Once the same object's EnemyAI has spotted the player, each frame sets the NavMeshAgent's
 * destination to Goal's position.
 */
using UnityEngine;
[System.Serializable]
public class EnemyGoal : MonoBehaviour
{
	public Transform Goal;
	
	public virtual void  Start (){
	}
	
public virtual void  Update (){
	
	if(((EnemyAI)this.gameObject.GetComponent(typeof(EnemyAI))).EnemySpoted == true)
	((NavMeshAgent)GetComponent(typeof(NavMeshAgent))).destination = Goal.position;


}
public virtual void  Main (){
}
}
