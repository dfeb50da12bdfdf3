/*
 * This lets the player rename the current character from a name card. Awake splits a text asset
 * into blocked words. Clicking the card starts its fade and focuses the input. On submit, an empty
 * name or one matching a blocked word restores the stored title and shows a toast. Any other name
 * is saved to StaticData and, URL-escaped, to PlayerPrefs.
 */
using UnityEngine;

public class NameCard_Panel : MonoBehaviour {
	public UIInput name_Input;
	public UIFadeManager uif_NameCard;
	public static NameCard_Panel instance;
	
	public TextAsset smartWordAsset;
	string[] smartWords;
	
	void Awake(){
		instance = this;
		// Empty lines become empty entries, and attachSmartWord skips them.
		smartWords = smartWordAsset.text.Split('\n');
	}
	
	public bool attachSmartWord(string targetName){
		for(int i=0; i<smartWords.Length; i++){
			if(string.IsNullOrEmpty(smartWords[i])){
				continue;
			}
			// The match works both ways: "ab" blocks any name containing it, and the name "a" is
			// blocked because it lies inside "ab".
			if(targetName.Contains(smartWords[i]) || smartWords[i].Contains(targetName)){
				return true;
			}
		}
		return false;
	}
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(uif_NameCard.gameObject).onClick = nameChange_Btn;
		UIEventListener.Get(name_Input.gameObject).onSubmit = nameInput_Submit;
	}
	
	public void UpdateCharacterInfo(int characterIndex){
		name_Input.text = StaticData.instance.getCharacterTitle(characterIndex);
	}
	
	public void nameChange_Btn(GameObject btn){
		if(uif_NameCard.isFading == true)
			return;
		uif_NameCard.btnClicked();
		name_Input.selected = true;
	}
	
	public void nameInput_Submit(GameObject btn){
		string nameStr = name_Input.text;
		
		// The index comes from the shared itemManager.characterId, which CharacterSelcetInfo also
		// writes before opening the level-up menu.
		int characterIndex = itemManager.characterId;
		if(string.IsNullOrEmpty(nameStr)){
			UpdateCharacterInfo(characterIndex);
			AndroidAlerts.Instance.AlertToast("名称不可为空");
			return;
		}
		
		if(attachSmartWord(nameStr)){
			UpdateCharacterInfo(characterIndex);
			AndroidAlerts.Instance.AlertToast("您输入的名称包含敏感词汇，请重新输入");
			return;
		}
		
		StaticData.instance.setTitle(characterIndex,nameStr);
		string escapeNameStr = WWW.EscapeURL(nameStr);
		// The key is, for example, "CharacterName2" for index 2.
		PlayerPrefs.SetString("CharacterName"+characterIndex.ToString(), escapeNameStr);
	}
}
