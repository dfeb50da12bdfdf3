/*
 * Converts two world-space corner markers into a screen rectangle with a top-left origin and
 * passes it to PlayingCameraAdjust to capture.
 */
using UnityEngine;

public class SectionCaptureListener : MonoBehaviour {

	public Camera viewCamera;
	public Transform leftTop;
	public Transform rightBottom;

	private static SectionCaptureListener scListener;

	public static SectionCaptureListener getMyCaptureListener(){
		return scListener;
	}

	void Awake(){
		scListener = this;
	}

	public void setCaptureRect(){
		Vector3 leftTopPos = viewCamera.WorldToScreenPoint (leftTop.position);
		Vector3 rightBottomPos = viewCamera.WorldToScreenPoint (rightBottom.position);

		float x = leftTopPos.x;
		// Screen points from WorldToScreenPoint grow upward from the bottom, so y is flipped
		// against Screen.height. The height is the top marker's screen y minus the bottom
		// marker's.
		float y = Screen.height-leftTopPos.y;
		float w = rightBottomPos.x-leftTopPos.x;
		float h = leftTopPos.y-rightBottomPos.y;
		Rect rect = new Rect(x,y,w,h);
		PlayingCameraAdjust.getMyCameraAdjust ().CaptureTheScreen (rect);
	}
}
