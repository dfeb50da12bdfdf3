// Stand-in for NGUI's UIRoot (the NGUI library is not available here).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;

	// One UI unit is one pixel of the screen height (or of manualHeight when not automatic).
	public int activeHeight { get { return automatic ? Mathf.Max(2, Screen.height) : Mathf.Max(2, manualHeight); } }

	protected virtual void Start() { Update(); }
	protected virtual void Update() { float s = 2f / activeHeight; transform.localScale = new Vector3(s, s, s); }
}
