// Stand-in for the Unity player loop: scene loading, the life cycle of behaviours, coroutines,
// Invoke, the end-of-frame Destroy and the input of one frame. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Call
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        public static readonly List<string> log = new List<string>();
        public static string scene;
        public static double time;
        public static int frameCount;

        public static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Action> nextFrame = new List<Action>();
        static readonly List<Object> doomed = new List<Object>();
        internal static bool building, makingAsset;
        static string nextScene;

        internal static bool mouseDown;
        internal static Vector3 mousePosition;
        internal static KeyCode? keyDown;

        static Engine()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
        }

        public static void print(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        public static void load(string name)
        {
            // The old scene's objects get no OnDisable or OnDestroy here, unlike Unity.
            roots.Clear();
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            scene = name;
            building = true;
            scenes[name]();
            building = false;
            print("scene " + name);
            foreach (Transform root in roots.ToArray())
            {
                if (root.gameObject.activeInHierarchy)
                {
                    activate(root.gameObject, true);
                }
            }
        }

        internal static void requestLoad(string name)
        {
            nextScene = name;
        }

        public static GameObject asset(string path)
        {
            if (!assets.TryGetValue(path, out GameObject go) && prefabs.TryGetValue(path, out Func<GameObject> make))
            {
                makingAsset = true;
                go = assets[path] = make();
                makingAsset = false;
            }
            return go;
        }

        public static void tap(float x, float y)
        {
            mouseDown = true;
            mousePosition = new Vector3(x, y, 0);
            frame();
        }

        public static void key(KeyCode code)
        {
            keyDown = code;
            frame();
        }

        public static void run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                frame();
            }
        }

        public static void frame()
        {
            frameCount++;
            // Every frame lasts exactly 1/60 second of scaled time, where Unity measures the real
            // frame time.
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;
            List<Action> actions = nextFrame;
            nextFrame = new List<Action>();
            actions.ForEach(a => a());

            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Transform root in roots.ToArray())
            {
                collect(root, behaviours);
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && live(b))
                {
                    b.started = true;
                    b.send("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && live(b))
                {
                    b.send("Update");
                }
            }

            foreach (Coroutine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (r.frame < frameCount && r.until <= time && routines.Contains(r))
                {
                    step(r);
                }
            }
            foreach (Call c in invokes.ToArray())
            {
                if (c.at <= time && invokes.Remove(c) && !c.owner.destroyed)
                {
                    c.owner.send(c.method);
                }
            }

            foreach (Object obj in doomed.ToArray())
            {
                remove(obj);
            }
            doomed.Clear();
            mouseDown = false;
            keyDown = null;
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                load(name);
            }
        }

        static bool live(MonoBehaviour b)
        {
            return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
        }

        static void collect(Transform t, List<MonoBehaviour> into)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            foreach (Component c in t.gameObject.components)
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    into.Add(b);
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                collect(child, into);
            }
        }

        internal static GameObject find(Transform t, string name)
        {
            if (!t.gameObject.activeSelf)
            {
                return null;
            }
            if (t.gameObject.name == name)
            {
                return t.gameObject;
            }
            foreach (Transform child in t.children)
            {
                GameObject found = find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal static void wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                b.send("Awake");
            }
            if (b.enabled)
            {
                b.send("OnEnable");
            }
        }

        // Runs OnEnable (with Awake the first time) or OnDisable through the part of the hierarchy
        // whose active state changed, and stops the coroutines of what went inactive.
        internal static void activate(GameObject go, bool value)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    if (value)
                    {
                        wake(b);
                    }
                    else
                    {
                        routines.RemoveAll(r => r.owner == b);
                        if (b.enabled)
                        {
                            b.send("OnDisable");
                        }
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    activate(child.gameObject, value);
                }
            }
        }

        internal static Coroutine startRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            step(r);
            return r;
        }

        static void step(Coroutine r)
        {
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            WaitForSeconds wait = r.routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays; any other yielded value, a nested Coroutine included,
            // resumes next frame, where Unity waits for that coroutine to end.
            r.until = wait == null ? 0 : time + wait.seconds;
        }

        internal static void destroy(Object obj)
        {
            doomed.Add(obj);
        }

        /// <summary>
        /// Removal sends no OnDisable or OnDestroy, unlike Unity.
        /// </summary>
        static void remove(Object obj)
        {
            if (obj is GameObject go)
            {
                Transform t = go.transform;
                (t.parent == null ? roots : t.parent.children).Remove(t);
                mark(t);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void mark(Transform t)
        {
            t.gameObject.destroyed = true;
            t.gameObject.components.ForEach(c => c.destroyed = true);
            t.children.ForEach(mark);
        }

        // Copies a hierarchy the way Instantiate does: the root is named "(Clone)", positions keep
        // their offsets from the root, and references inside the hierarchy point into the copy.
        internal static GameObject clone(GameObject source, Vector3 position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = copyTree(source, null, position - source.transform.position, map);
            copy.name = source.name + "(Clone)";
            foreach (Object obj in map.Values)
            {
                if (obj is Component c && !(c is Transform))
                {
                    relink(c, map);
                }
            }
            if (copy.inScene && copy.activeInHierarchy)
            {
                activate(copy, true);
            }
            return copy;
        }

        static GameObject copyTree(GameObject source, Transform parent, Vector3 offset, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            go.transform.position = source.transform.position + offset;
            go.transform.localScale = source.transform.localScale;
            go.transform.eulerAngles = source.transform.eulerAngles;
            if (parent != null)
            {
                go.transform.parent = parent;
            }
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component cc = c.copy();
                    cc.gameObject = go;
                    if (cc is MonoBehaviour b)
                    {
                        b.awoken = b.started = false;
                    }
                    go.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                copyTree(child.gameObject, go.transform, offset, map);
            }
            return go;
        }

        static void relink(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(c);
                    if (value is Object obj && map.TryGetValue(obj, out Object mapped))
                    {
                        field.SetValue(c, mapped);
                    }
                    else if (value != null && !(value is Object) && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string))
                    {
                        // This is one shallow copy, so objects nested inside stay shared between
                        // original and clone; Unity copies serialized data in full.
                        field.SetValue(c, typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null));
                    }
                }
            }
        }
    }
}
