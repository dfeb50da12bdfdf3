/*
 * Makes the player follow this obstacle's surface. Each physics step it raycasts down from a point
 * ahead of the player, and while the ray hits this collider it feeds the surface height and normal
 * to the player helper. The continueWalk setter handles the edges: entering stores the helper's
 * height offset and hooks the rotation override, while leaving fires dtEvent, sets the trigger
 * type to Death and unhooks the override. Start swaps the base barrel handlers so that the
 * zero-height handling is skipped while walking.
 */
using UnityEngine;

public class Barrel_20_OffHeight_Listener : BarrelListener 
{
	protected PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }
	public float examHeight = 10.0f;
	protected RaycastHit hit;
	protected float heightMin;
	protected float baseOffHeight;
	protected bool walk;

	protected CameraController camController { get { return CameraController.instance; } }
	
	protected event disableTriggerDelegate dtEvent;

	protected bool raycastTriggered;

	public bool rcTriggered
	{
		get{ 
			return raycastTriggered;
		}
	}
	
	public void DisableRaycastTrigger() 
	{
		DragonAutoMove.dam_Instance.enabled = true;
		obstacleWalkCollider_Listener.inWalking = false;
		camController.lockHeight = false;
		ExitObstaclePlatform ();
	}

	protected Vector3 normalDirection = Vector3.zero;

	protected bool continueWalk
	{ 
		get
		{
			return walk;
		}
		set
		{
			walk = value;
			// On leaving the surface after a hit, dtEvent runs and the flag is cleared, so this
			// branch fires once per exit.
			if (raycastTriggered == true && value == false) 
			{
				if(dtEvent != null)
				{
					dtEvent.Invoke();
				}

				raycastTriggered = false;

				tType = triggerType.Death;
				pcHelper.oqdEvent -= pcHelperOverrideRotation;
			}
			
			// raycastTriggered is still false on the first hit frame because FixedUpdate sets it
			// only after assigning continueWalk, so the override is subscribed once per entry.
			if (raycastTriggered == false && value == true) 
			{
				baseOffHeight = pcHelper.moveOffHeight;

				pcHelper.oqdEvent += pcHelperOverrideRotation;
			}
		}
	}

	public Quaternion pcHelperOverrideRotation()
	{
		if (normalDirection == Vector3.zero || pcHelper.IsJumping) 
		{
			return Quaternion.identity;
		}

		// The cross product of the player's right axis and the normal lies in the surface; on flat
		// ground (right +x, normal +y) it is +z. It is flipped when it points against the player's
		// forward.
		Vector3 vec = Vector3.Cross (pcHelper.transform.right, normalDirection);

		float dot = Vector3.Dot (vec, pcHelper.transform.forward);
		if (dot < 0) 
		{
			vec *= -1;
		}
		
		return Quaternion.LookRotation (vec, normalDirection);
	}

	void Start()
	{
		heightMin = collider.bounds.min.y;
		base.Start ();
		//调整顺序
		mo_hz_event -= barrel_height_zero;
		// Together with the line above, this replaces the base handlers: fixedBarrel_Height_Zero
		// stands in for barrel_height_zero, and UnCollideEvent is unhooked. DisableRaycastTrigger
		// is added to dtEvent so that leaving the surface re-enables auto-move and unlocks the
		// camera height.
		pfe_Event -= UnCollideEvent;

		mo_hz_event += fixedBarrel_Height_Zero;
		dtEvent += DisableRaycastTrigger;

	}

	//隔层，避免超出平台的临界值，拉长补偿
	protected void fixedBarrel_Height_Zero(Collider other)
	{
		// While the trigger type is Walk, the base zero-height handling is skipped.
		if(tType == triggerType.Walk) return;
		barrel_height_zero (other);
	}

	void FixedUpdate()
	{
		if(!pcHelper) return;

		Vector3 p_pos = pcHelper.collider.bounds.center;
		// The ray starts examHeight above the top of the player's collider, so it also finds
		// surfaces above the player.
		p_pos.y = pcHelper.collider.bounds.max.y + examHeight;

		// The origin is shifted one maxForwardSpeed along the player's forward, or backward when
		// the game is not playing; with maxForwardSpeed 2, the surface is sampled 2 units ahead.
		p_pos += pcHelper.transform.forward * 
			(ValidDatas.instance.IsGamePlaying ? 1 : - 1) * 
				pcHelper.maxForwardSpeed;
		
		Ray ray = new Ray(p_pos, Vector3.down);

		//从射线检测开始就过滤图层
		if (!Physics.Raycast (ray, out hit, float.PositiveInfinity, 1 << gameObject.layer)) 
		{
			normalDirection = Vector3.zero;
			continueWalk = false;
			return;
		}

		// A hit on a different object in the same layer counts as leaving this surface.
		if (hit.collider != collider) 
		{
			normalDirection = Vector3.zero;
			continueWalk = false;
			return;
		}
		
		continueWalk = true;
		// This is the hit height above the player's ground reference: a hit at y 3.5 with the
		// reference at 2.0 gives 1.5.
		offHeight = hit.point.y - pcHelper.GroundRefferPoint.position.y;
		normalDirection = hit.normal;

		// The helper's height offset is left untouched during a jump.
		if (!pcHelper.IsJumping) 
		{
			pcHelper.moveOffHeight = offHeight;
		}

		raycastTriggered = true;
	}
}
