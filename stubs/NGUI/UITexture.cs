// Stand-in for NGUI's UITexture (the NGUI library is not available here).
using UnityEngine;

public class UITexture : UIWidget
{
	Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
