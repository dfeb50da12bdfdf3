// Stand-in for NGUI's UIWidget (the NGUI library is not available here).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	protected Color mColor = Color.white;
	protected int mDepth = 0;

	// The widget's tint; alpha is its a channel.
	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	// Draw order within the panel: higher is drawn on top.
	public int depth { get { return mDepth; } set { mDepth = value; } }

	// Rounds the position and scale to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 p = t.localPosition, s = t.localScale;
		t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
		t.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 1f);
	}
}
