/*
 * NGUI references for one item row: its icon, its level icons, a price label and a description
 * label.
 */
using UnityEngine;

[System.Serializable]
public class itemInfo  {
	public UITexture icon ;
	public UISprite[] levelIcons = new UISprite[5];
	public UILabel MoneyIcons;
	public UILabel DiscriptionLabel;
}
