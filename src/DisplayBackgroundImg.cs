/*
 * Draws the texture as a square centered on the screen, with each side as long as the larger
 * screen dimension, behind other GUI at depth 100.
 */
using UnityEngine;

[System.Serializable]
public class DisplayBackgroundImg : MonoBehaviour
	{
	public Texture2D img;


	public virtual void OnGUI ()
		{
		GUI.depth = 100;
		
		Quaternion matrixQuat = Quaternion.identity;
		matrixQuat.eulerAngles = new Vector3(0, 0, 0);
		
		Vector3 matrixPosition = new Vector3(Mathf.Round(Screen.width*0.5f), Mathf.Round(Screen.height*0.5f), 0);
		
		GUI.matrix = Matrix4x4.TRS(matrixPosition, matrixQuat, Vector3.one);
		
		// On a 1920 by 1080 screen the rect is (-960, -960, 1920, 1920) around the centered
		// origin, which crops 420 pixels above and below the screen.
		if (Screen.width>Screen.height)
			{
			GUI.DrawTexture(new Rect(-0.5f*Screen.width,-0.5f*Screen.width,Screen.width*1,Screen.width*1),img);
			}
		else
			{
			GUI.DrawTexture(new Rect(-0.5f*Screen.height,-0.5f*Screen.height,Screen.height*1,Screen.height*1),img);
			}
		}


	public virtual void Main ()
		{
		}
	}
