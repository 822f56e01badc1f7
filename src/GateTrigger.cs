/*
 * Plays the open animation on the object named GateTrigger when an object named First Person
 * Controller enters this trigger, and the close animation when it leaves.
 */
using UnityEngine;
[System.Serializable]
public class GateTrigger : MonoBehaviour
{
	public virtual void  Start (){
	}
	
public virtual void  OnTriggerEnter ( Collider  trigger ){
		
		if(trigger.gameObject.name == "First Person Controller")
			GameObject.Find("GateTrigger").GetComponent<Animation>().Play("OpenMainGate");
}
public virtual void  OnTriggerExit ( Collider  trigger ){
		
		if(trigger.gameObject.name == "First Person Controller"){
			print("gateClosed");
			GameObject.Find("GateTrigger").GetComponent<Animation>().Play("CloseMainGate");
		}
	
}
public virtual void  Main (){
}
}
