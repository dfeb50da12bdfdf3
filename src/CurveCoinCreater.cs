/*
 * Places a random run of coins along a CablePlatformListener's item points once those points
 * exist, one coin every distanceUnit points and spawned a tenth of a second apart. Each coin's
 * pose is found by temporarily moving and rotating the point's own transform, reading it, then
 * restoring it. Spawned coins are tracked in coinList and destroyed along with this object.
 */
using UnityEngine;using System.Collections;
using System.Collections.Generic;
public class CurveCoinCreater : MonoBehaviour
{
    public List<GameObject> Coins;
    public int countMin;
    public int countMax;
    PlatformLink pLink;
    /// <summary>
    /// Extra coin prefabs shared by every creator and appended to Coins on each Start.
    /// </summary>
    public static List<GameObject> unlockCoinList=new List<GameObject>();
    List<GameObject> coinList = new List<GameObject>();
    List<Transform> SlideCoins = new List<Transform>();
    int distanceUnit
    {
        get
        {
            return ValidDatas.instance.coinUnit;
        }
    }
    IEnumerator Start()
    {
        CablePlatformListener cpListener = GetComponent<CablePlatformListener>();
        if (!cpListener)
        {
            yield break;
        }
        while (cpListener.ItemPointList.Count==0)
        {
            yield return null;
        }
        SlideCoins = cpListener.ItemPointList;
        Coins.AddRange(unlockCoinList);
        // The int overload of Random.Range excludes countMax, so with countMin 3 and countMax 6
        // the draws 0 to 2, half of all draws, spawn nothing.
        int randomCount = Random.Range(0,countMax);
        if (randomCount < countMin)
        {
            yield break;
        }
        pLink = GetComponent<PlatformLink>();
        if(!pLink)
        {
            yield break;
        }
        int randomIndex = Random.Range(0, SlideCoins.Count);
        // Sideways angles in degrees for RotateAround: centered, or MaxRange*15 to either side.
        float[] xOffs = { 0f, -PlayerControllerHelper.instance.MaxRange * 15f, PlayerControllerHelper.instance.MaxRange * 15f };
        int randomOffId = Random.Range(0,xOffs.Length);
        // E.g. with 20 points, distanceUnit 2, start 12 and count 4, the end is min(19, 20) = 19
        // and (19-12)/2 = 3 units, so with countMin 3 coins go at 12, 14, 16 and 18.
        int maxIndexMin=Mathf.Min(SlideCoins.Count-1,randomIndex+randomCount*distanceUnit);
        if((maxIndexMin-randomIndex)/distanceUnit<countMin)
        {
            yield break;
        }
        int coinTypeId=Random.Range(0,Coins.Count);
        while (randomIndex < maxIndexMin)
        {
            GameObject coin = Instantiate(Coins[coinTypeId]) as GameObject;
            MonoRecordListener mrListener = MonoRecordListener.getMyListener();

            Vector3 offVec = GetComponent<CablePlatformListener>().OffVec;
            Vector3 oPosition = SlideCoins[randomIndex].position;
            Quaternion oRotation = SlideCoins[randomIndex].rotation;
            SlideCoins[randomIndex].position += offVec;

            // Lifts the point by the prefab's own y position along its up axis, then swings it
            // around the original point.
            SlideCoins[randomIndex].position += SlideCoins[randomIndex].up*coin.transform.position.y;
            SlideCoins[randomIndex].RotateAround(oPosition, SlideCoins[randomIndex].right, xOffs[randomOffId]);

            coin.transform.position = SlideCoins[randomIndex].position;
            coin.transform.rotation = Quaternion.LookRotation(SlideCoins[randomIndex].right);

            coinList.Add(coin);
            // Restores the point transform so later coins start from its original pose.
            SlideCoins[randomIndex].position=oPosition;
            SlideCoins[randomIndex].rotation=oRotation;

            yield return new WaitForSeconds(0.1f);
            randomIndex += distanceUnit;
            yield return null;
        }
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        for (int i = 0; i < coinList.Count; i++)
        {
            DestroyImmediate(coinList[i]);
        }
        coinList.Clear();
        // Forces a full garbage collection once the coins are gone.
        System.GC.Collect();
    }
}
