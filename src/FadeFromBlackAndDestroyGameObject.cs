/*
 * Runs an overlay through three timed phases: opacity eases from startOpacity to waitOpacity,
 * holds there, then eases to endOpacity, after which the whole object or just this component is
 * destroyed. Update advances the phase and sets currentOpacity, and OnGUI draws the texture with
 * that alpha plus an optional label. When no texture is assigned, a 1x1 texture filled with
 * fadeColor is made.
 */
using UnityEngine;

[System.Serializable]
public class FadeFromBlackAndDestroyGameObject : MonoBehaviour
	{
	public  Texture2D mytexture;
	public  Color fadeColor = new Color(0,0,0, 1);
	public  string textString = "Loading...";
	public  float startOpacity= 0;
	public  float waitOpacity = 1.0f;
	public  float endOpacity = 1.0f;
	public  float lengthInSec = 1;
	public  float lengthWait=0;
	public  float lengthOutSec =0;
	public  float fade= 0;
	public  float waiting= 0;	
	public  float timePassed =0;	
	private int xsize = 500;
	private int ysize = 40;
	private float fadeInRate;
	private float waitingRate;
	private float fadeOutRate;
	public float currentOpacity;
	private int phase = 1;
	private Color[] cols;
	public Rect positionRect;
	public int GUIDepth = -5;
	public bool destroyGameObject;


	public virtual void Start ()
		{
		// A rect under one pixel wide or tall counts as unset, so the overlay covers the full
		// screen.
		if (positionRect.width< 1 || positionRect.height< 1)
			{
			positionRect = new Rect(0,0,Screen.width,Screen.height);
			}	
		// Each rate is the fraction of its phase covered per second; a zero length gives an
		// infinite rate in float math, so that phase ends on the next frame.
		fadeInRate = 1/lengthInSec;
		waitingRate = 1/lengthWait;
		fadeOutRate = 1/lengthOutSec;
		currentOpacity = startOpacity;
		if(!mytexture)
			{
			mytexture = new Texture2D(1,1);
			cols = mytexture.GetPixels(); 
			for(int i = 0; i< cols.Length; ++i)
				{
				cols[i] = fadeColor;
				}			
			mytexture.SetPixels(cols);
			mytexture.Apply();
			}
		}


	public virtual void Update ()
		{
		if (phase==1)
		{
		// With lengthInSec 2, fade reaches 0.5 after one second, giving an opacity of 0.5 for the
		// default range of 0 to 1.
		fade += Time.deltaTime * fadeInRate;
		currentOpacity = Mathf.Lerp(startOpacity,waitOpacity,fade);
		if (fade>1)
			{
			phase =  phase+1;
			fade = 0;
			}
		}
		else if (phase==2)
		{
		fade += Time.deltaTime * waitingRate;
		currentOpacity = waitOpacity;
		if (fade>1)
			{
			phase =  phase+1;
			fade = 0;
			}
		}
		else if (phase==3)
		{
		fade += Time.deltaTime * fadeOutRate;
		currentOpacity = Mathf.Lerp(waitOpacity,endOpacity,fade);
		if (fade>1)
			{
			if(destroyGameObject)
				{
				UnityEngine.Object.Destroy(gameObject);
				}
			else
				{
				UnityEngine.Object.Destroy(this);
				}
			}
		}
		}


	public virtual void OnLevelWasLoaded ()
		{
		if(!mytexture)
			{
			mytexture = new Texture2D(1,1);
			cols = mytexture.GetPixels(); 
			for(int i = 0; i< cols.Length; ++i)
				{
				cols[i] = fadeColor;
				}			
			mytexture.SetPixels(cols);
			mytexture.Apply();
			}
		}


	public virtual void OnGUI ()
		{
		GUI.depth = GUIDepth;
		// Resetting to white first means only the alpha changes how the texture's own colors
		// appear.
		GUI.color =  new Color(1,1,1);
		Color guiColor = GUI.color;
		guiColor.a= currentOpacity;
		GUI.color = guiColor;
		GUI.DrawTexture(positionRect, mytexture);
		if (!string.IsNullOrEmpty(textString))
			{
			GUI.Label(new Rect(5, Screen.height-23, 100, 20), textString);
			}
		}


	public virtual void Main ()
		{
		}
	}
