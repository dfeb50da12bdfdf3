/*
 * Barrel walk collider whose enter handler replaces the base one. It is not skipped while
 * PlaneListener exists but is skipped while bListener.ej_Calling is set, and besides setting the
 * walking state it unlocks camera height and disables DragonAutoMove.
 */
using UnityEngine;

public class barrel_20_ObstacleWalkListener : obstacleWalkCollider_Listener {

    protected CameraController camController
    { get { return CameraController.instance; } }

    protected void OnTriggerEnter(Collider other) {
        if (!GameManager.instance.isGameActive()) return;

        if (!pcHelper || other != pcHelper.collider)
            return;

        if (bListener.ej_Calling)
            return;

        camController.lockHeight = false;
        DragonAutoMove.dam_Instance.enabled = false;

        inWalking = true;
        pcHelper.aboveSqurrel = true;
        bListener.tType = triggerType.Walk;
    }

    protected void OnTriggerExit(Collider other) {
        // 无动作。碰撞器单独为BarrelListener的walkStateJudge碰撞器服务
    }
}
