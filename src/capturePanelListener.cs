/*
 * Holds a colour filter set from panel controls and shows it on a UITexture, and eases the object
 * toward a resolution-specific marker each frame. Markers are GameObjects named StartPoint or
 * TargetPoint followed by this object's name. They are grouped under a parent named from width and
 * height, such as 640_1136Points. index picks which marker is followed. The context-menu commands
 * create markers at the current position and parent loose ones under the group for the current
 * resolution.
 */
using UnityEngine;

public class capturePanelListener : MonoBehaviour {
	public int resolutionWidth = 640;
	public int resolutionHeight  = 1136;
	public UITexture tintColorDisplay;
	[HideInInspector]
	public Color filterColor = new Color(1,1,1,1);
	private float Tint = 1;
	private static capturePanelListener cpListener;
	string[] targetPointsNames = new string[]{"StartPoint","TargetPoint"};
	[HideInInspector]
	public int index=0;

	public static capturePanelListener getMyPanelListener(){
		return cpListener;
	}

	void Awake(){
		cpListener = this;
	}

	void Start () {
	
	}

	/// <summary>
	/// Codes 0 to 2 set red, green and blue, and code 3 sets Tint. Any other code changes nothing
	/// but still reapplies the colour to the display.
	/// </summary>
	public void PanelConfig(int code,float value){
		switch (code) {
		case 0:
			filterColor.r = value;
			break;
		case 1:
			filterColor.g = value;
			break;
		case 2:
			filterColor.b = value;
			break;
		case 3:
			Tint = value;
			break;
		}
		tintColorDisplay.color = filterColor;
	}
	
	// Update is called once per frame
	void Update () {
		// Wraps index so callers can increment it freely; with two names, 3 becomes 1.
		index %= targetPointsNames.Length;
		// This path finds the marker only as a child of the resolution group. If it is missing,
		// the object stays put.
		GameObject Point = GameObject.Find(resolutionWidth+"_"+resolutionHeight+"Points/"+targetPointsNames[index]+name);
		if(!Point)
			return;
		// A fixed factor of 0.15 per frame, so the easing speed depends on frame rate.
		transform.position = Vector3.Lerp (transform.position,Point.transform.position,0.15f);
	}

	/// <summary>
	/// Skips creation only when an unparented marker with this name exists. If the marker found is
	/// already parented, a new root-level one is still created.
	/// </summary>
	public void CreatePoint(string pointName){
		GameObject point = GameObject.Find (pointName + name);
		if (point&&!point.transform.parent) {
			return;
		}	
		point = new GameObject (pointName + name);
		point.transform.position = transform.position;
	}

	[ContextMenu("创建初始点")]
	public void CreateStartPoint(){
		CreatePoint ("StartPoint");
	}

	[ContextMenu("创建目标点")]
	public void CreateTargetPoint(){
		if (!GameObject.Find("StartPoint" + name)) {
			Debug.LogError ("Please Create StartPoint First");
			return;
		}
		CreatePoint ("TargetPoint");
		// The target marker is recorded at the current position first, then the object returns to
		// the start marker.
		transform.position = GameObject.Find ("StartPoint" + name).transform.position;
	}

	[ContextMenu("绑定对应分辨率")]
	public void Bind(){
		string resolutionName = resolutionWidth+"_"+resolutionHeight+"Points";
		GameObject resolutionPointsGroup = GameObject.Find (resolutionName);
		if(!resolutionPointsGroup){
			resolutionPointsGroup = new GameObject (resolutionName);
		}
		GameObject[] objects = FindObjectsOfType (typeof(GameObject)) as GameObject[];
		foreach (GameObject go in objects) {
			// Already-parented markers are left in their existing group.
			if(go.name=="StartPoint" + name){
				if(!go.transform.parent)
					go.transform.parent = resolutionPointsGroup.transform;
				continue;
			}
			if(go.name=="TargetPoint" + name){
				if(!go.transform.parent)
					go.transform.parent = resolutionPointsGroup.transform;
				continue;
			}
		}
	}
}
