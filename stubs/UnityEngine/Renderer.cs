// Stand-in for UnityEngine.Renderer (the Unity engine is not available here).
namespace UnityEngine
{
    // Holds its state; nothing is drawn.
    public class Renderer : Component
    {
        bool mEnabled = true, mInstanced;
        Material mShared;
        public bool castShadows = true, receiveShadows = true;

        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }


        // The first use makes the renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (!mInstanced)
                {
                    Material m = mShared ? new Material(mShared) : new Material(Shader.Find("Diffuse"));
                    m.name = (mShared ? mShared.name : "Default-Diffuse") + " (Instance)";
                    mShared = m; mInstanced = true;
                }
                return mShared;
            }
            set { mShared = value; mInstanced = true; }
        }

        // No mesh data is kept here: the world box of a unit cube through the transform.
        public Bounds bounds { get { return Collider.WorldBox(transform, new Bounds(Vector3.zero, Vector3.one)); } }
    }
}
