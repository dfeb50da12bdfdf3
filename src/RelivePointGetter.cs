/*
 * Marks a relive spot on a platform. On Start it takes the guide point of its root PlatformLink
 * nearest to itself, then steps back turnBackDistance along the guide points, crossing into
 * earlier links when needed, to choose reliveLink and pointIndex. When the runner's root collider
 * enters during an active game, it hands itself to CharacterReliveListener. GoBack later moves the
 * runner back frame by frame. Instances stay listed in rpGetterList from Start until OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//两条线内部的连接,只能是直线
public class RelivePointGetter : MonoBehaviour {
	public static List<RelivePointGetter> rpGetterList = new List<RelivePointGetter>();

	[HideInInspector]
	public List<PlatformLink> pLinkList = new List<PlatformLink>();

	protected int pointIndex = 0;
	protected PlatformLink reliveLink = null;
	/// <summary>
	/// The nearest guide point before stepping back, exposed as reliveIndex.
	/// </summary>
	protected int startIndex;

	private bool needWait = false;
	protected PlatformLink overideLink = null;

	protected PlayerControllerHelper pcHelper{
		get{
			return PlayerControllerHelper.instance;
		}
	}

	public int reliveIndex{
		get{
			return startIndex;
		}
	}

	void Start(){
		PlatformLink pLink = transform.root.GetComponent<PlatformLink>();
		SetCurrentPoint(pLink,transform);
		rpGetterList.Add(this);
	}

	protected void OnDestroy(){
		rpGetterList.Remove(this);
	}

	protected void OnTriggerEnter(Collider other){
		if( !GameManager.instance.isGameActive() ){
			return ;
		}
		if( pcHelper && pcHelper.transform.root.collider == other ){
			CharacterReliveListener.instance.setReliveInfo(this);
		}
	}
	public void SetCurrentPoint( PlatformLink pLink ,Transform sourceTransform )
	{
		if( !pLink || !sourceTransform ){
			return ;
		}
		// Strict less-than means the first of equally near points wins; with no guide points,
		// pointIndex keeps its old value.
		float minDst = 0;
		for( int i = 0 ; i < pLink.walkGuidarPoints.Count ; ++ i ){
			float value = Vector3.Distance(pLink.walkGuidarPoints[i].position,
			                               sourceTransform.position);
			if( i == 0 || value < minDst ){
				minDst = value;
				pointIndex = i;				
			}
		}
		startIndex = pointIndex;
		SetRelivePoint(pLink);
	}

	/// <summary>
	/// Same nearest-point search for any position, leaving state untouched: -1 with no link, 0 when
	/// the link has no guide points.
	/// </summary>
	public int getMaxIndex(PlatformLink pLink,Vector3 point ){
		if( !pLink ){
			return -1;
		}
		float minDst = 0;
		int targetIndex = 0;
		for( int i = 0 ; i < pLink.walkGuidarPoints.Count ; ++ i ){
			float value = Vector3.Distance(pLink.walkGuidarPoints[i].position,
			                               point);
			if( i == 0 || value < minDst ){
				minDst = value;
				targetIndex = i;				
			}
		}
		return targetIndex;
	}
	
	public void SetRelivePoint( PlatformLink pLink ){
		// Example: turnBackDistance 2 and pointStep 0.5 give 4 points; from index 10 the relive
		// point is 6 on this link, while from index 3 one point remains, so a 20-point earlier
		// link gives index 19.
		int turnBackPointCount = Mathf.RoundToInt( ValidDatas.instance.turnBackDistance /  pLink.pointStep );
		//一直回退最多可以退2米的距离，currentIndex是当前的index值，如果
		//反方向的距离大于 2 ，那么直接采用pointIndex - 2
		//否则查找上一段平台
		if( pointIndex - turnBackPointCount > 0 ){
			pointIndex = pointIndex - turnBackPointCount;
			reliveLink = pLink;
		}
		else{
			int nextBackPointCount = turnBackPointCount - pointIndex;
			PlatformLink nextLink = pLink;
			PlatformLink targetLink = null;
			// If no earlier link exists, reliveLink and pointIndex keep their previous values.
			while( (targetLink = preConnectLink(nextLink) ) != null ){
				pLinkList.Add(targetLink);
				if( targetLink.walkGuidarPoints.Count > nextBackPointCount ){
					pointIndex = targetLink.walkGuidarPoints.Count - nextBackPointCount;
					reliveLink = targetLink;
					break;
				}
				nextBackPointCount -= targetLink.walkGuidarPoints.Count;
				nextLink = targetLink;
			}
		}
	}

	/// <summary>
	/// Scans PlatformLink.linkList in order for the first link whose first exit is pLink; null if
	/// none.
	/// </summary>
	public static PlatformLink preConnectLink( PlatformLink pLink ){
		for( int i = 0 ; i < PlatformLink.linkList.Count ; ++i ){
			if( PlatformLink.linkList[i].exitLinks.Length == 0 ){
				continue;
			}
			if( PlatformLink.linkList[i].exitLinks[0] == pLink){
				return PlatformLink.linkList[i];
			}
		}
		return null;
	}

	public static bool isPrelinkOf( PlatformLink preLink,PlatformLink currentLink ){
		if( !preLink || !currentLink ){
			return false;
		}
		if( preLink.exitLinks.Length == 0 ){
			return false;
		}
		return preLink.exitLinks[0] == currentLink;
	}

	public bool isGoing {
		get{
			return needWait;
		}
	}

	/// <summary>
	/// needWait stops a second coroutine from starting while one runs; isGoing reports it.
	/// </summary>
	public void GoBack(){
		if( needWait ){
			return ;
		}
		needWait = true;
		StartCoroutine(goBackProc());
	}

	/// <summary>
	/// Each frame counts maxForwardSpeed as distance until turnBackDistance is reached (2 at 0.5
	/// takes 4 frames), then keeps calling ReliveGoBack until ValidDatas reports play again.
	/// </summary>
	private IEnumerator goBackProc( ){
		float totalBack = ValidDatas.instance.turnBackDistance;
		float subDistance = 0;
		while( subDistance < totalBack ){
			pcHelper.GoBack( );
			pcHelper.ReliveGoBack( );
			subDistance += pcHelper.maxForwardSpeed;
			yield return null;
		}
		needWait = false;
		while( !ValidDatas.instance.IsGamePlaying ){
			pcHelper.ReliveGoBack( );
			yield return null;
		}
	}
}
