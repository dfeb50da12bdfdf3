using UnityEngine;
using System.Collections;

public class CharacterSelcetInfo : MonoBehaviour {
	public UnityEngine.Collider backGround;
	public UILabel nameLabel;
	public GameObject skillSelect;
	public GameObject skillLevelUp;
	public GameObject CharacterPoint;
	GameObject characterPrefab;
	bool needWait;
	
	int characterIndex;

	void Start () {
		UIEventListener.Get(skillLevelUp).onClick = skillLevelUpClick;
	}

	void Update () {
	
	}

	/// <summary>
	/// Replaces the previewed character with a fresh instance of the prefab at index.
	/// </summary>
	public void RenderItem(int index) {
		// The previous preview is destroyed immediately so two models never render in the same
		// frame.
		DestroyImmediate(characterPrefab);
			
		GameObject characterPrefabs = StaticData.instance.getCharacterPrefab(index);
		Vector3 pos = CharacterPoint.transform.position;
		Quaternion rot = CharacterPoint.transform.rotation;
		characterPrefab = Instantiate(characterPrefabs,pos, rot) as GameObject;
		
		//修改角色层级
		Transform[] trans = characterPrefab.GetComponentsInChildren<Transform>(true);
		// Every child, inactive ones included, is moved to the Player layer so the preview camera
		// renders the whole model.
		for(int i=0;i<trans.Length;i++){
			trans[i].gameObject.layer = LayerMask.NameToLayer("Player");
		}
		
		characterPrefab.transform.localScale *=  ValidDatas.instance.preViewScale;
		// Pushes the model forward along its own facing after scaling.
		characterPrefab.transform.position += ValidDatas.instance.preViewDistance * characterPrefab.transform.forward;
		characterPrefab.transform.parent = transform;
		
		PlayerAnimation pa = characterPrefab.GetComponent<PlayerAnimation>();
		pa.idle();
		
		nameLabel.text = StaticData.instance.getCharacterTitle(index);
		characterIndex = index;	
	}
	
	public void skillLevelUpClick(GameObject btn){
		// needWait blocks repeated clicks until the fade finishes and the menu switch is issued.
		if(needWait)return;
		needWait = true;
		StartCoroutine(waitUntilUnFading("PropsGroove"));
	}
	
	IEnumerator waitUntilUnFading(string linkMenu){
		UIFadeManager uifManager = skillLevelUp.GetComponent<UIFadeManager>();
		if(!uifManager){
			yield break;
		}
		uifManager.btnClicked();
		while(uifManager.isFading){
			yield return null;
		}
		needWait = false;
		// The selected index is stored for the next menu before switching.
		itemManager.characterId = characterIndex;
		startGameMenuManager.instance.linkMenu = linkMenu;
		startGameMenuManager.instance.transitionInAll(1f);
	}

}
