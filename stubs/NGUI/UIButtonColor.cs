// Stand-in for NGUI's UIButtonColor (the NGUI library is not available here).
using UnityEngine;

// Tints the target's widget through TweenColor when the button is hovered or pressed.
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;

	protected Color mColor;
	protected bool mStarted = false;
	protected bool mHighlighted = false;

	// The target's color at rest, read from it on first use.
	public Color defaultColor
	{
		get { if (!mStarted) { mStarted = true; Init(); } return mColor; }
	}

	protected virtual void Start() { if (!mStarted) { mStarted = true; Init(); } }

	protected virtual void OnEnable() { if (mStarted && mHighlighted) OnHover(true); }

	// Leaves the target at its resting color, with no tween running.
	protected virtual void OnDisable()
	{
		if (!mStarted || tweenTarget == null) return;
		TweenColor tc = tweenTarget.GetComponent<TweenColor>();
		if (tc != null) { tc.color = mColor; tc.enabled = false; }
	}

	// Takes the target (this object by default) and its current color.
	protected void Init()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null) mColor = widget.color;
		else
		{
			Renderer ren = tweenTarget.GetComponent<Renderer>();
			mColor = ren != null ? ren.material.color : Color.white;
		}
		OnEnable();
	}

	public virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) { mStarted = true; Init(); }
		TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (mHighlighted ? hover : mColor));
	}

	public virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		if (!mStarted) { mStarted = true; Init(); }
		TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
		mHighlighted = isOver;
	}
}
