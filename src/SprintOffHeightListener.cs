/*
 * Calls base.Start, then unsubscribes fixedBarrel_Height_Zero and DisableRaycastTrigger.
 * FixedUpdate's surface raycast is kept, and the trigger enter and exit handlers do nothing.
 */
using UnityEngine;

public class SprintOffHeightListener : Barrel_20_OffHeight_Listener  
{
	void Start()
	{
		base.Start ();
		mo_hz_event -= fixedBarrel_Height_Zero;
		dtEvent -= DisableRaycastTrigger;
	}

	void OnTriggerEnter(Collider other) {}

	void OnTriggerExit(Collider other) {}
}
