using UnityEngine;

/// <summary>
/// One product identifier per button, set per instance in the Inspector.
/// </summary>
public class storeButton : MonoBehaviour {

    public string productId;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnClick()
    {
        // Passes productId through unchanged, so an empty field is sent as is.
        GamePillingListener.instance.Purchase(productId);
    }

}
