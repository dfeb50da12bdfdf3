/*
 * Once per instance, when the speeding-up player enters during active play, sends a Jump or Slide
 * input chosen by atAction. Entries by other colliders, or while not speeding up, do not use it
 * up; any other atAction value sends nothing but still does.
 */
using UnityEngine;

// 自动跳跃
public class autoEscapeListener : MonoBehaviour {

    public autoAction atAction;
    bool triggered = false;

    void OnTriggerEnter(Collider other) {
        if (!GameManager.instance.isGameActive() || triggered)
            return;

        PlayerPowerUpListener ppuListener = PlayerPowerUpListener.instance;
        if (other.transform != ppuListener.transform)
            return;

        if (!ppuListener.isSpeedingUp)
            return;

        switch (atAction) {
            case autoAction.ActionJump:
                InputController.instance.ActiveInput("Jump", false);
                break;
            case autoAction.ActionSlide:
                InputController.instance.ActiveInput("Slide", false);
                break;
        }

        triggered = true;
    }
}
