using UnityEngine;

/// <summary>
/// Has no behaviour. It works only as a marker component.
/// </summary>
public class FixAsPrefab : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
	
    }
}
