/*
 * Moves a runner-style character along chains of guide points. Each fixed step adds forward speed
 * to a distance along the current platform's points and hops to the first exit link when the
 * points run out. The result is shifted sideways by a smoothed lane offset, and a parabolic jump
 * height is added on top. FixedUpdate passes a target position and rotation by reference through
 * the handler that Awake subscribes to aclEvent (FectchNext, then JumpEvent), then writes the
 * result to the transform. Jump, bounce, drop and pull-down coroutines share startJumpTime,
 * jumpHeight and isJumping with that per-step path. startGame must run first, since it sets the
 * starting platform and the flag that FixedUpdate checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The first Awake stores itself in the static instance field, and other scripts reach the player
/// through that field.
/// </summary>
public class PlayerControllerHelper : MonoBehaviour {
#region hormove settings
    /// <summary>
    /// Breakpoints for moveHorizontalByAcceleration, read in array order as ascending absAccelerate
    /// thresholds; reaching the last threshold gives the full MaxRange.
    /// </summary>
    public HormoveSettings[] hmSettings;
#endregion
    /// <summary>
    /// aclEvent is raised once per FixedUpdate with the target pose, and jpEvent is raised by
    /// ExecuteJump.
    /// </summary>
    protected event AccelerateEvent aclEvent;
    protected event TripEvent tpEvent;
    protected event JumpEvent jpEvent;
    protected event TransformFixEvent tfEvent;
    protected event FinalPositionEvent fpEvent;
    /// <summary>
    /// When a subscriber returns a non-identity rotation, FectchNext uses it in place of the
    /// guide-point rotation; in that case the delegate is invoked twice.
    /// </summary>
    public event overrideQuaternionDelegate oqdEvent;
    /// <summary>
    /// Raised after FixedUpdate writes the pose, and also on demand by ReliveGoBack.
    /// </summary>
    public event CarrierDelegate cdEvent;
    public void ReliveGoBack()
    {
        if (cdEvent != null)
        {
            cdEvent();
        }
    }

    /// <summary>
    /// True only when targetPlatform is one of the current platform's exit links and its first
    /// guide point lies within regressionDistance of the player; false when there is no current
    /// platform.
    /// </summary>
    public bool Regression(PlatformLink targetPlatform)
    {
        if (!CurrentPlatform)
            return false;

        List<PlatformLink> preRelations = new List<PlatformLink>();
        preRelations.AddRange(CurrentPlatform.exitLinks);

        if (!preRelations.Contains(targetPlatform))
            return false;
        return Vector3.Distance(targetPlatform.walkGuidarPoints[0].position, transform.position) < regressionDistance;
    }

    /// <summary>
    /// Having no current platform counts the same as standing on a platform tagged TubeRoad.
    /// </summary>
    public bool InTheTube
    {
        get
        {
            return !CurrentPlatform || CurrentPlatform.gameObject.tag == "TubeRoad";
        }
    }
 
    /*----------------Statment--------------------*/
    public bool isGirl;
    public bool continueWalkWhileTargetNull = true;
    public float turnAngle = 5f;
    public float regressionDistance = 10f;
    /*****************Character Configure**********************/
    public float MaxRange = 2f;
    /// <summary>
    /// Speeds here are distances along the guide points added per fixed step; FectchNext adds
    /// maxForwardSpeed to subDistance on every call.
    /// </summary>
    public float maxSpeed = .6f;
    public float minSpeed = .3f;
    public float tripSpeed = .3f;
    public float powerUpSpeed = 1.1f;
    public float dropDownSpeed = .1f;
    public float turnSpeed = 0.5f;
    public float cablePlatformSpeed = 0.6f;
    public float bounceJumpSpeed = 0.11f;
    public float bounceFarJumpSpeed = 0.35f;
    public float bossLevelSpeed = 0.6f;
    /// <summary>
    /// Gravity multiplier while sliding down mid-jump (not above a squirrel); slotValue below plays
    /// the same role during a slot change.
    /// </summary>
    public float slideDownValue = 2f;
    public float slotValue = 2f;
    /// <summary>
    /// Multiplies the jump start speed while bounce is set; bounceUp restores it from
    /// defaultBouncePower when the bounce lands.
    /// </summary>
    public float bouncePower = 2f;
    float defaultBouncePower;
    public float flyOnSpeed = 0.5f;
    /// <summary>
    /// Start-speed multiplier while drop is set; it takes priority over bouncePower.
    /// </summary>
    public float dropPower = 1.5f;
    /// <summary>
    /// Added to hormoveSpeedValue on every step of a lane change, so the lane lerp factor grows
    /// linearly.
    /// </summary>
    public float horMoveSpeed = 0.1f;
    float pauseTime = -1f;
    /*****************Values****************************/
    [HideInInspector]
    public bool slideDown = false;
    [HideInInspector]
    public bool aboveSqurrel = false;
    [HideInInspector]
    public bool slotChange = false;
    [HideInInspector]
    public bool bounce = false;
    [HideInInspector]
    public bool drop = false;
    /// <summary>
    /// Height offset along the guide point's forward axis; it is also the ground level that
    /// JumpEvent and pullDownProc test for landing.
    /// </summary>
    [HideInInspector]
    public float moveOffHeight = 0;
    [HideInInspector]
    public float maxForwardSpeed;
    /// <summary>
    /// Lateral offset actually applied in FectchNext; horizontalMove is the target it eases toward.
    /// </summary>
    float realHorMoveSpeed;
    float realHorMove;
    RaycastHit hit = new RaycastHit();
    bool onGround = true;
    GameManager gameManager;
    /// <summary>
    /// Scales the 0.15 per-step smoothing of forwardSpeed toward maxForwardSpeed.
    /// </summary>
    protected float key = 1.0f;
    PlayerController pController;
    [HideInInspector]
    public bool autoAction = false;
    private bool isJumping;
    bool startTransition = false;
    //颠簸参数
    float forwardSpeed = 0f;
    PlayerAnimation pAnimation;
    /// <summary>
    /// Time to reach jump apex at normal gravity, computed once in Start.
    /// </summary>
    float maxHeightTime;
    public static PlayerControllerHelper instance;
    PlatformLink tappingPlat;
    float horizontalMove = 0f;
    float startSpeed;
    float startJumpTime;
    bool abovePlatform = false;
    Vector3 targetGuidarPosition = Vector3.zero;
    Transform targetTransform;
    float jumpHeight;
    /// <summary>
    /// Reusable object created on the first FectchNext and holding the interpolated guide pose.
    /// JumpEvent lifts along its forward axis, so FectchNext must have run before JumpEvent.
    /// </summary>
    GameObject directionTip;
    public float rotateLerp = 1f;
    float realTopTime;
    /// <summary>
    /// Distance travelled along the current platform's guide points: the whole part of subDistance
    /// / pointStep gives the segment index, and the remainder gives the lerp factor.
    /// </summary>
    float subDistance;
    [HideInInspector]
    public float cameraLerp;
    /// <summary>
    /// Time left until the jump returns to its start height, refreshed in JumpEvent.
    /// </summary>
    float jumpMissingTime;


    //平台上升下降参数
    public float flyOutDistanceFromWall = 5;

    //小陷阱
    public float tripDistance = 3f;

    /***********************EndLess模式****************************/
    private flyOverTriggerListener slottingWall;
    private bool flyOutAdvance;
    public float speedReliveDuration = 15f;
    [HideInInspector]
    public bool freezeSlot;
    float preMoveRange;
    /// <summary>
    /// Set while lerpSlotProc runs, so further lerpSlot calls are ignored until it finishes.
    /// </summary>
    bool slotLerpNeedWait;
    bool isAttacking;
    float attackPreTime;
    float attackDuration;
    /// <summary>
    /// Signed lane-change progress factor in [-1, 1]; it drives the lerp of realHorMove toward
    /// horizontalMove.
    /// </summary>
    float hormoveCompleteValue;
    float hormoveSpeedValue;
    PlatformLink preLink;
    /// <summary>
    /// While set, FixedUpdate leaves realHorMove to lerpSlotProc.
    /// </summary>
    bool freezeHormove;
    [HideInInspector]
    public float baseJumpValue;
    /*--------------------------------------------------------*/

    public bool jumpToTop
    {
        get
        {
            // True once elapsed jump time passes the apex time that the last JumpEvent computed.
            return startJumpTime > realTopTime;
        }
    }
    public bool IsJumping
    {
        get
        {
            return isJumping;
        }
    }

    public float MaxHeightTime
    {
        get
        {
            return maxHeightTime;
        }
    }

    public float HorMove
    {
        get
        {
            return horizontalMove;
        }
    }

    public float RealHorMove
    {
        get
        {
            return realHorMove;
        }
    }

    public float jpHeight
    {
        get
        {
            return jumpHeight;
        }
    }
    public bool AbovePlat
    {
        get
        {
			// Casts straight down from the collider centre against the Protect layer only; this
			// also overwrites the shared hit field.
			Ray ray = new Ray(collider.bounds.center, -transform.up);
            return Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Protect"));
        }
    }

	public PlatformLink CurrentPlatform
    {
        get
        {
            return tappingPlat;
        }
    }
    public Transform GroundRefferPoint
    {
        get
        {
            return directionTip == null ? null : directionTip.transform;
        }
    }
    /*------------------------*/
    public float RealTopTime
    {
        get
        {
            return realTopTime;
        }
    }

    public float jpMissingTime
    {
		get
		{
			return jumpMissingTime;
		}
	}
    /*------------------------*/
    IEnumerator bounceUp(bool nearJump)
    {
        // Clearing isJumping first lets the JUMP call below start a fresh jump even while
        // airborne.
        isJumping = false;
        PlayerController.instance.slideBreak();
        PlayerPowerUpListener.instance.stopPowerUp(PowerUpTypes.None);
        PlayerPowerUpListener.instance.freezeSpeedUp = true;
        // Sets bounce before JUMP so that JumpEvent applies bouncePower and bounce gravity to this
        // jump.
        bounceJump(nearJump);

        JUMP();
        CameraController.instance.lockHeight = false;
        AudioManager.instance.playSoundEffect(SoundEffects.BOUNCE_EFFECT, false);
        // Waits for JumpEvent to detect the landing and clear isJumping.
        while (isJumping)
            yield return null;
        DragonAutoMove.dam_Instance.enableDragon = true;
        CameraController.instance.lockHeight = true;
        // Restores the lane speed that bounceJump replaced, then restores bouncePower, so an
        // override lasts for exactly this one bounce.
        FixSpeed();
        bounce = false;
        bouncePower = defaultBouncePower;
    }


    public void bounceJump(bool nearJump)
    {
        bounce = true;
        if (nearJump)
            maxForwardSpeed = bounceJumpSpeed;
        else
            maxForwardSpeed = bounceFarJumpSpeed;
    }

    /// <summary>
    /// The given power applies until the started bounceUp coroutine lands and resets it.
    /// </summary>
    public void overrideBouncepowerForOneJump(float power)
    {
        bouncePower = power;
        StartCoroutine(bounceUp(true));
    }
   
    /// <summary>
    /// Only the first instance claims the static slot, but every instance subscribes its own
    /// handlers.
    /// </summary>
    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        // HorMoveEvent is the per-step movement that FixedUpdate runs through aclEvent.
        aclEvent += HorMoveEvent;
        tpEvent += Trip;
        jpEvent += JUMP;
        fpEvent += setFinalPos;
    }
    CharacterReliveListener crListener
    {
        get
        {
            return CharacterReliveListener.instance;
        }
    }
    IEnumerator Start()
    {
        maxForwardSpeed = minSpeed;
        pController = PlayerController.instance;
        pAnimation = GetComponent<PlayerAnimation>();
        gameManager = GameManager.instance;
        gameManager.onPauseGame += OnPauseGame;
        // From h = v²/(2|g|): the apex time is t = sqrt(2h/-g) and the start speed is v = -g·t.
        // For example, a jump height of 2 with gravity -20 gives t ≈ 0.447 s and v ≈ 8.94.
        maxHeightTime = Mathf.Sqrt(2f * pController.jumpHeight / -pController.gravity);
        startSpeed = -pController.gravity * maxHeightTime;
        // Waits for the relive listener singleton to exist before subscribing to it.
        while (!crListener)
            yield return null;
        crListener.rEvent += OnCharacterRelive;
        defaultBouncePower = bouncePower;
    }

    public void OnCharacterRelive()
    {
        hormoveCompleteValue = 0f;
    }
    public void OnPauseGame(bool pause)
    {
        // Disabling the component stops FixedUpdate, makes FectchNext return early, and holds
        // lerpSlotProc in its wait loop.
        enabled = !pause;
    }

    public void GameOver()
    {
        gameManager.onPauseGame -= OnPauseGame;
    }

    public void startGame()
    {
        // FixedUpdate does nothing until this flag is set.
        startTransition = true;
        Example.instance.StartLevel();
        AudioManager.instance.playBackgroundMusic(true);
        tappingPlat = DNStart.instance.defaultPlatformLink;
        preLink = tappingPlat;
        // Resumes distance from the platform's stored startIndex, e.g. index 3 with pointStep 2
        // gives 6.
        subDistance = preLink.startIndex * preLink.pointStep;
    }
    //for new level
    public void FixPlayer(Vector3 pointLeft, Vector3 pointRight, Vector3 normalLeft, Vector3 normalRight, ref Vector3 position, ref Quaternion rotation)
    {
        if (pointLeft == Vector3.zero || pointRight == Vector3.zero)
            return;
        if (normalLeft == Vector3.zero || normalRight == Vector3.zero)
            return;

        // Flattening the normals keeps both tangents horizontal.
        normalLeft.y = 0;
        normalRight.y = 0;
        Vector3 leftTangent = Vector3.Cross(Vector3.up, normalLeft);
        // Picks whichever tangent direction agrees with the current facing, so the averaged
        // heading does not reverse.
        leftTangent = Vector3.Dot(transform.forward, leftTangent) > 0 ? leftTangent : -leftTangent;

        Vector3 rightTangent = Vector3.Cross(Vector3.up, normalRight);
        rightTangent = Vector3.Dot(transform.forward, rightTangent) > 0 ? rightTangent : -rightTangent;

        rotation = Quaternion.LookRotation((leftTangent + rightTangent) / 2);
    }

    /// <summary>
    /// Priority is boss speed over trip speed over normal speed; PlaneListener's values replace the
    /// local fields when it exists.
    /// </summary>
    public void FixSpeed()
    {
        maxForwardSpeed = PlaneListener.instance ? PlaneListener.instance.speed : maxSpeed;
        PlayerPowerUpListener.instance.freezeSpeedUp = false;
        if (PlayerPowerUpListener.instance.IsTripping)
            maxForwardSpeed = PlaneListener.instance ? PlaneListener.instance.tripSpeed : tripSpeed;
        if (BossModeExit.bossBattle)
            maxForwardSpeed = PlaneListener.instance ? PlaneListener.instance.bossLevelSpeed : bossLevelSpeed;
    }



    /// <summary>
    /// Only acts during a jump.
    /// </summary>
    public void pullDown()
    {
        if (!isJumping)
            return;
        StartCoroutine(pullDownProc());
    }

    public bool SlideDownUp(float timePassed)
    {
        return timePassed > maxHeightTime && slideDown && !aboveSqurrel;
    }
    /// <summary>
    /// Keeps the player on the surface below the collider centre and steps the jump parabola from
    /// the current startJumpTime until it sinks to ground. No bounce or drop factor is applied
    /// here.
    /// </summary>
    IEnumerator pullDownProc()
    {
		//跳跃下落当前平台位置
		Ray ray = new Ray(collider.bounds.center, -transform.up);
        // With nothing below, the jump simply ends where the player is.
        if (!Physics.Raycast(ray, out hit))
        {
			Debug.Log("HERE");
            isJumping = false;
            yield break;
        }
		
        float gravityKey = (slideDown && !aboveSqurrel) ? slideDownValue : 1f;
        jumpHeight = startSpeed * startJumpTime + 0.5f * pController.gravity * gravityKey * (startJumpTime * startJumpTime);
        // Falls until height plus the jump's base height reaches moveOffHeight, then snaps to the
        // surface.
        while (jumpHeight + baseJumpValue > moveOffHeight)
        {
            transform.position = hit.point + hit.normal * (jumpHeight - moveOffHeight);
            startJumpTime += Time.fixedDeltaTime;
            jumpHeight = startSpeed * startJumpTime + 0.5f * pController.gravity * gravityKey * (startJumpTime * startJumpTime);
            yield return null;
        }
        jumpHeight = 0f;
        slideDown = false;
        transform.position = hit.point + hit.normal * moveOffHeight;
        isJumping = false;
    }

    /// <summary>
    /// Advances one step along the guide points and writes the interpolated pose into the ref
    /// arguments. It leaves them unchanged when there is no platform, the component is disabled, or
    /// the path ends.
    /// </summary>
    public void FectchNext(ref Vector3 targetPosition, ref Quaternion targetRot)
    {
        if (!CurrentPlatform || !enabled)
            return;
        subDistance += maxForwardSpeed;
        // Example: pointStep 2 and subDistance 5 give startIndex 2 and lerpValue 0.5, halfway
        // between points 2 and 3.
        int startIndex = (int)(subDistance / CurrentPlatform.pointStep);
        float lerpValue = (subDistance - startIndex * CurrentPlatform.pointStep) / CurrentPlatform.pointStep;
        // Two points are needed, startIndex and startIndex + 1, so this loops until the index fits
        // a platform.
        while (startIndex + 1 >= CurrentPlatform.walkGuidarPoints.Count)
        {
            // A platform that doesn't auto-link undoes this step's advance and notifies itself
            // with OnTargetNull, or AutoAction in auto mode; the player holds position.
            if (!CurrentPlatform.autoLinkNext)
            {
                subDistance -= maxForwardSpeed;
                if (!autoAction)
                    tappingPlat.SendMessage("OnTargetNull", SendMessageOptions.DontRequireReceiver);
                else
                    tappingPlat.SendMessage("AutoAction", SendMessageOptions.DontRequireReceiver);
                return;
            }

			// Carries leftover distance into the next platform. For example, 10 points at step 2
			// make a platform 18 long, so a subDistance of 19 becomes 1.
			subDistance -= (CurrentPlatform.walkGuidarPoints.Count - 1) * CurrentPlatform.pointStep;
            PlatformLink tempPlatformLink = CurrentPlatform;
			// The first exit link is followed; with no exits, tappingPlat becomes null and the
			// step ends below.
			tappingPlat = CurrentPlatform.exitLinks.Length == 0 ? null : CurrentPlatform.exitLinks[0];
            tempPlatformLink.ClearTargetLinkRoutine(tempPlatformLink, CurrentPlatform);
            if (!tappingPlat)
                return;
			startIndex = (int)(subDistance / CurrentPlatform.pointStep);
            lerpValue = (subDistance - startIndex * CurrentPlatform.pointStep) / CurrentPlatform.pointStep;
        }
		// Stored on the platform so that FixSubDistance and DropFromWallProc can read the player's
		// progress.
		CurrentPlatform.startIndex = startIndex;

        if (!directionTip)
            directionTip = new GameObject("tmpObject");
		Transform preTransform = CurrentPlatform.walkGuidarPoints[startIndex];
		Transform nextTransform = CurrentPlatform.walkGuidarPoints[startIndex + 1];  
        directionTip.transform.position = Vector3.Lerp(preTransform.position, nextTransform.position, lerpValue);

		directionTip.transform.rotation = Quaternion.Lerp(preTransform.rotation, nextTransform.rotation, lerpValue);
		// Lifts by moveOffHeight along the guide's forward axis and shifts by realHorMove against
		// its right axis, so positive realHorMove moves toward the guide's left.
		directionTip.transform.position += directionTip.transform.forward * moveOffHeight - realHorMove * directionTip.transform.right;
        /*************************assign value****************************/
        targetPosition = directionTip.transform.position;
        // The player faces along the guide's up axis and uses the guide's forward axis as its own
        // up, which treats the guide's forward as the surface normal.
        Quaternion tmpq = Quaternion.LookRotation(directionTip.transform.up, directionTip.transform.forward);
        if (oqdEvent != null && oqdEvent() != Quaternion.identity)
        {
            tmpq = oqdEvent();
        }
        // The blend factor scales with speed; at 0.6 it covers 30% of the remaining turn each
        // step.
        targetRot = Quaternion.Slerp(targetRot, tmpq, 0.5f * maxForwardSpeed);
        // Fraction of the platform travelled. Dividing by Count rather than Count - 1 keeps the
        // value below 1.
        cameraLerp = subDistance / (CurrentPlatform.pointStep * CurrentPlatform.walkGuidarPoints.Count);
    }

    public void FixSubDistance()
    {
		// Realigns distance with the platform's corrected startIndex.
		CurrentPlatform.fixStartIndex();
		subDistance = CurrentPlatform.startIndex * CurrentPlatform.pointStep;
    }

    /// <summary>
    /// Mirror of FectchNext that steps backward and writes the pose directly to the transform, then
    /// adds any current jump height.
    /// </summary>
    public void GoBack()
    {
        if (!CurrentPlatform)
            return;
        subDistance -= maxForwardSpeed;
        // Going below zero steps back to PlatformLink.currentPrePlatform and adds its full length;
        // a missing previous platform stops the move.
        while (subDistance < 0)
        {
			tappingPlat = PlatformLink.currentPrePlatform;
			if(CurrentPlatform)
				subDistance += CurrentPlatform.pointStep * (CurrentPlatform.walkGuidarPoints.Count - 1);
			else
				return;
		}
		int startIndex = (int)(subDistance / CurrentPlatform.pointStep);
		float lerpValue = (subDistance - startIndex * CurrentPlatform.pointStep) / CurrentPlatform.pointStep;
		CurrentPlatform.startIndex = startIndex;

        GameObject go = new GameObject("tmpObject");
		// At the last point there is no following segment to interpolate, so nothing moves.
		if(startIndex == CurrentPlatform.walkGuidarPoints.Count - 1)
		{
			Destroy(go);
			return;
		}
		go.transform.position = Vector3.Lerp(CurrentPlatform.walkGuidarPoints[startIndex].position, CurrentPlatform.walkGuidarPoints[startIndex + 1].position, lerpValue);
		go.transform.rotation = Quaternion.Lerp(CurrentPlatform.walkGuidarPoints[startIndex].rotation, CurrentPlatform.walkGuidarPoints[startIndex + 1].rotation, lerpValue);
		Vector3 position = go.transform.position + go.transform.forward * moveOffHeight - realHorMove * go.transform.right;
		transform.position = position;
		Quaternion rotation = Quaternion.LookRotation(go.transform.up, go.transform.forward);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, .5f * maxForwardSpeed);

		Destroy(go);

		// Runs JumpEvent on the new pose, so a jump keeps its arc while moving backward.
		Vector3 preTarget = transform.position;
		Quaternion preTargetRot = transform.rotation;
		JumpEvent(ref preTarget, ref preTargetRot);
		transform.position = preTarget;
        transform.rotation = preTargetRot;
    }
    /// <summary>
    /// Jumps, moves backward every frame until landing, then ends the game with the Pit type.
    /// </summary>
    public void throwOut()
    {
        JUMP();
        StartCoroutine(throwOutProc());
    }

    IEnumerator throwOutProc()
    {
        while (isJumping)
        {
            GoBack();
            yield return null;
        }
        pAnimation.gameOver(GameOverType.Pit);
    }
    /*-----------------lisener--------------------*/
    public void HorMoveEvent(ref Vector3 targetPosition, ref Quaternion targetRot)
    {
        FectchNext(ref targetPosition, ref targetRot);
        JumpEvent(ref targetPosition, ref targetRot);
    }

    /// <summary>
    /// Adds the current jump height to the target position and ends the jump on landing.
    /// </summary>
    public void JumpEvent(ref Vector3 targetPosition, ref Quaternion targetRot)
    {
        if (isJumping)
        {
            // Gravity factor priority: bounce (1), then slotChange, then slide-down, then normal.
            // Start-speed factor: drop, then bounce, then 1.
            float gravityKey = (slideDown && !aboveSqurrel) ? slideDownValue : 1f;
            gravityKey = slotChange ? slotValue : gravityKey;
            gravityKey = bounce ? 1 : gravityKey;
            float bounceK = bounce ? bouncePower : 1f;
            bounceK = drop ? dropPower : bounceK;
            startJumpTime += Time.fixedDeltaTime;
            float baseStartSpeed = PlaneListener.instance ? PlaneListener.instance.StartSpeed : startSpeed;
            // h = v·k·t + ½·g·gk·t², and the apex is at v·k / (-g·gk). For example, v 8.94, k 2, g
            // -20 and gk 1 put the apex at about 0.894 s.
            jumpHeight = baseStartSpeed * bounceK * startJumpTime + 0.5f * pController.gravity * gravityKey * (startJumpTime * startJumpTime);
            realTopTime = (baseStartSpeed * bounceK / (-pController.gravity * gravityKey));
            // The parabola is symmetric, so it returns to its start height at twice the apex time.
            jumpMissingTime = realTopTime * 2 - startJumpTime;
            if (jumpHeight + baseJumpValue > moveOffHeight)
            {
                // Lifts along the guide's forward axis, the same axis that moveOffHeight uses.
                targetPosition = targetPosition + directionTip.transform.forward * (jumpHeight - moveOffHeight + baseJumpValue);
            }
            else
            {
                // Landing clears every jump modifier flag and returns to the run animation.
                jumpHeight = 0f;
                slideDown = false;
                slotChange = false;
                bounce = false;
                pAnimation.run();
                isJumping = false;
                if (!PlaneListener.instance)
                    ValidDatas.instance.dropOnGround();
            }
        }
    }

    /// <summary>
    /// Eases the current pose toward the target. The factor 0.3 * speed / 0.6 equals 0.3 at speed
    /// 0.6 and scales linearly with speed.
    /// </summary>
    public void setFinalPos(ref Vector3 position, ref Quaternion rotation, ref Vector3 targetPosition, ref Quaternion targetRot)
    {

            position = Vector3.Lerp(position, targetPosition, 0.3f * maxForwardSpeed / 0.6f);
            rotation = Quaternion.Lerp(rotation, targetRot, 0.3f * maxForwardSpeed / 0.6f);

        // Without free horizontal movement, position snaps to the target and only rotation is
        // eased.
        if (!InputController.instance.freeHorizontalMovement)
            position = targetPosition;
    }

    public void SetPlatform(PlatformLink plat)
    {
        tappingPlat = plat;
    }
    public void changeSlot(bool right)
    {
        // When a TrainUIManager exists, an expected Jump or Slide, or a slot event in the other
        // direction, blocks the change; otherwise canContinue is set and the change proceeds.
        if(TrainUIManager.instance){
            //区分了玩家 左右换道/跳车， 予以放行
            if (TrainUIManager.instance.playerInputEvent == "Jump")
            {
                return;
            }
            if (TrainUIManager.instance.playerInputEvent == "Slide")
            {
                return;
            }
            if (TrainUIManager.instance.playerInputEvent == "RightSlot" && right == false)
            {
                return;
            }
            if (TrainUIManager.instance.playerInputEvent == "LeftSlot" && right == true)
            {
                return;
            }
            TrainUIManager.instance.canContinue = true;
        }
        //----------------------------
        if (flyOverTriggerListener.enterFlyOver)
        {
            if (flyOverTriggerListener.fotListener != null)
            {
                slottingWall = flyOverTriggerListener.fotListener;
                flyOverTriggerListener.fotListener.platformPathConnect(right);
            }
            return;
        }
        //----------------------------
        if (freezeSlot)
            return;
        // Resetting both speed values makes the FixedUpdate lane lerp ramp up from zero.
        moveHorizontally((right ? MaxRange : -MaxRange));
        realHorMoveSpeed = 0;
        hormoveSpeedValue = 0f;
    }
    /// <summary>
    /// Waits until the player's index passes breakIndex. While targetTransform exists, it then
    /// rolls toward 330 degrees and eases realHorMove to 0 in proportion to progress toward the
    /// platform's last point.
    /// </summary>
    IEnumerator DropFromWallProc(int breakIndex, bool right)
    {
        while (CurrentPlatform.startIndex < breakIndex)
            yield return null;
        float targetAngle = 330 * (right ? -1 : 1);
        while (targetTransform)
        {
            float lerpValue = (CurrentPlatform.startIndex - breakIndex) * 1f / (CurrentPlatform.walkGuidarPoints.Count - 1 - breakIndex);
            BoounceRollListener.instance.updateForwardRot(lerpValue, targetAngle);
            realHorMove = Mathf.Lerp(realHorMove, 0, lerpValue);
            yield return null;
        }
        realHorMove = 0;
        BoounceRollListener.instance.updateForwardRot(1f, targetAngle);
        flyOutAdvance = false;
    }
    /// <summary>
    /// Skips the tutorial, flyover and freezeSlot checks, and keeps the current hormoveSpeedValue.
    /// </summary>
    public void forceChangeSlot(bool right)    /*in battle or power up*/
    {
        moveHorizontally((right ? MaxRange : -MaxRange));
        realHorMoveSpeed = 0;
    }
    /// <summary>
    /// Sets an absolute lane target instead of a relative step.
    /// </summary>
    public void changeSlot(float horValue)
    {
        horizontalMove = Mathf.Clamp(horValue, -MaxRange, MaxRange);
        realHorMoveSpeed = 0;
    }

    public bool slnWait
    {
        get
        {
            return slotLerpNeedWait;
        }
    }
    /// <summary>
    /// Blocks both input controllers and FixedUpdate's lane easing for the given duration;
    /// lerpSlotProc restores them.
    /// </summary>
    public void lerpSlot(float horValue, float time)
    {
        if (slotLerpNeedWait)
            return;
        slotLerpNeedWait = true;
        InputController.instance.enabled = false;     
		InputManager.instance.enabled = false;
        freezeHormove = true;
        StartCoroutine(lerpSlotProc(horValue, time));
    }

    IEnumerator lerpSlotProc(float horValue, float time)
    {
        float preTime = 0f;
        float currentHorvalue = realHorMove;
        float currentHMCValue = hormoveCompleteValue;
        // A factor left at full magnitude by a finished lane change restarts from 0.
        if (Mathf.Abs(currentHMCValue) >= 1f)
            currentHMCValue = 0;
        while (preTime < time)
        {
            float lerpValue = preTime / time;
            // Lerps from the already-moved value with a growing factor, so it closes the gap
            // faster than a linear blend would.
            realHorMove = Mathf.Lerp(realHorMove, horValue, lerpValue);
            hormoveCompleteValue = Mathf.Lerp(currentHMCValue, 0, lerpValue);
            // While paused, time does not advance, so the blend resumes where it stopped.
            while (!enabled)
            {
                yield return null;
            }
            preTime += Time.fixedDeltaTime;
            yield return null;
        }
        realHorMove = horValue;
        hormoveCompleteValue = 0f;
        slotLerpNeedWait = false;
        InputController.instance.enabled = true;
		InputManager.instance.enabled = true;
        // Syncing the target keeps FixedUpdate from pulling realHorMove back afterwards.
        horizontalMove = realHorMove;
        freezeHormove = false;
    }

    public bool IsAttacking
    {
        get
        {
            return isAttacking;
        }
    }
    /// <summary>
    /// Ignored on a plane, while sliding, or during an attack already in progress.
    /// </summary>
    public void Attack()
    {
        if (PlaneListener.instance)
            return;
        if (pController.IsSliding)
            return;
        if (isAttacking)
            return;
        isAttacking = true;
        pAnimation.attack();
        weaponTaker.instance.playAttackEffect();
        attackPreTime = 0;
        // Real duration is clip length divided by playback speed; for example, a 0.8 s clip at
        // speed 2 lasts 0.4 s.
        attackDuration = animation[pAnimation.attackAnimationName].length / pAnimation.attackSpeed;
    }
    /// <summary>
    /// Counts attack time each fixed step; it ends early if the animation has left the attack clip,
    /// and returns to running when time is up.
    /// </summary>
    public void attackFixedUpdate()
    {
        if (!isAttacking)
            return;
        if (attackPreTime < attackDuration)
        {
            if (!pAnimation.isAttackClip)
            {
                isAttacking = false;
                return;
            }
            attackPreTime += Time.fixedDeltaTime;
        }
        else
        {
            pAnimation.run();
            isAttacking = false;
        }
    }

    public float hmcValue
    {
        set { hormoveCompleteValue = value; }
        get
        {
            // Reading this also clamps the stored field itself.
            hormoveCompleteValue = Mathf.Clamp(hormoveCompleteValue, -1f, 1f);
            return hormoveCompleteValue;
        }
    }
    void FixedUpdate()
    {
        // Nothing moves while the game is inactive or before startGame.
        if (!GameManager.instance.isGameActive() || !startTransition)
            return;
        forwardSpeed = Mathf.Lerp(forwardSpeed, maxForwardSpeed, 0.15f * key);
        Vector3 targetPosition = transform.position;
        Quaternion targetRot = transform.rotation;
        //根据水平速度改变水平位移
        if (horizontalMove != realHorMove && !freezeHormove)
        {
            // Magnitude is hormoveSpeedValue / MaxRange, and the sign follows the remaining gap.
            // With MaxRange 2 and horMoveSpeed 0.1, the factor goes 0, 0.05, 0.1… and reaches
            // about 1 after roughly 20 steps, finishing the move and resetting the ramp.
            hormoveCompleteValue = hormoveSpeedValue / MaxRange * (horizontalMove - realHorMove) / Mathf.Abs(horizontalMove - realHorMove);
            realHorMove = Mathf.Lerp(realHorMove, horizontalMove, Mathf.Abs(hormoveCompleteValue));
            hormoveSpeedValue += horMoveSpeed;
            if (Mathf.Abs(hormoveCompleteValue) >= 1f)
                hormoveSpeedValue = 0;
        }
        else
        {
            hormoveSpeedValue = 0f;
        }

        if (aclEvent != null)
        {
            // Passes the pose through the movement handlers (FectchNext then JumpEvent).
            aclEvent(ref targetPosition, ref targetRot);
        }

        transform.position = targetPosition;
        transform.rotation = targetRot;

		// Raised after the new pose is set, so subscribers see this step's position.
		if (cdEvent != null)
		{
			cdEvent();
		}
        attackFixedUpdate();
    }

    /*--------------------------Listener End----------------------*/

    public void moveHorizontally(float amount)
    {
        horizontalMove += amount;
        horizontalMove = Mathf.Clamp(horizontalMove, -MaxRange, MaxRange);
    }

    /// <summary>
    /// Maps tilt to a lane target by piecewise-linear interpolation over hmSettings. Below the
    /// first threshold, horizontalMove keeps its previous value.
    /// </summary>
    public void moveHorizontalByAcceleration(float acclerate)
    {
        if (CurrentPlatform && CurrentPlatform.freezeHorMove)
            acclerate = 0;
        float moveKey = acclerate < 0 ? -1 : 1;
        for (int i = 0; i < hmSettings.Length; i++)
        {
            // At or beyond the last threshold, the full range is used in the tilt's direction.
            if (i == hmSettings.Length - 1 && Mathf.Abs(acclerate) >= hmSettings[i].absAccelerate)
            {
                horizontalMove = MaxRange * moveKey;
                break;
            }
            // Example: entries (0.1 → 0) and (0.5 → 1) with acceleration 0.3 give (0.2 × 1 / 0.4)
            // + 0 = 0.5.
            if (Mathf.Abs(acclerate) >= hmSettings[i].absAccelerate && Mathf.Abs(acclerate) < hmSettings[i + 1].absAccelerate)
            {
                horizontalMove = (Mathf.Abs(acclerate) - hmSettings[i].absAccelerate) * (hmSettings[i + 1].absRange - hmSettings[i].absRange) / (hmSettings[i + 1].absAccelerate - hmSettings[i].absAccelerate) + hmSettings[i].absRange;
                horizontalMove *= moveKey;
            }
        }
        horizontalMove = Mathf.Clamp(horizontalMove, -MaxRange, MaxRange);
    }

    public float sensitiveAngle
    {
        get
        {
            // Scales by 15 and truncates toward zero to a multiple of 10: 1.4 gives 21, which
            // becomes 20, and -1.4 gives -20.
            int value = Mathf.RoundToInt(horizontalMove * 15);
            value -= value % 10;
            return value;
        }
    }
    /// <summary>
    /// Eases the rotation toward a level heading with world up, keeping the forward sign, and moves
    /// forward by forwardSpeed.
    /// </summary>
    public void fixTransform(ref Vector3 position, ref Quaternion rotation)
    {
        Vector3 flatForward = Vector3.Cross(Vector3.up, transform.right);
        if (Vector3.Dot(flatForward, transform.forward) < 0)
        {
            flatForward *= -1;
        }

        Quaternion targetRotation = Quaternion.LookRotation(flatForward, Vector3.up);
        rotation = Quaternion.Lerp(rotation, targetRotation, 0.15f);
        position = position + transform.forward * forwardSpeed;
    }

    public void ExecuteJump()
    {
        if (jpEvent != null)
        {
            // Awake subscribes JUMP to jpEvent.
            jpEvent();
        }
    }
    /// <summary>
    /// Only acts inside a flyover, where it requests the lower slot.
    /// </summary>
    public void SlotDown()
    {
        if (flyOverTriggerListener.enterFlyOver)
        {
            flyOverTriggerListener.ChangeSlot(false);
            return;
        }

    }
    public void JUMP()
    {
        // Inside a flyover, a jump counts as a request for the upper slot.
        if (flyOverTriggerListener.enterFlyOver)
        {
            flyOverTriggerListener.ChangeSlot(true);
            return;
        }

        if (isJumping)
            return;
        isJumping = true;
        startJumpTime = 0f;
        // On a plane, the jump animation and the ground-drop call are skipped.
        if (!PlaneListener.instance || !PlaneListener.instance.onThePlane)
        { 
            ValidDatas.instance.dropOnGround();
            pAnimation.jump();
        }
        // Starting from moveOffHeight means the jump lands back at the same height.
        baseJumpValue = moveOffHeight;
        AudioManager.instance.playSoundEffect(SoundEffects.JumpSoundEffect, isGirl);
    }
    public void interruptJump()
    {
        isJumping = false;
        jumpHeight = 0f;
    }
    IEnumerator dropFromSteepCliff(bool right)    //for steepCliff
    {
        // Sets up a drop jump by hand, with dropPower as the start multiplier, then rolls and
        // drifts sideways until the apex.
        isJumping = true;
        startJumpTime = 0;
        drop = true;
        baseJumpValue = moveOffHeight;
        while (!jumpToTop)
        {
            // realTopTime is only set once JumpEvent has run for this jump.
            while (realTopTime == 0)
                yield return null;
            float lerpValue = startJumpTime / realTopTime;
            float realAngle = 330 * (right ? -1 : 1);
            BoounceRollListener.instance.updateForwardRot(lerpValue, realAngle);
            // Sideways drift grows with the square of elapsed time, its sign chosen by side.
            realHorMove = 0.5f * pController.gravity * startJumpTime * startJumpTime * (right ? -1 : 1);
            yield return null;
        }
        // Disabling the component stops FixedUpdate, so the player stays where the apex left it.
        enabled = false;
        isJumping = false;
        drop = false;
        CurrentPlatform.SendMessage("OnTargetNull", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Unlike JUMP(), this skips the flyover check and starts from the given height.
    /// </summary>
    public void JUMP(float bj_Value)
    {
        if (isJumping)
            return;
        isJumping = true;
        startJumpTime = 0f;
        pAnimation.jump();
        baseJumpValue = bj_Value;
        AudioManager.instance.playSoundEffect(SoundEffects.JumpSoundEffect, isGirl);
    }
    public void JumpBreak()
    {
        isJumping = false;
    }
    /// <summary>
    /// Returns the TurnTrigger's answer; false when there is no platform or no TurnTrigger on it.
    /// </summary>
    public bool turn(bool rotateRight)
    {
        if (!tappingPlat)
            return false;
        TurnTrigger turnTrigger = tappingPlat.GetComponent<TurnTrigger>();
        if (!turnTrigger)
            return false;
        bool ret = turnTrigger.turn(rotateRight);
        float dValue = turnTrigger.acceptTurnAward * maxForwardSpeed / Time.deltaTime;
        Transform referPoint = tappingPlat.walkGuidarPoints[tappingPlat.walkGuidarPoints.Count - 1];

        return ret;
    }

    /// <summary>
    /// Only with free horizontal movement, not mid-jump, and one at a time.
    /// </summary>
    public void Trip(bool right)
    {
        if (!InputController.instance.freeHorizontalMovement)
            return;
        if (isJumping || dtNeedWait)
            return;
        dtNeedWait = true;
        StartCoroutine(doTrip(right));
    }
    bool dtNeedWait;
    /// <summary>
    /// Casts sideways against the Protect layer, steps tripDistance per frame toward the wall while
    /// farther than tripDistance plus half the collider width, then snaps beside the wall.
    /// </summary>
    IEnumerator doTrip(bool right)
    {
        Ray ray = new Ray(collider.bounds.center, transform.right * (right ? 1 : -1));
        if (!Physics.Raycast(ray, out hit, Mathf.Infinity,1 << LayerMask.NameToLayer("Protect")))
        {
            dtNeedWait = false;
            yield break;
        }
        // Half the collider width out along the wall normal keeps the collider touching but not
        // inside the wall.
        Vector3 targetPosition = hit.point + collider.bounds.extents.x * hit.normal;
        while (tripDistance + collider.bounds.extents.x < Vector3.Distance(hit.point, collider.bounds.center))
        {
            ray = new Ray(collider.bounds.center, transform.right * (right ? 1 : -1));
            if (!Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Protect")))
            {
                dtNeedWait = false;
                yield break;
            }
            targetPosition = hit.point + collider.bounds.extents.x * hit.normal;
            transform.position += ray.direction * tripDistance;
            yield return null;
        }
        // Keeps the offset between the transform pivot and the collider centre when snapping.
        Vector3 direction = transform.position - collider.bounds.center;
        transform.position = targetPosition + direction;
        PlayerPowerUpListener.instance.Trip();
        dtNeedWait = false;
    }
}
