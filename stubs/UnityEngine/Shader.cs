// Stand-in for UnityEngine.Shader (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    // A shader is only its name here; Find answers one shader object per name.
    public class Shader : Object
    {
        static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            if (!found.TryGetValue(name, out s) || !s) { s = new Shader(); s.name = name; found[name] = s; }
            return s;
        }
    }
}
