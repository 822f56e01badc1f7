// Stand-in for the menu kit: StandardGUI, the GUI object of the "GUI C#" menu scene, and
// LevelStatus, which keeps each level's state in PlayerPrefs.
using System.Collections;
using UnityEngine;

public class StandardGUI : MonoBehaviour
{
    public static StandardGUI instance;
    public float nativeWidth = 1024, nativeHeight = 768; // the design screen
    public GUISkin mySkin;
    public float currentBGOpacity;
    public float fadeSpeed = 2;
    public Camera[] cameras;

    public virtual void Awake()
    {
        instance = this;
        gameObject.tag = "GUI";
        DontDestroyOnLoad(gameObject);
    }

    public Matrix4x4 guiMatrix => Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / nativeWidth, Screen.height / nativeHeight, 1));

    public virtual void SetupCameras(Camera[] cams) => cameras = cams;

    public Rect ScaleRectBottomRight(Rect rect) => new Rect(nativeWidth + rect.x, nativeHeight + rect.y, rect.width, rect.height);

    // The menu background fades in, the level loads, and the background fades out again.
    public IEnumerator LoadLevel(string levelName)
    {
        while (currentBGOpacity < 1)
        {
            currentBGOpacity = Mathf.Clamp01(currentBGOpacity + Time.deltaTime * fadeSpeed);
            yield return null;
        }
        Application.LoadLevel(levelName);
        yield return null;
        while (currentBGOpacity > 0)
        {
            currentBGOpacity = Mathf.Clamp01(currentBGOpacity - Time.deltaTime * fadeSpeed);
            yield return null;
        }
    }
}

public static class LevelStatus
{
    // PlayerPrefs "LevelStatus<n>": 0 locked, 1 unlocked, 2 completed.
    public static void Complete(int level) => PlayerPrefs.SetInt("LevelStatus" + level, 2);
    public static void Unlock(int level)
    {
        if (PlayerPrefs.GetInt("LevelStatus" + level) < 1) PlayerPrefs.SetInt("LevelStatus" + level, 1);
    }
}
