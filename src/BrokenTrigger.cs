/*
 * Marks the root's broken tube as entered when the player touches an Enter trigger, and as left
 * for any other type.
 */
using UnityEngine;

public class BrokenTrigger : MonoBehaviour {

    public BrokenTubeType btType;

    void Start() {

    }

    void Update() {

    }

    void OnTriggerEnter(Collider other) {
        if (other != PlayerControllerHelper.instance.collider) return;
        BrokenTubeListner bListener = transform.root.GetComponent<BrokenTubeListner>();

        if (!bListener) return;
        bListener.inBrokenTube = btType == BrokenTubeType.Enter;
    }

}
