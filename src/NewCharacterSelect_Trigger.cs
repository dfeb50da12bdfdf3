using UnityEngine;

public class NewCharacterSelect_Trigger : MonoBehaviour {
	public GameObject characterSelectScene;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick (){
		startGameMenuManager smm = startGameMenuManager.instance;
		if(!smm){
			return;
		}
		// Current menus transition out before the selection scene is created.
		smm.transitionOutAll();
		
		Instantiate(characterSelectScene);
	}
}
