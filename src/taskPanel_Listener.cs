/*
 * On start, snaps its multyTransformConfig to the target state and renders every child task row.
 * It then moves to the "Start" state over 0.25 seconds and sets the local z to targetDepth only
 * after that move ends.
 */
using UnityEngine;
using System.Collections;

public class taskPanel_Listener : MonoBehaviour
{
	private multyTransformConfig mtConfig;
	public static taskPanel_Listener instance;
	public float targetDepth = 0.1f;
	private void Awake()
	{
		instance = this;	
	}
	
	IEnumerator Start()
	{
		mtConfig = GetComponent<multyTransformConfig>();
		mtConfig.viewAsTargetStateMent();

		PanelTask_Listener[] ptListeners = GetComponentsInChildren<PanelTask_Listener>();
		for(int i=0; i<ptListeners.Length; i++)
			ptListeners[i].RenderItem();

		mtConfig.lerpToStatePointInTime("Start", 0.25f);
		while(mtConfig.needWait)
			yield return null;

		Vector3 localPosition = transform.localPosition;
		localPosition.z = targetDepth;
		transform.localPosition = localPosition;
	}
}
