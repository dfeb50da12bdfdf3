/*
 * Moves a transform along a list of points over successive frames, walking from the last element
 * to the first. GoAlongThePoints ignores calls while a walk is running, which isGoing reports, and
 * otherwise starts the coroutine. The coroutine advances a distance along each segment by step per
 * frame. FixTransform places and orients the transform for that distance, and uses getQueenVec to
 * find where each end's sideways axis meets the other end's plane.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QueenCurve : MonoBehaviour {

	public static QueenCurve instance;
	bool needWait;

	public bool isGoing { get { return needWait; } }

	void Awake()
	{
		// The most recently awakened component becomes the static instance.
		instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void GoAlongThePoints(List<GameObject> pointList, Transform trans, float step)
	{
		// Calls made while a walk is running are dropped, not queued.
		if (needWait) 
		{
			return;
		}

		needWait = true;
		StartCoroutine(goAlongThePointsProc(pointList, trans, step));
	}

	IEnumerator goAlongThePointsProc(List<GameObject> pointList, Transform trans, float step)
	{
		//先检查基步，如果listCount是1则什么都不会做，如果listCount >= 2 才会有后续消息
		int index = pointList.Count - 1;

		float totalLength = 0;

		// Each pass walks the segment between index and index-1, so three points give (2,1) and
		// then (1,0); an empty list skips the loop and just clears needWait.
		while (index > 0)
		{
			Transform point1 = pointList[index].transform;
			Transform point2 = pointList[index - 1].transform;

			float baseDistance = Vector3.Distance(point1.position, point2.position);

			// The walk advances by step per frame and carries any overshoot into the next segment:
			// a segment of 5 with step 2 visits 0, 2 and 4 and carries 1 forward.
			while (totalLength < baseDistance)
			{
				FixTransform(totalLength, point1, point2, trans);

				totalLength += step;
				yield return null;
			}
			totalLength -= baseDistance;
			index--;
			yield return null;
		}
		needWait = false;
	}

	public void FixTransform(float totalLength, Transform P1, Transform P2, Transform source)
	{
		//距离为0即相加会有问题
		if (Vector3.Distance (P1.position, P2.position) == 0) 
		{
			return;
		}

		// Each vector holds, in xyz, where one end's right or left axis meets the other end's
		// plane, and in w the ray distance.
		Vector4 p1Vec = getQueenVec (P2, P1);
		Vector4 p2Vec = getQueenVec (P1, P2);
		Vector3 pv1 = new Vector3 (p1Vec.x, p1Vec.y, p1Vec.z);
		Vector3 pv2 = new Vector3 (p2Vec.x, p2Vec.y, p2Vec.z);

		float pd1 = p1Vec.w;
		float pd2 = p2Vec.w;

		// This is the fraction of the segment covered: 2 along a segment of 5 gives 0.4.
		float percentage = totalLength / Vector3.Distance(P1.position, P2.position);

		// pn and pd act as an interpolated pivot and radius; the position is pushed to distance pd
		// from pn, which bends the path into an arc.
		Vector3 pn = Vector3.Slerp (pv1, pv2, percentage);
		float pd = Mathf.Lerp (pd1, pd2, percentage);

		Vector3 pp = Vector3.Slerp(P1.position, P2.position, percentage);

		Vector3 f = pp - pn;
		pp = pn + f.normalized * pd;
	
		source.position = pp;
		source.rotation = Quaternion.Slerp(P1.rotation, P2.rotation, percentage);

		// Forward is set perpendicular to the radius and the interpolated up, and flipped to match
		// the interpolated forward; LookRotation then uses world up.
		Vector3 fv = Vector3.Cross(f, source.up);
		if (Vector3.Dot(fv, source.forward) < 0) 
		{
			fv *= -1;
		}

		source.rotation = Quaternion.LookRotation(fv);
	}

	public Vector4 getQueenVec(Transform planePoint, Transform sourcePoint)
	{
		// This plane passes through planePoint and contains its right and forward axes.
		Plane p = new Plane (planePoint.position, planePoint.position + planePoint.right, planePoint.position + planePoint.forward);
		Ray rightRay = new Ray (sourcePoint.position, sourcePoint.right);
		Ray leftRay = new Ray (sourcePoint.position, - sourcePoint.right);

		float distance = 0;
		Vector3 hitPoint;

		// Right is tried before left. Plane.Raycast fails for a parallel ray or one pointing away
		// from the plane, and when both fail, zero is returned.
		if (p.Raycast (rightRay, out distance)) 
		{
			//点一
			hitPoint = sourcePoint.position + distance * rightRay.direction;
		}
		else if(p.Raycast (leftRay, out distance))
		{
			//点2
			hitPoint = sourcePoint.position + distance * leftRay.direction;
		}
		else
		{
			return Vector4.zero;
		}
		return new Vector4 (hitPoint.x, hitPoint.y, hitPoint.z, distance);
	}
}
