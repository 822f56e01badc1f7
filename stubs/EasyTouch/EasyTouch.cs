// Stand-in for the EasyTouch plug-in: the joystick and button settings the scripts change, and
// VirtualScreen, which scales GUI drawn for a 1024 x 768 virtual screen to the real one.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public Vector2 speed;
    public bool enable = true;
}

public class EasyButton : MonoBehaviour
{
    public bool enable = true;
    public Texture2D NormalTexture;
}

public static class VirtualScreen
{
    public static float width = 1024, height = 768;
    static Vector3 scale = Vector3.one;

    public static void ComputeVirtualScreen() => scale = new Vector3(Screen.width / width, Screen.height / height, 1);
    public static void SetGuiScaleMatrix() => GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
}
