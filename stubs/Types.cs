// Stand-in for the Unity engine's value types, static services, camera, colliders, renderers,
// audio and canvas group: only what the game's scripts call, plus the input the host feeds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt(Sq(a - b));
        // Equal when closer than 1e-5, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b) => Sq(a - b) < 1e-10;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        static double Sq(Vector3 d) => (double)d.x * d.x + (double)d.y * d.y + (double)d.z * d.z;
    }

    public struct Quaternion
    {
        /// <summary>
        /// The struct holds no components, so every rotation is the same value. Unity's identity is
        /// a real rotation with w of 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0);
    }

    public struct Rect
    {
        public float width, height;

        public Rect(float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = new Vector3(size.x / 2, size.y / 2, size.z / 2);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        // Both ends inclusive.
        public static float Range(float min, float max) => min + (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
        // Upper end exclusive.
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture));
    }

    public static class Time
    {
        public static float deltaTime => Engine.Step;
        public static float realtimeSinceStartup => (float)Engine.time;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, where Unity reports the real window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }

    public enum KeyCode { Alpha1, Alpha2, Space, KeypadEnter, Escape }

    // Set by the host for the next frame; presses last that one frame, axes until set again.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool mouseDown, overUI;
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only button 0 can read as pressed. Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
            mouseDown = overUI = false;
        }
    }

    public sealed class Coroutine { }

    public class WaitForSecondsRealtime
    {
        public readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    // A top-down camera: a screen point maps to the ground below it, orthographicSize world units
    // from the centre to the top edge.
    public class Camera : Behaviour
    {
        public float orthographicSize = 30;

        /// <summary>
        /// Any enabled camera on an active object qualifies, where Unity takes the first enabled
        /// one tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy);

        float Scale => 2 * orthographicSize / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 eye = transform.position;
            return new Ray
            {
                origin = new Vector3(eye.x + (pos.x - Screen.width / 2f) * Scale, eye.y, eye.z + (pos.y - Screen.height / 2f) * Scale),
                direction = new Vector3(0, -1, 0)
            };
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / Scale + Screen.width / 2f, (position.z - eye.z) / Scale + Screen.height / 2f, eye.y - position.y);
        }
    }

    public class Collider : Component
    {
        public Bounds bounds;

        // Hits the top face of the bounds, for a ray coming down from above within maxDistance.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float top = bounds.center.y + bounds.extents.y;
            // A MeshCollider goes through this box test too, not its mesh as in Unity. A ray
            // pointing up or level, or starting below the top face, never hits.
            if (ray.direction.y >= 0 || ray.origin.y < top) return false;
            float distance = (ray.origin.y - top) / -ray.direction.y;
            Vector3 p = new Vector3(ray.origin.x + ray.direction.x * distance, top, ray.origin.z + ray.direction.z * distance);
            if (distance > maxDistance || Math.Abs(p.x - bounds.center.x) > bounds.extents.x || Math.Abs(p.z - bounds.center.z) > bounds.extents.z) return false;
            hitInfo.point = p;
            return true;
        }
    }

    public class MeshCollider : Collider { }

    public class Renderer : Component
    {
        public Bounds bounds;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    // A named blank placeholder: nothing is drawn.
    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    // A named blank placeholder: nothing is heard; each call writes a line.
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Engine.Out.WriteLine("[sound] play " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Out.WriteLine("[sound] stop " + clip.name);
        }

        public void PlayOneShot(AudioClip clip) => Engine.Out.WriteLine("[sound] effect " + clip.name);
    }

    public class CanvasGroup : Behaviour
    {
        float a = 1;

        public float alpha
        {
            get => a;
            set => a = Math.Clamp(value, 0, 1);
        }
    }
}
