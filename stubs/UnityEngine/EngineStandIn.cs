// Stand-in for the Unity engine's player loop, which the host (the start program or a test) drives:
// Awake, OnEnable, Start, Update, OnMouseDown, coroutines, Invoke, Destroy and Instantiate, as the
// game's scripts expect them. Each Step is one frame of Time.deltaTime game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineStandIn
    {
        internal class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // What the stand-ins were asked (Debug.Log lines), for the host to show.
        public static readonly List<string> log = new List<string>();

        // Forgets the scene and reloads PlayerPrefs from their file, as a restart of the app would.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Destroy(go);
            coroutines.Clear();
            invokes.Clear();
            log.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
            Input.mousePosition = Vector3.zero;
            Input.mouseHeld = false;
            Input.mouseHeldLastFrame = false;
            Input.keysDown.Clear();
            Input.keysNextFrame.Clear();
            AudioListener.volume = 1f;
            Application.quitRequested = false;
            PlayerPrefs.Load();
        }

        public static List<GameObject> Objects()
        {
            return new List<GameObject>(objects);
        }

        // Moves the pointer (in world units) and sets the left button.
        public static void SetPointer(Vector3 position, bool pressed)
        {
            Input.mousePosition = position;
            Input.mouseHeld = pressed;
        }

        // The key reads as pressed during the next frame.
        public static void PressKey(KeyCode key)
        {
            Input.keysNextFrame.Add(key);
        }

        public static void Wait(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 0.0001f) Step();
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(Input.keysNextFrame);
            Input.keysNextFrame.Clear();

            if (Input.mouseHeld && !Input.mouseHeldLastFrame) MouseDown();
            Input.mouseHeldLastFrame = Input.mouseHeld;

            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started || !IsLive(mb)) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in live)
            {
                if (IsLive(mb)) Call(mb, "Update");
            }

            // A download takes real time: frames keep pace with the clock while one is pending.
            if (coroutines.Exists(c => c.www != null && !c.www.isDone)) System.Threading.Thread.Sleep((int)(Time.deltaTime * 1000f));
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                if (Time.frameCount >= c.readyFrame && Time.time >= c.readyTime && (c.www == null || c.www.isDone)) Resume(c);
            }

            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (inv.time > Time.time) continue;
                invokes.Remove(inv);
                if (!inv.owner.destroyed && inv.owner.gameObject.activeInHierarchy) Call(inv.owner, inv.method);
            }
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.enabled) result.Add(mb);
                }
            }
            return result;
        }

        // OnMouseDown goes to the behaviours of the enabled collider under the pointer.
        static void MouseDown()
        {
            Vector3 p = Camera.main != null ? Camera.main.ScreenToWorldPoint(Input.mousePosition) : Input.mousePosition;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box == null || !box.enabled || !box.Contains(p)) continue;
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (IsLive(mb)) Call(mb, "OnMouseDown");
                }
                // Only the first enabled collider in creation order under the pointer gets the
                // call, unlike Unity, which picks the collider nearest the camera.
                return;
            }
        }

        internal static void Resume(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch
            {
                // Unity logs a coroutine's exception and ends just that coroutine; here the
                // coroutine is dropped and the exception leaves Step, so the rest of that frame
                // does not run.
                coroutines.Remove(c);
                throw;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            object wait = c.routine.Current;
            c.readyFrame = Time.frameCount + 1;
            // Anything else yielded, such as a nested Coroutine, waits one frame here, whereas
            // Unity waits for a nested coroutine to finish.
            c.readyTime = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
            c.www = wait as WWW;
        }

        internal static void StopInactiveCoroutines()
        {
            coroutines.RemoveAll(c => c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);
        }

        // Awake and OnEnable for the behaviours of an object that has just become active, and of
        // its active children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject);
            }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled) Call(mb, "OnEnable");
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = m;
            }
            // A message declared as IEnumerator, such as Start, is invoked but its iterator is
            // thrown away, so its body never runs; Unity runs it as a coroutine.
            if (m == null) return;
            try
            {
                m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception thrown by a message and goes on with the next script;
                // here it is rethrown with its first stack trace out of Step.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Destroy(Object obj)
        {
            // Destruction takes effect at once and calls no OnDisable, and a lone component gets
            // no OnDestroy; Unity's Destroy waits until the end of the frame and calls OnDisable
            // and then OnDestroy.
            if (obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
            StopInactiveCoroutines();
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(pair.Value, MapValue(f.GetValue(pair.Key), map));
                    }
                }
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (clone.activeInHierarchy) Activate(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Every object in the copied tree gets the (Clone) suffix, while Unity adds it only to
            // the root.
            GameObject go = new GameObject(source.name + "(Clone)");
            go.activeSelfValue = source.activeSelfValue;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    if (c is RectTransform) go.AddComponent(typeof(RectTransform));
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                go.transform.parentValue = parent;
                parent.children.Add(go.transform);
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
