// Stand-in for NGUI's UIInput (the NGUI library is not available here).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The input being submitted, while its receiver handles the submit.
	public static UIInput current;

	public int maxChars = 0;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public bool selected;
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Typed characters while selected (the "OnInput" message): '\b' deletes the last one, '\n' or
	// '\r' submits, others are added up to maxChars (0: no limit).
	void OnInput(string input)
	{
		if (!selected || !enabled) return;
		foreach (char c in input)
		{
			if (c == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
			else if (c == '\n' || c == '\r') { Submit(); return; }
			else if (c >= ' ' && (maxChars <= 0 || mText.Length < maxChars)) mText += c;
		}
	}

	// Tells the receiver (this object when none is set) by name, then leaves the field.
	void Submit()
	{
		current = this;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		current = null;
		selected = false;
	}
}
