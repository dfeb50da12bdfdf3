/*
 * Context-menu tool that snaps the CablePlatformListener's item points onto the rope. From
 * startIndex onward, it places a temporary object at each point's position and rotation and casts
 * an unlimited ray along that rotation's up axis. The ray mask holds only the "Rope" layer bit, so
 * other colliders are ignored. A point moves to the hit, and a point with no hit keeps its
 * position. The temporary object is destroyed after the loop.
 */
using UnityEngine;

public class CablePointFix : MonoBehaviour {
    CablePlatformListener cpListener;
    RaycastHit hit;
    public int startIndex;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    #region 设置点位置到绳子上，使其精确命中绳索
    [ContextMenu("精确点位置")]
    public void detailPointsPosition()
    {
        cpListener = GetComponent<CablePlatformListener>();
        GameObject standardPoint = new GameObject("FetchPoint");
        for (int a=startIndex;a<cpListener.ItemPointList.Count;a++)
        {
            standardPoint.transform.position = cpListener.ItemPointList[a].position;
            standardPoint.transform.rotation = cpListener.ItemPointList[a].rotation;
            Ray pointRay = new Ray(standardPoint.transform.position, standardPoint.transform.up);
            if (Physics.Raycast(pointRay, out hit, float.PositiveInfinity, 1<<LayerMask.NameToLayer("Rope")))
            {
                cpListener.ItemPointList[a].position = hit.point;
            }
        }
        DestroyImmediate(standardPoint);
    }
    #endregion
}
