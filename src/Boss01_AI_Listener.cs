/*
 * Runs the first boss. bindPlatform puts it on a platform path and starts lateStartAI, which
 * spawns one NPC per npcPoint through nldEvent. It then waits for the player to come within
 * standardDistance, plays the camera and menu intro, sets startAI and starts the attack loop.
 * FixedUpdate moves the boss along the path at a speed chosen from the player's distance. Once
 * npcList is empty, FixedUpdate ends boss mode and turns the boss around. BreakAttack removes one
 * NPC through hdEvent and plays the hit clip; attackBreak holds attack01Proc meanwhile. Subclasses
 * attach other handlers to these events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Receives an index into npcPoints.
/// </summary>
public delegate void NPCListDelegate(int npcIndex);

public class Boss01_AI_Listener : AITemplate
{	
	/// <summary>
	/// Prefabs picked at random for the NPC placed at each npcPoint.
	/// </summary>
	public GameObject[] samplerEnemies;
	
	/// <summary>
	/// Prefabs picked at random for the enemy dropped on a lane after each attack round.
	/// </summary>
	public GameObject[] Enemies;
	
	public Transform[] npcPoints;
	
	/// <summary>
	/// Live NPCs. Each hit removes one, and once the list is empty FixedUpdate ends the fight.
	/// </summary>
	protected List<Transform> npcList = new List<Transform>();
	
	/// <summary>
	/// Used both to start the intro and to pick the slower fixSpeed while the player is close.
	/// </summary>
	public float standardDistance = 5;
	
	public float fixSpeed = 0.6f;
	
	public float escapeSpeed = 0.6f;
	
	public float fixedValue = 0.15f;
	
	public float attackDelay = 2f;
	
	public float closeNearTime = 1;
	
	public float NearStayTime = 2;
	
	public float pullAwayTime = 1;
	
	public float FarStayTime = 2;
	
	public AnimationClip runClip;
	
	public AnimationClip underAtkClip;
	
	public AnimationClip attack01Clip;
	
	public AnimationClip AttackToMove;
	
	protected bool startAI;
	
	/// <summary>
	/// Extra yaw applied after each path step. 180 keeps the boss facing back along the path; after
	/// the NPCs are cleared it is lowered to 0.
	/// </summary>
	protected float towardsFixAngle = 180;
	
	public float enemySlotWait = 0.5f;
	
	public float bossSlotWait = .5f;
	
	public float towardsFixSpeed = 10;
	
	protected float initSpeed;
	
	/// <summary>
	/// Added to realMRV on each FixedUpdate once the NPCs are gone.
	/// </summary>
	public float middleRegressionValue = 0.1f;
	
	public float waitReduce = 0.3f;
	
	protected float realMRV;
	
	public Transform targetTransform;
	
	public float targetFV = 50;
	
	/// <summary>
	/// True while the hit clip plays; attack01Proc skips its clips and waits until it clears.
	/// </summary>
	protected bool attackBreak;
	
	public Animation thisAnimation;
	
	public SoundEffects attackSound = SoundEffects.BOSSATT_EFFECT;
	
	public static Boss01_AI_Listener instance;
	
	public ATT01_AI_Listener aalListener;

	// Use this for initialization
	void Awake ()
	{
		instance = this;
		hdEvent += RobotHit;
		nldEvent += Boss01NpcListInsert;
	}
	
	protected event HitDelegate hdEvent;
	
	protected event NPCListDelegate nldEvent;
	
	public void RobotHit ()
	{
		// The int Random.Range excludes the upper bound, giving an index from 0 to Count-1.
		// BreakAttack only raises hdEvent when Count is above 0.
		int radSampler = UnityEngine.Random.Range (0, npcList.Count);
		EnemyCollisionEvent ecEvent = npcList [radSampler].GetComponentInChildren<EnemyCollisionEvent> ();
		ecEvent.TriggerEvent ();
		npcList.RemoveAt (radSampler);
	}
	
	IEnumerator BreakAttack ()
	{
		// Does nothing before the intro finishes or once no NPCs remain.
		if (npcList.Count == 0 || !startAI)
			yield break;
		if (hdEvent != null)
			hdEvent ();
		// A hit during a hit clip still removes an NPC but does not restart the clip.
		if (thisAnimation.clip != underAtkClip)
		{
			thisAnimation.clip = underAtkClip;
			thisAnimation.Play ();
			attackBreak = true;
			CameraController.instance.shakeDepth ();
			float breakTime = 0;
			while (thisAnimation.isPlaying)
			{
				// The time is saved every frame because Animation.Stop rewinds the clip; play
				// resumes from it at 232.
				breakTime = thisAnimation [thisAnimation.clip.name].time;
				while (paused)
				{
					thisAnimation.Stop ();
					yield return null;
				}
				if (!thisAnimation.isPlaying)
				{
					thisAnimation [thisAnimation.clip.name].time = breakTime;
					thisAnimation.Play ();
				}
				yield return null;
			}
			thisAnimation.clip = runClip;
			thisAnimation.Play ();
			attackBreak = false;
		}
	}
	
	void Start ()
	{
		// Baseline speed used in FixedUpdate while the player is farther than standardDistance.
		initSpeed = this.speed;
		thisAnimation.clip = runClip;
		thisAnimation.Play ();
	}
	
	public bool isAIStarted {
		get { return startAI; }
	}
	
	public void bindPlatform (PlatformLink pLink, int guidarId)
	{
		// Keeps the start index inside the path; with 5 points, 7 becomes 4.
		guidarId = Mathf.Clamp (guidarId, 0, pLink.walkGuidarPoints.Count - 1);
		this.currentIndex = guidarId;
		this.currentPlatform = pLink;
		this.offHeight = 0;
		this.subDistance = currentIndex * currentPlatform.pointStep;
		// Time to apex is sqrt(2h/g) and the launch speed is g·t. For example, h 2 and g 10 give t
		// ≈ 0.632 and v ≈ 6.32.
		this.maxHeightTime = Mathf.Sqrt (2 * jumpHeight / gravity);
		this.startSpeed = gravity * maxHeightTime;
		SetHorizontal (0);
		FectchNext ();
		// The initial turn by towardsFixAngle, which FixedUpdate repeats after every path step.
		this.transform.eulerAngles += new Vector3 (0, towardsFixAngle, 0);
		
		GameManager.instance.onPauseGame += OnGamePause;
		
		StartCoroutine (lateStartAI ());
	}
	
	public void Boss01NpcListInsert (int npcIndex)
	{
		int radSampler = UnityEngine.Random.Range (0, samplerEnemies.Length);
		
		Vector3 npcPosition = npcPoints [npcIndex].position;
		
		// The spawned NPC's forward becomes the point's up, and its up becomes the point's
		// forward.
		Quaternion npcRotation = Quaternion.LookRotation (npcPoints [npcIndex].up, npcPoints [npcIndex].forward);
		
		GameObject npcItem = Instantiate (samplerEnemies [radSampler], npcPosition, npcRotation) as GameObject;
		
		npcItem.transform.parent = npcPoints [npcIndex];
		
		npcList.Add (npcItem.transform);
	}
	
	protected event startAIDelegate	sadEvent;
	
	IEnumerator lateStartAI ()
	{
		#region	NPC生成模块
		
		int npcIndex = 0;
		
		// Places one NPC per point, one per frame.
		while (npcIndex < npcPoints.Length)
		{
			if (nldEvent != null)
				nldEvent (npcIndex);
			npcIndex++;
			yield return null;
		}
		
		#endregion
					
		// Waits until the inherited pcHelper is set.
		while (!this.pcHelper)
		{
			yield return null;
		}
		
		float distance = Vector3.Distance (this.pcHelper.transform.position, this.transform.position);
		
		// The intro begins only once the player is within standardDistance.
		while (distance > this.standardDistance)
		{
			distance = Vector3.Distance (this.pcHelper.transform.position, this.transform.position);
			
			yield return null;
		}
		
		#region	伴随镜头模块
		
		BossModeExit.bossBattle = true;
		
        this.pcHelper.FixSpeed();
		
		PlayerPowerUpListener.instance.stopPowerUp (PowerUpTypes.None);
		
		GameManager.instance.EndGame ();
		
		MenuLoader.getMyMenuLoader ().loadMenuByResolutionAndName ("BossTip");
		
		Camera004Listener.instance_004.focusTargetPoint (closeNearTime, this.targetTransform, targetFV);
		
		yield return new WaitForSeconds (this.NearStayTime);
		
		if (!PlaneListener.instance)
			Camera004Listener.instance_004.exitSpeedUpCamera (pullAwayTime);
		else
			Camera004Listener.instance_004.SwitchCameraPoint (0.25f, BodyPartTransforms.instance.takePlaneCameraPoint);
		
		GameManager.instance.gameRelive (false);
		
		MenuLoader.getMyMenuLoader ().loadMenuByResolutionAndName ("BattleProp");
		
		#endregion
		
		startAI = true;
		
		// The wait shrinks with boss level. For example, FarStayTime 2, waitReduce 0.3 and level 3
		// give 2·0.7² = 0.98 s.
		float finalWait = FarStayTime * Mathf.Pow (1 - waitReduce, DataManager.instance.BossLevel - 1);
		
		yield return new WaitForSeconds (finalWait);
		
		StartCoroutine (attack01Proc ());
		
		if (sadEvent != null)
			sadEvent ();
	}
	
	void FixedUpdate ()
	{
		// Nothing moves before the intro ends or while paused.
		if (!startAI || paused)
			return;
		if (!this.currentPlatform)
		{
			GameObject.Destroy (this.gameObject);
			return;
		}
		
		float distance = Vector3.Distance (this.pcHelper.transform.position, this.transform.position);
		
		// Close players get fixSpeed, otherwise initSpeed. Once the boss starts turning (angle not
		// 180) escapeSpeed wins. The speed closes 15% of the gap per step at fixedValue 0.15.
		float targetSpeed = distance < standardDistance ? fixSpeed : initSpeed;
		
		targetSpeed = towardsFixAngle == 180 ? targetSpeed : escapeSpeed;
		
		this.speed = Mathf.Lerp (this.speed, targetSpeed, fixedValue);
		
		FectchNext ();
		
		// Yaw is added again every step, as FectchNext resets the orientation along the path.
		this.transform.eulerAngles += new Vector3 (0, towardsFixAngle, 0);
		
		// With all NPCs cleared, boss mode is ended on each step. The yaw drops by towardsFixSpeed
		// per step, so 180 at 10 takes 18 steps, and is then held at 0.
		if (this.npcList.Count == 0)
		{
			BossListener.instance.exitBossMode ();
			
			if (towardsFixAngle > 0)
			{
				this.StopAllCoroutines ();
				
				if (this.thisAnimation.clip != this.runClip)
				{
					this.thisAnimation.clip = this.runClip;
				
					this.thisAnimation.Play ();
				}
				
				towardsFixAngle -= towardsFixSpeed;
			}
			else
				towardsFixAngle = 0;
			
			// realMRV grows by 0.1 per step, easing horizontalMove toward the centre lane with a
			// rising factor over about ten steps.
			if (realMRV < 1)
			{
				realMRV += middleRegressionValue;
			
				horizontalMove = Mathf.Lerp (horizontalMove, 0, realMRV);
			}
		}
	}
	
	IEnumerator attack01Proc ()
	{
		// Each round makes as many attacks as the boss level.
		int attTriggerTime = DataManager.instance.BossLevel;
		
		while (attTriggerTime > 0)
		{
			// If a hit is playing, the attack clip is not started and the loop below is skipped,
			// but the attack still counts at 499.
			if (!attackBreak)
			{
				thisAnimation.clip = attack01Clip;
				
				thisAnimation.Play ();
			}
				
			float breakTime = 0;
			
			while (thisAnimation.isPlaying && thisAnimation.clip == attack01Clip)
			{
				breakTime = thisAnimation [thisAnimation.clip.name].time;
					
				while (paused)
				{
					thisAnimation.Stop ();
					yield return null;
				}
					
				if (!thisAnimation.isPlaying)
				{
					thisAnimation [thisAnimation.clip.name].time = breakTime;
						
					thisAnimation.Play ();
				}
					
				yield return null;
			}
			
			while (paused)
				yield return null;
			
			// A projectile is spawned only when no hit interrupted the attack clip.
			if (!attackBreak)
			{
				AudioManager.instance.playSoundEffect (attackSound, false);
				
				CameraController.instance.shakeVertical ();
				
				ATT01_AI_Listener theAAIListener = Instantiate (aalListener) as ATT01_AI_Listener;
				
				// The projectile starts at the boss's current path index and lane.
				theAAIListener.StartAI (currentPlatform, walkingIndex, horizontalMove);
				
				if (AttackToMove != null)
				{
					thisAnimation.clip = AttackToMove;
					
					thisAnimation.Play ();
				}
				
				while (thisAnimation.isPlaying && AttackToMove != null && thisAnimation.clip == AttackToMove)
				{
					breakTime = thisAnimation [thisAnimation.clip.name].time;
						
					while (paused)
					{
						thisAnimation.Stop ();
						yield return null;
					}
						
					if (!thisAnimation.isPlaying)
					{
						thisAnimation [thisAnimation.clip.name].time = breakTime;
							
						thisAnimation.Play ();
					}
						
					yield return null;
				}
				
				while (paused)
					yield return null;
				
				if (!attackBreak)
				{
					thisAnimation.clip = runClip;
					
					thisAnimation.Play ();
				}
			}
			
			// Waits until the hit clip ends before counting the attack.
			while (attackBreak)
				yield return null;
			
			attTriggerTime--;
			
			yield return null;
		}
		
		#region	NPC生成模块
		
		// Candidate lanes are the centre, +MaxRange and -MaxRange, minus whichever the boss sits
		// on exactly. That gives two choices on a lane and three otherwise.
		List<float> slotList = new List<float> ();
		
		if (this.horizontalMove != 0)
			slotList.Add (0);
		if (this.horizontalMove != pcHelper.MaxRange)
			slotList.Add (pcHelper.MaxRange);
		if (this.horizontalMove != -pcHelper.MaxRange)
			slotList.Add (-pcHelper.MaxRange);
		
		int slotIndex = UnityEngine.Random.Range (0, slotList.Count);
		
		// Spawn point is the path point, shifted right by the chosen lane and forward by
		// moveOffHeight.
		Vector3 refferencePoint = this.currentPlatform.walkGuidarPoints [this.walkingIndex].position + this.currentPlatform.walkGuidarPoints [this.walkingIndex].right * slotList [slotIndex] + this.currentPlatform.walkGuidarPoints [this.walkingIndex].forward * pcHelper.moveOffHeight;
		
		Quaternion refferenceRotation = Quaternion.LookRotation (this.currentPlatform.walkGuidarPoints [this.walkingIndex].up, this.currentPlatform.walkGuidarPoints [this.walkingIndex].forward);
		
		int enemyId = UnityEngine.Random.Range (0, Enemies.Length);
		
		GameObject enemyObject = Instantiate (Enemies [enemyId], refferencePoint, refferenceRotation) as GameObject;
		
		enemyObject.transform.parent = this.currentPlatform.transform;
		
		yield return new WaitForSeconds (enemySlotWait);
		
		while (paused)
			yield return null;
		
		#endregion
		
		#region	BOSS位置复原模块，使用某些方法plugin到BOSS上的
		
		float preTime = 0;
		
		// Target lane mirrors the player's lateral offset; a player at 1.5 sends the boss to -1.5.
		float targetHorMove = -pcHelper.HorMove;
		
		while (preTime < bossSlotWait)
		{
			while (paused)
				yield return null;
			
			// The factor rises from 0 while lerping from the moving current value, so the slide
			// eases in; it is snapped exactly at 554.
			float lerpValue = preTime / bossSlotWait;
			
			this.horizontalMove = Mathf.Lerp (this.horizontalMove, targetHorMove, lerpValue);
				
			preTime += Time.deltaTime;
			
			yield return null;
		}
		
		this.horizontalMove = targetHorMove;
		
		#endregion

		// Starts the next round, repeating until StopAllCoroutines in FixedUpdate ends it.
		StartCoroutine (attack01Proc ());
	}
}
