/*
 * Builds a chain of track pieces at run time. When a piece starts, it adds itself to a shared
 * static list and waits until that list holds no more than platMaxCount pieces. It then creates
 * one successor per exit transform and uses Link to place each so its entrance meets that exit. A
 * successor comes from the boss lookup first, then a queued team name, and otherwise a random
 * pLinks entry, weighted by probabilities and capped by canContinueLay. As the player advances,
 * getCurrentGuidar moves startIndex along walkGuidarPoints; at the end of a piece it hands the
 * player to the nearest exit piece and clears this one, and the cleared pieces are destroyed later
 * in coroutines once canDestroy allows it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handlers subscribed to gpc_Event have this signature; when several are subscribed, connectPoint
/// returns the value of the last one invoked.
/// </summary>
public delegate Transform getPreConnectPoint( );

public class PlatformLink : MonoBehaviour {
	public Color debugLineColor = Color.black;
	public bool autoLinkNext = true;
	public bool freezeHorMove = false;
	public bool cliff = false;
	public bool acceptAwards = true;
	/// <summary>
	/// Spacing in world units between the guide points that InsertWalkPointList creates.
	/// </summary>
	public float pointStep = 1.5f;
	/// <summary>
	/// 相对于上一个连接平台的自旋平台命名前缀，
	/// 利用它限制InSceneMaxQuality
	/// </summary>
	public string refferName = string.Empty;
	/// <summary>
	/// 内部连接个数,-1表示无限制
	/// </summary>
	public int InSceneMaxQuality = -1;

	/// <summary>
	/// 场景内存在的总个数
	/// </summary>
	public int platMaxCount = 10;
	
	public Transform entrance;
	public Transform leftTurnConnect;
	public Transform rightTurnConnect;
	public Transform startJumpTrigger;
	public Transform endJumpConnect;

	/// <summary>
	/// Candidates for a random successor; getLinkId remaps an index through probabilities, so the
	/// two arrays are matched by index.
	/// </summary>
	public PlatformLink[] pLinks = new PlatformLink[] { };

	// These platforms will be instantiated later
	public Transform[] exits;

	/// <summary>
	/// Percent weights per pLinks entry; getLinkId maps them back by value, so two equal weights
	/// always resolve to the first entry holding that weight.
	/// </summary>
	[HideInInspector]
	public float[] probabilities = new float[] { };

	/// <summary>
	/// Queue of team names, used front first by Start; what remains is copied into each successor,
	/// so the queue carries down the chain.
	/// </summary>
	[HideInInspector]
	public List<string> teamNameList = new List<string>();

	/// <summary>
	/// The three lane lists are handed to ThreeLine_CoinPut when the piece is destroyed.
	/// </summary>
	[HideInInspector]
	public List<GameObject> leftCoinList = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> middleCoinList = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> rightCoinList = new List<GameObject>();

	/// <summary>
	/// When true, Start skips the canContinueLay reroll loop and keeps the first random index.
	/// </summary>
	[HideInInspector]
	public bool probabilityRandom;

	/// <summary>
	/// Successors in the same order as exits; Start fills it, and getCurrentGuidar and
	/// ClearTargetLinkRoutine walk it.
	/// </summary>
	[HideInInspector]
	public PlatformLink[] exitLinks = new PlatformLink[] { };
	
	[HideInInspector]
	public bool dead;

	/// <summary>
	/// Ordered path points; startIndex indexes into it, and Link aligns a successor's first point
	/// under this list's last point.
	/// </summary>
	public List<Transform> walkGuidarPoints = new List<Transform>();
	public List<Transform> leftTurnPoints = new List<Transform>();
	public List<Transform> rightTurnPoints =new List<Transform>();
	//存储的是直接跳跃的点,就是与其它的平台没有通道连接,而是直接蹦到下一个平台
	//这样分数越简单
	public List<Vector3> controlPoints = new List<Vector3>();

	/// <summary>
	/// Shared by every instance; its size gates creation in Start.
	/// </summary>
	protected static List<PlatformLink> pLinkList = new List<PlatformLink>();

	private PlayerController pController = null;

	/// <summary>
	/// Distance left over from getCurrentGuidar; it is static, so it carries from one piece to the
	/// next.
	/// </summary>
	private static float offValue = 0;
	public static Transform cmpPoint = null;
	/// <summary>
	/// Set by canDestroy; a piece for which isPrelinkOf(currentPrePlatform, piece) holds is also
	/// kept alive.
	/// </summary>
	public static PlatformLink currentPrePlatform = null;
	/// <summary>
	/// Cleared by ClearTargetLinkRoutine; Start checks it before linking and again after its reroll
	/// wait, so a cleared piece creates no successors.
	/// </summary>
	protected bool canLink = true;	//连接标记
	private bool cleared = false;	//清理标记
	private bool linkCreated = false;
	private float missingValue = 0;
	private RaycastHit hit;

	[HideInInspector]
	public event getPreConnectPoint gpc_Event;
	/// <summary>
	/// Link uses this in place of the last walk point when the new piece has autoLinkNext off; it
	/// returns null when nothing is subscribed.
	/// </summary>
	public Transform connectPoint( ){
		if( gpc_Event == null ){
			return null;
		}
		return gpc_Event( );
	}

	#region 公共属性

	/// <summary>
	/// Returns the live shared list, not a copy, so callers see and can change its contents.
	/// </summary>
	public static List<PlatformLink> linkList{
		get{
			return pLinkList;
		}
	}

	/// <summary>
	/// 当前平台上下起伏值，该值与速度相关
	/// </summary>
	public float PointOff{
		// Reads the static offValue, so every piece reports the same number.
		get{
			return offValue;
		}
	}

	#endregion

	/// <summary>
	/// 插入导航点,每相隔pointStep个单位插入一个导航点
	/// 该点的上去的高度由bendMax来控制
	/// </summary>
	/// <param name="target"></param>
	public void InsertWalkPointList( Transform target, float bendMax = 2 ){
		Vector3 firstCopy = walkGuidarPoints[walkGuidarPoints.Count - 1].position;
		// The curve starts at the point at startIndex, and every point after it is removed first,
		// so the new points replace the rest of the path.
		Transform sourceTransform = walkGuidarPoints[startIndex];
		if( walkGuidarPoints.Count - startIndex >= 2 ){
			// Keeps indices 0 to startIndex; for example, with Count 10 and startIndex 3 this
			// removes 6 points, at indices 4 to 9.
			int removeCount = walkGuidarPoints.Count - startIndex - 1;
			walkGuidarPoints.RemoveRange(startIndex + 1,removeCount);
		}
		float totalLength = 0;
		// After the trim, the last point is the start point, so this is the straight distance from
		// that point to target.
		float nextLength = Vector3.Distance(target.position,walkGuidarPoints[walkGuidarPoints.Count - 1].position);
		// A point is added every pointStep until the running length passes nextLength; for
		// example, nextLength 4 and pointStep 1.5 give amounts 0.375, 0.75 and 1.125.
		while(totalLength < nextLength)
		{
			totalLength += pointStep;
			float amount = totalLength/ nextLength;
			GameObject lGameObject = new GameObject("walkGuidar" + walkGuidarPoints.Count );
			// The point lies on a Vector3.Slerp between the two positions, lifted by a half-sine
			// arc that is bendMax when amount is 0.5.
			lGameObject.transform.position = Vector3.Slerp( sourceTransform.position, target.position, amount ) + Vector3.up * bendMax * Mathf.Sin( amount * Mathf.PI ) ;
			lGameObject.transform.rotation = Quaternion.Slerp(sourceTransform.rotation,target.rotation,amount);
			lGameObject.transform.parent = transform;
			walkGuidarPoints.Add(lGameObject.transform);
		}
	}
	
	// Use this for initialization
	IEnumerator Start(){
		// Waits one frame at a time for the relive listener and the player controller before
		// registering.
		GameManager.instance.onPauseGame += OnPauseGame;
		while( !CharacterReliveListener.instance ){
			yield return null;
		}
		CharacterReliveListener.instance.rEvent += Relive;
		while( ( pController = PlayerController.instance ) == null ){
			yield return null;
		}
		// The piece registers before the size wait, so it counts toward platMaxCount itself.
		pLinkList.Add( this );

		// Creation stalls here until clearing removes older pieces from the list.
		while( pLinkList.Count > platMaxCount ){
			yield return null;
		}
		if( !canLink ){
			yield break;
		}
		exitLinks = new PlatformLink[exits.Length];
		for( int i = 0 ; i < exits.Length ; ++i ){
			PlatformLink targetLink = null;

			LevelTeamManager ltManager = LevelTeamManager.instance;
			// When the novice road is unfinished and the one queued team name resolves to a
			// TeamListener, boss mode starts and the flag is set, so this runs once.
			if( !ltManager.noviceRoadFinish &&
				teamNameList.Count == 1 ){
				//如果是新手关
				TeamListener tListener = TeamManager.instance.getTargetLink(teamNameList[0]) as TeamListener;
				if( tListener ){
					//进入boss关
					BossListener.instance.enterBossMode(ltManager.defaulBosstMark);
					ltManager.noviceRoadFinish = true;
					DataManager.instance.freezeBoss = false;
				}
			}

			//先获取是否存在boss关
			targetLink = BossListener.instance.getTargetLink(this);
			if( !targetLink ){
				// A queued team name takes precedence over the random pick, and it is removed from
				// the queue before the queue is passed on.
				if( teamNameList.Count != 0 ){
					targetLink = TeamManager.instance.getTargetLink(teamNameList[0]);
					//必须clear,但不立刻销毁
					teamNameList.RemoveAt(0);
				}
				else{
					int linkId = Random.Range(0,pLinks.Length);
					// Rerolls once per frame until canContinueLay accepts the candidate, and the
					// piece can be cleared while it waits.
					while( !canContinueLay(pLinks[linkId]) && !probabilityRandom ){
						linkId = Random.Range(0,pLinks.Length);
						yield return null;
					}
					// The piece may have been cleared while it waited.
					if( !canLink ){
						yield break;
					}
					linkId = getLinkId(linkId);
					targetLink = pLinks[linkId];
				}
			}
			// A copy of the chosen piece is instantiated; it receives the rest of the team queue
			// before Link positions it.
			targetLink = Instantiate(targetLink) as PlatformLink;
			targetLink.teamNameList.AddRange(teamNameList);
			targetLink.Link(exits[i]);
			exitLinks[i] = targetLink;
		}
	}

	/// <summary>
	/// 通过概率值重新调整LinkIds值
	/// </summary>
	/// <param name="linkId"></param>
	/// <returns></returns>
	public int getLinkId( int linkId ){
		// Sorts a copy of the weights in ascending order and compares a roll with their running
		// sum; for example, {50, 20, 30} sorts to 20, 30, 50, and a roll of 45 stops at 30 (sum
		// 50), which maps back to index 2.
		List<float> tempList = new List<float>();
		tempList.AddRange(probabilities);
		tempList.Sort();
		// These are integer arguments, so the roll is a whole number from 0 to 99.
		float amount = Random.Range(0,100);
		float totalAmount = 0;
		float obtainAmount = 0;
		// If the sum never reaches the roll, obtainAmount ends as the largest weight.
		for( int i = 0 ; i < tempList.Count ; ++ i ){
			obtainAmount = tempList[i];
			totalAmount += obtainAmount;
			if( amount <= totalAmount ){
				break;
			}
		}

		//obtainAmount是需要的目标概率值
		for( int i = 0 ; i < probabilities.Length ; ++ i ){
			if( probabilities[i] == obtainAmount ){
				linkId = i;
				break;
			}
		}
		return linkId;
	}

	/// <summary>
	/// Position of the player's current point in walkGuidarPoints; getNextGuidar advances it.
	/// </summary>
	[HideInInspector]
	public int startIndex = 0;
	/// <summary>
	/// Leaves startIndex unchanged when walkPoint is not in the list.
	/// </summary>
	public void setStartIndex( Transform walkPoint){
		for( int i = 0 ; i < walkGuidarPoints.Count ; ++ i ){
			if( walkGuidarPoints[i] == walkPoint ){
				startIndex = i;
				break;
			}
		}
	}

	/// <summary>
	/// Moves startIndex forward to the first point, from startIndex on, that lies ahead of the
	/// player by a positive dot with the player's forward; it never moves back, and it stays put if
	/// no point is ahead.
	/// </summary>
	public void fixStartIndex( ){
		PlayerControllerHelper pcHelper = PlayerControllerHelper.instance;
		if( !pcHelper ){
			return;
		}
		Transform pTransform = pcHelper.transform;
		if( !pTransform ){
			return;
		}
		for( int i = startIndex ; i < walkGuidarPoints.Count ; ++ i ){
			Vector3 msubPoint = walkGuidarPoints[i].position - pTransform.position;
			// Height is dropped, so slopes do not affect the test for ahead.
			msubPoint.y = 0;
			float value = Vector3.Dot( msubPoint, pTransform.forward );
			if( value > 0 ){
				startIndex = i;
				break;
			}
		}
	}

	public int getIndex(Transform walkPoint){
		for( int i = 0 ; i < walkGuidarPoints.Count ; ++ i ){
			if( walkGuidarPoints[i] == walkPoint ){
				return i;
			}
		}
		// Not found returns 0, the same result as a match at index 0.
		return 0;
	}

	public Transform getCurrentGuidar( ){
		//返回Point
		float fix = offValue + PlayerControllerHelper.instance.maxForwardSpeed;
		// For example, fix 3 with segments 1 and 2.5: the first segment is used up, leaving 2 in
		// offValue, and the second is longer, so its start point is returned while startIndex
		// already points at its end.
		while( true ){
			Transform sourceTransform = walkGuidarPoints[startIndex];
			Transform nextPoint = getNextGuidar();
			// At the end of the path, the exit piece whose origin is nearest the last point
			// becomes the player's platform, this piece and every other branch are cleared, and
			// the result is the new piece's next point.
			if( !nextPoint  && autoLinkNext){
				float minDst = -1;
				PlatformLink uLink = null;
				for( int i = 0 ; i < exitLinks.Length ; ++ i ){
					float mValue = Vector3.Distance(exitLinks[i].transform.position,
					                                walkGuidarPoints[walkGuidarPoints.Count - 1].position);
					// minDst of -1 means no candidate has been found yet.
					if( mValue < minDst || minDst == -1 ){
						minDst = mValue;
						uLink = exitLinks[i];
					}
				}
				PlayerControllerHelper.instance.SetPlatform( uLink );
				Debug.Log("HEREB");
				ClearTargetLinkRoutine(this,uLink);
				return uLink.getNextGuidar( );
			}
			else if( !nextPoint && !autoLinkNext ){
				//如果已经是终点就返回
				return null;
			}
			float segmentLength = Vector3.Distance(nextPoint.position,sourceTransform.position);
			// offValue changes only when a segment is used up, so a call that returns at once
			// leaves it as it was.
			if( fix > segmentLength ){
				fix -= segmentLength;
				offValue = fix;
			}
			else{
				return sourceTransform;
			}
		}
	}

	protected Transform getNextGuidar( ){
		int i = startIndex + 1;
		Transform target = null;
		// A point must exist after the next one; for example, with Count 5 and startIndex 3, i is
		// 4, which is not less than 4, so the result is null and the path has ended.
		if( i < walkGuidarPoints.Count - 1  ){
			target = walkGuidarPoints[i];
			startIndex = i;
			cmpPoint = walkGuidarPoints[i+1];
		}
		return target;
	}

	void Relive(){
		offValue = 0;
	}

	void OnDestroy(){
		// The pause handler is removed in delayDestroy instead.
		CharacterReliveListener.instance.rEvent -= Relive;
		ThreeLine_CoinPut.instance.addCollectingCoins(leftCoinList);
		ThreeLine_CoinPut.instance.addCollectingCoins(middleCoinList);
		ThreeLine_CoinPut.instance.addCollectingCoins(rightCoinList);
	}

	/// <summary>
	/// Appends the listener's walk points after any existing ones, in the listener's order.
	/// </summary>
	public void addRange( platformPathListener ppListener ){
		List<GameObject> gameObjectList = ppListener.walkPointList;
		for( int i = 0 ; i < gameObjectList.Count ; ++i )
		{
			walkGuidarPoints.Add(gameObjectList[i].transform);
		}
	}

	/// <summary>
	/// Counts registered pieces whose name starts with refferName, or with the candidate's own name
	/// when refferName is empty, and allows the candidate while that count is below
	/// InSceneMaxQuality; with a cap of 2 and two matches, it returns false.
	/// </summary>
	public bool canContinueLay( PlatformLink targetLink ){
		int linkCount = 0;
		if( targetLink.InSceneMaxQuality == -1 ){
			return true;
		}
		string refferStr = (targetLink.refferName == string.Empty) ? targetLink.name : targetLink.refferName;
		for( int i = 0 ; i < pLinkList.Count ; ++ i ){
			// Unity gives instantiated copies the source name plus "(Clone)", so the prefix test
			// matches them; destroyed entries fail the null check.
			if( pLinkList[i] && pLinkList[i].name.StartsWith(refferStr) ){
				++ linkCount;
			}
		}
		return linkCount < targetLink.InSceneMaxQuality;
	}

	public void Link(Transform other_Exit)
	{
		// Keeps the piece's rotation relative to its entrance while turning the entrance to look
		// along the exit's forward, with the exit's up flipped.
		Vector3 originDeltaEuler = transform.eulerAngles - entrance.eulerAngles;
		Quaternion eulerQuat = Quaternion.LookRotation(other_Exit.forward,-other_Exit.up);
		transform.eulerAngles = eulerQuat.eulerAngles + originDeltaEuler;

		// Translates the piece so its entrance lands exactly on the exit.
		Vector3 offset = transform.position - entrance.position;
		transform.position = other_Exit.position + offset;

		PlatformLink preLink = other_Exit.root.GetComponent<PlatformLink>();
		if( !preLink || preLink.walkGuidarPoints.Count == 0 ){
			return;
		}

		// If the predecessor has both left and right turn points, only the entrance alignment is
		// used.
		if( preLink.leftTurnPoints.Count != 0 && 
		    preLink.rightTurnPoints.Count != 0)
		{
			return;
		}

		Transform preWalkPoint = preLink.walkGuidarPoints[preLink.walkGuidarPoints.Count - 1];
		// When autoLinkNext is off, the piece aligns to the point supplied by the predecessor's
		// gpc_Event instead of its last walk point.
		if( !autoLinkNext ){
			preWalkPoint = preLink.connectPoint( );
		}
		if( !preWalkPoint ){
			return;
		}
		// A final horizontal shift puts this piece's first walk point over the predecessor's
		// point, and the height from the entrance alignment stays.
		offset = preWalkPoint.position - walkGuidarPoints[0].position;
		offset.y = 0;
		transform.position += offset;
	}

	/// <summary>
	/// Works depth-first: it marks fromLink so its Start stops linking, recurses into each exit
	/// piece except exceptionLink, removes fromLink from the list, and starts the delayed destroy
	/// on the calling instance.
	/// </summary>
	public void ClearTargetLinkRoutine(PlatformLink fromLink,PlatformLink exceptionLink = null)
	{
		fromLink.canLink = false;
		for( int i = 0 ; i < fromLink.exitLinks.Length ; ++ i ){
			// The kept branch and all its successors survive.
			if( fromLink.exitLinks[i] == exceptionLink ){
				continue;
			}
			ClearTargetLinkRoutine(fromLink.exitLinks[i],null);
		}
		pLinkList.Remove(fromLink);
		StartCoroutine(delayDestroy(fromLink));
	}

	public bool canDestroy( PlatformLink fromLink ){
		// While the piece is a predecessor of the player's piece, it is recorded (as the
		// teamPreLink for a TeamListener) and kept.
		if( RelivePointGetter.isPrelinkOf(fromLink,PlayerControllerHelper.instance.CurrentPlatform) ){
			TeamListener tListener = fromLink as TeamListener;
			currentPrePlatform = tListener ? tListener.teamPreLink : fromLink;
			return false;
		}
		if( RelivePointGetter.isPrelinkOf(currentPrePlatform,fromLink) ){
			return false;
		}
		// A piece is also kept while it is some team's prelink, the player's current piece, or the
		// dragon's tapped piece, or while this instance is paused.
		for( int i = 0 ; i < TeamListener.teamListenerList.Count ; ++i ){
		   	if( fromLink == TeamListener.teamListenerList[i].teamPreLink ){
				return false;
			}
		}
		if( PlayerControllerHelper.instance.CurrentPlatform == fromLink ){
			return false;
		}

		if( DragonAutoMove.dam_Instance && 
			DragonAutoMove.dam_Instance.tappingPlat == fromLink )
		{
			return false;
		}

		if( isPausing ){
			return false;
		}
		return true;
	}

	IEnumerator delayDestroy( PlatformLink fromLink )
	{
		// Waits platRemoveDelay seconds, then each frame until canDestroy passes, then for each
		// relive getter in turn until it no longer lists the piece.
		yield return new WaitForSeconds(ValidDatas.instance.platRemoveDelay);
		while( !canDestroy(fromLink) ){
			yield return null;
		}
		List<RelivePointGetter> rpGetters =  RelivePointGetter.rpGetterList;
		for( int i = 0 ; i < rpGetters.Count ; ++i ){
			RelivePointGetter rpGetter = rpGetters[i];
			while( rpGetter && 
			       rpGetter.pLinkList.Contains(fromLink) ){
				yield return null;
			}
			// Adds one extra frame per getter.
			yield return null;
		}
		GameManager.instance.onPauseGame -= fromLink.OnPauseGame;
		Destroy(fromLink.gameObject);
	}

	/// <summary>
	/// Only empties the list; no piece is destroyed.
	/// </summary>
	public static void ClearAll( ){
		pLinkList.Clear();
	}

	/// <summary>
	/// Set through onPauseGame; canDestroy reads the flag of the instance running the coroutine,
	/// not fromLink's.
	/// </summary>
	private bool isPausing = false;
	public void OnPauseGame( bool pause ){
		isPausing = pause;
	}

	/// <summary>
	/// A context menu action that logs the name of each registered piece.
	/// </summary>
	[ContextMenu("组件个数")]
	public void LogCount(){
		for( int i = 0 ; i < pLinkList.Count ; ++ i ){
			Debug.Log(pLinkList[i].name);
		}
	}

}
