// Stand-in for NGUI's UILabel (the NGUI library is not available here).
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
