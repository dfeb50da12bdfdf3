/*
 * Runs a dragon that chases the player along the platform path and stays a set distance behind.
 * Awake records the spawn position, base speed and start distance. StartAI runs awakeProc, which
 * places the dragon behind the player and runs the Start coroutine. It then waits for a platform,
 * enables FixedUpdate and subscribes the relive handler. Each physics step FixedUpdate eases the
 * speed toward a target, advances along the path and copies the player's sideways move. A lost
 * platform, ResetDragon and a relive all send the dragon back to its spawn point and rerun
 * awakeProc.
 */
using UnityEngine;
using System.Collections;

public class DragonAutoMove : AITemplate {
    /// <summary>
    /// Gates FixedUpdate; awakeProc sets it only after currentPlatform exists, and each restart
    /// path clears it first.
    /// </summary>
    private bool canAIStart;
    
    public float speedSwitchDur=2f;
    public float speedUpMulty=1.2f;
    /// <summary>
    /// Multiplies the target speed while the dragon is not jumping: 1 normally, speedUpMulty after
    /// speedUp, 1 again after resetSpeed or a relive.
    /// </summary>
    private float speedKey=1f;
    private float realHormove;
    public float catchUpValue=1f;
    public float fixedValue=0.15f;
    private float horizontalValue;
    public float speedUpSpeed=0.6f;
    public float maxRangeX=2.5f;
    public float maxRangeY=2.5f;
    public float amplitude=0.2f;
    public float time=2f;

	/// <summary>
	/// Spawn position taken in Awake; every restart teleports here before awakeProc moves the
	/// dragon behind the player.
	/// </summary>
	private Vector3 fromPosition;
	private float initSpeed;
	
	private float speedPercent;
	[HideInInspector]
	public bool enableDragon=true;
	/// <summary>
	/// Horizontal gap kept behind the player, switched between dragonStartDistance,
	/// dragonNearDistance and 0 by the reset and speed methods.
	/// </summary>
	private float awayDistance;

    public static DragonAutoMove dam_Instance;

    private void Awake()
    {
        dam_Instance = this;
		fromPosition=transform.position;
        initSpeed = this.speed;
		awayDistance=ValidDatas.instance.dragonStartDistance;
    }

	private float tripTime;
	private bool hasTriggered=false;

	public void StartAI()
	{
		StartCoroutine(awakeProc());
	}

	IEnumerator awakeProc()
	{
		while(!pcHelper){
			yield return null;
		}
		// Point awayDistance behind the player along the player's forward. Example: player at
		// (0,0,10) facing +z with awayDistance 5 gives x/z (0,5), while the dragon keeps its own
		// height.
		Vector3 targetPosition=pcHelper.transform.position-pcHelper.transform.forward*awayDistance;
		Vector3 tmpPos=transform.position;
		tmpPos.x=targetPosition.x;
		tmpPos.z=targetPosition.z;
		transform.position=tmpPos;
		offHeight=0;
		
		StartCoroutine(Start());  

		// Polls every frame until some caller assigns currentPlatform, for example
		// ResetDragon(PlatformLink,int).
		while(!currentPlatform){
			yield return null;
		}

		offHeight=0;
		canAIStart=true;

		// awakeProc runs again after a lost platform, a reset or a relive, so the handler is taken
		// off before it is added, and stays subscribed once.
		CharacterReliveListener.instance.rEvent-=OnDragonRelive;
		CharacterReliveListener.instance.rEvent+=OnDragonRelive;
	}

	void FixedUpdate()
	{
		if(!canAIStart||paused) return;
        if (!GameManager.instance.isGameActive()) return;

		PlayerAnimation pAnim=pcHelper.GetComponent<PlayerAnimation>(); 
		if(pAnim.isDeathClip) return;

		// The platform was lost, so the AI stops, returns to spawn and restarts awakeProc, with no
		// movement this step.
		if(!currentPlatform)
		{
			canAIStart=false;
			transform.position=fromPosition;
			StartCoroutine(awakeProc());
			return;
		}
		Vector3 distanceV3=transform.position-pcHelper.transform.position;
		distanceV3.y=0;
		float distance=distanceV3.magnitude;
		// Falling behind picks the catch-up speed. Example: distance 8 with awayDistance 5 gives
		// speedUpSpeed 0.6, otherwise initSpeed; a disabled dragon targets 0.
		float targetSpeed=distance>awayDistance?speedUpSpeed:initSpeed;
		targetSpeed=enableDragon?targetSpeed:0;
		if(!isJumping) targetSpeed*=speedKey;
		// Eases toward the target by fixedValue each step: speed 0.6 toward 1 with 0.15 becomes
		// 0.66.
		speed=Mathf.Lerp(speed,targetSpeed,fixedValue);
		FectchNext();

        // Adds the player's horizontal move along the dragon's right axis so it follows lane
        // changes.
        transform.position = transform.position +  transform.right * pcHelper.RealHorMove;
	}
	
	public float getDistance()
	{
		// On different platforms this is straight world distance. On the same platform it is the
		// index gap times pointStep, e.g. |40-30|*0.5 = 5.
		if(currentPlatform!=pcHelper.CurrentPlatform)
		{
			return Vector3.Distance(transform.position, pcHelper.transform.position);
		}
		return Mathf.Abs(currentPlatform.startIndex-walkingIndex)*currentPlatform.pointStep;
	}

	public void speedUp()
	{
		speedKey=speedUpMulty;
		// With a gap of 0 any positive distance selects speedUpSpeed in FixedUpdate.
		awayDistance=0;
	}
	
	public void resetSpeed(){
        speedKey = 1.0f;
        awayDistance= ValidDatas.instance.dragonStartDistance;
	}

	public void ResetDragon()
	{
        canAIStart = false;
        transform.position = fromPosition;
        currentPlatform = null;
        // After a reset the dragon returns at the nearer distance rather than the start distance.
        awayDistance = ValidDatas.instance.dragonNearDistance;

		AudioManager.instance.playSoundEffect(SoundEffects.DragonScream, false);

		StartCoroutine(awakeProc());
	}
	
	public void ResetDragon(PlatformLink pLink, int index)
	{
        currentPlatform = pLink;
		// Converts the path index into a distance along the platform, and the platform assignment
		// ends awakeProc's wait.
		subDistance=index*currentPlatform.pointStep;
	}
	
	public bool behindEnoughDistance(){
		Vector3 distanceV3=transform.position - pcHelper.collider.bounds.center;
		distanceV3.y=0;
		// Behind means the offset points against the dragon's own forward; every overload uses
		// this object's forward even when it measures another transform.
		bool remoteEnough=(Vector3.Dot(distanceV3,transform.forward)<0);
		bool distanceEnough=distanceV3.magnitude>=ValidDatas.instance.dragonStartDistance;
		return remoteEnough&&distanceEnough;
	}
	
	public bool behindEnoughDistance(Transform myTransform){
		Vector3 distanceV3=myTransform.position - pcHelper.collider.bounds.center;
		distanceV3.y=0;
		bool remoteEnough=(Vector3.Dot(distanceV3,transform.forward)<0);
		bool distanceEnough=distanceV3.magnitude>=ValidDatas.instance.dragonStartDistance;
		return remoteEnough&&distanceEnough;
	}

	public bool behindEnoughDistance(Transform myTransform, bool useNear){
        if (!myTransform) return false;
		Vector3 distanceV3=myTransform.position - pcHelper.collider.bounds.center;
		distanceV3.y=0;
		bool remoteEnough=(Vector3.Dot(distanceV3,transform.forward)<0);
		// useNear swaps the threshold to dragonNearDistance; a missing transform returns false
		// before any math.
		bool distanceEnough=distanceV3.magnitude>=(useNear?ValidDatas.instance.dragonNearDistance:ValidDatas.instance.dragonStartDistance);
		return remoteEnough&&distanceEnough;
	}

	void OnTriggerEnter(Collider other)
	{
        base.OnTriggerEnter(other);

        // hasTriggered limits a hit to one per contact; OnTriggerExit clears it when the player
        // leaves.
        if (!pcHelper || other != pcHelper.collider || hasTriggered)
        {
			return;
		}
		
		hasTriggered=true;
		CameraHorShake.getMyHorShake().Shake(maxRangeX, maxRangeY, amplitude, time);
		AudioManager.instance.playSoundEffect(SoundEffects.DragonScream, false);
        paused = true;
		// Trip reduces life first, so the check below sees the updated value and ends the game at
		// 0.
		CharacterLifeListener.instance.Trip(60);
        if (CharacterLifeListener.instance.Life == 0) PlayerPowerUpListener.instance.GameOverTrigger();
	}

    void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        if (!pcHelper || other != pcHelper.collider)
        {//不是碰到玩家，return
            return;
        }
        hasTriggered = false;
    }

	void OnDragonRelive(){
		// A relive while PlaneListener.instance exists leaves the dragon untouched.
		if(PlaneListener.instance)
			return;
        canAIStart = false;
        speedKey = 1.0f;
		StartCoroutine(dragonReliveProc());

	}
	IEnumerator dragonReliveProc(){
		RelivePointGetter rpGetter=CharacterReliveListener.instance.currentRpGetter;
		transform.position=fromPosition;
		awayDistance=ValidDatas.instance.dragonStartDistance;
		// While the game is inactive, the dragon is kept snapped behind the player each frame.
		// Once the game is active, the platform is cleared so awakeProc waits for a new one.
		while(!GameManager.instance.isGameActive()){
			Vector3 targetPosition=pcHelper.transform.position-pcHelper.transform.forward*awayDistance;
			Vector3 tmpPos=transform.position;
			tmpPos.x=targetPosition.x;
			tmpPos.z=targetPosition.z;
			transform.position=tmpPos;
			yield return null;
		}
		currentPlatform=null;
		StartCoroutine(awakeProc());
	}
}
