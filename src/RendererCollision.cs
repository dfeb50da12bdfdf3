/*
 * Offers bounds-based overlap tests between two GameObjects, using the Renderers or Colliders
 * found in their active children. isCollided, objectEdgeCollided and colliderEdgeCollided compare
 * every pair and return true on the first match. Every test returns false when either side has no
 * components. All tests use world-space axis-aligned bounds, so rotated shapes are compared by
 * their enclosing boxes. Awake stores the most recently woken instance for getMyCollision.
 */
using UnityEngine;

public class RendererCollision : MonoBehaviour
{
    static RendererCollision rCollision;

    void Awake()
    {
        rCollision = this;
    }

    public static RendererCollision getMyCollision()
    {
        return rCollision;
    }

    void Start()
    {  

    }

    void Update()
    {

    }

    /// <summary>
    /// True when some A renderer's bounds contain the center of some B renderer's bounds. The test
    /// is not symmetric, so swapping A and B can change the result.
    /// </summary>
    public bool isCollided(GameObject A, GameObject B)
    {
        Renderer[] a_object = A.GetComponentsInChildren<Renderer>();
        Renderer[] b_object = B.GetComponentsInChildren<Renderer>();
        if (a_object.Length == 0 || b_object.Length == 0)
        {
            return false;
        }
        foreach (Renderer a_rd in a_object)
        {
            foreach (Renderer b_rd in b_object)
            {
                if (a_rd.bounds.Contains(b_rd.bounds.center))
                {
                    return true;
                }
            }
        }
        return false;
    }//判断相交

    public bool centerCollided(GameObject centerObjectA, GameObject B)
    {
        Renderer[] a_object = centerObjectA.GetComponentsInChildren<Renderer>();
        Renderer[] b_object = B.GetComponentsInChildren<Renderer>();
        if (a_object.Length == 0 || b_object.Length == 0)
        {
            return false;
        }
        // Average of A's renderer bound centers, with each renderer counting equally regardless of
        // size.
        Vector3 centerPoint=Vector3.zero;
        foreach (Renderer rd in a_object)
        {
            centerPoint += rd.bounds.center;
        }//获取A模型的中心
        centerPoint /= a_object.Length;
        foreach (Renderer b_rd in b_object)
        {
            if (b_rd.bounds.Contains(centerPoint))
            {
                return true;
            }
        }
        return false;
    }//判断A模型的中心是否在B中

    public bool objectEdgeCollided(GameObject A, GameObject B)
    {
        Renderer[] a_object = A.GetComponentsInChildren<Renderer>();
        Renderer[] b_object = B.GetComponentsInChildren<Renderer>();
        if (a_object.Length == 0 || b_object.Length == 0)
        {
            return false;
        }
        foreach (Renderer a_rd in a_object)
        {
            foreach (Renderer b_rd in b_object)
            {
                if (renderEdgeCollided(a_rd, b_rd))
                {
                    return true;
                }
            }
        }
        return false;
    }//判断rd是否发生相交 overall

    public bool renderEdgeCollided(Renderer A, Renderer B)
    {
        Vector3 max1 = A.bounds.max;
        Vector3 min1 = A.bounds.min;

        Vector3 max2 = B.bounds.max;
        Vector3 min2 = B.bounds.min;

        Vector3 size1 = A.bounds.size;
        Vector3 size2 = B.bounds.size;

        // maxV and minV span both boxes, and on each axis the boxes overlap when that span is
        // shorter than their summed sizes. E.g. x ranges [0,2] and [1,4] give span 4 < 2+3, an
        // overlap; [0,2] and [2,4] give span 4, not < 4, so touching boxes do not count.
        Vector3 maxV = Vector3.Max(max1, max2);
        Vector3 minV = Vector3.Min(min1, min2);

        bool isOverlapX = (Mathf.Abs(maxV.x - minV.x) < (size1.x + size2.x));
        bool isOverlapY = (Mathf.Abs(maxV.y - minV.y) < (size1.y + size2.y));
        bool isOverlapZ = (Mathf.Abs(maxV.z - minV.z) < (size1.z + size2.z));
        return isOverlapX && isOverlapY && isOverlapZ;
    }

    /// <summary>
    /// Collider version of objectEdgeCollided; like it, this stops at the first overlapping pair.
    /// </summary>
    public bool colliderEdgeCollided(GameObject A, GameObject B)
    {
        Collider[] a_object = A.GetComponentsInChildren<Collider>();
        Collider[] b_object = B.GetComponentsInChildren<Collider>();
        if (a_object.Length == 0 || b_object.Length == 0)
        {
            return false;
        }
        foreach (Collider a_box in a_object)
        {
            foreach (Collider b_box in b_object)
            {
                if (boxEdgeCollided(a_box, b_box))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same per-axis interval test as renderEdgeCollided, applied to collider bounds.
    /// </summary>
    public bool boxEdgeCollided(Collider A, Collider B)
    {
        Vector3 max1 = A.bounds.max;
        Vector3 min1 = A.bounds.min;

        Vector3 max2 = B.bounds.max;
        Vector3 min2 = B.bounds.min;

        Vector3 size1 = A.bounds.size;
        Vector3 size2 = B.bounds.size;

        Vector3 maxV = Vector3.Max(max1, max2);
        Vector3 minV = Vector3.Min(min1, min2);

        bool isOverlapX = (Mathf.Abs(maxV.x - minV.x) < (size1.x + size2.x));
        bool isOverlapY = (Mathf.Abs(maxV.y - minV.y) < (size1.y + size2.y));
        bool isOverlapZ = (Mathf.Abs(maxV.z - minV.z) < (size1.z + size2.z));
        return isOverlapX && isOverlapY && isOverlapZ;
    }
}
