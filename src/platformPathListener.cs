/*
 * Editor tool that records a walk path over surfaces on attachLayer by stepping sourcePoint along
 * them and dropping a walkPoint object at each hit. recordPath follows a single floor, while
 * recordComplexPath centres between two side walls. Both rebuild walkPointList from scratch and
 * restore sourcePoint's pose. The runtime helpers read the result back: create copies the first
 * point's pose, and getLerpValue gives the position between points.
 */
using UnityEngine;
using System.Collections.Generic;

public class platformPathListener : MonoBehaviour {

    public Transform sourcePoint;
    public SlotPosition sp = SlotPosition.Right;
    public string pathDictionary = "fyzb_Front";
    public List<GameObject> walkPointList = new List<GameObject>();

    /// <summary>
    /// Rays start this far along sourcePoint's forward and cast back against it, so forward must
    /// point away from the surface.
    /// </summary>
    public float examHeight = 10;
    /// <summary>
    /// Distance moved along the path between recorded points.
    /// </summary>
    public float examStep = 0.3f;
    public Color pathColor = Color.red;
    public string attachLayer = "SpeedUp";

    private PlayerControllerHelper pcHelper
    { get { return PlayerControllerHelper.instance; } }

    RaycastHit hit;
    RaycastHit leftHit;
    RaycastHit rightHit;
    int walkIndex = 0;

    public GameObject create(GameObject gameObj) {
        GameObject
            returnObj = new GameObject(gameObj.name + "Reffer");

        // Needs at least one recorded point; an empty walkPointList throws on index 0.
        returnObj.transform.position =
            walkPointList[0].transform.position;

        returnObj.transform.rotation =
            walkPointList[0].transform.rotation;

        return returnObj;
    }

    /// <summary>
    /// Fractional part of subDistance measured in examStep units: 0.75 with a step of 0.3 gives
    /// 2.5, so 0.5. The int cast truncates toward zero, so -0.45 gives -0.5.
    /// </summary>
    public float getLerpValue(float subDistance) {
        return subDistance / examStep -
            (int)(subDistance / examStep);
    }

    public float getSlotValue() {
        switch (sp) {
            case SlotPosition.Left:
                return -pcHelper.MaxRange;
            case SlotPosition.Center:
                return 0;
            case SlotPosition.Right:
                return pcHelper.MaxRange;
            // Any value outside the three lanes maps to positive infinity.
            default:
                return float.PositiveInfinity;
        }
    }

    [ContextMenu("记录轨迹线")]
    public void recordPath() {
        if (!sourcePoint) {
            Debug.Log("请指定rourcePoint");
            return;
        }

        deletePath();

        Vector3 startPos = sourcePoint.position;
        Quaternion startRot = sourcePoint.rotation;

        walkIndex = 0;

        Ray moveRay = new Ray(sourcePoint.position + sourcePoint.forward * examHeight,
            -sourcePoint.forward);

        // Each pass stands on the next hit; the loop ends at the first ray that misses
        // attachLayer.
        while (Physics.Raycast(moveRay, out hit,
            Mathf.Infinity, 1 << LayerMask.NameToLayer(attachLayer))) {

            sourcePoint.position = hit.point;

            // The hit normal crossed with the point's right is the surface tangent along the path.
            // Flipping it to agree with the previous up keeps the walk heading the same way: a
            // normal of (0,1,0) and a right of (1,0,0) give (0,0,-1), negated if up was (0,0,1).
            Vector3 rightRot = Vector3.Cross(hit.normal, sourcePoint.right);
            if (Vector3.Dot(rightRot, sourcePoint.up) < 0) {
                rightRot = -rightRot;
            }

            // The new pose faces out of the surface with the tangent as up, so the next step moves
            // along the surface.
            sourcePoint.rotation = Quaternion.LookRotation(hit.normal, rightRot);

            GameObject walkPoint = new GameObject("walkPoint" + walkIndex.ToString());

            walkPoint.transform.position = sourcePoint.position;
            walkPoint.transform.rotation = sourcePoint.rotation;
            walkPoint.transform.parent = sourcePoint.parent;
            walkPointList.Add(walkPoint);

            walkIndex++;
            sourcePoint.transform.position += sourcePoint.transform.up * examStep;
            moveRay = new Ray(sourcePoint.position + sourcePoint.forward * examHeight,
                -sourcePoint.forward);
        }

        // sourcePoint is moved while walking, so its starting pose is put back.
        sourcePoint.position = startPos;
        sourcePoint.rotation = startRot;
        walkIndex = 0;
    }

    [ContextMenu("记录精确复杂轨迹线")]
    public void recordComplexPath() {
        if (!sourcePoint) {
            Debug.Log("请指定rourcePoint");
            return;
        }

        deletePath();

        Vector3 startPos = sourcePoint.position;
        Quaternion startRot = sourcePoint.rotation;

        walkIndex = 0;

        Ray leftRay = new Ray(sourcePoint.position + 
            sourcePoint.forward * examHeight, -sourcePoint.right);
        Ray rightRay = new Ray(sourcePoint.position + 
            sourcePoint.forward * examHeight, sourcePoint.right);

        bool lHit = Physics.Raycast(leftRay, out leftHit,
                        Mathf.Infinity, 1 << LayerMask.NameToLayer(attachLayer));

        bool rHit = Physics.Raycast(rightRay, out rightHit,
                        Mathf.Infinity, 1 << LayerMask.NameToLayer(attachLayer));

        // Recording continues only while both side rays find a wall; the floor is then sought
        // below the midpoint of the two wall hits.
        while (lHit && rHit) {

            Ray moveRay = new Ray((leftHit.point + rightHit.point) / 2f,
                -sourcePoint.forward);

            bool hasHit = Physics.Raycast(moveRay, out hit,
                        Mathf.Infinity, 1 << LayerMask.NameToLayer(attachLayer));

            if (!hasHit) {
                break;
            }

            sourcePoint.position = hit.point;

            Vector3 leftRot = Vector3.Cross(hit.normal, leftHit.normal);
            if (Vector3.Dot(leftRot, sourcePoint.up) < 0) {
                leftRot = -leftRot;
            }

            Vector3 rightRot = Vector3.Cross(hit.normal, rightHit.normal);
            if (Vector3.Dot(rightRot, sourcePoint.up) < 0) {
                rightRot = -rightRot;
            }

            // The tangent is the average of the floor-wall crossings from each side, each flipped
            // to agree with the current up.
            Vector3 finalRot = (leftRot + rightRot) / 2;

            sourcePoint.rotation = Quaternion.LookRotation(hit.normal, finalRot);

            GameObject walkPoint = new GameObject("walkPoint" + walkIndex.ToString());

            walkPoint.transform.position = sourcePoint.position;
            walkPoint.transform.rotation = sourcePoint.rotation;
            walkPoint.transform.parent = sourcePoint.parent;
            walkPointList.Add(walkPoint);

            walkIndex++;
            sourcePoint.transform.position += sourcePoint.transform.up * examStep;

            leftRay = new Ray(sourcePoint.position + sourcePoint.forward * examHeight,
                -sourcePoint.right);
            rightRay = new Ray(sourcePoint.position + sourcePoint.forward * examHeight,
                sourcePoint.right);

            lHit = Physics.Raycast(leftRay, out leftHit,
                        Mathf.Infinity, 1 << LayerMask.NameToLayer(attachLayer));

            rHit = Physics.Raycast(rightRay, out rightHit,
                        Mathf.Infinity, 1 << LayerMask.NameToLayer(attachLayer));
        }

        sourcePoint.position = startPos;
        sourcePoint.rotation = startRot;
        walkIndex = 0;
    }

    [ContextMenu("删除轨迹点")]
    public void deletePath() {
        // The list is emptied before the copy is destroyed; DestroyImmediate removes the objects
        // at once, which also works outside play mode.
        GameObject[] inSceneObjs = walkPointList.ToArray();
        walkPointList.Clear();

        for (int i = 0; i < inSceneObjs.Length; i++)
            DestroyImmediate(inSceneObjs[i]);
    }
}
