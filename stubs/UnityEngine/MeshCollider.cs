// Stand-in for UnityEngine.MeshCollider (the Unity engine is not available here).
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        Mesh mMesh;
        bool mMeshSet;

        // Without a mesh of its own it takes the one of the MeshFilter beside it, as Unity does.
        public Mesh sharedMesh
        {
            get
            {
                if (mMeshSet) return mMesh;
                MeshFilter f = GetComponent<MeshFilter>();
                return f ? f.sharedMesh : null;
            }
            set { mMesh = value; mMeshSet = true; }
        }

        internal override Bounds LocalBox()
        {
            Mesh m = sharedMesh;
            return m ? m.bounds : new Bounds(Vector3.zero, Vector3.one);
        }
    }
}
