// Stand-in for NGUI's UISprite (the NGUI library is not available here).
using UnityEngine;

public class UISprite : UIWidget
{
	string mSpriteName;
	float mFillAmount = 1f;
	// The sprite's size in pixels; with no atlas here it is the scale the sprite was made with.
	Vector3 mSize;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	protected virtual void Awake() { if (mSize == Vector3.zero) mSize = transform.localScale; }

	// Sets the scale back to the sprite's pixel size, then rounds to whole pixels.
	public override void MakePixelPerfect()
	{
		if (mSize == Vector3.zero) mSize = transform.localScale;
		transform.localScale = mSize;
		base.MakePixelPerfect();
	}
}
