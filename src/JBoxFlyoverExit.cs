/*
 * When the player touches this trigger, it ends the flyover state, lets the root platform link
 * onward automatically and exits the speed-up camera.
 */
using UnityEngine;

public class JBoxFlyoverExit : MonoBehaviour
{
	private PlatformLink pLink;

	// Use this for initialization
	void Start ()
	{
		pLink = transform.root.GetComponent<PlatformLink> ();
	}

	PlayerControllerHelper pcHelper
	{
		get
		{
			return PlayerControllerHelper.instance;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (!other || other != pcHelper.collider)
			return;

		flyOverTriggerListener.enterFlyOver = false;
		pLink.autoLinkNext = true;
		Camera004Listener.instance_004.exitSpeedUpCamera (.25f);
	}
}
