/*
 * Sells the products listed in sInfos and applies their rewards. Purchase looks a product up and
 * converts its local id into the SDK form. On device it then calls MMPayAndroid's Pay with this
 * object's name and the method name OnPurchaseSuccess. OnBillingResult reads a '|'-separated
 * result for the pending id. Ids coming back are padded to the local three-digit form before the
 * catalogue is searched again. Success grants the product's diamonds, coins and unlock keys, or
 * maxes a character for fullLevelId. Failure clears the order keys and raises purchaseFailedEvent.
 */
using UnityEngine;

public class GamePillingListener : MonoBehaviour {

	/// <summary>
	/// Every lookup scans this in order and takes the first entry whose productId matches.
	/// </summary>
	public storeInfo[] sInfos;
	public static GamePillingListener instance;
	/// <summary>
	/// SDK-form id of the payment in progress, read back by OnBillingResult.
	/// </summary>
	string purchasingProduct;
	public string fullLevelId;

	public runType rType;

	public string fullLevelRefferKey = "Blood";

	/// <summary>
	/// Saved by PurchaseSuccessTip when iapPurchase is true; the next catalogue reward shows the
	/// tip there and clears it.
	/// </summary>
	Transform tp_Point;

	/// <summary>
	/// Purchase sets this to null first, so handlers must be added after calling Purchase to hear
	/// about its failure.
	/// </summary>
	public event purchaseFailDelegate purchaseFailedEvent;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start(){
	
	}

	public string getProductName(string productId){
		
		for(int i = 0; i < sInfos.Length; i++){
			if(sInfos[i].productId == productId){
				return sInfos[i].productName;
			}
		}

		return null;
	}

	public string getDescription(string productId){
		
		for(int i = 0; i < sInfos.Length; i++){
			if(sInfos[i].productId == productId){
				return sInfos[i].description;
			}
		}

		return null;
	}

	public float getPrice(string productId){
		// In any runType but Normal every id, known or not, costs 0.1; in Normal an unknown id
		// gives -1.
		if(rType != runType.Normal){
			return 0.1f;
		}

		for(int i = 0; i < sInfos.Length; i++){
			if(sInfos[i].productId == productId){
				return sInfos[i].price;
			}
		}

		return -1;
	}

	public void Purchase(string productId){
		purchaseFailedEvent = null;

		float price = getPrice(productId);
		string priceString = string.Format("{0:F2}",price);

		string productName = getProductName(productId);
		string productDec = getDescription(productId);

		if(string.IsNullOrEmpty(productName) || price == -1){
			return;
		}

		if(string.IsNullOrEmpty(productDec)){
			return;
		}

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			// Zeros are stripped only down to two characters, e.g. "005" becomes prefix + "05" and
			// "123" stays prefix + "123".
			productId = localToSDKId(productId, MMPayAndroid.Instance.codePreDress, 2);
			MMPayAndroid.Instance.Pay(productId, gameObject.name, "OnPurchaseSuccess");
			purchasingProduct = productId;
			return;
		}

		// In the macOS editor the purchase succeeds at once with no payment; other platforms do
		// nothing.
		if(Application.platform == RuntimePlatform.OSXEditor){
			OnPurchaseSuccess(productId);
			return;
		}
	}

	/// <summary>
	/// Example: "007" becomes "7" and then "id_7"; sdk360ToLocalId turns "id_7" back into "007".
	/// </summary>
	public string get360Id(string productId){
		for(; productId.StartsWith("0") && productId.Length != 0; ){
			productId = productId.Substring(1);
		}
		productId = "id_" + productId;
		return productId;
	}

	public string sdk360ToLocalId(string productId){
		productId = productId.Replace("id_", string.Empty);

		for(; productId.Length < 3; ){
			productId = "0" + productId;
		}
		return productId;
	}

	public string localToSDKId(string productId, string Prefix){
		for(; productId.StartsWith("0") && productId.Length != 0; ){
			productId = productId.Substring(1);
		}
		productId = Prefix + productId;
		return productId;
	}

	public string localToSDKId(string productId, string Prefix, int keptLength){
		for(; productId.StartsWith("0") && productId.Length != keptLength; ){
			productId = productId.Substring(1);
		}
		productId = Prefix + productId;
		return productId;
	}

	public string sdkToLocalId(string productId, string Prefix){
		// Removes every occurrence of Prefix, then pads with zeros to three characters, so prefix
		// + "05" returns "005".
		productId = productId.Replace(Prefix, string.Empty);

		for(; productId.Length < 3; ){
			productId = "0" + productId;
		}
		return productId;
	}

	public string getBaiduId(string productId){
		for(; productId.StartsWith("0") && productId.Length != 0; ){
			productId = productId.Substring(1);
		}

		int intProdId = 0;
		// An unparsable id leaves 0 and maps to 4814; "007" gives 7 + 4814 = 4821, and
		// baiduToLocalId turns 4821 back into "007".
		int.TryParse(productId, out intProdId);
		intProdId = intProdId + 4814;

		return intProdId.ToString();
	}

	public string baiduToLocalId(string productId){
		int intProdId = 0;
		int.TryParse(productId, out intProdId);
		intProdId = intProdId - 4814;

		productId = intProdId.ToString();

		for(; productId.Length < 3; ){
			productId = "0" + productId;
		}

		return productId;
	}

	public void tearUpOrder(){
		if(rType == runType.Test){
			return;
		}
		PlayerPrefs.DeleteKey("OrderId");
		PlayerPrefs.DeleteKey("FullLevelCharacter");
		PlayerPrefs.DeleteKey("PurchasingProduct");
	}

	/// <summary>
	/// Raises the purchase success event.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	public void OnPurchaseSuccess(string productId){
		// Read before tearUpOrder deletes this key.
		int id = PlayerPrefs.GetInt("FullLevelCharacter");
		tearUpOrder();
		PlayerPrefs.SetInt("BuyBehavior", 1);
		productId = sdkToLocalId(productId, MMPayAndroid.Instance.codePreDress);

		Example.instance.Pay(getPrice(productId));
		if(productId == fullLevelId){
			if(CharacterLevelUpManager.instance){
				CharacterLevelUpManager.instance.FullLevel();
			}else{
				// Without a level-up manager the key is written directly, e.g. "BloodCharacter3"
				// set to the last role index.
				PlayerPrefs.SetInt(fullLevelRefferKey + "Character" + id, ValidDatas.instance.roles.Length - 1);
			}
			return;
		}

		//生效
		for(int i = 0; i < sInfos.Length; i++){
			if(sInfos[i].productId == productId){
				DataManager.instance.addDiamond(sInfos[i].Diamonds_75);
				DataManager.instance.addToTotalCoin(sInfos[i].Coins_75);
				DataManager.instance.gameOver();

				// -1 means the product unlocks no lock entry.
				if(sInfos[i].lockId != -1){
					PlayerPrefs.SetInt(sInfos[i].lockId+"Solve", 1);
				}

				for(int j = 0; j < sInfos[i].UnLockTags.Length; j++){
					PlayerPrefs.SetInt(sInfos[i].UnLockTags[j], 1);
				}

				if(tp_Point){
					PurchaseSuccessTip(tp_Point, false);
					tp_Point = null;
				}

				break;
			}
		}
	}

	public void PurchaseSuccessTip(Transform tipPoint, bool iapPurchase){
		if(iapPurchase){
			tp_Point = tipPoint;
			return;
		}

		GameObject tip = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("PurchaseSuccess");
		SpriteListener listener = tip.GetComponentInChildren<SpriteListener>();

		if(!listener){
			return;
		}

		listener.Action(tipPoint.position);
	}

	public void OnPurchaseFailed(string productId){
		tearUpOrder();
		productId = sdkToLocalId(productId, MMPayAndroid.Instance.codePreDress);
		if(purchaseFailedEvent != null){
			purchaseFailedEvent(productId);
		}
	}

	void OnBillingResult(string result){
		string[] mResults = result.Split('|');
		if("1" == mResults[1]){
			OnPurchaseSuccess(purchasingProduct);
		}else{
			string prductName = getProductName(purchasingProduct);
			float money = getPrice(purchasingProduct);

			// On failure the id gets the "TOOL" prefix; products priced above 20 are reported
			// failed, cheaper ones retried through IUCPayAndroid.
			purchasingProduct = localToSDKId(purchasingProduct, "TOOL");
			
			if(money > 20){
				OnPurchaseFailed(purchasingProduct);
			}else{
				IUCPayAndroid.Instance.Pay(purchasingProduct, prductName,gameObject.name,"OnPurchaseSuccess");
			}
		}
	}
}
