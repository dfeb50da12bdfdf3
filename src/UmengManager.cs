using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour {
	/// <summary>
	/// Starts true, so pause callbacks alternate pause, resume, pause, beginning with pause.
	/// </summary>
	private bool isPause = true;

	void Awake(){
		DontDestroyOnLoad (transform.gameObject);
		Analytics.onResume (Analytics.AppKey, Analytics.ChannelId);
	}

	void OnApplicationPause(){
		if (isPause) {
			Analytics.onPause ();
		} else {
			Analytics.onResume (Analytics.AppKey, Analytics.ChannelId);
		}
		
		isPause = !isPause;
	}

	void OnApplicationQuit(){
		Analytics.onKillProcess ();
	}
}
