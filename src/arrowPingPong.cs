/*
 * Moves an object back and forth along the right or up axis around its starting local position, by
 * sin(value·π)·maxRange.
 */
using UnityEngine;

public class arrowPingPong : MonoBehaviour {
	public pingPongType ppType ;

	public float maxRange = 5f;

	[Range(0,1)]
	public float pingpongValue = 0.1f;

	Vector3 startLocalPosition;
	
	float currentPingpongValue = 0;
	
	void Start () {
		startLocalPosition = transform.localPosition;
	}
	
	void Update () 
	{
		Vector3 dir = ppType == pingPongType.Horizon? Vector3.right : Vector3.up ;
		transform.localPosition = startLocalPosition + Mathf.Sin(currentPingpongValue*Mathf.PI)*maxRange*dir;
		// The step is applied per frame, so speed follows frame rate; at 0.1 a full cycle takes 20
		// frames.
		currentPingpongValue += pingpongValue;
	}
}
