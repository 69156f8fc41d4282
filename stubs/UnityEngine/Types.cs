// Stand-in for the Unity engine's value types, settings, input, physics, camera, sound and the other
// small classes that the game's scripts call; only those members.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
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

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float length = d.magnitude;
            return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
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

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public static Color black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color yellow
        {
            get { return new Color(1, 0.92f, 0.016f); }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }

        /// <summary>
        /// Returns deltaTime unchanged, while Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.mousePosition; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can report a press here; Unity reports the other mouse buttons too.
            return button == 0 && Engine.mouseDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keyDown == key;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, while Unity reports the real window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held only in memory and are lost when the process ends, whereas Unity keeps
        /// player preferences on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            // Only "TowerBase" has a layer (8) and every other name gives -1, while Unity looks
            // names up in the project's layer settings.
            return layerName == "TowerBase" ? 8 : -1;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    // A box of the transform's scale round its position.
    public class Collider : Component
    {
        internal bool hitBy(Vector3 origin, Vector3 direction)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            Vector3 p = transform.position, s = transform.localScale;
            float[] min = { p.x - s.x / 2, p.y - s.y / 2, p.z - s.z / 2 }, max = { p.x + s.x / 2, p.y + s.y / 2, p.z + s.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            // A ray that starts inside the box still hits here (near below zero, far not), while
            // Unity's raycasts skip colliders that contain their origin.
            return near <= far && far >= 0;
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Transform root in Engine.roots.ToArray())
            {
                cast(root, origin, direction, hits);
            }
            return hits.ToArray();
        }

        static void cast(Transform t, Vector3 origin, Vector3 direction, List<RaycastHit> hits)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            Collider c = t.GetComponent<Collider>();
            if (c != null && c.hitBy(origin, direction))
            {
                hits.Add(new RaycastHit { collider = c });
            }
            t.children.ForEach(child => cast(child, origin, direction, hits));
        }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            // The type argument is ignored, while Unity returns null for an asset of another type.
            return Engine.asset(path);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void LoadLevel(string name)
        {
            Engine.requestLoad(name);
        }

        public static void OpenURL(string url)
        {
            // Prints instead of opening the address as Unity does; Quit below likewise only
            // prints.
            Engine.print("open " + url);
        }

        public static void Quit()
        {
            Engine.print("quit");
        }
    }

    public static class QualitySettings
    {
        public static int level;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself is never returned, while Unity's float Range
            // can return it.
            return min + (float)random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.print(message.ToString());
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Engine.print("sound " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// An empty body: no state is played, unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Sprite : Object
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    // An orthographic camera looking straight down: screen x follows world x and screen y world z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            // Found by the object name "Main Camera", while Unity picks the first enabled camera
            // tagged MainCamera.
            get { return GameObject.Find("Main Camera")?.GetComponent<Camera>(); }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x / (orthographicSize * aspect) * Screen.width / 2f, Screen.height / 2f + d.z / orthographicSize * Screen.height / 2f, -d.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) / (Screen.width / 2f) * orthographicSize * aspect, p.y - position.z, p.z + (position.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position), new Vector3(0, -1, 0));
        }
    }
}
