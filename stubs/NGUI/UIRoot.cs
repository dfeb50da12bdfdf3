// Stand-in for NGUI's UIRoot (the NGUI library is not available here).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// One UI unit is one pixel of the screen height.
	protected virtual void Start() { Update(); }
	protected virtual void Update() { float s = 2f / Mathf.Max(2, Screen.height); transform.localScale = new Vector3(s, s, s); }
}
