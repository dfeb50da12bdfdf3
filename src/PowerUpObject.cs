using UnityEngine;

/// <summary>
/// A pick-up that starts powerUpType when the runner touches it.
/// </summary>
public class PowerUpObject : CollidableObject {
	public PowerUpTypes powerUpType;
	bool collected;

	public override ObjectType getObjectType() { return ObjectType.PowerUp; }

	void OnTriggerEnter(Collider other) {
		PlayerPowerUpListener ppuListener = PlayerPowerUpListener.instance;
		if (collected || !ppuListener || other != ppuListener.collider) return;
		collected = true;
		ppuListener.activatePowerUp(powerUpType);
		Destroy(gameObject);
	}
}
