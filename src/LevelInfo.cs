/*
 * Data for one upgradable item: its name, its description, its icon frames under folderPath and
 * its coin cost per level.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo {
	public string itemName;
	public string discription;
	public string folderPath = "icon/" ;
    public string[] iconSeriaze;
	public int[] coinCost = new int[5];
}
