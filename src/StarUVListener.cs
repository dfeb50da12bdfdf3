using UnityEngine;

public class StarUVListener : MonoBehaviour {
	float currentUV_Y = 0;
	public float horizontalRange = 0;
	float currentUV_X = 0;
	public float upRange = 0.1f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Offsets grow without bound each frame. The speed depends on frame rate.
		renderer.material.SetTextureOffset("_MainTex",new Vector2( currentUV_X, currentUV_Y ) );
		currentUV_Y += upRange;
		currentUV_X += horizontalRange;
	}
}
