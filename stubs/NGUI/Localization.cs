// Stand-in for NGUI's Localization (the NGUI library is not available here).
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInst;

	// The scene's localization, made on first use when there is none.
	public static Localization instance
	{
		get
		{
			if (mInst == null)
			{
				mInst = FindObjectOfType<Localization>();
				if (mInst == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInst = go.AddComponent<Localization>();
				}
			}
			return mInst;
		}
	}

	public string startingLanguage = "English";
	// One text asset per language, named after it, of "key = value" lines.
	public TextAsset[] languages;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	// Setting it loads that language's asset and remembers it in PlayerPrefs "Language".
	public string currentLanguage
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage)) currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
			return mLanguage;
		}
		set
		{
			if (mLanguage == value || string.IsNullOrEmpty(value) || languages == null) return;
			foreach (TextAsset asset in languages)
				if (asset != null && asset.name == value) { Load(asset); return; }
		}
	}

	void Awake()
	{
		if (mInst == null) { mInst = this; DontDestroyOnLoad(gameObject); }
		else if (mInst != this) Destroy(gameObject);
	}

	// Starts in the language saved last, or in startingLanguage.
	void Start() { _ = currentLanguage; }

	void OnDestroy() { if (mInst == this) mInst = null; }

	void Load(TextAsset asset)
	{
		mLanguage = asset.name;
		PlayerPrefs.SetString("Language", mLanguage);
		mDictionary.Clear();
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.StartsWith("//") || eq <= 0) continue;
			mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	// The text for the key in the current language, or the key itself when it has none.
	public string Get(string key)
	{
		_ = currentLanguage;
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
