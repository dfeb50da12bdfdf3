// Stand-in for the effects kit's NcCurveAnimation (the effects kit is not available here).

// The timing of an effect's curve animation: it lasts m_fDurationTime seconds.
public class NcCurveAnimation : NcEffectBehaviour
{
	public float m_fDurationTime = 0.6f;
}
