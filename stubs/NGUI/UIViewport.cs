// Stand-in for NGUI's UIViewport (the NGUI library is not available here).
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	// The camera that sees the two corners; this object's camera draws only the area between them.
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
}
