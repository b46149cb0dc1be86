// Stand-in for the game engine's object model and player loop (UnityEngine): objects, components,
// transforms, the life cycle, coroutines, cloning and scene loading. Nothing is drawn and there is no
// physics; the host program builds the scenes in code and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // A new root keeps the original's local place.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject works as the original here. Unity also accepts a component,
            // cloning its game object and returning the copied component.
            Transform t = (original as GameObject).transform;
            return Instantiate(original, t.localPosition, t.localRotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject clone = Engine.Clone(original as GameObject);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone);
            return clone as T;
        }

        // Done at the end of the frame, as the engine does.
        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, whereas a new GameObject in Unity
            // gets a plain Transform.
            transform = new RectTransform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Unity also calls OnEnable and OnDisable when activation changes; this stub only
            // wakes.
            if (!was && activeInHierarchy)
                Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (activeInHierarchy)
                Engine.Awake(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t)
                    found.Add(t);
            return found.ToArray();
        }

        public bool CompareTag(string tag) => this.tag == tag;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once up to its first yield; the frame loop steps it after that.
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { owner = this, body = routine };
            if (Engine.Step(r))
                Engine.routines.Add(r);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        // Setting the parent keeps the local values.
        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter keeps the world position, rotation and scale, changing the
            // local values; here the local values stay as they were.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetSiblingIndex(int index)
        {
            if (parentTransform is null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Clamp(index, 0, parentTransform.children.Count), this);
        }

        internal N.Matrix4x4 World()
        {
            N.Matrix4x4 local = N.Matrix4x4.CreateScale(localScale.N) * N.Matrix4x4.CreateFromQuaternion(localRotation.q) * N.Matrix4x4.CreateTranslation(localPosition.N);
            return parentTransform is null ? local : local * parentTransform.World();
        }

        public Vector3 position
        {
            get => new Vector3(World().Translation);
            set
            {
                if (parentTransform is null) { localPosition = value; return; }
                N.Matrix4x4.Invert(parentTransform.World(), out N.Matrix4x4 inverse);
                localPosition = new Vector3(N.Vector3.Transform(value.N, inverse));
            }
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : new Quaternion(N.Quaternion.Inverse(parentTransform.rotation.q)) * value;
        }

        public Matrix4x4 localToWorldMatrix => new Matrix4x4(World());
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                N.Matrix4x4.Invert(World(), out N.Matrix4x4 inverse);
                return new Matrix4x4(inverse);
            }
        }

        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }

        public void Rotate(float x, float y, float z)
        {
            localRotation = localRotation * Quaternion.Euler(x, y, z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    // The player loop and the host's hooks into it.
    public static class Engine
    {
        public class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        public static List<GameObject> objects = new List<GameObject>();
        public static List<Component> components = new List<Component>();
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static string sceneName = string.Empty, pendingScene;
        static bool building;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static void Call(Component c, string method)
        {
            if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m))
                methods[(c.GetType(), method)] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            // An Awake or Start that returns IEnumerator is invoked here and its routine is
            // dropped, whereas Unity runs such a Start as a coroutine.
            try { m?.Invoke(c, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Awake(Component c)
        {
            if (building || c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
        }

        // Awake for every component of an object active in the hierarchy, its children included.
        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                Awake(c);
            foreach (Transform child in go.transform)
                Wake(child.gameObject);
        }

        // Ends the current scene, has the host build the named one, then wakes it.
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            routines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            sceneName = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null)
                    Wake(go);
        }

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        public static bool loading => pendingScene != null;

        // The player's input is handed to the scripts after the starts, as the engine's events are.
        public static void Frame(Action input = null)
        {
            if (pendingScene != null) LoadScene(pendingScene);
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.started && Live(c))
                {
                    c.started = true;
                    Call(c, "Start");
                }
            // FixedUpdate runs exactly once a frame here while time runs, whereas Unity runs it as
            // many times as fixed steps fit the elapsed time, possibly none. LateUpdate is never
            // called in this stub.
            if (Time.timeScale > 0)
                foreach (Component c in components.ToArray())
                    if (c.started && Live(c)) Call(c, "FixedUpdate");
            input?.Invoke();
            foreach (Component c in components.ToArray())
                if (c.started && Live(c)) Call(c, "Update");
            foreach (Routine r in routines.ToArray())
            {
                // Routines stop only when their owner is destroyed, whereas Unity also stops them
                // when the owner's game object is deactivated.
                if (r.owner.destroyed) { routines.Remove(r); continue; }
                if (r.wait > 0 && (r.wait -= Time.deltaTime) > 0) continue;
                if (!Step(r)) routines.Remove(r);
            }
            foreach (Object obj in destroyQueue.ToArray())
                if (obj is GameObject go) End(go);
            destroyQueue.Clear();
            Input.down = false;
        }

        internal static bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }

        static void End(GameObject go)
        {
            foreach (Transform child in go.transform)
                End(child.gameObject);
            go.transform.parent = null;
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                components.Remove(c);
            }
        }

        // Clones the whole hierarchy; references into the original point at the clones.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, map);
            foreach (Object c in map.Values)
                if (c is Component component && !(c is Transform))
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(component, Remap(f.GetValue(component), map));
            return clone;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                if (copy.Rank == 1)
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            clone.transform.localScale = original.transform.localScale;
            ((RectTransform)clone.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            clone.transform.parent = parent;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                // This copies every field, private ones too, and shares any other reference
                // object. Unity's Instantiate copies serialized fields only and makes its own
                // copies of serializable class instances.
                Component copy = c.Copy();
                copy.awoken = copy.started = false;
                clone.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform)
                CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }
    }
}
