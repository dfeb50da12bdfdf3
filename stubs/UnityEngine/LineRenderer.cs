// Stand-in for UnityEngine.LineRenderer (the Unity engine is not available here).
namespace UnityEngine
{
    // Holds its points; nothing is drawn.
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public void SetVertexCount(int count) { System.Array.Resize(ref points, Mathf.Max(0, count)); }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length) throw new System.IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds");
            points[index] = position;
        }
    }
}
