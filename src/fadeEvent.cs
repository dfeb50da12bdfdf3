/*
 * A plain serializable record of one fade request, read and changed every frame by fadeManager.
 */
using UnityEngine;

[System.Serializable]
public class fadeEvent{
	public GameObject senderObject;
	public UIWidget senderSpirit;
	public Color switchingTo;
	public Color tweenColor;
	public Color fromColor;
	/// <summary>
	/// Turns the colour channel on; scaleSwitchMode does the same for scale, and both may be set.
	/// </summary>
	public bool colorSwitchMode;

	public Vector3 switchingScale;
	public Vector3 scaleFrom;
	public Vector3 scaleTo;
	public bool scaleSwitchMode;

	public bool loop;
	public int time = -1;
	/// <summary>
	/// Counts target swaps. fadeManager ends a looping fade once this reaches twice time.
	/// </summary>
	public int realTime = 0;

	public int startFrame = 0;
	public int frameCount = 50;
	public float lerpKey = 12;
	public bool relive = true;
}
