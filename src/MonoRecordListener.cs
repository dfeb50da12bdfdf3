/*
 * Saves values for each scene object in PlayerPrefs under the key UserName + object name +
 * parameter. Each stored string passes through CoinDuplicator's saveByKey, and each read through
 * loadByKey. Every key written is also kept in savedKeyList. On quit the list is stored as
 * "KeyCount" plus "SavedKeyIndex" entries and Start reads it back, so RemoveGameObject can delete
 * an object's keys in later sessions. The typed getters return 0, false, null, a zero vector or
 * transparent black when no CoinDuplicator exists or parsing fails. startCouroutineTime and
 * saveCouroutineMissingTime together record how much of a timed action remains.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonoRecordListener : MonoBehaviour {

	/// <summary>
	/// Prefix of every key, keeping data apart per user; capture file names use it too.
	/// </summary>
	public static string UserName = string.Empty;

	CoinDuplicator myDuplicator;

	static MonoRecordListener mrListener;

	List<string> savedKeyList = new List<string>();
	List<GameObject> senderObjectList = new List<GameObject>();

	public static MonoRecordListener getMyListener(){
		// Outside play mode Awake has not set the static, so the scene is searched.
		if(Application.isPlaying){
			return mrListener;
		}
		return (MonoRecordListener)FindObjectOfType(typeof(MonoRecordListener));
	}

	void Awake () {
		mrListener = this;		
	}

	// Use this for initialization
	void Start(){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return;
		}

		int keyCount = PlayerPrefs.GetInt("KeyCount");
		for(int i = 0; i < keyCount; i++){
			// Keys were stored through saveByKey on quit, so each is passed through loadByKey
			// before use.
			string key = myDuplicator.loadByKey(PlayerPrefs.GetString("SavedKeyIndex" + i));
			savedKeyList.Add(key);
		}
	}

	public void Save(GameObject source, string param, string value){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(myDuplicator){
			PlayerPrefs.SetString(UserName + source.name + param, myDuplicator.saveByKey(value));
			// The list holds each key once, so saving the same value again does not grow it.
			if(!savedKeyList.Contains(UserName + source.name + param)){
				savedKeyList.Add(UserName + source.name + param);
			}
		}
	}

	public void startCouroutineTime(GameObject source, string method){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(myDuplicator){
			PlayerPrefs.SetString(UserName + source.name + method + "StartTime", myDuplicator.saveByKey(Time.time.ToString()));
			if(!savedKeyList.Contains(UserName + source.name + method + "StartTime")){
				savedKeyList.Add(UserName + source.name + method + "StartTime");
			}
		}
	}

	public void saveCouroutineMissingTime(GameObject source, string method, float maxDuration){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(myDuplicator){
			float startTime = getFloat(source, method + "StartTime");
			// 0 means no start time was stored or it did not parse, so nothing is saved.
			if(startTime == 0){
				return;
			}
			// E.g. started at 10 s, now 25 s, maxDuration 30 gives 15 s; the value turns negative
			// once the duration has passed.
			float missingTime = maxDuration - (Time.time - startTime);
			PlayerPrefs.SetString(UserName + source.name + method + "MissingTime", myDuplicator.saveByKey(missingTime.ToString()));
			if(!savedKeyList.Contains(UserName + source.name + method + "MissingTime")){
				savedKeyList.Add(UserName + source.name + method + "MissingTime");
			}
		}
	}

	public float getMissingTime(GameObject source, string method){
		return getFloat(source, method + "MissingTime");
	}

	public void RemoveGameObject(GameObject source){
		for(int i = 0; i < savedKeyList.Count; i++){
			// Prefix match, so keys of objects whose names begin with this name are removed as
			// well.
			if(savedKeyList[i].StartsWith(UserName + source.name)){
				PlayerPrefs.DeleteKey(savedKeyList[i]);
				savedKeyList.RemoveAt(i);
				// Steps back so the entry shifted into slot i by RemoveAt is not skipped.
				i--;
			}
		}
	}

	public string getString(GameObject source, string param){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return string.Empty;
		}
		return myDuplicator.loadByKey(PlayerPrefs.GetString(UserName + source.name + param));
	}

	public int getInt(GameObject source, string param){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return 0;
		}

		int result = 0;
		int.TryParse(myDuplicator.loadByKey(PlayerPrefs.GetString(UserName + source.name + param)), out result);
		return result;
	}

	public float getFloat(GameObject source, string param){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return 0;
		}
		
		float result = 0;
		float.TryParse(myDuplicator.loadByKey(PlayerPrefs.GetString(UserName + source.name + param)), out result);
		return result;
	}

	public bool getBoolean(GameObject source, string param){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return false;
		}
		
		bool result = false;
		bool.TryParse(myDuplicator.loadByKey(PlayerPrefs.GetString(UserName + source.name + param)), out result);
		return result;
	}

	public GameObject getObject(GameObject source, string param){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return null;
		}
		return myDuplicator.loadGameObjectByKey(PlayerPrefs.GetString(UserName + source.name + param));
	}

	public GameObject getSourceObject(GameObject source, string param){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return null;
		}
		return myDuplicator.loadSourcegameObjectByKey(PlayerPrefs.GetString(UserName + source.name + param));
	}

	public Vector3 getVector(GameObject source, string param){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return Vector3.zero;
		}
		return myDuplicator.loadVecByKey(PlayerPrefs.GetString(UserName + source.name + param));
	}

	public Color getColor(GameObject source, string param){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return new Color(0,0,0,0);
		}
		return myDuplicator.loadColorByKey(PlayerPrefs.GetString(UserName + source.name + param));
	}

	// Exit
	void OnApplicationQuit(){
		myDuplicator = CoinDuplicator.getMyDuplicator();
		if(!myDuplicator){
			return;
		}

		// Runs only when a CoinDuplicator exists; otherwise keys added this session are not
		// recorded.
		PlayerPrefs.SetInt("KeyCount", savedKeyList.Count);
		for(int i = 0; i < savedKeyList.Count; i++){
			PlayerPrefs.SetString("SavedKeyIndex" + i, myDuplicator.saveByKey(savedKeyList[i]));
		}
	}

	[ContextMenu("Clear Test Data")]
	public void ClearAll(){
		// Deletes every PlayerPrefs key, not only those written here.
		PlayerPrefs.DeleteAll();
	}
}
