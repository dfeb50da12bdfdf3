// Stand-in for NGUI's UIPanel (the NGUI library is not available here).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	// The panel's opacity, kept within 0..1.
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
