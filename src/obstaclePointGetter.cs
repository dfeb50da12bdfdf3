/*
 * Relive handling for an obstacle. It arms only once the player stands on the piece that owns it.
 * On relive it may destroy its parent object when the safe box faces away from the camera.
 * bindPlatform sets the relive point to the owning piece's guide point nearest this obstacle and
 * adds it to rpGetterList.
 */
using UnityEngine;
using System.Collections;

public class obstaclePointGetter : CliffPointGetter {
	//路障是否产生卡顿分段
	public bool makeOclussion = true;
	private bool canMakeOclussion = false;

	// Use this for initialization
	IEnumerator Start () {
		CharacterReliveListener.instance.rEvent += ObstacleReliveEvent;
		PlatformLink plink = transform.root.GetComponent<PlatformLink>();
		// Waits every frame until the player is on this obstacle's root piece.
		while( !pcHelper || pcHelper.CurrentPlatform != plink ){
			yield return null;
		}
		canMakeOclussion = true;
	}

	void OnDestroy(){
		CharacterReliveListener.instance.rEvent -= ObstacleReliveEvent;
	}

	void ObstacleReliveEvent () {
		// Does nothing unless the flag is set and the obstacle has been armed.
		if( !makeOclussion || !canMakeOclussion ){
			return ;
		}
		BarrelListener bListener = GetComponent<BarrelListener>();
		PlatformLink plink = transform.root.GetComponent<PlatformLink>();
		if( !bListener || !plink ){
			return ;
		}
		Bounds safeBounds = bListener.safeBox.bounds;
		float maxValue = Mathf.Max(safeBounds.extents.x, safeBounds.extents.z);
		// emptyPoint is the safe box centre moved back along the obstacle's up by the larger
		// horizontal extent.
		Vector3 emptyPoint = safeBounds.center - transform.up * maxValue;
		Vector3 direction = Camera.main.transform.position - emptyPoint;
		direction.y = 0;
		// A negative value means the camera is behind that point along the obstacle's up, ignoring
		// height; the parent is removed only when the parent is not the root.
		float visiableDetect = Vector3.Dot(direction,transform.up);
		if( visiableDetect < 0 && transform.parent != transform.root )
		{
			Destroy(transform.parent.gameObject);
		}
	}

	public void bindPlatform( PlatformLink pLink ){
		BarrelListener bListener = GetComponent<BarrelListener>();
		if( !bListener ){
			return ;
		}
		GameObject emptyObj = new GameObject("R_Near");
		emptyObj.transform.position = bListener.safeBox.bounds.center - bListener.safeBox.transform.up * bListener.totalLength / 2;
		relivePoint = getNearestPoint( transform,pLink );
		SetCurrentPoint(pLink,relivePoint);
		Destroy(emptyObj);
		rpGetterList.Add(this);
	}

	/// <summary>
	/// A linear scan for the guide point closest to sourceTransform; i == 0 seeds the minimum, so
	/// ties keep the earlier point.
	/// </summary>
	public Transform getNearestPoint( Transform sourceTransform,PlatformLink targetLink ){
		float minDst = 0;
		int targetIndex = 0;
		for( int i = 0 ; i < targetLink.walkGuidarPoints.Count ; ++ i ){
			float value = Vector3.Distance(targetLink.walkGuidarPoints[i].position,
			                               sourceTransform.position);
			if( i == 0 || value < minDst ){
				minDst = value;
				targetIndex = i;				
			}
		}
		return targetLink.walkGuidarPoints[targetIndex];
	}
}
