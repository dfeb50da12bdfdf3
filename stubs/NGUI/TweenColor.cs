// Stand-in for NGUI's TweenColor (the NGUI library is not available here).
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// The color of the object's widget, or of its renderer's material when it has no widget.
	public Color color
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.color;
			Renderer r = GetComponent<Renderer>();
			return r != null ? r.material.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.color = value; return; }
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.material.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	// Tweens the object's color from its current value to the given one; at once when duration <= 0.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
