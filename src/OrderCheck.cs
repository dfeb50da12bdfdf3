/*
 * On start, waits for a user id, then checks a saved order and reports success or failure for the
 * saved product to GamePillingListener.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 用于游戏订单的检查.后置充值检查，以及,Android
/// </summary>
public class OrderCheck : MonoBehaviour {
	IEnumerator Start () {
		// Polls once per frame until the user id is no longer -1.
		while(GfanPayAndroid.Instance.UserId == -1)
		{
			yield return null;
		}
		// Both the order id and the product must be saved, or the coroutine ends without checking.
		if(!PlayerPrefs.HasKey("OrderId"))
		{
			yield break;
		}
		if(!PlayerPrefs.HasKey("PurchasingProduct"))
		{
			yield break;
		}
		string orderId = PlayerPrefs.GetString("OrderId");
		string purchasingProduct = PlayerPrefs.GetString("PurchasingProduct");
		bool checkResult = GfanPayAndroid.Instance.CheckOrder(orderId);
		if(checkResult)
		{
			// On success a toast is shown, built from the product name.
			GamePillingListener.instance.OnPurchaseSuccess(purchasingProduct);
			string productName = GamePillingListener.instance.getProductName(purchasingProduct);
			AndroidAlerts.Instance.AlertToast(productName + "已到账");
		}else{
			GamePillingListener.instance.OnPurchaseFailed(purchasingProduct);
		}
	}
}
