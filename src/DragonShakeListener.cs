/*
 * Keeps per-clip shake settings and fires one camera shake and one sound effect each time the
 * dragon's current clip passes a set fraction of its length. The entries in dsInfos are handled
 * strictly in array order. dragonShakeInfo resolves each value by looking for a shakeResInfo whose
 * bundle size equals the screen resolution divided by MenuLoader.currentRate. The ranges are also
 * divided by that rate. DragonShakeListener picks the resolution once in Start and then polls the
 * dragon's animation in FixedUpdate.
 */
using UnityEngine;

[System.Serializable]
public class dragonShakeInfo {
	public AnimationClip dragonClip;
	[Range(0.0f, 1.0f)]
	public float dragonFramePercent;
	public float maxRangeX;
	public float maxRangeY;
	public float amplitude;
	public float time;
	public SoundEffects soundEffects;
	public shakeResInfo[] srInfos;
	public int shockTime = 5;

	/// <summary>
	/// Returns the first entry whose width and height both match. For example, with currentRate 2,
	/// a 1536x2048 resolution matches the default 768x1024 entry.
	/// </summary>
	public shakeResInfo getShakeResInfo(Resolution res) {
		for(int i = 0; i < srInfos.Length; i ++) {
			bool widthRight = (srInfos[i].bundleWidth == (res.width / MenuLoader.currentRate));
			bool heightRight = (srInfos[i].bundleHeight == (res.height / MenuLoader.currentRate));
			if(widthRight && heightRight) {
				return srInfos[i];
			}
		}
		// Null means no entry matched, or srInfos is empty. Each getter below then falls back to
		// this class's own fields.
		return null;
	}

	public float getMaxRangeX(Resolution res) {
		shakeResInfo sri = getShakeResInfo (res);
		// Only the two ranges are divided by the rate; amplitude, time and shockTime are returned
		// as stored. For example, maxRangeX 10 with rate 2 gives 5.
		return (sri == null ? maxRangeX : sri.overrideMaxRangeX) / MenuLoader.currentRate;
	}

	public float getMaxRangeY(Resolution res) {
		shakeResInfo sri = getShakeResInfo (res);
		return (sri == null ? maxRangeY : sri.overrideMaxRangeY) / MenuLoader.currentRate;
	}

	public float getAmplitude(Resolution res) {
		shakeResInfo sri = getShakeResInfo (res);
		return (sri == null ? amplitude : sri.overrideAmplitude);
	}

	public float getTime(Resolution res) {
		shakeResInfo sri = getShakeResInfo (res);
		return (sri == null ? time : sri.overrideTime);
	}

	public int getShockTime(Resolution res) {
		shakeResInfo sri = getShakeResInfo (res);
		return (sri == null ? shockTime : sri.shockTime);
	}
}

[System.Serializable]
public class shakeResInfo {
	public float overrideMaxRangeX;
	public float overrideMaxRangeY;
	public float overrideAmplitude;
	public float overrideTime;
	public int bundleWidth = 768;
	public int bundleHeight = 1024;
	public int shockTime = 5;
}

public class DragonShakeListener : MonoBehaviour {	

	public dragonShakeInfo[] dsInfos;
	int dsIndex = 0;
	Resolution executeRes;

	CameraHorShake chShake {
		get{
			return CameraHorShake.getMyHorShake();
		}
	}

	OPENSCENE01LISTENER opsListener {
		get {
			return OPENSCENE01LISTENER.instance;
		}
	}

	// Use this for initialization
	void Start () {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			executeRes = Screen.currentResolution;
		} else {
			executeRes = MenuLoader.simulationRes;
		}
	}
	
	void FixedUpdate () {
		if(!chShake || !opsListener) return;
		if(!DragonAutoMove.dam_Instance) return;
		GameObject dragon = DragonAutoMove.dam_Instance.gameObject;
		// Once every entry has fired, dsIndex runs past the end and the listener does nothing
		// more.
		if(dsIndex >= dsInfos.Length) return;
		// The check only runs while the dragon's default clip is this entry's clip, so a later
		// entry can't fire before the earlier ones.
		if(dragon.animation.clip == dsInfos[dsIndex].dragonClip) {
			float currentTime = dragon.animation[dragon.animation.clip.name].time;
			// For example, a fraction of 0.5 on a 4-second clip fires once the clip time reaches 2
			// seconds.
			float destTime = dsInfos[dsIndex].dragonFramePercent * dragon.animation.clip.length;
			if(currentTime >= destTime) {
				float maxRangeX = dsInfos[dsIndex].getMaxRangeX(executeRes);
				float maxRangeY = dsInfos[dsIndex].getMaxRangeY(executeRes);
				float amplitude = dsInfos[dsIndex].getAmplitude(executeRes);
				float time = dsInfos[dsIndex].getTime(executeRes);
				int shockTime = dsInfos[dsIndex].getShockTime(executeRes);
				chShake.ShakeRepeat(maxRangeX, maxRangeY, time, shockTime);
				AudioManager.instance.playSoundEffect (dsInfos[dsIndex].soundEffects, false);
				// Advancing the index makes each entry fire once rather than on every physics step
				// after its point.
				dsIndex++;
			}
		}
	}
}
