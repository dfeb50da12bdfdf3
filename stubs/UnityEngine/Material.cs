// Stand-in for UnityEngine.Material (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    // Holds its properties by name; a property never set reads as the usual default
    // (white for _Color, no texture, offset 0).
    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            props = new Dictionary<string, object>(source.props);
        }

        T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) ? (T)v : fallback; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, propertyName == "_Color" ? Color.white : Color.black); }
        public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { props[propertyName + "_ST.offset"] = offset; }
    }
}
