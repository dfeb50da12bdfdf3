// Stand-in for NGUI's UIEventListener (the NGUI library is not available here).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	// Raised by the OnClick and OnSubmit messages the object receives.
	public VoidDelegate onClick;
	public VoidDelegate onSubmit;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }

	// The object's listener, added on first use.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
