/*
 * Hurt trigger whose Start replaces the base one, so a hit trips for 10 and notifies power-ups.
 */
using UnityEngine;

//绊绳
public class TripTrigger : hurtListener {
    private void Start() {
        this.tpdEvent += this.tpTrigger_Trip;
        this.dTrigger += this.TrapProc;
    }

    public void tpTrigger_Trip() {
        CharacterLifeListener.instance.Trip(10);
        PlayerPowerUpListener.instance.Trip();
    }
}
