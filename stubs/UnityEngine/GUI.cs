// Stand-in for the Unity engine's immediate-mode GUI. It draws nothing: each OnGUI pass leaves in
// GUI.drawn what it drew (screen rect after GUI.matrix, texture or text, alpha, depth), and a
// touch the host puts in GUI.touch (screen pixels from the top-left) presses the control under it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public sealed class GUIDrawing
    {
        public Rect rect;
        public Texture image;
        public string text;
        public float alpha;
        public int depth;
    }

    public static class GUI
    {
        public static Matrix4x4 matrix;
        public static Color color;
        public static int depth;
        public static GUISkin skin;
        public static Vector2? touch;
        public static readonly List<GUIDrawing> drawn = new List<GUIDrawing>();

        internal static void Reset()
        {
            matrix = Matrix4x4.identity;
            color = new Color(1, 1, 1);
            depth = 0;
        }

        static bool Draw(Rect position, Texture image, string text)
        {
            var corners = new[] { (position.x, position.y), (position.x + position.width, position.y), (position.x, position.y + position.height), (position.x + position.width, position.y + position.height) }
                .Select(c => matrix.MultiplyPoint3x4(new Vector3(c.Item1, c.Item2, 0))).ToList();
            float left = corners.Min(c => c.x), top = corners.Min(c => c.y);
            var rect = new Rect(left, top, corners.Max(c => c.x) - left, corners.Max(c => c.y) - top);
            drawn.Add(new GUIDrawing { rect = rect, image = image, text = text, alpha = color.a, depth = depth });
            return touch is Vector2 point && rect.Contains(point);
        }
        static bool Press(bool touched)
        {
            if (touched) touch = null;
            return touched;
        }

        public static void Label(Rect position, Texture image) => Draw(position, image, null);
        /// <summary>
        /// The style is ignored here, while Unity uses it to lay out and draw the text.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style = null) => Draw(position, null, text);
        /// <summary>
        /// scaleMode, alphaBlend and imageAspect are ignored here, and the whole rect is recorded.
        /// Unity fits or crops the texture according to scaleMode.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0) => Draw(position, image, null);
        public static void Box(Rect position, Texture image, GUIStyle style) => Draw(position, image, null);
        public static bool Button(Rect position, Texture image, GUIStyle style = null) => Press(Draw(position, image, null));
        public static bool Button(Rect position, string text) => Press(Draw(position, null, text));

        // A touch on the bar sets the value between topValue (top edge) and bottomValue (bottom edge).
        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
        {
            if (!Draw(position, null, null)) return value;
            var bar = drawn[drawn.Count - 1].rect;
            var point = touch.Value;
            touch = null;
            return Mathf.Lerp(topValue, bottomValue, (point.y - bar.y) / bar.height);
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            var pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0);
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
