/*
 * Builds platNameList, the ordered platform names for a run, by expanding text-asset team
 * definitions level by level. Each asset holds one reference per line. A reference that names an
 * asset of the next lower level is expanded recursively; anything else is added as a platform
 * name. Init starts either from a random novice start team or from the highest level, where one
 * asset is chosen by weighted chance. Test runs put testList first.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class levelTeamInfo
{
	public int level;
	public TextAsset[] tAssets = new TextAsset[]{};

	/// <summary>
	/// Rebuilds the array, since arrays cannot grow. No duplicate check is made, so running the
	/// menu command twice adds every asset twice.
	/// </summary>
	public void addTAsset (TextAsset tAsset)
	{
		List<TextAsset> tAssetList = new List<TextAsset> ();
		tAssetList.AddRange (tAssets);
		tAssetList.Add (tAsset);
		tAssets = tAssetList.ToArray ();
	}
}

[System.Serializable]
public class probablityInfo
{
	public float probablity;
	public TextAsset[] tAssets;
}

public class LevelTeamManager : MonoBehaviour
{
	public levelTeamInfo[] ltInfos;
	public probablityInfo[] pInfos;
	private List<TextAsset> tAssetList = new List<TextAsset>();
	private List<probablityInfo> pInfoList = new List<probablityInfo>();

	public static LevelTeamManager instance;

	public runType rType;
	public TextAsset[] levelStartTeams;
	[HideInInspector]
	public bool noviceRoadFinish;
	public bool escapeNovice;
	public List<string> testList = new List<string>();
	public string testBossMark = "WATERROAD";
	public string teamPath = "team";
	[HideInInspector]
	public List<string> platNameList = new List<string> ();
	public string defaulBosstMark = "V_";

	void Awake ()
	{
		instance = this;
	}

	public void Init ()
	{
		platNameList.Clear ();
		if (rType == runType.Test) {
			platNameList.AddRange (testList);
		}

		if (rType == runType.BossTest) {
			BossListener.instance.enterBossMode(testBossMark);
		}	

		// Finds the highest configured level; expansion starts there and works downward.
		int maxLevel = -1;
		for (int index = 0; index < ltInfos.Length; index++)
		{
			if (maxLevel == -1 || 
			    ltInfos [index].level > maxLevel) {
				maxLevel = ltInfos [index].level;			
			}			
		}

		// A novice start team is expanded directly from maxLevel - 1 and skips the weighted pick
		// at the top level.
		if (levelStartTeams.Length != 0 && !noviceRoadFinish && !escapeNovice) {
			int startTeamIndex = Random.Range (0, levelStartTeams.Length);
			TextAsset startTeamText = levelStartTeams[startTeamIndex];
			string[] txtSegs = startTeamText.text.Split('\n');
			for (int index = 0; index < txtSegs.Length; index++) {
				detectChildren(maxLevel - 1, txtSegs[index]);
			}
			return;
		}

		levelTeamInfo ltInfo = getLTInfo (maxLevel);
		detectChildren (ltInfo);
	}

	public void detectChildren (levelTeamInfo ltInfo)
	{
		TextAsset[] tasts = ltInfo.tAssets;
		float sumProbablity = 0f;
		List<float> pList = new List<float> ();
		List<float> sList = new List<float> ();
		pInfoList.Clear ();
		tAssetList.Clear ();
		pInfoList.AddRange (pInfos);
		tAssetList.AddRange (tasts);
		// Assets named in any probablityInfo are removed from the level pool. The remainder forms
		// a default group that takes the leftover weight; for example, weights 0.2 and 0.3 leave
		// 0.5.
		for (int index = 0; index < pInfos.Length; index++) {
			sumProbablity += pInfos[index].probablity;
			pList.Add(pInfos[index].probablity);
			for (int index_tAsset = 0; index_tAsset < pInfos[index].tAssets.Length; index_tAsset++) {
				tAssetList.Remove(pInfos[index].tAssets[index_tAsset]);			
			}
		}
		float restProbably = 1f - sumProbablity;
		pList.Add (restProbably);
		probablityInfo defaultPInfo = new probablityInfo ();
		defaultPInfo.tAssets = tAssetList.ToArray ();
		defaultPInfo.probablity = restProbably;
		pInfoList.Add (defaultPInfo);

		// Sorts the weights ascending by repeatedly pulling the minimum. List.Remove drops a
		// single matching entry, so equal weights are all kept.
		while (pList.Count != 0) 
		{
			float minValue = Mathf.Min(pList.ToArray());
			pList.Remove(minValue);
			sList.Add (minValue);
		}

		float random = Random.Range (0f, 1f);
		sumProbablity = 0f;
		int pindex = 0;
		float currentP = 0f;
		// Accumulates the sorted weights until the sum reaches the random draw; currentP is the
		// weight where it stops. For example, with 0.2, 0.3, 0.5 and a draw of 0.4, the sums are
		// 0.2 and then 0.5, so currentP is 0.3.
		while (sumProbablity < random && pindex < sList.Count) {
			currentP = sList[pindex];
			sumProbablity += currentP;
			pindex++;
		}

		// Groups are matched by weight value, so one of the groups sharing the chosen weight is
		// picked uniformly.
		List<probablityInfo> pInfoSameList = new List<probablityInfo> ();
		for (int index = 0; index < pInfoList.Count; index++) {
			if (pInfoList[index].probablity == currentP) {
				pInfoSameList.Add (pInfoList[index]);
			}
		}

		pindex = Random.Range (0, pInfoSameList.Count);
		probablityInfo chosenPInfo = pInfoSameList [pindex];
		tasts = chosenPInfo.tAssets;

		int tAssetIndex = Random.Range (0, tasts.Length);
		string[] segs = tasts [tAssetIndex].text.Split ('\n');
		for (int index = 0; index < segs.Length; index++) {
			detectChildren (ltInfo.level - 1, segs[index]);
		}
	}

	public void detectChildren (int level, string refferName)
	{
		// A line listing alternatives separated by '|' is reduced to one, chosen at random, before
		// lookup.
		if (refferName.Contains ("|")) {
			string[] tNames = refferName.Split('|');
			int random = Random.Range(0, tNames.Length);
			refferName = tNames[random];
		}

		if (string.IsNullOrEmpty (refferName))
			return;

		// Below the lowest configured level there is no info, so the reference becomes a platform
		// name. The same happens when no asset of that level has the name. Trim also strips a
		// trailing carriage return.
		levelTeamInfo ltInfo = getLTInfo (level);
		if (ltInfo == null) {
			platNameList.Add (refferName.Trim ());
			return;
		}
		TextAsset[] tasts = ltInfo.tAssets;
		for (int index = 0; index < tasts.Length; index++) {
			if(tasts[index].name == refferName.Trim ())
			{
				string[] segs = tasts[index].text.Split('\n');
				for (int index_seg = 0; index_seg < segs.Length; index_seg++)
				{
					detectChildren(level - 1, segs[index_seg]);
				}
				return;
			}			
		}
		platNameList.Add (refferName.Trim ());	
	}
	
	public levelTeamInfo getLTInfo (int level)
	{
		for (int index = 0; index < ltInfos.Length; index++)
		{
			if (ltInfos [index].level == level) {
				return ltInfos [index];			
			}			
		}
		return null;
	}

	/// <summary>
	/// Editor action that fills ltInfos from Resources. Names without "LV" go to level 0; other
	/// names go to every level whose "LV" plus number appears in the name. Matching is by
	/// substring, so a name containing LV12 also matches level 1.
	/// </summary>
	[ContextMenu ("输入组合排列")]
	public void insertTeamRank ()
	{
		TextAsset[] tasts = Resources.LoadAll<TextAsset> (teamPath);
		for (int index = 0; index < tasts.Length; index++)
		{
			string assetName = tasts[index].name;
			for (int index_InfoIndex = 0; index_InfoIndex < ltInfos.Length; index_InfoIndex++)
			{
				if(!assetName.Contains("LV") && ltInfos[index_InfoIndex].level == 0)
				{
					ltInfos[index_InfoIndex].addTAsset(tasts[index]);
				}
				else if(assetName.Contains("LV" + ltInfos[index_InfoIndex].level.ToString()))
				{
					ltInfos[index_InfoIndex].addTAsset(tasts[index]);
				}
			}
		}
	}
}
