// Stand-in for the effects kit's NsEffectManager (the effects kit is not available here).
using UnityEngine;

public class NsEffectManager : MonoBehaviour
{
	// Tells every effect script under root, then switches root and its children on or off.
	public static void SetActiveRecursively(GameObject root, bool bActive)
	{
		if (root == null) return;
		foreach (NcEffectBehaviour eff in root.GetComponentsInChildren<NcEffectBehaviour>(true))
			if (eff != null) eff.OnSetActiveRecursively(bActive);
		root.SetActiveRecursively(bActive);
	}

	// Tells every effect script under root that the effect now plays at fSpeedRate.
	public static void AdjustSpeedRuntime(GameObject root, float fSpeedRate)
	{
		if (root == null) return;
		foreach (NcEffectBehaviour eff in root.GetComponentsInChildren<NcEffectBehaviour>(true))
			if (eff != null) eff.OnUpdateEffectSpeed(fSpeedRate, true);
	}
}
