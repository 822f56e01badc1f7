/*
 * Shows a Next Level button that fades in as the GUI background fades out. Pressing it marks level
 * 0 complete, unlocks level 1, loads Level2 and then destroys this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ThirdMissionSecondStep : MonoBehaviour
	{
	bool done;


	public virtual void Start ()
		{
		// Without a StandardGUI instance there is no matrix or skin to draw with, so the component
		// removes itself.
		if(!StandardGUI.instance)
			{
			UnityEngine.Object.Destroy(this);
			}
		}


	public virtual void OnGUI ()
		{
		if(!done)
			{
			GUI.matrix = StandardGUI.instance.guiMatrix;
			GUI.skin = StandardGUI.instance.mySkin;
			
			Color guiColor = GUI.color;
			guiColor.a =  1 -StandardGUI.instance.currentBGOpacity; 	
			GUI.color = guiColor;
			if (GUI.color.a > 0)
				{
				if (GUI.Button(StandardGUI.instance.ScaleRectBottomRight(new Rect(-210,-52,200,42)), "Next Level"))
					{
					// Setting done stops the button from being drawn, so one click starts only one
					// load.
					done = true;
					StartCoroutine(InitiateLoading());
					}
				}
			}
		}


	public virtual IEnumerator InitiateLoading ()
		{
		LevelStatus.Complete(0);
		LevelStatus.Unlock(1);
		
		transform.parent = GameObject.FindWithTag("GUI").transform;
		
		yield return StartCoroutine(StandardGUI.instance.LoadLevel("Level2"));
		
		UnityEngine.Object.Destroy(gameObject);		
		}


	public virtual void Main ()
		{
		}
	}
