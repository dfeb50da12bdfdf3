using UnityEngine;

public class UIViewSection : MonoBehaviour {

	public static UIViewSection instance;

	public Transform leftTop;
	public Transform rightBottom;
	public Camera uiCamera;

	private void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start ()
	{
	}
	

	// Update is called once per frame
	void Update ()
	{
	}

	public float getCollectScreenY()
	{
		// Screen-space pixels from uiCamera: y of the bottom-right marker, and x of the top-left
		// marker.
		return uiCamera.WorldToScreenPoint(rightBottom.position).y;
	}
	public float getCollectScreenX()
	{
		return uiCamera.WorldToScreenPoint(leftTop.position).x;
	}
}
