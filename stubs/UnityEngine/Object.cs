// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform and the
// behaviours); not the engine, only what the game's scripts and the player call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// There is no == overload, so a destroyed object does not compare equal to null as it does in
    /// Unity.
    /// </summary>
    public class Object
    {
        string mName;
        internal bool destroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            return Instantiate(original, source.transform.position, Quaternion.identity);
        }

        /// <summary>
        /// The rotation is ignored and the copy keeps the original's eulerAngles, whereas Unity
        /// applies the given rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = Engine.clone(source, position);
            return original is GameObject ? copy : copy.GetComponent(original.GetType());
        }

        public static void Destroy(Object obj)
        {
            Engine.destroy(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool mActive = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.makingAsset;
            transform = AddComponent<Transform>();
            if (!isAsset)
            {
                Engine.roots.Add(transform);
            }
        }

        public bool activeSelf
        {
            get { return mActive; }
        }

        public bool activeInHierarchy
        {
            get { return mActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inScene
        {
            get { return !isAsset && !Engine.building; }
        }

        public void SetActive(bool value)
        {
            if (mActive == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            mActive = value;
            if (inScene && was != activeInHierarchy)
            {
                Engine.activate(this, value);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && inScene && activeInHierarchy)
            {
                Engine.wake(behaviour);
            }
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c));
        }

        public T GetComponent<T>()
        {
            return (T)(object)components.Find(c => c is T);
        }

        public static GameObject Find(string name)
        {
            foreach (Transform root in Engine.roots.ToArray())
            {
                GameObject found = Engine.find(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.startRoutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, at = Engine.time + time });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(c => c.owner == this);
        }

        internal void send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            object result = method?.Invoke(this, null);
            if (result is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal int frame;
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;
        /// <summary>
        /// A plain field: moving a parent leaves its children where they are, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                (mParent == null ? Engine.roots : mParent.children).Remove(this);
                mParent = value;
                (value == null ? Engine.roots : value.children).Add(this);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}
