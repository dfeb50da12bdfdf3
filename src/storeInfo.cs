/*
 * Serializable record for one store product: id, name, description, price, the diamond and coin
 * amounts, and unlock tags. lockId starts at -1.
 */
using UnityEngine;

[System.Serializable]
public class storeInfo
{
    public int lockId = -1;
    public int Diamonds_75; // 要使用的钻石数
    public int Coins_75; // 等值的金币数

    public string productId;
    public string[] UnLockTags; //“5001钻”,"5002钻","5004钻"
    public float price;
    public string productName;
    public string description;
}
