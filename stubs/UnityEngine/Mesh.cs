// Stand-in for UnityEngine.Mesh (the Unity engine is not available here).
namespace UnityEngine
{
    // Holds vertices and a local bounding box; setting the vertices recomputes the box, as Unity does.
    public class Mesh : Object
    {
        Vector3[] mVertices = new Vector3[0];
        public Bounds bounds;

        public Vector3[] vertices
        {
            get { return (Vector3[])mVertices.Clone(); }
            set { mVertices = (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public void RecalculateBounds()
        {
            if (mVertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(mVertices[0], Vector3.zero);
            foreach (Vector3 v in mVertices) b.Encapsulate(v);
            bounds = b;
        }
    }
}
