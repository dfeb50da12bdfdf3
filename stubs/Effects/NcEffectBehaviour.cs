// Stand-in for the effects kit's NcEffectBehaviour (the effects kit is not available here).
using UnityEngine;

// Base of the effect scripts: NsEffectManager calls these hooks on every one in an effect's hierarchy.
public class NcEffectBehaviour : MonoBehaviour
{
	// The effect's speed changed by fSpeedRate (bRuntime: while it plays).
	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }

	// The effect's object is being switched on or off with its children.
	public virtual void OnSetActiveRecursively(bool bActive) { }
}
