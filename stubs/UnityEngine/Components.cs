// Stand-in for the Unity engine's built-in components and assets as the scripts use them: Camera,
// Animation, AudioSource, colliders and Physics.Raycast, Rigidbody, CharacterController,
// NavMeshAgent, GUIText, GUITexture, textures, GUISkin and GUIStyle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;

        // Screen pixels from the bottom-left, z units in front of the camera, through its perspective view.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2 - 1) * halfWidth, (position.y / Screen.height * 2 - 1) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public sealed class AnimationClip : Object
    {
        public float length;
    }

    public sealed class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1;
        public int layer;
        public bool enabled;
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : null;
        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { clip = clip };
        /// <summary>
        /// A state stays playing until another clip on its layer plays. In Unity, a clip that does
        /// not loop stops by itself once its length has run.
        /// </summary>
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        // Plays the clip and stops the others on its layer.
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) return false;
            foreach (var other in states.Values.Where(s => s.layer == state.layer)) other.enabled = false;
            return state.enabled = true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only raises the flag, which nothing here clears. Unity plays the source's clip, and
        /// isPlaying turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Collider : Component { }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public sealed class CharacterController : Collider
    {
        public Vector3 velocity;
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force) => velocity += force * 0.02f; // a mass of 1 over one physics step of 0.02 s
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
    }

    public sealed class GUIText : Behaviour
    {
        public string text;
        public Vector2 pixelOffset;
    }

    public sealed class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public void Apply() { }
    }

    public sealed class GUISkin : Object { }

    public sealed class GUIStyle { }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => Raycast(origin, direction, out _, distance);

        // The nearest active box collider (axis-aligned, size around its position) within distance;
        // a box that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            var dir = direction.normalized;
            // Only BoxColliders are tested, so a CharacterController or any other collider is
            // never hit here, unlike in Unity.
            foreach (var box in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()))
            {
                Vector3 from = origin - box.transform.position, half = box.size / 2;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int face = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (dir[i] == 0)
                    {
                        if (Math.Abs(from[i]) > half[i]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (-half[i] - from[i]) / dir[i], t2 = (half[i] - from[i]) / dir[i];
                    if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); face = i; }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near < 0 || near > far || near > distance || (hitInfo.collider != null && near >= hitInfo.distance)) continue;
                var normal = Vector3.zero;
                normal[face] = dir[face] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + dir * near, normal = normal, distance = near, collider = box };
            }
            return hitInfo.collider != null;
        }
    }
}
