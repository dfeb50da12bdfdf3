using UnityEngine;

/// <summary>
/// Very simple script that can be attached to a button so that when it is clicked, the target game object is altered.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick () 
	{
		// Clicking only ever sets target to state; it does not toggle.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
