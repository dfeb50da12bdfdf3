// Stand-in for NGUI's NGUITools (the NGUI library is not available here).
using UnityEngine;

public static class NGUITools
{
	// Deactivating turns off only the object. Activating turns it on, and when none of its
	// children is on, turns them on the same way (hierarchies switched off the Unity 3.5 way).
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		if (!state) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, true);
	}
}
