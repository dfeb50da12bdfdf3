using UnityEngine;
using System.Collections;

public class DragonShake02 : MonoBehaviour {

	public dragonShakeInfo dsInfo;
	public float firstShakeDur;
	public float secondShakeDur;
	public float totalTime;
	Resolution executeRes;

	CameraHorShake chShake {
		get{ return CameraHorShake.getMyHorShake (); }
	}

	// Use this for initialization
	IEnumerator Start () {
		// Only mobile builds use the real screen; other platforms use the simulated resolution.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			executeRes = Screen.currentResolution;
		} else {
			executeRes = MenuLoader.simulationRes;
		}
		float maxRangeX = dsInfo.getMaxRangeX (executeRes);
		float maxRangeY = dsInfo.getMaxRangeY (executeRes);
		float amplitude = dsInfo.getAmplitude (executeRes);
		float shakeDur = dsInfo.getTime (executeRes);
		// The camera shaker may not exist yet, so this waits until it does.
		while(!chShake) {
			yield return null;
		}
		// Each cycle shakes at firstShakeDur and at secondShakeDur, then waits out the rest;
		// totalTime must be at least secondShakeDur or the final wait goes negative.
		while(true) {
			yield return new WaitForSeconds(firstShakeDur);
			CameraHorShake.getMyHorShake().Shake (maxRangeX, maxRangeY, amplitude, shakeDur);
			yield return new WaitForSeconds(secondShakeDur - firstShakeDur);
			CameraHorShake.getMyHorShake().Shake (maxRangeX, maxRangeY, amplitude, shakeDur);
			yield return new WaitForSeconds(totalTime - secondShakeDur);
		}
	}

	void OnDestroy() {
		StopAllCoroutines ();
	}
}
