/*
 * Keeps a static registry of hanging platforms. When the player enters one, it sets the player's
 * move height offset from the platform's safe box. It then watches each frame until no suitable
 * hanging platform lies beneath the player, and then exits the obstacle platform.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HangingPlatformListener : BarrelListener
{
	public static List<HangingPlatformListener> hpList = new List<HangingPlatformListener>();

	public bool exitObstacle;

	protected void Awake ()
	{
		hpList.Add (this);
	}

	protected void OnDestroy ()
	{
		hpList.Remove (this);
	}

	IEnumerator Start ()
	{
		Ray ray = new Ray (safeBox.bounds.center, Vector3.down);
		// Retries each frame until a downward ray from the safe box centre hits the Protect layer.
		// offHeight is the drop from the box top to that hit, minus a configured margin.
		while(!Physics.Raycast (ray, out rayHit, float.PositiveInfinity, 1 << LayerMask.NameToLayer ("Protect")))
		{
			yield return null;
		}

		offHeight = safeBox.bounds.max.y - rayHit.point.y - ValidDatas.instance.offHeightDown;
	}

	public void OnTriggerEnter (Collider other)
	{
		if (!GameManager.instance.isGameActive ())
			return;

		if (other.collider != pcHelper.collider) 
			return;
		
		if (wholeExitHangingPlat())
			return;

		stopAllExitCouroutines ();
		exitJumpCalling = false;
		pcHelper.moveOffHeight = offHeight;
		obstacleWalkCollider_Listener.inWalking = true;
		if(tappingPlat != this)
		{
			// tappingPlat ensures the exit watcher starts only when the player moves onto a
			// different platform.
			tappingPlat = this;
			StartCoroutine (exitWhileUnAbovePlat ());
		}
	}

	void OnTriggerExit (Collider other)
	{
	}
	
	IEnumerator exitWhileUnAbovePlat ()
	{
		while(!wholeExitHangingPlat())
		{
			yield return null;
		}
		obstacleWalkCollider_Listener.inWalking = false;
		ExitObstaclePlatform ();
	}
}
