/*
 * Holds a transform, a move-or-scale kind, a maximum range and a step.
 */
using UnityEngine;

public class shmInfo {

	public shmType sType;

	public enum shmType{
		Move,
		Scale
	}
	public Transform shmTransform;
	public float maxRange;
	public float step;
}
