/*
 * Moves the player to another lane once, when the player enters this obstacle's trigger. The lane
 * is picked from slotPositions, and the trigger re-arms when the player leaves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//实现障碍的触发切换移动位置的功能
public class AutoChangeSlot : MonoBehaviour {

	private PlayerPowerUpListener ppuListener { get { return PlayerPowerUpListener.instance; } }
	private PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

	public SlotPosition[] slotPositions = new SlotPosition[1];

	float slot;
	bool triggered;

	public bool triggerAsSpeedUp = true;

	/// <summary>
	/// Fallback that runs the enter check whenever the achievement helper reports this collider
	/// overlapping the player.
	/// </summary>
	void Update() {
		if (triggered) return;
		if (RUNNNERACHIEVEMENTS.instance.colliderInsert(this.collider)) OnTriggerEnter(pcHelper.collider);
	}

	/// <summary>
	/// Reacts only to the player. It needs a speed-up unless triggerAsSpeedUp is off, and it skips
	/// while the player is walking on an obstacle or is already inside the barrel's walk-state
	/// area.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (!ppuListener || triggered) return;
		if (ppuListener.collider != other) return;
		if (!ppuListener.isSpeedingUp && triggerAsSpeedUp) return;
        if (obstacleWalkCollider_Listener.inWalking) return;

		BarrelListener bListener = GetComponent<BarrelListener>();
		if (bListener && bListener.walkStateJudge) {
			if (RUNNNERACHIEVEMENTS.instance.colliderInsert(bListener.walkStateJudge)) return;
		}

		triggered = true;
		PlayerControllerHelper.instance.changeSlot(getSlot());
	}

	/// <summary>
	/// Needs at least one entry. With exactly Left and Right and a moving player, RealHorMove picks
	/// the side, so a value of 0.3 gives plus MaxRange.
	/// </summary>
	public float getSlot() {
		int index = Random.Range(0, slotPositions.Length);
		SlotPosition sPosition = slotPositions[index];
		switch (sPosition) {
		case SlotPosition.Center:
			slot = 0;
			break;
		case SlotPosition.Left:
			slot = -pcHelper.MaxRange;
			break;
		case SlotPosition.Right:
			slot = pcHelper.MaxRange;
			break;
		}

		if (slotPositions.Length == 2) {
			List<SlotPosition> positionList = new List<SlotPosition>();
			positionList.AddRange(slotPositions);

			if (positionList.Contains(SlotPosition.Left) &&
				positionList.Contains(SlotPosition.Right) &&
				pcHelper.RealHorMove != 0) {
				slot = pcHelper.RealHorMove > 0 ? pcHelper.MaxRange : -pcHelper.MaxRange;
			}
		}
		return slot;
	}

	void OnTriggerExit(Collider other) {
		if (!ppuListener) return;
		if (ppuListener.collider != other) return;
		triggered = false;
	}
}
