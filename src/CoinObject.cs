using UnityEngine;

/// <summary>
/// A coin worth coinValue, collected by the runner's body or by the coin magnet. collectCoin
/// credits it once, flying it to the coin icon when the coin camera is there.
/// </summary>
public class CoinObject : CollidableObject {
	public int coinValue = 1;
	bool collected;

	public override ObjectType getObjectType() { return ObjectType.Coin; }

	public void collectCoin() {
		// The body and the magnet may both touch the coin.
		if (collected) return;
		collected = true;
		if (CoinCameraListener.instance) {
			CoinCameraListener.instance.SlerpToTargetCoinPoint(gameObject, coinValue);
		} else {
			GameManager.instance.coinCollected(coinValue);
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		if (PlayerController.instance && other == PlayerController.instance.collider) collectCoin();
	}
}
