/*
 * On Start, hands the boss's gun point to the linked AI listener so it records the gun's height
 * above itself.
 */
using UnityEngine;

public class ATT02_Helper : MonoBehaviour 
{
	public ATT01_AI_Listener aa_Listener;

	Transform gunPoint;
	
	void Start()
	{
		gunPoint = Boss02_AI_Listener.bal_02_Instance.gunPoint;
		aa_Listener.setOffHeight(gunPoint);
	}
}
