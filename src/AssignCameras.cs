/*
 * At start, hands the camera array to the object tagged GUI through a SetupCameras message, or
 * logs a warning when no such object exists.
 */
using UnityEngine;

[System.Serializable]
public class AssignCameras : MonoBehaviour
	{
	public Camera[] cams;


	public virtual void Start ()
		{
		GameObject GUIH = GameObject.FindWithTag("GUI");
		if(GUIH)
			{
			GUIH.SendMessage("SetupCameras", cams);
			}
		else
			{
			Debug.LogWarning("Assigning new Cameras FAILED! - Tag GUI missing on StandardGUI? - Ignore this message if you didn't enter the level through the gui...");
			}
		}


	public virtual void Main ()
		{
		}
	}
