/*
 * Collects every object on the Coin layer that enters this trigger.
 */
using UnityEngine;

public class CoinMagnetTrigger : MonoBehaviour 
{
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Coin"))
			other.GetComponent<CoinObject>().collectCoin();
	}
}
