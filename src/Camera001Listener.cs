using UnityEngine;

/// <summary>
/// Rotates the camera around sonPoint each frame to keep the starting pitch to its flattened
/// forward.
/// </summary>
public class Camera001Listener : Camera002Listener
{
	public static Camera001Listener instance_001;
	
	public float heightOffAllown = 5;
	
	public float fixedAngle = 1;
	
	private Transform sonPoint;
	
	private float baseAngle;
	
	void Awake ()
	{
		instance_001 = this;
	}
	
	// Use this for initialization
	new void Start ()
	{
		sonPoint = CharacterConfig.instance.sonPoint;
		
		Vector3 vecForward = sonPoint.forward;
		
		vecForward.y = 0;
		
		// Reference angle captured at start, signed as Update signs it; Update corrects back toward it.
		baseAngle = Vector3.Angle (transform.forward, vecForward);
		if (Vector3.Dot (transform.forward, Vector3.down) < 0)
			baseAngle *= -1;

		base.Start ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (!sonPoint)
			return;
		
		Vector3 vecForward = sonPoint.forward;
		
		vecForward.y = 0;
		
		float fixAngle = Vector3.Angle (transform.forward, vecForward);
		
		// Angle gives no sign, so the direction is taken from whether the camera points below the
		// horizon.
		if (Vector3.Dot (transform.forward, Vector3.down) < 0)
			fixAngle *= -1;
		
		float endAngle = baseAngle - fixAngle;
		
		transform.RotateAround (sonPoint.position, transform.right, endAngle);
	}
}
