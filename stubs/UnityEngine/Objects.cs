// Stand-in for Unity's object model: Object (with Unity's "destroyed equals null"), GameObject, Component, Transform, Behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    // Marks a widget component that GetComponent<T>() adds when it is missing (the unwritten scene's widget).
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class AddedOnGetComponentAttribute : Attribute { }

    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        internal bool IsAlive { get { return !destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Player.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Player.AllLive())
                foreach (Component c in go.components)
                    if (c is T && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) list.Add((T)(Object)c);
            return list.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // An original that is neither a GameObject nor a Component is returned as itself in
            // this stub, while Unity returns a new copy of it.
            if (go == null) return original;
            GameObject clone = Cloner.Clone(go);
            clone.name = go.name + "(Clone)";
            if (original is Component)
                return clone.GetComponent(original.GetType());
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isActive = true;
        internal bool isAsset;
        internal bool keepOnLoad;
        internal int sceneHandle;
        int layerValue;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Player.CreatingAssets;
            sceneHandle = Player.SceneHandle;
            Transform t = new Transform();
            t.owner = this;
            components.Add(t);
            if (!isAsset) Player.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get { return layerValue; } set { layerValue = value; } }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value; } }
        public bool activeSelf { get { return isActive; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !isActive) return false;
                Transform p = transform.parent;
                return p == null ? true : p.gameObject.activeInHierarchy;
            }
        }
        internal bool Live { get { return !isAsset && !destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (isActive == value) return;
            bool before = activeInHierarchy;
            isActive = value;
            if (isAsset || before == activeInHierarchy) return;
            if (value) Player.Activate(this); else Player.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            Cloner.InitSerialized(c);
            components.Add(c);
            Player.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // Unity returns null for a missing component, but this stub adds one. It does so for
            // any concrete type in this assembly other than the base classes named here. It does
            // so for a type from another assembly only when that type carries
            // AddedOnGetComponentAttribute.
            if (type.Assembly == typeof(GameObject).Assembly ? !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour)
                : type.IsDefined(typeof(AddedOnGetComponentAttribute), true))
                return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)(object)c;
            foreach (Transform child in transform.Children())
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                    Player.Invoke((MonoBehaviour)c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject root in Player.roots.ToArray())
            {
                GameObject found = FindIn(root, path, 0, name.StartsWith("/"));
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string[] path, int i, bool rootOnly)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == path[i])
            {
                if (i == path.Length - 1) return go;
                foreach (Transform child in go.transform.Children())
                {
                    GameObject f = FindIn(child.gameObject, path, i + 1, true);
                    if (f != null) return f;
                }
            }
            if (rootOnly) return null;
            foreach (Transform child in go.transform.Children())
            {
                GameObject f = FindIn(child.gameObject, path, i, false);
                if (f != null) return f;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Player.AllLive())
                if (go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour) Player.EnabledChanged((MonoBehaviour)this);
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && owner.Live; } }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal IEnumerable<Transform> Children() { return children.ToArray(); }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public Transform root { get { return parentT == null ? this : parentT.root; } }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasLive = gameObject.Live;
            if (parentT != null) parentT.children.Remove(this);
            else Player.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) Player.roots.Add(gameObject);
            if (worldPositionStays)
            {
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                position = pos;
                rotation = rot;
            }
            if (!gameObject.isAsset && wasLive != gameObject.Live)
            {
                if (gameObject.Live) Player.Activate(gameObject); else Player.Deactivate(gameObject);
            }
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        // Finds a child by name or a/b path; a child the unwritten scene held but nobody built is created blank.
        public Transform Find(string path)
        {
            // Unity's Transform.Find returns null when a child is missing, but this version never
            // returns null. It builds each missing child in the same asset or scene world as its
            // parent.
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null)
                {
                    bool assets = Player.CreatingAssets;
                    Player.CreatingAssets = t.gameObject.isAsset;
                    GameObject blank = new GameObject(part);
                    Player.CreatingAssets = assets;
                    blank.layer = t.gameObject.layer;
                    blank.transform.SetParent(t, false);
                    next = blank.transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
    }

    // Copies a hierarchy the way Instantiate does: serialized fields copied, references inside the copy remapped.
    static class Cloner
    {
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool assets = Player.CreatingAssets;
            Player.CreatingAssets = true;
            GameObject clone;
            try { clone = CopyTree(original, null, map); }
            finally { Player.CreatingAssets = assets; }
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            clone.transform.localPosition = original.transform.position;
            clone.transform.localRotation = original.transform.rotation;
            Player.Spawn(clone);
            return clone;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.isActive = src.isActive;
            if (parent != null) dst.transform.SetParent(parent, false);
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                // Each new component is made by its constructor, not copied. A Behaviour that was
                // disabled therefore comes out enabled, because its enabled flag is not among the
                // fields copied later. Unity keeps the enabled state in a clone.
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = dst;
                dst.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.Children())
                CopyTree(child.gameObject, dst.transform, map);
            return dst;
        }

        static IEnumerable<FieldInfo> Serialized(Type t)
        {
            for (; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.Name.Contains("<"))
                        yield return f;
        }

        // Unity's serializer leaves no public string or list field null.
        internal static void InitSerialized(Component c)
        {
            foreach (FieldInfo f in Serialized(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // A field that holds some other reference type, such as an instance of a serializable
            // class, is not copied. It keeps whatever the new component's constructor set, while
            // Unity copies its value.
            foreach (FieldInfo f in Serialized(from.GetType()))
            {
                object v = f.GetValue(from);
                Type ft = f.FieldType;
                if (v == null || ft.IsValueType || ft == typeof(string)) f.SetValue(to, v);
                else if (v is Object) f.SetValue(to, Remap((Object)v, map));
                else if (v is IList && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList copy = (IList)Activator.CreateInstance(ft);
                    foreach (object e in (IList)v) copy.Add(e is Object ? Remap((Object)e, map) : e);
                    f.SetValue(to, copy);
                }
                else if (v is Array)
                {
                    Array a = (Array)((Array)v).Clone();
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) is Object) a.SetValue(Remap((Object)a.GetValue(i), map), i);
                    f.SetValue(to, a);
                }
            }
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object r;
            return map.TryGetValue(o, out r) ? r : o;
        }
    }
}
