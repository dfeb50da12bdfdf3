// Stand-in for UnityEngine.Object (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objName = "";
        internal bool destroyed;
        public HideFlags hideFlags;

        public string name
        {
            get { return this is Component c && c.go is not null ? c.go.name : objName; }
            set { if (this is Component c && c.go is not null) c.go.name = value; else objName = value; }
        }


        static bool Dead(Object o) { return o is null || o.destroyed; }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        // As in Unity, Destroy is refused with an error in the editor outside play mode.
        public static void Destroy(Object obj, float t) { if (Host.editMode) { Debug.LogError("Destroy may not be called from edit mode! Use DestroyImmediate instead."); return; } if (!Dead(obj)) Host.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t))); }
        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g is not null) g.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject g in Host.objects)
            {
                if (!g.live) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (Component c in g.components) if (type.IsInstanceOfType(c)) list.Add(c);
            }
            Object[] found = (Object[])Array.CreateInstance(type, list.Count); // as Unity: an array of the asked type
            list.CopyTo(found);
            return found;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

        internal static void DestroyNow(Object obj)
        {
            if (Dead(obj)) return;
            if (obj is GameObject g) g.DestroyHierarchy();
            else if (obj is Component c && c.go is not null) c.go.RemoveComponent(c);
            else obj.destroyed = true;
        }

        // ---- Instantiate: copy the hierarchy, remap references inside it, then bring it alive ----
        static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (srcGo is null)
            {
                Object copy = (Object)CopyValue(original, map, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CopyTree(srcGo, map);
            foreach (var kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Value is Component c && !(c is Transform)) { FixFields(c, map); c.Cloned(); }
            root.name = srcGo.name + "(Clone)";
            root.transform.localPosition = place ? pos : srcGo.transform.position;
            root.transform.localRotation = place ? rot : srcGo.transform.rotation;
            root.RefreshTree();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, src.activeSelf, false);
            g.tag = src.tag; g.layer = src.layer;
            map[src] = g;
            Transform st = src.transform, t = g.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, including private and non-serialized ones,
                // whereas Unity's Instantiate copies only serialized fields.
                var copy = (Component)c.MemberwiseClone();
                copy.id = ++lastId; copy.go = g; copy.ResetState();
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children.ToArray())
                CopyTree(child.gameObject, map).transform.SetParentRaw(t);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out FieldInfo[] f)) return f;
            var list = new List<FieldInfo>();
            for (Type b = t; b != null && b != typeof(Component) && b != typeof(Behaviour) && b != typeof(MonoBehaviour) && b != typeof(Object) && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo fi in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!fi.IsInitOnly || !fi.FieldType.IsValueType) list.Add(fi);
            return fieldCache[t] = list.ToArray();
        }

        static void FixFields(object obj, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                object v = f.GetValue(obj);
                object nv = CopyValue(v, map, false);
                if (!ReferenceEquals(v, nv)) f.SetValue(obj, nv);
            }
        }

        // Object references into the copied tree are remapped; arrays, lists, dictionaries and [Serializable] data are copied;
        // delegates are not carried over (Unity does not serialize them).
        static object CopyValue(object v, Dictionary<object, object> map, bool copyObject)
        {
            if (v == null || v is string) return v;
            if (v is Delegate) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type t = v.GetType();
            if (v is Object o && !copyObject) return v;
            if (v is Array a)
            {
                if (t.GetElementType().IsValueType) return a.Clone();
                Array na = (Array)a.Clone(); map[v] = na;
                for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, false), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var nd = (IDictionary)Activator.CreateInstance(t); map[v] = nd;
                foreach (DictionaryEntry e in (IDictionary)v) nd[CopyValue(e.Key, map, false)] = CopyValue(e.Value, map, false);
                return nd;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t); map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map, false));
                return nl;
            }
            bool data = t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
            // Instances of classes without [Serializable] end up shared by reference between the
            // original and the clone, whereas Unity does not serialize such fields and so does not
            // copy them to the clone.
            if (!copyObject && !data) return v;
            object copy = MemberwiseCopy(v); map[v] = copy;
            if (copy is Object co) { co.id = ++lastId; co.destroyed = false; }
            FixFields(copy, map);
            return copy;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCopy(object v) { return memberwise.Invoke(v, null); }
    }
}
