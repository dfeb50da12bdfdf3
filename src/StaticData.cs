using UnityEngine;
using System.Collections;

/// <summary>
/// The playable characters: their prefabs and titles. A title renamed on the name card is kept
/// URL-escaped in PlayerPrefs "CharacterName" + index and replaces the default at start.
/// </summary>
public class StaticData : MonoBehaviour {

	public static StaticData instance;

	public GameObject[] characterPrefab;
	public string[] characterTitle;

	public int characterCount { get { return characterPrefab.Length; } }

	void Awake() {
		instance = this;
		for (int i = 0; i < characterTitle.Length; i++) {
			string saved = PlayerPrefs.GetString("CharacterName" + i, string.Empty);
			if (saved != string.Empty) characterTitle[i] = System.Net.WebUtility.UrlDecode(saved);
		}
	}

	public GameObject getCharacterPrefab(int index) {
		return characterPrefab[index];
	}

	public string getCharacterTitle(int index) {
		return characterTitle[index];
	}

	public void setTitle(int index, string title) {
		characterTitle[index] = title;
	}
}
