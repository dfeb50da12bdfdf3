/*
 * Interpolates rotations and positions for walkGuidarPoints on pLink that fall between the key
 * indices listed in indexList. Keys, and indices at or past the last key, return their own stored
 * local transform. For anything else, getPTransforms finds the key segment around the index, picks
 * four neighbouring key transforms and writes the shared field t. getSquad and getHermiteInternal
 * must call it before they read t.
 */
using UnityEngine;
using System.Collections.Generic;

public class easyRoadHelp
{
	/// <summary>
	/// Position in 0..1 inside the current key segment, written by getPTransforms and read straight
	/// after by the interpolators.
	/// </summary>
	private float t;
	/// <summary>
	/// Key indices in ascending order, which the segment search relies on; it must hold at least
	/// one entry or the first check in each interpolator throws.
	/// </summary>
	public List<int> indexList = new List<int>();



	public Quaternion getSquad(PlatformLink pLink,int index)
	{

		// Keys and trailing points need no blending, so the stored rotation is returned directly.
		if (indexList.Contains(index) || index >= indexList[indexList.Count -1])
		{
			return pLink.walkGuidarPoints[index].localRotation;
		}

		Transform[] _tArray = getPTransforms(pLink,index);

		Quaternion p0 = _tArray[0].localRotation;
		Quaternion p1 = _tArray[1].localRotation;
		Quaternion p2 = _tArray[2].localRotation;
		Quaternion p3 = _tArray[3].localRotation;

        // Squad control quaternions for the inner segment p1 to p2, each built from a point and
        // its two neighbours.
        Quaternion a = MathUtils.GetSquadIntermediate(p0, p1, p2);
		Quaternion b = MathUtils.GetSquadIntermediate(p1, p2, p3);

        Debug.Log(t);
		return MathUtils.GetQuatSquad(t, p1, p2, a, b);
	}


    public Vector3 getHermiteInternal(PlatformLink pLink, int index)
	{
		if (indexList.Contains(index) || index >= indexList[indexList.Count -1])
		{
			return pLink.walkGuidarPoints[index].localPosition;
		}

		Transform[] _tArray = getPTransforms(pLink,index);

		Vector3 p0 = _tArray[0].localPosition;
		Vector3 p1 = _tArray[1].localPosition;
		Vector3 p2 = _tArray[2].localPosition;
		Vector3 p3 = _tArray[3].localPosition;

		// Hermite curve from http://en.wikipedia.org/wiki/Cubic_Hermite_spline
		float t2 = t * t;
		float t3 = t2 * t;

		// Tension 0.5 makes each tangent half the chord across its neighbours, e.g. p0 = 0 and p2
		// = 4 give m0 = 2.
		float tension = 0.5f;
		Vector3 m0 = tension * (p2 - p0);
		Vector3 m1 = tension * (p3 - p1);

		// Hermite basis weights: t = 0 gives c1 = 1 and returns p1, t = 1 gives c2 = 1 and returns
		// p2.
		float c1 = 2 * t3 - 3 * t2 + 1;
		float c2 = -2 * t3 + 3 * t2;
		float c3 = t3 - 2 * t2 + t;
		float c4 = t3 - t2;

		return c1 * p1 + c2 * p2 + c3 * m0 + c4 * m1;
	}


	public Transform[] getPTransforms(PlatformLink pLink,int index)
	{
		Transform[] _pTArray = new Transform[4];

		for (int x = 0; x < indexList.Count - 1; x ++) 
		{
			if (index > indexList[x] && index < indexList[x + 1])
			{
				// The curve runs between the two keys around index, with the key before and the key
				// after as its neighbours, e.g. keys 0, 10, 20, 30 and index 15 give t = 5 / 10.
				if(index < indexList[indexList.Count - 4])
				{
					// Max clamps the leading neighbour to key 0 in the first segment.
					_pTArray[0] = pLink.walkGuidarPoints[indexList[Mathf.Max(x-1, 0)]];
					_pTArray[1] = pLink.walkGuidarPoints[indexList[x]];
					_pTArray[2] = pLink.walkGuidarPoints[indexList[x+1]];
					_pTArray[3] = pLink.walkGuidarPoints[indexList[x+2]];
	
					t = (index - indexList[x]) * 1.0f / (indexList[x+1] - indexList[x]);
					return _pTArray;
				}
				else
				{
					// Near the end, the key after stays on the last key.
					_pTArray[0] = pLink.walkGuidarPoints[indexList[Mathf.Max(x-1, 0)]];
					_pTArray[1] = pLink.walkGuidarPoints[indexList[x]];
					_pTArray[2] = pLink.walkGuidarPoints[indexList[x+1]];
					_pTArray[3] = pLink.walkGuidarPoints[indexList[Mathf.Min(x+2, indexList.Count - 1)]];
					
					t = (index - indexList[x]) * 1.0f / (indexList[x+1] - indexList[x]);
					return _pTArray;
				}

			}
		}
		// No open segment contains index, so t is reset and the array entries stay null.
		t = 0;
		return _pTArray;
	}
}
