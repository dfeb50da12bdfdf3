/*
 * Holds a camera and two corner transforms. Start and Update are empty, so it does nothing at run
 * time.
 */
using UnityEngine;

public class viewRectSetter : MonoBehaviour
{
    public Camera sourceCamera;
    
    public Transform leftTop;
    
    public Transform rightButtom;

    void Start()
    {

    }

    void Update()
    {

    }
}
