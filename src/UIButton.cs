using UnityEngine;

/// <summary>
/// Very simple script that causes the attached UI widget to be colored when the mouse hovers over it.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	/// <summary>
	/// Color applied when the button is disabled.
	/// </summary>

	public Color disabledColor = Color.grey;

	/// <summary>
	/// Whether the button is enabled, as given by the state of its collider.
	/// </summary>

	public bool isEnabled
	{
		// The collider's enabled state is the only stored enabled flag; with no collider the
		// button always counts as disabled.
		get
		{
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (!col) return;
			// The colour changes only when the state really changes, so setting the same value
			// again starts no tween.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// Ensure that we have a proper color initialized.
	/// </summary>
	protected override void OnEnable ()
	{
		if (isEnabled)
		{
			base.OnEnable();
		}
		else
		{
			// Immediate, so a button that starts disabled shows its disabled colour right away
			// with no fade.
			UpdateColor(false, true);
		}
	}

	/// <summary>
	/// OnHover triggers the tweening process.
	/// </summary>

	public override void OnHover (bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	/// <summary>
	/// OnPress triggers the tweening process.
	/// </summary>

	public override void OnPress (bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	/// <summary>
	/// Update the button state.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			// Init runs here if the base class has not started yet, so defaultColor is read before
			// it is used below.
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}

			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			// The tween is still created and then stopped with the final colour already set, which
			// ends any fade already running.
			if (immediate) { tc.color = c; tc.enabled = false; }
		}
	}
}
