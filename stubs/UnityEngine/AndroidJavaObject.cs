// Stand-in for UnityEngine.AndroidJavaObject (Unity's Java bridge): calls reach the C# stand-in's members by name through reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly Type type;
        internal readonly object target; // null for a class

        internal AndroidJavaObject(Type type, object target) { this.type = type; this.target = target; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(methodName, Invoke(methodName, false, args, typeof(T))); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, true, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(methodName, Invoke(methodName, true, args, typeof(T))); }
        public T Get<T>(string fieldName) { return Result<T>(fieldName, Field(fieldName, false).GetValue(target)); }
        public T GetStatic<T>(string fieldName) { return Result<T>(fieldName, Field(fieldName, true).GetValue(null)); }

        static object Arg(object a) { return a is AndroidJavaObject o ? o.target : a; }

        object Invoke(string name, bool isStatic, object[] args, Type ret = null)
        {
            if (args == null) args = new object[] { null };
            object[] a = args.Select(Arg).ToArray();
            // Takes the first public method whose parameters accept the arguments; Unity builds a
            // JNI signature from the argument types instead.
            MethodInfo m = type.GetMethods(Flags(isStatic)).FirstOrDefault(x => x.Name == name && Fits(x.GetParameters(), a));
            if (m == null || (ret == null) != (m.ReturnType == typeof(void))) // Java matches the return type too
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method " + name + " with these arguments" + (ret == null ? "" : " returning " + ret.Name) + " in " + JavaStandIns.JavaRegistry.NameOf(type));
            JavaStandIns.JavaLog.calls.Add(JavaStandIns.JavaRegistry.NameOf(type) + "." + name + "(" + string.Join(", ", a.Select(x => x == null ? "null" : x.ToString())) + ")");
            return m.Invoke(isStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, a, null);
        }

        static bool Fits(ParameterInfo[] ps, object[] a)
        {
            if (ps.Length != a.Length) return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(a[i])) return false;
            return true;
        }

        FieldInfo Field(string name, bool isStatic)
        {
            FieldInfo f = type.GetFields(Flags(isStatic)).FirstOrDefault(x => x.Name == name || x.GetCustomAttribute<JavaStandIns.JavaName>()?.name == name);
            if (f == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: no " + (isStatic ? "static " : "") + "field " + name + " in " + JavaStandIns.JavaRegistry.NameOf(type));
            return f;
        }

        static BindingFlags Flags(bool isStatic) { return BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance); }

        static T Result<T>(string name, object v)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && v != null && !(v is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(v.GetType(), v);
            if (v == null ? typeof(T).IsValueType : !(v is T)) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name + " does not give a " + typeof(T).Name);
            return (T)v;
        }
    }
}
