// Stand-in for the Unity engine: the scene objects (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform) with only the members that the game's scripts, the
// start program and the tests call. Nothing is drawn. The player loop lives in EngineStandIn.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Clones the object with its children; references into the original's hierarchy point
        // into the clone's.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject clone = EngineStandIn.Clone(source, position, rotation);
            if (original is GameObject) return clone as T;
            return clone.GetComponent(original.GetType()) as T;
        }

        public static void Destroy(Object obj)
        {
            EngineStandIn.Destroy(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Transform tr = new Transform();
            tr.go = this;
            this.components.Add(tr);
            EngineStandIn.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            // Going inactive only stops the coroutines, with no OnDisable call, whereas Unity
            // calls OnDisable on each enabled behaviour.
            if (!was && activeInHierarchy) EngineStandIn.Activate(this);
            else if (was && !activeInHierarchy) EngineStandIn.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                // A RectTransform takes the place of the plain Transform, children and all.
                Transform old = transform;
                if (old.GetType() == type) return old;
                Transform tr = (Transform)Activator.CreateInstance(type);
                tr.go = this;
                tr.localPosition = old.localPosition;
                tr.rotation = old.rotation;
                tr.localScale = old.localScale;
                tr.parentValue = old.parentValue;
                if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = tr;
                tr.children.AddRange(old.children);
                foreach (Transform child in tr.children) child.parentValue = tr;
                components[0] = tr;
                return tr;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.type) == null) AddComponent(req.type);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy) EngineStandIn.Awaken(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public List<T> GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found) result.Add(found);
            }
            return result;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return go.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls neither OnEnable nor OnDisable, as Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        // Runs the routine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            EngineStandIn.coroutines.Add(c);
            // The routine starts even when the object is inactive, while Unity refuses and logs an
            // error.
            EngineStandIn.Resume(c);
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            EngineStandIn.invokes.Add(new EngineStandIn.PendingInvoke { owner = this, method = methodName, time = Time.time + time });
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal int readyFrame;
        internal float readyTime;
        internal WWW www;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    // Position is the parent's position plus localPosition; the parent's rotation and scale are
    // left out.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentValue; }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        // Keeps the world position, as Unity does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform
    {
    }
}
