// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            var clone = go.CloneInto(null, map);
            clone.name = go.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>().ToList()) if (!(c is Transform)) c.RemapFields(map);
            if (clone.activeInHierarchy) clone.Activate();
            return (T)map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t <= 0f) EngineHost.pendingDestroy.Add(obj);
            else EngineHost.timers.Add(new EngineHost.Timer { at = Time.time + t, action = () => Destroy(obj) });
        }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep, awoken;
        bool active = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineHost.objects.Add(this);
        }

        void Attach(Component c) { c.gameObject = this; c.name = name; components.Add(c); }
        public override string name { get { return base.name; } set { base.name = value; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (!before && activeInHierarchy) Activate();
            else if (before && !activeInHierarchy) Deactivate();
        }

        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToList())
                if (c is Behaviour b && !b.destroyed) b.Wake();
            foreach (var child in transform.children.ToList()) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (var c in components.ToList())
                if (c is MonoBehaviour m && m.awake && m.enabled) { m.StopAllCoroutines(); EngineHost.Call(m, "OnDisable"); }
            foreach (var child in transform.children.ToList()) child.gameObject.Deactivate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                t.TakeOver(transform);
                components.Remove(transform);
                transform = t;
            }
            Attach(c);
            if (c is Behaviour b && activeInHierarchy) b.Wake();
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, true); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, false); }
        void SendMessage(string methodName, object value, bool noArg)
        {
            bool received = false;
            foreach (var c in components.ToList())
            {
                var m = EngineHost.FindMethod(c.GetType(), methodName, noArg ? 0 : 1) ?? (noArg ? null : EngineHost.FindMethod(c.GetType(), methodName, 0));
                if (m == null || c.destroyed) continue;
                received = true;
                object arg = value;
                if (m.GetParameters().Length == 1 && value is string s && m.GetParameters()[0].ParameterType != typeof(string) && m.GetParameters()[0].ParameterType != typeof(object))
                    arg = Convert.ChangeType(s, m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                EngineHost.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
        }

        public static GameObject Find(string name)
        {
            var live = EngineHost.objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
            if (!name.Contains("/")) return live.FirstOrDefault(g => g.name == name);
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            var root = live.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0]);
            var t = root == null ? null : root.transform.Find(parts[1]);
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        internal GameObject CloneInto(Transform parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(name);
            clone.active = active;
            map[this] = clone;
            foreach (var c in components)
            {
                if (c.destroyed) continue;
                Component copy;
                if (c is Transform t)
                {
                    if (!(t.GetType() == typeof(Transform))) clone.AddComponent(t.GetType());
                    copy = clone.transform;
                    clone.transform.CopyValues(t);
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    c.CopyFieldsTo(copy);
                    clone.Attach(copy);
                }
                map[c] = copy;
            }
            clone.transform.SetParent(parent);
            foreach (var child in transform.children.ToList()) child.gameObject.CloneInto(clone.transform, map);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
        internal void CopyFieldsTo(Component copy)
        {
            // Copies every instance field declared below Component, Behaviour or MonoBehaviour,
            // private and non-serialized ones included, unlike Unity, whose Instantiate copies
            // only serialized fields.
            foreach (var f in Fields(GetType())) f.SetValue(copy, f.GetValue(this));
            if (this is Behaviour b) ((Behaviour)copy).ResetState(b.enabled);
        }
        internal void RemapFields(Dictionary<object, object> map)
        {
            foreach (var f in Fields(GetType()))
            {
                var v = f.GetValue(this);
                // Only a field that itself holds an original is pointed at its clone; references
                // inside arrays or lists stay on the originals, whereas Unity's Instantiate remaps
                // those too.
                if (v != null && map.TryGetValue(v, out var mapped)) f.SetValue(this, mapped);
            }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awake, started;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awake || !gameObject.activeInHierarchy) return;
                // Disabling here also stops the behaviour's coroutines, unlike Unity, where
                // disabling leaves them running and only deactivating or destroying the object
                // stops them.
                if (value) EngineHost.Call(this, "OnEnable");
                else { (this as MonoBehaviour)?.StopAllCoroutines(); EngineHost.Call(this, "OnDisable"); }
            }
        }
        internal void ResetState(bool enabledValue) { isEnabled = enabledValue; awake = false; started = false; }
        internal void Wake()
        {
            if (!awake) { awake = true; EngineHost.Call(this, "Awake"); }
            if (isEnabled && !destroyed) EngineHost.Call(this, "OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<EngineHost.Routine> routines = new List<EngineHost.Routine>();
        internal List<EngineHost.Timer> invokes = new List<EngineHost.Timer>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new EngineHost.Routine { owner = this };
            r.stack.Push(routine);
            routines.Add(r);
            r.Step();
            return new Coroutine { routine = r };
        }
        public void StopCoroutine(Coroutine routine) { routines.Remove(routine.routine); }
        public void StopAllCoroutines() { routines.Clear(); }
        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var m = EngineHost.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            invokes.Add(new EngineHost.Timer { at = Time.time + time, repeat = repeatRate, action = () => EngineHost.Invoke(this, m, null) });
        }
    }

    public sealed class Coroutine { internal EngineHost.Routine routine; }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyValues(Transform t) { localPosition = t.localPosition; localScale = t.localScale; localRotation = t.localRotation; }
        internal void TakeOver(Transform t)
        {
            CopyValues(t);
            if (!ReferenceEquals(t.parentTransform, null)) { SetParent(t.parentTransform); t.SetParent(null); }
            foreach (var child in t.children.ToList()) child.SetParent(this);
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>
        /// worldPositionStays is ignored and the local values are kept, so the world position can
        /// change, unlike Unity, which by default adjusts the local values to keep the world pose.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
            parentTransform = p;
            if (!ReferenceEquals(p, null)) p.children.Add(this);
        }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 position
        {
            // World position is only the sum of local positions up the parent chain; parent
            // rotation and scale are not applied, as they are in Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
    }

    public class RectTransform : Transform { }
}
