/*
 * Each frame after updates, while animate is set, swings the parent's yaw between -15 and 15
 * degrees along a sine wave.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour
	{
	public bool animate = true;


	public virtual void LateUpdate ()
		{
		if(animate)
			{
			float angle = Mathf.Sin(Time.time * 0.2f) * 15f;
			Vector3 euler = transform.parent.eulerAngles;
			euler.y = angle;
			transform.parent.eulerAngles = euler;
			}
		}


	public virtual void Main ()
		{
		}
	}
