// Stand-in for the Unity engine (see README): objects, game objects, components and their messages.
// No renderer, no physics solver, no sound, no editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.scene = SceneManagement.SceneManager.DontDestroyOnLoadName;
        }
        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original); }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string scene;
        internal bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            scene = Engine.buildingScene ?? SceneManagement.SceneManager.GetActiveScene().name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        /// <summary>
        /// Internal in this stub, so game code cannot read it, while Unity's
        /// GameObject.activeInHierarchy is public.
        /// </summary>
        internal bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (value)
            {
                active = true;
                Engine.Wake(this);
            }
            else
            {
                var was = Engine.Tree(this).Where(g => g.activeInHierarchy).ToList();
                active = false;
                foreach (var g in was) Engine.Sleep(g);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        Component AddComponent(Type type)
        {
            // Each attribute carries one required type here, whereas Unity's RequireComponent can
            // name up to three.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => r.m_Type0.IsInstanceOfType(c))) AddComponent(r.m_Type0);
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Engine.FillDefaults(component, 0);
            if (component is Transform rect)
            {
                // An object given a RectTransform uses it as its transform.
                var old = transform;
                rect.localPosition = old.localPosition;
                rect.localRotation = old.localRotation;
                rect.localScale = old.localScale;
                rect.SetParentRaw(old.parent, old.parent?.children.IndexOf(old) ?? 0);
                old.SetParentRaw(null, 0);
                foreach (var child in old.children.ToList()) child.SetParentRaw(rect, rect.children.Count);
                components[0] = rect;
                return rect;
            }
            components.Add(component);
            if (component is MonoBehaviour mono) Engine.behaviours.Add(mono);
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        /// <summary>Self first, then the children depth first; without includeInactive, inactive children are skipped.</summary>
        internal T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            // Internal on GameObject in this stub, though public in Unity; Component's overload
            // stays public.
            return Engine.Tree(this, includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        /// <summary>Calls the method of that name on each component of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A component lacking the method is passed over silently here. Unity's default
            // RequireReceiver logs an error when no component has the method.
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) Engine.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// Read-only here, whereas Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool awoken, live, started;
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awoken || destroyed || !gameObject.activeInHierarchy) return;
                if (value) Engine.Enable(this);
                else Engine.Disable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield at once; an inactive object starts nothing.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Func<bool> ready;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } }
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }

    /// <summary>
    /// The engine's bookkeeping: live objects, messages, coroutines, cloning and serialized defaults.
    /// </summary>
    static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        /// <summary>The scene being built; objects made meanwhile wake after the build, as a scene file's do.</summary>
        internal static string buildingScene;

        internal static IEnumerable<GameObject> Tree(GameObject root, bool includeInactive = true)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                if (includeInactive || child.gameObject.activeSelf)
                    foreach (var g in Tree(child.gameObject, includeInactive)) yield return g;
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The message is found by name on the most-derived declaration, private ones of base classes included.</summary>
        static MethodInfo Find(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return messages[(type, name)] = found;
        }

        /// <summary>An exception from a message is logged, and the frame goes on.</summary>
        internal static object Send(MonoBehaviour target, string name, object arg = null)
        {
            var method = Find(target.GetType(), name);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Wake(GameObject root)
        {
            foreach (var g in Tree(root).Where(g => g.activeInHierarchy).ToList())
                foreach (var c in g.components.ToList()) Wake(c);
        }

        /// <summary>Awake once, whether enabled or not; then OnEnable if enabled. Not while a scene is being built.</summary>
        internal static void Wake(Component component)
        {
            if (buildingScene != null || !(component is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour m) Send(m, "Awake");
            }
            if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.live = true;
            if (b is MonoBehaviour m) Send(m, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            if (b is MonoBehaviour m) Send(m, "OnDisable");
        }

        /// <summary>A deactivated object's behaviours are disabled and its coroutines stop.</summary>
        internal static void Sleep(GameObject g)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToList()) Disable(b);
            foreach (var c in coroutines.Where(c => c.owner.gameObject == g)) c.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go).ToList();
                foreach (var g in tree.Where(g => g.activeInHierarchy)) Sleep(g);
                go.transform.SetParentRaw(null, 0);
                foreach (var g in tree)
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is Behaviour b) Disable(b);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.awoken && b is MonoBehaviour m) Send(m, "OnDestroy");
            c.destroyed = true;
            foreach (var co in coroutines.Where(co => co.owner == c)) co.done = true;
        }

        /// <summary>Resumes a coroutine and notes what it waits for next.</summary>
        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            switch (c.routine.Current)
            {
                case WaitForSeconds w:
                    var until = Time.scaledTime + w.seconds;
                    c.ready = () => Time.scaledTime >= until;
                    break;
                case WaitForSecondsRealtime w:
                    var untilReal = Time.realTime + w.seconds;
                    c.ready = () => Time.realTime >= untilReal;
                    break;
                case Coroutine other:
                    c.ready = () => other.done;
                    break;
                case IEnumerator nested:
                    var inner = c.owner.StartCoroutine(nested);
                    c.ready = () => inner == null || inner.done;
                    break;
                default:
                    c.ready = () => true;
                    break;
            }
        }

        /// <summary>
        /// Clones the whole hierarchy; references inside it point to the clones, those outside stay.
        /// </summary>
        internal static T Clone<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            if (copy.activeInHierarchy) Wake(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, active = source.active };
            Transform t = g.transform, s = source.transform;
            if (s is RectTransform rs)
            {
                var rt = g.AddComponent<RectTransform>();
                rt.sizeDelta = rs.sizeDelta;
                t = rt;
            }
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (parent != null) t.SetParentRaw(parent, parent.children.Count);
            map[source] = g;
            map[s] = t;
            foreach (var c in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.gameObject = g;
                g.components.Add(clone);
                if (clone is Behaviour b) b.enabled = ((Behaviour)c).enabled;
                if (clone is MonoBehaviour m) behaviours.Add(m);
                map[c] = clone;
            }
            foreach (var child in s.children) CloneTree(child.gameObject, t, map);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// The fields Unity serializes: public or [SerializeField], not static, not [NonSerialized]; a plain
        /// class's base adds its fields only when it is [Serializable] too.
        /// </summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                if (t == type || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false))
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType)));
            return serialized[type] = list.ToArray();
        }

        static bool SerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) || SerializableClass(t);
        }

        /// <summary>No null in serialized fields: [Serializable] classes get an instance, arrays and lists are empty, strings "".</summary>
        internal static void FillDefaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                var t = f.FieldType;
                var value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t) || SerializableClass(t)) value = Activator.CreateInstance(t, true);
                    f.SetValue(target, value);
                }
                if (value != null && SerializableClass(t)) FillDefaults(value, depth + 1);
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var clone) ? clone : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when IsList(value.GetType()):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            if (!SerializableClass(value.GetType())) return value;
            var instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
