// Stand-in for NGUI's UITweener (the NGUI library is not available here).
using UnityEngine;

// Plays once, linearly, over duration seconds from when it is begun, then switches itself off.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;

	protected virtual void Update()
	{
		mFactor += Time.deltaTime * (duration > 0f ? 1f / duration : 1000f);
		if (mFactor > 1f) { Sample(1f, true); enabled = false; }
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	// The object's tween of type T (added if missing), restarted from the beginning over the given duration.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}
