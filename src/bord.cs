/*
 * At start, moves the object to a bottom screen corner 8 units in front of the main camera: type 1
 * goes bottom-left, type 2 bottom-right, and any other type stays where it is.
 */
using UnityEngine;

[System.Serializable]
public class bord : MonoBehaviour
	{
	public int type = 0;
	Camera cam;


	public virtual void Start ()
		{
		cam = (GameObject.FindGameObjectWithTag("MainCamera")).GetComponent<Camera>();
		if(type == 1)
			{
			transform.position  = cam.ScreenToWorldPoint(new Vector3(0 , 0, 8));
			}
		else
			{
			if(type == 2)
				{
				transform.position  = cam.ScreenToWorldPoint(new Vector3(Screen.width , 0, 8));
				}
			}
		}


	public virtual void Main ()
		{
		}
	}
