/*
 * Waits until the game is active, then keeps this object shown only when the stored level for
 * refferKey plus the selected character id is non-zero; a missing key reads as 0.
 */
using UnityEngine;
using System.Collections;

public class DragonStateListener : MonoBehaviour {

    public string refferKey="BloodCharacter";

	// Use this for initialization
	IEnumerator Start () {
		while(!GameManager.instance.isGameActive()){
			yield return null;
		}
		int characterId=DataManager.instance.getSelectedCharacter();
        int level = PlayerPrefs.GetInt(refferKey + characterId, 0);
		gameObject.SetActive(level!=0);
	}

}
