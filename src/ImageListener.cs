/*
 * This sets the UITexture to a Resources image found at imagePath followed by the selected
 * character's prefab name, cut at its first underscore.
 */
using UnityEngine;

public class ImageListener : MonoBehaviour {
	public string imagePath;
	
	DataManager dataManager;
	UITexture uiTex;
	// Use this for initialization
	void Start () {
		dataManager = DataManager.instance;
		uiTex = GetComponent<UITexture>();
		
		int selected = dataManager.getSelectedCharacter();
		
		string name = dataManager.getCharacterPrefab(selected).name;
		// For example, a prefab named "abc_01" becomes "abc", so the path loaded is imagePath plus
		// "abc".
		int index = name.IndexOf("_");
		name = name.Substring(0,index);
		Texture2D tex = Resources.Load(imagePath+name) as Texture2D;
		// If the load fails or there is no UITexture, the texture is left as it was.
		if(!tex || !uiTex){
			return;
		}
		uiTex.mainTexture = tex;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnDestroy(){
		System.GC.Collect();
	}
}
