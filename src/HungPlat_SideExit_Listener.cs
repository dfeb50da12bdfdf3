/*
 * Decides whether the player has left every hanging platform that could continue the walk from
 * bListener.
 */
using UnityEngine;

public class HungPlat_SideExit_Listener : MonoBehaviour
{
	public BarrelListener bListener;

	PlayerControllerHelper pcHelper
	{
		get
		{
			return PlayerControllerHelper.instance;
		}
	}

	public bool wholeExitHangingPlat ()
	{
		System.Collections.Generic.List<HangingPlatformListener> hpList = HangingPlatformListener.hpList;
		for (int index = 0; index < hpList.Count; index++) 
		{
			if(hpList[index] == bListener as HangingPlatformListener)
				continue;

			// Platforms whose offset differs from bListener's by more than the tolerance are
			// ignored. If any other platform's safe box lies on a downward ray from the player,
			// the method returns false.
			float offDifferent = Mathf.Abs (hpList[index].offHeight - bListener.offHeight);
			if (offDifferent > ValidDatas.instance.hungPlatOffHeightPermission)
				continue;

			Ray ray = new Ray (pcHelper.transform.position, Vector3.down);
			if(hpList[index].safeBox.bounds.IntersectRay (ray))
			{
				return false;
			}
		}

		return true;
	}
}
