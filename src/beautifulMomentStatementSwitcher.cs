/*
 * Each click moves the object to the next named state of its multyTransformConfig, alternating
 * between Start and Target over 0.25 s. A click that arrives while a position or scale lerp is
 * running is ignored, and the index advances only when a switch starts.
 */
using UnityEngine;
using System.Collections;

public class beautifulMomentStatementSwitcher : MonoBehaviour {
	string[] stateMents = new string[]{"Start","Target"};
	private multyTransformConfig mtConfig;
	int stateIndex = 0;

	private static beautifulMomentStatementSwitcher bmStatementSwitcher;

	public static beautifulMomentStatementSwitcher getMyStatementSwitcher(){
		return bmStatementSwitcher;
	}

	void Awake(){
		bmStatementSwitcher = this;
	}

	void Start () {
		mtConfig = GetComponent<multyTransformConfig> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		StartCoroutine (switchStatement());
	}

	IEnumerator switchStatement(){
		// Acts as an if: yield break ends the coroutine on the first pass.
		while(mtConfig.needWait || mtConfig.scaleWait){
			yield break;
		}
		mtConfig.lerpToScaleInTime(stateMents[stateIndex],0.25f);
		mtConfig.lerpToStatePointInTime(stateMents[stateIndex],0.25f);
		stateIndex++;
		stateIndex%=stateMents.Length;
	}
}
