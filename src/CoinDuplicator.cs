/*
 * Wraps DES encryption and decryption from StringEncryption under one fixed key string. The typed
 * loaders decrypt a value, then parse it from text in the Vector3 or Color ToString layout, or
 * look up a scene object by the decrypted name.
 */
using System;
using UnityEngine;

public class CoinDuplicator : MonoBehaviour 
{
	static CoinDuplicator cDuplicator;
	public static CoinDuplicator getMyDuplicator()
	{
		// In the editor outside play mode Awake has not run, so the scene is searched instead of
		// returning the stored instance.
		if(! Application.isPlaying)
			return FindObjectOfType(typeof(CoinDuplicator)) as CoinDuplicator;
				
		return cDuplicator;
	}
	
	private void Awake()
	{
		cDuplicator = this;				
	}
	
	public string saveByKey(string s)
	{
		return StringEncryption.EncryptDES(s, "DES_KEY_PLACEHOLDER");
	}
	
	public string loadByKey(string s)
	{
		return StringEncryption.DecryptDES(s, "DES_KEY_PLACEHOLDER");
	}
	
	public Vector3 loadVecByKey(string s)
	{
		// "(1.0, 2.0, 3.0)" becomes "1.0", " 2.0", " 3.0"; float.TryParse accepts the leading
		// spaces, and any part that fails to parse stays 0.
		string[] substr = loadByKey(s).Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
		if(substr.Length < 3)
		{
			return Vector3.zero;
		}
		
		Vector3 resultVec = Vector3.zero;
		float.TryParse(substr[0], out resultVec.x);
		float.TryParse(substr[1], out resultVec.y);
		float.TryParse(substr[2], out resultVec.z);
		return resultVec;
	}
	
	public Color loadColorByKey(string s)
	{
		// Expects text like "RGBA(1.000, 0.500, 0.000, 1.000)"; fewer than four parts gives fully
		// transparent black.
		string[] substr = loadByKey(s).Replace("RGBA(", string.Empty).Replace(")",string.Empty).Split(',');
		if(substr.Length < 4)
		{
			return new Color(0,0,0,0);
		}
		Color color = new Color(0,0,0,0);
		float.TryParse(substr[0], out color.r);
		float.TryParse(substr[1], out color.g);
		float.TryParse(substr[2], out color.b);
		float.TryParse(substr[3], out color.a);
		
		return color;
	}
	
	public GameObject loadGameObjectByKey(string s)
	{
		string instanceName = loadByKey(s);
		return GameObject.Find(instanceName);
	}
	
	public GameObject loadSourcegameObjectByKey(string s)
	{
		// Dropping the "(Clone)" suffix finds the object that a clone's name was taken from.
		string sourceName = loadByKey(s).Replace("(Clone)", string.Empty);
		return GameObject.Find(sourceName);
	}
	
	
}
