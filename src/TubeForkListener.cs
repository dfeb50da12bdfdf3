/*
 * Builds and drives a forked tunnel on a PlatformLink. CreateFork clears old points and sends a
 * probe from the entrance twice, once per branch. raycastRoutine drops a point for each step
 * through the tunnel, and the pDelloc event routes each new point to addPointToLeftPoint on the
 * first pass and to rightPointDelloc on the second. The second pass merges points the branches
 * share into walkGuidarPoints, and the remaining left points become leftTurnPoints. OnTargetNull
 * appends the branch that matches the player's horizontal input; AutoAction appends the branch
 * whose end is nearer a random exit. Each enables that branch's collider and sets autoLinkNext.
 */
using UnityEngine;
using System.Collections.Generic;

public class TubeForkListener : MonoBehaviour
{
    public Collider leftCollider;
    public Collider rightCollider;
    PlatformLink pLink;
    int pointId = 0;
    RaycastHit hit;
    int walkPointCount;
    List<Transform> leftPointList = new List<Transform>();
    void Start()
    {
        pLink = GetComponent<PlatformLink>();
        walkPointCount = pLink.walkGuidarPoints.Count;
    }

    void Update()
    {
        
    }
    void OnTargetNull()
    {
        pLink = GetComponent<PlatformLink>();
        PlayerControllerHelper pcHelper = PlayerControllerHelper.instance;
        float ta = pcHelper.turnAngle;
        // turnAngle is a dead zone: input between -ta and ta picks no branch, e.g. with ta 0.5 an
        // input of -0.8 picks left and 0.3 picks nothing.
        if (pcHelper.HorMove < -ta)
        {
            leftCollider.enabled = true;
            rightCollider.enabled = false;
            pLink.walkGuidarPoints.AddRange(pLink.leftTurnPoints);
            pLink.autoLinkNext = true;
        }
        if (pcHelper.HorMove > ta)
        {
            rightCollider.enabled = true;
            leftCollider.enabled = false;
            pLink.walkGuidarPoints.AddRange(pLink.rightTurnPoints);
            pLink.autoLinkNext = true;
        }
    }
    private void AutoAction()
    {
        // The integer Random.Range excludes its upper bound, so any exit index can be chosen.
        int ri = Random.Range(0, pLink.exits.Length);
        Transform exitPoint = pLink.exits[ri];
        Transform leftEndPoint = pLink.leftTurnPoints[pLink.leftTurnPoints.Count - 1];
        Transform rightEndPoint = pLink.rightTurnPoints[pLink.rightTurnPoints.Count - 1];
        // 目的地到左侧岔路的距离
        float ld = Vector3.Distance(exitPoint.position, leftEndPoint.position);
        // 目的地到右侧岔路的距离
        float rd = Vector3.Distance(exitPoint.position, rightEndPoint.position);
        // The branch whose last point is closer to the chosen exit is appended to the path.
        pLink.walkGuidarPoints.AddRange(ld < rd ? pLink.leftTurnPoints : pLink.rightTurnPoints);
        leftCollider.enabled = ld < rd;
        rightCollider.enabled = ld > rd;
        pLink.autoLinkNext = true;
    }
    public void addPointToLeftPoint(GameObject point)
    {
        leftPointList.Add(point.transform);
    }
    /// <summary>
    /// Right-side probe callback. Where the left branch's oldest point has nearly the same up
    /// direction (&lt;1°), the branches still run together. That left point is destroyed and the
    /// right one becomes a shared walk point. Once a right point has gone to the right branch, the
    /// rest belong to it too.
    /// </summary>
    public void rightPointDelloc(GameObject point)
    {
        if (leftPointList.Count == 0)
        {
            pLink.rightTurnPoints.Add(point.transform);
            return;
        }
        // Each match removes leftPointList[0], so shared points pair off in order: the nth right
        // point is checked against the nth left point while they keep matching.
        if (pLink.rightTurnPoints.Count == 0 && Vector3.Angle(leftPointList[0].up, point.transform.up) < 1)
        {
            DestroyImmediate(leftPointList[0].gameObject);
            leftPointList.RemoveAt(0);
            pLink.walkGuidarPoints.Add(point.transform);
        }
        else
        {
            pLink.rightTurnPoints.Add(point.transform);
        }
    }
    // Raycast循环核心
    public void raycastRoutine(GameObject probPoint)
    {

        // Loops until any of the three rays misses the Protect layer, so the walk ends where the
        // walls or floor stop; every ray starts one unit above the probe.
        while (true)
        {
            //es1
            Ray firstRay = new Ray(probPoint.transform.position +
                Vector3.up, -probPoint.transform.right);
            //es2
            Ray secondRay = new Ray(probPoint.transform.position +
                Vector3.up, probPoint.transform.right);
            //gr
            Ray groundRay = new Ray(probPoint.transform.position +
                Vector3.up, Vector3.down);
            // Mask from the layer index, e.g. layer 8 gives 1 << 8 = 256.
            if (!Physics.Raycast(firstRay, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Protect")))
            {
                break;
            }
            Vector3 fpoint = hit.point;
            Vector3 fnormal = hit.normal;
            if (!Physics.Raycast(secondRay, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Protect")))
            {
                break;
            }
            Vector3 spoint = hit.point;
            Vector3 snormal = hit.normal;
            if (!Physics.Raycast(groundRay, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Protect")))
            {
                break;
            }
            Vector3 gnormal = hit.normal;
            Vector3 gpoint = hit.point;
            //左边隧道的方向
            Vector3 fdir = Vector3.Cross(fnormal, gnormal);
            if (Vector3.Dot(fdir, probPoint.transform.up) < 0)
            {
                fdir *= -1;
            }
            //右边隧道的方向
            Vector3 sdir = Vector3.Cross(snormal, gnormal);
            if (Vector3.Dot(sdir, probPoint.transform.up) < 0)
            {
                sdir *= -1;
            }
            GameObject tunnelPoint = new GameObject("Point" + pointId);
            // Midway between the two walls, lowered to floor height.
            Vector3 sg = (spoint + fpoint) / 2;
            sg.y = gpoint.y;
            tunnelPoint.transform.position = sg;
            // The point's forward is the floor normal and its up is the mean tunnel direction,
            // which is the axis the probe then steps along.
            tunnelPoint.transform.rotation = Quaternion.LookRotation(gnormal, (fdir + sdir) / 2);
            tunnelPoint.transform.parent = pLink.transform;
            probPoint.transform.position = tunnelPoint.transform.position;
            probPoint.transform.rotation = tunnelPoint.transform.rotation;
            // Advances one pointStep along the tunnel for the next iteration.
            probPoint.transform.position += probPoint.transform.up * pLink.pointStep;
            // Hands the new point to whichever handler CreateFork subscribed for this pass.
            if (pDelloc != null)
            {
                pDelloc(tunnelPoint);
            }
            pointId++;
        }
    }
    event ProbDelloc pDelloc;
    /// <summary>
    /// 在主要路线中生成岔路
    /// </summary>
    [ContextMenu("一键创建矿坑岔路")]
    public void CreateFork()
    {
        pLink = GetComponent<PlatformLink>();
        leftPointList.Clear();
        pLink.walkGuidarPoints.Clear();
        pLink.leftTurnPoints.Clear();
        pLink.rightTurnPoints.Clear();
        // Removes points from earlier runs; the probe's own name does not start with "Point".
        Transform[] transArray = GetComponentsInChildren<Transform>();
        for (int i = 0; i < transArray.Length; i++)
        {
            if (transArray[i].name.StartsWith("Point"))
            {
                DestroyImmediate(transArray[i].gameObject);
            }
        }
        GameObject probPoint = new GameObject("PropPoint");
        probPoint.transform.position = pLink.entrance.position;
        probPoint.transform.rotation = pLink.entrance.rotation;
        //探针
        leftCollider.enabled = true;
        rightCollider.enabled = false;
        pointId = 0;
        //委托
        pDelloc += new ProbDelloc(addPointToLeftPoint);
        //|-左边岔路
        raycastRoutine(probPoint);
        pDelloc -= new ProbDelloc(addPointToLeftPoint);
        // The second pass starts again from the entrance.
        probPoint.transform.position = pLink.entrance.position;
        probPoint.transform.rotation = pLink.entrance.rotation;
        rightCollider.enabled = true;
        leftCollider.enabled = false;
        // Right-pass points are numbered again from Point0.
        pointId = 0;
        pDelloc += new ProbDelloc(rightPointDelloc);
        //|-右边的岔路
        raycastRoutine(probPoint);
        pDelloc -= new ProbDelloc(rightPointDelloc);
        // Left points still left after shared ones were removed become the left branch.
        pLink.leftTurnPoints.AddRange(leftPointList);
        leftPointList.Clear();
        DestroyImmediate(probPoint);
    }
}
