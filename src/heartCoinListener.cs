/*
 * At start, sets the parent of each Animation on this object or below to that Animation's local
 * position, with the Animation disabled meanwhile.
 */
using UnityEngine;

public class heartCoinListener : MonoBehaviour {

    void Start() {
        Animation[] anims = GetComponentsInChildren<Animation>();
        for (int i = 0; i < anims.Length; i++) {
            anims[i].enabled = false;
            anims[i].transform.parent.localPosition = anims[i].transform.localPosition;
            anims[i].enabled = true;
        }
    }

    void Update() {
    }
}
