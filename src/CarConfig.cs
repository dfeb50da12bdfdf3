/*
 * Edit-mode preview of a passenger riding the car. TakeOn spawns a copy of the passenger prefab.
 * While the game is not playing, Update keeps that copy at this transform's position plus
 * CarTaker's offVec. GetOff destroys the copy and clears the reference, which stops the following.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CarConfig : MonoBehaviour {
    public GameObject passenger;
    GameObject ThePassenger;
    CarTaker cTaker;
    // Use this for initialization
    void Start () {
        cTaker = GetComponent<CarTaker>();
    }
	
	// Update is called once per frame
	void Update () {
        if (Application.isPlaying)
            return;
        if (!ThePassenger)
            return;
        ThePassenger.transform.position = transform.position + cTaker.offVec;
    }

    [ContextMenu("乘坐")]
    public void TakeOn()
    {
        if (!passenger)
        {
            Debug.LogError("请添加一位乘客");
            return;
        }
        ThePassenger = Instantiate(passenger, transform.position, transform.rotation) as GameObject;
    }

    [ContextMenu("下车")]
    public void GetOff()
    {
        DestroyImmediate(ThePassenger);
        ThePassenger = null;
    }
}
