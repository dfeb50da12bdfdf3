/*
 * Exposes a static instance and, at start, binds four buttons to handlers that each pass one
 * inspector-set product id to GamePillingListener.Purchase. The buttons pair one to one with the
 * ids: Diamonds_75 with Diamonds001, Diamonds_60 with Diamonds002, Coins_75 with Coins003 and
 * Coins_60 with Coins004.
 */
using UnityEngine;

public class ShopListenerUI : MonoBehaviour {

	public static ShopListenerUI instance;
	
	public GameObject Diamonds_75;
	public GameObject Diamonds_60;
	public GameObject Coins_75;
	public GameObject Coins_60;
	
	public string Diamonds001;
	public string Diamonds002;
	public string Coins003;
	public string Coins004;

	
	void Awake()
	{
		instance = this;
	}
	
	void Start () {
		UIEventListener.Get(Diamonds_75).onClick = pushDiamonds_75;
		UIEventListener.Get(Diamonds_60).onClick = pushDiamonds_60;
		UIEventListener.Get(Coins_75).onClick = pushCoins_75;
		UIEventListener.Get(Coins_60).onClick = pushCoins_60;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	protected void pushDiamonds_75(GameObject btn)
	{
		GamePillingListener.instance.Purchase(Diamonds001);
	}
	
	protected void pushDiamonds_60(GameObject btn)
	{
		GamePillingListener.instance.Purchase(Diamonds002);
	}
	
	protected void pushCoins_75(GameObject btn)
	{
		GamePillingListener.instance.Purchase(Coins003);
	}
	
	protected void pushCoins_60(GameObject btn)
	{
		GamePillingListener.instance.Purchase(Coins004);
	}
}
