/*
 * Barrel listener that, after the base Start, drops UnCollideEvent from pfe_Event; its own trigger
 * handler does nothing.
 */
using UnityEngine;

// 超级陷阱触发器
[RequireComponent(typeof(TripTrigger))]
public class SuperTripTrigger : BarrelListener {

    protected void Start() {
        base.Start();
        pfe_Event -= this.UnCollideEvent;
    }

    void OnTriggerEnter(Collider other) {
    }
}
