// Stand-in for the effects kit's NcCurveAnimation (the effects kit is not available here).
using UnityEngine;

// The timing of an effect's curve animation: it lasts m_fDurationTime seconds after m_fDelayTime.
public class NcCurveAnimation : NcEffectBehaviour
{
	public float m_fDelayTime = 0f;
	public float m_fDurationTime = 0.6f;

	// Faster playback shortens the times: a rate of 2 halves them.
	public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
		if (fSpeedRate <= 0f) return;
		m_fDelayTime /= fSpeedRate;
		m_fDurationTime /= fSpeedRate;
	}
}
