/*
 * This shows a preview model and title for a chosen character and routes the level-up button to
 * the PropsGroove menu. RenderItem swaps in a new model at CharacterPoint, moves it to the Player
 * layer, scales it, pushes it forward and records the index. A level-up click starts a coroutine
 * that waits out the button's fade, copies that index into itemManager.characterId and opens the
 * menu.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelcetInfo : MonoBehaviour {
	public UnityEngine.Collider backGround;
	public UILabel nameLabel;
	public GameObject skillSelect;
	public GameObject skillLevelUp;
	public GameObject CharacterPoint;
	GameObject previewCharacter;
	bool needWait;
	
	int characterIndex;

	void Start () {
		UIEventListener.Get(skillLevelUp).onClick = skillLevelUpClick;
	}

	void Update () {
	
	}

	public void RenderItem(int index) {
		// The previous preview is removed before a new one is made, so repeated calls keep a
		// single preview child.
		DestroyImmediate(previewCharacter);
			
		GameObject prefab = StaticData.instance.getCharacterPrefab(index);
		Vector3 pos = CharacterPoint.transform.position;
		Quaternion rot = CharacterPoint.transform.rotation;
		previewCharacter = Instantiate(prefab,pos, rot) as GameObject;
		
		//修改角色层级
		Transform[] trans = previewCharacter.GetComponentsInChildren<Transform>(true);
		for(int i=0;i<trans.Length;i++){
			trans[i].gameObject.layer = LayerMask.NameToLayer("Player");
		}
		
		// Scaling happens before the forward offset, and the offset follows the model's own
		// forward direction, which it takes from CharacterPoint's rotation.
		previewCharacter.transform.localScale *=  ValidDatas.instance.preViewScale;
		previewCharacter.transform.position += ValidDatas.instance.preViewDistance * previewCharacter.transform.forward;
		previewCharacter.transform.parent = transform;
		
		PlayerAnimation pa = previewCharacter.GetComponent<PlayerAnimation>();
		pa.idle();
		
		nameLabel.text = StaticData.instance.getCharacterTitle(index);
		characterIndex = index;	
	}
	
	public void skillLevelUpClick(GameObject btn){
		// needWait ignores further clicks while the coroutine is waiting on the fade.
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
		// The menu opens with the index saved by the most recent RenderItem call.
		itemManager.characterId = characterIndex;
		startGameMenuManager.instance.linkMenu = linkMenu;
		startGameMenuManager.instance.transitionInAll(1f);
	}

}
