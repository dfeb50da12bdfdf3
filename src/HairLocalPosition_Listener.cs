/*
 * Pins this object's local position and rotation to the stored values every frame, in the editor
 * too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HairLocalPosition_Listener : MonoBehaviour {

    public Vector3 localPosition = Vector3.zero;
    public Vector3 localEulerAngles = Vector3.zero;

	// Update is called once per frame
	void Update () {
        transform.localPosition = localPosition; 
        transform.localEulerAngles = localEulerAngles;
    }
}
