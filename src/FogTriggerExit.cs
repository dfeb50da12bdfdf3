/*
 * Restores the starting fog when the player leaves this trigger. This is skipped when the next
 * platform carries its own FogSwitch; when that platform is a TeamListener, the check looks past
 * it to its first exit.
 */
using UnityEngine;
using System.Collections;

public class FogTriggerExit : FogSwitch
{
	protected PlatformLink pLink;
	protected bool colliderVisible = true;

	// Use this for initialization
	IEnumerator Start ()
	{
		pLink = transform.root.GetComponent<PlatformLink> ();
		if (!pLink)
			yield break;

		while(pLink.exitLinks.Length == 0)
		{
			yield return null;
		}
		PlatformLink targetLink = pLink.exitLinks [0];
		TeamListener tListener = targetLink as TeamListener;
		if(tListener)
		{
			while(tListener.exitLinks.Length == 0)
			{
				yield return null;
			}
			targetLink = tListener.exitLinks[0];
		}

		FogSwitch fs_Target = targetLink.GetComponentInChildren<FogSwitch> ();
		colliderVisible = fs_Target == null;
	}

	void OnTriggerExit (Collider other)
	{
		if (!colliderVisible)
			return;

		if (!pcHelper || pcHelper.collider != other)
			return;

		RenderSettings.fog = startFog;
		targetFogColor = startFogColor;
		targetFogDensity = startFogDensity;
		StartCoroutine (lerpToTarget ());
	}

	/// <summary>
	/// Empty, so destroying this component never resets the fog the way the base does in edit mode.
	/// </summary>
	void OnDestroy ()
	{
	}

	/// <summary>
	/// Empty replacement of the inherited entry handler, so entering this trigger changes no fog.
	/// </summary>
	new void OnTriggerEnter (Collider other)
	{
	}
}
