// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, Transform, RectTransform).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object obj ? this == obj : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Player.pendingDestroy.Add(obj); }
        /// <summary>
        /// Does nothing in this stub; in Unity it keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects and components can be copied here; any other Object fails with a
            // null reference, while Unity clones those too.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CloneTree(source, map);
            foreach (Object o in map.Values) if (o is Component c) Remap(c, map);
            copy.name = source.name + "(Clone)";
            GameObject.Activate(copy, null);
            return (T)map[original];
        }

        // References inside the copy that pointed into the original hierarchy point at the copies.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields holding a single Object or an Object array are pointed at the copies; a
            // List of Objects still points into the original, where Unity would remap it too.
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
                    else if (v is Object[] arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out Object e)) copy[i] = e;
                        f.SetValue(c, copy);
                    }
                }
        }

        /// Host-facing: the components of type T on active objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in GameObject.All.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) list.Add(t);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> All = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool _activeSelf = true;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            All.Add(this);
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = (Transform)Attach(rect ? new RectTransform() : new Transform());
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        GameObject(bool raw) { All.Add(this); }

        Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Player.behaviours.Add(mb);
            return c;
        }

        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            Activate(this, () => _activeSelf = value);
        }

        // Runs change, then sends Awake, OnEnable and OnDisable to the scripts whose object became
        // active or inactive by it. With no change (a new copy), every object was inactive before.
        internal static void Activate(GameObject root, Action change)
        {
            var objects = new List<GameObject>();
            root.Collect(objects);
            var before = objects.ConvertAll(o => o.activeInHierarchy && change != null);
            if (change != null) change();
            if (!Player.loaded) return;
            for (int i = 0; i < objects.Count; i++)
            {
                bool now = objects[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in objects[i].components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (now) mb.WakeUp();
                        else if (mb.enabled && mb.awoken) mb.Send("OnDisable");
                    }
            }
        }

        internal void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in transform.children) child.gameObject.Collect(list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (Player.loaded && activeInHierarchy && c is MonoBehaviour mb) mb.WakeUp();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            if (activeInHierarchy) AddInChildren(list);
            return list.ToArray();
        }
        void AddInChildren<T>(List<T> list)
        {
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform child in transform.children)
                if (child.gameObject._activeSelf) child.gameObject.AddInChildren(list);
        }

        public bool CompareTag(string t) { return tag == t; }

        /// <summary>
        /// Matches the whole name only; Unity also accepts a path such as parent/child here.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in All) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// Sends a message to every script on this object, with its one argument where it takes one.
        internal void SendToScripts(string method, object arg)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) mb.Send(method, arg);
        }

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer, _activeSelf = src._activeSelf };
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component copy = go.Attach(c.Copy());
                map[c] = copy;
                if (copy is Transform tr) go.transform = tr;
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        internal void Dispose()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Dispose();
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            All.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public bool CompareTag(string t) { return go.tag == t; }

        internal virtual Component Copy()
        {
            // Every field is copied here, private and unserialized ones too, and fields holding
            // lists or other reference objects stay shared with the original; Unity copies only
            // serialized fields and gives the clone its own lists.
            var c = (Component)MemberwiseClone();
            c.destroyed = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && go.activeInHierarchy) mb.Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        /// <summary>
        /// Looks only at direct children by exact name; Unity's Transform.Find also follows a path
        /// such as a/b.
        /// </summary>
        public Transform Find(string n) { return children.Find(c => c.name == n); }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent == null ? local : _parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = _parent == null ? p : _parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_localRotation) * (local - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            GameObject.Activate(gameObject, () =>
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = p;
                if (p != null) p.children.Add(this);
            });
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        internal override Component Copy()
        {
            var t = (Transform)base.Copy();
            t.children = new List<Transform>();
            t._parent = null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Only stored here, changing nothing; in Unity it sets the rect's size together with the
        /// anchors.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Here just localPosition's x and y; in Unity it is measured from the anchors, so it
        /// equals them only when the anchors' reference point sits on the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
