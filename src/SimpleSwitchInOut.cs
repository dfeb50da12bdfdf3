/*
 * Keeps a static list of every live instance, added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleSwitchInOut : capturePanelListener {
	public static List<SimpleSwitchInOut> soList = new List<SimpleSwitchInOut>();
	void Awake(){
		soList.Add(this);
	}

	void OnDestroy(){
		soList.Remove(this);
	}
}
