/*
 * Swings this transform back and forth around the axis to the right of its view of target, by the
 * sine or cosine of time times sensitiveAngle degrees. Start records the rest rotation, adds a
 * helper object under the root and registers in a static list.
 */
using System.Collections.Generic;
using UnityEngine;

public class huSunLegEvent : MonoBehaviour
{
    public static List<huSunLegEvent> hslEventList = new List<huSunLegEvent>();

	public Transform target;
	public enum wrapMode
	{
		Sin,
		Cos
	}
    public float sensitiveAngle = 45;
    public wrapMode wm;
	[HideInInspector]
	public Quaternion startRot;
	GameObject follow;
	
	void Start ()
    {
        startRot = transform.localRotation;
        follow = new GameObject(transform.root.name + transform.name);
        follow.transform.position = transform.position;
        follow.transform.parent = transform.root;
        hslEventList.Add(this);
    }
	public void Update ()
    {
        if (!target)
        {
            return;
        }
        // Restoring the rest rotation first keeps each frame's swing from adding to the previous
        // one.
        transform.localRotation = startRot;
        Vector3 dir = target.position - transform.position;
        follow.transform.rotation = Quaternion.LookRotation(dir);
		float angle = Mathf.Sin(Time.time) * sensitiveAngle;
		if(wm == wrapMode.Cos)
		{
			angle = Mathf.Cos(Time.time) * sensitiveAngle;
		}
		transform.RotateAround(transform.position,follow.transform.right,angle);
	}
}
