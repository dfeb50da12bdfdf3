/*
 * Stores 1 under "ResurrectionNumber" in PlayerPrefs whenever the object receives an OnClick
 * message.
 */
using UnityEngine;

public class ShopUIBack : MonoBehaviour {

	void Start ()
	{

	}

	void Update () 
	{

	}
	
	void OnClick()
	{
		PlayerPrefs.SetInt("ResurrectionNumber",1);
	}
}
