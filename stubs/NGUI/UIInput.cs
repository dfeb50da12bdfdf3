// Stand-in for NGUI's UIInput (the NGUI library is not available here).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public bool selected;
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Typed characters while selected (the "OnInput" message): '\b' deletes the last one, '\n' or
	// '\r' submits, others are added.
	void OnInput(string input)
	{
		if (!selected || !enabled) return;
		foreach (char c in input)
		{
			if (c == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
			else if (c == '\n' || c == '\r') { Submit(); return; }
			else if (c >= ' ') mText += c;
		}
	}

	// Sends "OnSubmit" with the text to this object, then leaves the field.
	void Submit()
	{
		SendMessage("OnSubmit", mText, SendMessageOptions.DontRequireReceiver);
		selected = false;
	}
}
