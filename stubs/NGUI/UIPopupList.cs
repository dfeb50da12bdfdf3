// Stand-in for NGUI's UIPopupList (the NGUI library is not available here).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	// Told the new selection by name: eventReceiver.SendMessage(functionName, selection).
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem)) { if (items.Count > 0) selection = items[0]; }
		else { string s = mSelectedItem; mSelectedItem = null; selection = s; }
	}
}
