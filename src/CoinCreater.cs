/*
 * Rolls once at start whether this platform gets a row of coins, then lays them along its walk
 * guide points in one lateral slot, one coin per step with a short wait. Spawned coins are kept so
 * OnDestroy removes them with the platform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinCreater : MonoBehaviour {
	List<GameObject> coinList = new List<GameObject>();
	public List<GameObject> Coins;


	PlatformLink pLink;
	public int countMin = 15;
	public int countMax = 100;
	public coinPutStyle cpStyle;

	public static List<GameObject> unlockCoinList = new List<GameObject>();

	int distanceUnit{
		get{
			return ValidDatas.instance.coinUnit;
		}
	}

	IEnumerator Start(){
		Coins.AddRange(unlockCoinList);
		pLink = GetComponent<PlatformLink> ();
		// The upper bound is excluded, and rolls below countMin spawn nothing, so with the
		// defaults only rolls of 15 to 99 go on.
		int randomCount = Random.Range (0, countMax);
		if (randomCount < countMin)
			yield break;

		if (!pLink)
			yield break;

		if (PlayerControllerHelper.instance.InTheTube)
			yield break;


		int randomIndex = Random.Range (0, pLink.walkGuidarPoints.Count);

		// Slot 0 is the centre; slots 1 and 2 sit MaxRange to either side along each point's right
		// axis.
		float[] xOffs = { 0, -PlayerControllerHelper.instance.MaxRange, PlayerControllerHelper.instance.MaxRange };
		int randomOffId = Random.Range (0, xOffs.Length);
		switch (cpStyle) {
		case coinPutStyle.LeftSlotOnly:
			randomOffId = 1;
			break;
		case coinPutStyle.MiddleSlotOnly:
			randomOffId = 0;
			break;
		case coinPutStyle.RightSlotOnly:
			randomOffId = 2;
			break;
		}

		// Example: 50 points, start 10, count 20, unit 2 gives min(49, 50) = 49. Integer (49-10)/2
		// = 19 meets countMin 15.
		int maxIndexMin = Mathf.Min (pLink.walkGuidarPoints.Count - 1, randomIndex + randomCount * distanceUnit);
		if ((maxIndexMin - randomIndex) / distanceUnit < countMin)
			yield break;



		// One prefab is picked for the whole row.
		int coinTypeId = Random.Range (0, Coins.Count);
		while (randomIndex < maxIndexMin) {

			GameObject coin = Instantiate (Coins[coinTypeId]) as GameObject;
			Vector3 position = pLink.walkGuidarPoints [randomIndex].position;
			// The prefab's own y position becomes the lift along the point's forward axis.
			position += pLink.walkGuidarPoints [randomIndex].forward * coin.transform.position.y;
			position += pLink.walkGuidarPoints [randomIndex].right * xOffs [randomOffId];
			coin.transform.position = position;
			coin.transform.rotation = Quaternion.LookRotation (pLink.walkGuidarPoints [randomIndex].up, pLink.walkGuidarPoints [randomIndex].forward);
			coinList.Add (coin);
			yield return new WaitForSeconds (0.1f);
			randomIndex += distanceUnit;
			yield return null;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy(){
		for (int a = 0; a < coinList.Count; a++) {
			DestroyImmediate (coinList[a]);
		}
		coinList.Clear ();
	}
}
