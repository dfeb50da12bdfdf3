/*
 * Turns the player at a platform's end by appending its left or right turn points to
 * PlatformLink's guide path, optionally smoothing the corner, and slowing the player through it.
 * In automatic mode Start applies a random turn at once. Otherwise turn() records a side, and
 * Update applies it within acceptTurnAward seconds once canTurn is set. OnTargetNull drops the
 * player, disables input and the camera, restarts after one second and subscribes Relive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TurnTrigger : MonoBehaviour {

	public static TurnTrigger tTrigger = null;

	/// <summary>
	/// Sets how many seconds a request stays pending. With 2, a request made at time 10 is honoured
	/// until 12.
	/// </summary>
	public float acceptTurnAward = 2;
	private PlatformLink pLink;

	/// <summary>
	/// hasTurned makes turn() refuse requests, and canTurn lets Update apply a pending one.
	/// OnEnable and Relive clear both.
	/// </summary>
	private bool hasTurned = false ,canTurn = false;
	private Transform relivePoint = null;

	private PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

	private bool autoRotRight = false;
	private int startTurnIndex = 0, endTurnIndex = 0;
	private float detailDistance = 0;

	/// <summary>
	/// -1 means no request is pending. Otherwise it holds the Time.time of the request.
	/// </summary>
	private float startTurnTime = -1;

    public bool inTurning 
    {
        get { return canTurn; }
    }

	// Use this for initialization
	public void Start () {
		pLink = GetComponent<PlatformLink>();
		

		// 手动模式将无用
		if(!InputController.instance.freeHorizontalMovement)
		{
			// 随机执行方向
			autoRotRight = UnityEngine.Random.value > 0.5f;
			// 随机执行的方向无相应转弯点，则按 autoRotRight = !autoRotRight
			if((autoRotRight && pLink.rightTurnPoints.Count == 0)
			   ||(autoRotRight == false && pLink.leftTurnPoints.Count == 0))
				autoRotRight = !autoRotRight;

			// Taken before any points are appended. With 10 straight points the corner starts at
			// index 10, and endTurnIndex is 11 unless CornerSmooth moves it.
			startTurnIndex = pLink.walkGuidarPoints.Count;
			endTurnIndex = pLink.walkGuidarPoints.Count + 1;

			// 执行默认的右转
			if(autoRotRight&& pLink.rightTurnPoints.Count != 0)
			{
				hasTurned = true;
				if(ValidDatas.instance.detailCorner)
					CornerSmooth(pLink.rightTurnPoints);

				pLink.walkGuidarPoints.AddRange(pLink.rightTurnPoints);
				pLink.autoLinkNext = true;
			}
			// 执行默认的左转（在右转失败的情况下）
			else if(!autoRotRight&& pLink.leftTurnPoints.Count != 0)
			{
				hasTurned = true;
				if(ValidDatas.instance.detailCorner)
					CornerSmooth(pLink.leftTurnPoints);

				pLink.walkGuidarPoints.AddRange(pLink.leftTurnPoints);
				pLink.autoLinkNext = true;
			}

			// Set whichever branch ran, so turn() then refuses requests and OnTargetNull exits at
			// once.
			hasTurned = true;
			canTurn = true;
			StartCoroutine(CornerSpeed());
		}

	}

	/// <summary>
	/// Polls the player's guide-point index. From startTurnIndex it freezes speed-ups and caps
	/// speed at turnSpeed, and from endTurnIndex it calls FixSpeed.
	/// </summary>
	private IEnumerator CornerSpeed()
	{
		// 弯道开始
		while(pLink.startIndex < startTurnIndex)
			yield return null;

		PlayerPowerUpListener.instance.freezeSpeedUp = true;
		PlayerControllerHelper.instance.maxForwardSpeed = PlayerControllerHelper.instance.turnSpeed;

		// 弯道退出
		while(pLink.startIndex < endTurnIndex)
			yield return null;
		
		PlayerControllerHelper.instance.FixSpeed();

	}
	
	public void OnEnable()
	{
		hasTurned = false;
		canTurn = false;
	}
	
	
	// 失去目标时由 ControllerRayHelper 调用 auto 方法
	IEnumerator OnTargetNull()
	{
		// 执行完毕 等待下一次事件发生
		if(canTurn)
			yield break;
		
		// 没有设置复活点，则自动建立一个
		if(!relivePoint)
		{
			relivePoint = new GameObject("RELIVEPOINT").transform;
			relivePoint.transform.position = PlayerController.instance.transform.position;
			relivePoint.transform.parent = transform;
		}
		
		// 无法执行时默认执行自动右转模式
		canTurn = true;
		
		// 等待起跳时开始玩家失败动作
		while(pcHelper.AbovePlat)
		{
			// If a turn is applied while the player is still above the platform, the failure is
			// called off.
			if(pLink.autoLinkNext)
				yield break;
			yield return null;
		}
		
		// Stops Update, so no pending turn can be applied after the player leaves the platform.
		enabled = false;
		
		// Removed again in Relive, or in OnDestroy if no relive comes; without that the listener
		// would keep a destroyed object.
		CharacterReliveListener.instance.rEvent += Relive;
		
		InputController.instance.enabled = false;
		
		// 玩家输入停止
		InputController.instance.StopAllCoroutines();
		
		// 镜头不跟随
		CameraController.instance.enabled = false;
		
		// 失败动作
		
		pcHelper.GetComponent<SmoothJump>().Jump(0.1f,-PlayerController.instance.gravity,"Protect");
		
		// 重启动作
		StartCoroutine(delayRestartGame());
		
		hasTurned = true;
	}
	
	
	/// <summary>
	/// Picks a random side, falling back to the other side when it has no points, and records it
	/// through turn. OnTargetNull sets canTurn before its first yield, so Update can apply the turn
	/// on the next frame.
	/// </summary>
	public void AutoAction()
	{
		// 随机执行方向
		autoRotRight = UnityEngine.Random.value > 0.5f;
		// 随机执行的方向无相应转弯点，则按 autoRotRight = !autoRotRight
		if((autoRotRight && pLink.rightTurnPoints.Count == 0)
		   ||(autoRotRight == false && pLink.leftTurnPoints.Count == 0))
			autoRotRight = !autoRotRight;
		
		turn(autoRotRight);
		
		StartCoroutine(OnTargetNull());
	}
	
	void Update()
	{
		// Expires a request after acceptTurnAward seconds. A request made at 10.0 with a value of
		// 2 is dropped at 12.0+ unless it was already applied.
		if(startTurnTime != -1 && Time.time - startTurnTime > acceptTurnAward)
		{
			startTurnTime = -1;
		}

		if(startTurnTime != -1 && hasTurned == false && canTurn)
		{
			// 执行默认的右转
			if(autoRotRight && pLink.rightTurnPoints.Count != 0)
			{
				hasTurned = true;
				CornerSmooth(pLink.rightTurnPoints);
				pLink.walkGuidarPoints.AddRange(pLink.rightTurnPoints);
				pLink.autoLinkNext = true;
			}
			// 执行默认的左转（在右转失败的情况下）
			if(!autoRotRight && pLink.leftTurnPoints.Count != 0)
			{
				hasTurned = true;
				CornerSmooth(pLink.leftTurnPoints);
				pLink.walkGuidarPoints.AddRange(pLink.leftTurnPoints);
				pLink.autoLinkNext = true;
			}
			startTurnTime = -1;

		}
		
	}
	private void OnDestroy()
	{
		CharacterReliveListener.instance.rEvent -= Relive;
	}
	
	// 复活方式
	public void Relive()
	{
		CharacterReliveListener.instance.rEvent -= Relive;

		// 玩家操作恢复
		InputController.instance.enabled = true;
		
		// 开启镜头
		CameraController.instance.enabled = true;
		
		// 停止失败动作
		pcHelper.GetComponent<SmoothJump>().Stop();
		
		// 状态重置
		hasTurned = false;
		canTurn = false;
	}
	
	/*复活延时*/
	IEnumerator delayRestartGame()
	{
		yield return new WaitForSeconds(1.0f);

        // 重新开始游戏
        GameManager.instance.restartGame(true);
	}

	/// <summary>
	/// Fills the gap from the path's last point to turnList[0] with points every pointStep. It
	/// first walks along the last point's up axis to the plane holding turnList[0]'s up and forward
	/// axes, then along turnList[0].up to the plane holding its right and forward axes. Either walk
	/// stops if its ray misses. A 3-unit gap with step 1 adds points at 1 and 2. Both lists must be
	/// non-empty.
	/// </summary>
	public void CornerSmooth(List<Transform> turnList)
	{
		// 第一个转角延长
		Vector3 ip1 = turnList[0].position;
		Vector3 ip2 = ip1 + turnList[0].up;
		Vector3 ip3 = ip1 + turnList[0].forward;
		Plane tp = new Plane(ip1,ip2,ip3);
		int straightEndIndex = pLink.walkGuidarPoints.Count - 1;
		Ray ray = new Ray(pLink.walkGuidarPoints[straightEndIndex].position,pLink.walkGuidarPoints[straightEndIndex].up);
		// 和该转弯的接入点存在交点
		if(tp.Raycast(ray, out detailDistance) == false)
			return ;
		// 第一个转角
		Quaternion pointRotation = pLink.walkGuidarPoints[straightEndIndex].rotation;
		for(float i = pLink.pointStep; i < detailDistance; i += pLink.pointStep)
		{
			Vector3 position = pLink.walkGuidarPoints[straightEndIndex].position + pLink.walkGuidarPoints[straightEndIndex].up * i;
			GameObject go = new GameObject("Turner" + i.ToString());
			go.transform.position = position;
			go.transform.rotation = pointRotation;
			go.transform.parent = transform;
			pLink.walkGuidarPoints.Add(go.transform);
		}

		// 第二个转角延长
		ip2 = turnList[0].position + turnList[0].right;
		tp = new Plane(ip1,ip2,ip3);
		straightEndIndex = pLink.walkGuidarPoints.Count - 1;
		ray = new Ray(pLink.walkGuidarPoints[straightEndIndex].position,turnList[0].up);
		// 和该转弯的接入点存在交点
		if(tp.Raycast(ray, out detailDistance) == false)
			return ;
		// 第二个转角
		pointRotation = turnList[0].rotation;
		for(float i = pLink.pointStep; i < detailDistance; i += pLink.pointStep)
		{
			Vector3 position = pLink.walkGuidarPoints[straightEndIndex].position + turnList[0].up * i ;
			GameObject go = new GameObject("Turner" + i.ToString());
			go.transform.position = position;
			go.transform.rotation = pointRotation;
			go.transform.parent = transform;
			pLink.walkGuidarPoints.Add(go.transform);
		}
		
		// Moves the corner's end past the added points, so CornerSpeed keeps turnSpeed until the
		// player clears them.
		endTurnIndex = pLink.walkGuidarPoints.Count;

	}
	
	// 转弯逻辑
	public bool turn(bool rotateRight)
	{
		// Returns true only when no turn is done and one is allowed. The first request fixes the
		// side and the timer, and repeats before expiry change neither.
		if(hasTurned)
			return false;
		
		if(startTurnTime == -1)
		{
			autoRotRight = rotateRight;
			startTurnTime = Time.time;
		}

		if (!canTurn) 
		{
			return false;
		}

		return true;
	}
}
