// Stand-in for UnityEngine.GameObject (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, keep;
        bool selfActive = true;
        Transform tr;
        /// <summary>
        /// A plain field that takes any string; Unity throws when a tag that is not defined in the
        /// Tag Manager is set.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and reports an error for any
        /// other value.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, true, false) { RefreshTree(); }
        public GameObject(string name, params Type[] components) : this(name, true, false)
        {
            foreach (Type t in components) AddComponent(t);
            RefreshTree();
        }
        internal GameObject(string name, bool active, bool asset)
        {
            this.name = name; selfActive = active; this.asset = asset;
            tr = new Transform(); tr.go = this; this.components.Add(tr);
            Host.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && (tr.parent is null || tr.parent.go.activeInHierarchy); } }
        internal bool isAsset { get { return tr.root.go.asset; } }
        internal bool live { get { return !destroyed && activeInHierarchy && !isAsset; } }

        public void SetActive(bool value) { if (selfActive == value) return; selfActive = value; RefreshTree(); }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform c in tr.children.ToArray()) c.go.SetActiveRecursively(state);
            SetActive(state);
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) is null) AddComponent(rc.m_Type0);
            if (type == typeof(Transform)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Refresh(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); Collect(type, false, false, l); return l.ToArray(); }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in GetComponents(typeof(T))) l.Add((T)(object)c); return l.ToArray(); }
        public Component GetComponentInChildren(Type type) { var l = new List<Component>(); Collect(type, true, false, l); return l.Count > 0 ? l[0] : null; }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); Collect(type, true, includeInactive, l); return l.ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive)) l.Add((T)(object)c); return l.ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        void Collect(Type type, bool children, bool inactive, List<Component> list)
        {
            if (children && !inactive && !activeInHierarchy) return;
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            if (children) foreach (Transform t in tr.children) t.go.Collect(type, true, inactive, list);
        }

        // ---- messages by name ----
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string m, object p)
        {
            bool any = Deliver(m, p);
            foreach (Transform t in tr.children.ToArray()) any |= t.go.Broadcast(m, p);
            return any;
        }

        internal bool Deliver(string method, object arg)
        {
            if (destroyed || !activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed && Host.Call(mb, method, arg, true)) any = true;
            return any;
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject g in Host.objects)
                    if (g.tr.parent is null && g.name == parts[0] && g.live)
                    {
                        Transform t = parts.Length > 1 ? g.tr.Find(parts[1]) : g.tr;
                        if (t is not null && t.go.live) return t.go;
                    }
                return null;
            }
            foreach (GameObject g in Host.objects) if (g.name == name && g.live) return g;
            return null;
        }
        /// <summary>
        /// An undefined tag gives null here, just like a tag no live object carries, and
        /// FindGameObjectsWithTag gives an empty array; in Unity both methods throw for a tag that
        /// is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Host.objects) if (g.tag == tag && g.live) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (GameObject g in Host.objects) if (g.tag == tag && g.live) l.Add(g);
            return l.ToArray();
        }

        // ---- life cycle ----
        internal void RefreshTree()
        {
            if (destroyed) return;
            foreach (Component c in components.ToArray()) Refresh(c);
            foreach (Transform t in tr.children.ToArray()) t.go.RefreshTree();
        }

        // Brings one component to the state its object and enabled flag call for (Awake, OnEnable, OnDisable).
        internal void Refresh(Component c)
        {
            if (c.destroyed || !ReferenceEquals(c.go, this)) return;
            bool on = live;
            if (on && !c.awoken) { c.awoken = true; if (c is Behaviour) Host.Call(c, "Awake", null, false); }
            if (c is Behaviour b)
            {
                bool want = live && b.enabledFlag && !c.destroyed;
                if (want && !b.isLive)
                {
                    b.isLive = true;
                    if (b is MonoBehaviour m && !m.listed) { m.listed = true; Host.behaviours.Add(m); }
                    Host.Call(b, "OnEnable", null, false);
                }
                else if (!want && b.isLive) b.GoDown();
            }
            if (!live && c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform) { Debug.LogError("Destroying the Transform component is not permitted."); return; }
            if (c is Behaviour b && b.isLive) b.GoDown();
            if (c.awoken && c is Behaviour) Host.Call(c, "OnDestroy", null, false);
            Kill(c);
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m) { m.StopAllCoroutines(); m.CancelInvoke(); }
            if (c.go is not null) c.go.components.Remove(c);
        }

        internal void DestroyHierarchy()
        {
            if (destroyed) return;
            var all = GetComponentsInChildren<Component>(true);
            foreach (Component c in all) if (c is Behaviour b && b.isLive) b.GoDown();
            foreach (Component c in all) if (!c.destroyed && c.awoken && c is Behaviour) Host.Call(c, "OnDestroy", null, false);
            if (destroyed) return;
            tr.SetParentRaw(null);
            foreach (Component c in GetComponentsInChildren<Component>(true))
            {
                if (!(c is Transform)) { Kill(c); continue; }
                c.destroyed = c.go.destroyed = true;
                Host.objects.Remove(c.go);
            }
        }
    }
}
