/*
 * When the player passes through this trigger while speeding up, moves them into the left or right
 * slot chosen by slotRight; any other entry is ignored.
 */
using UnityEngine;

public class PlatCourse_Listener : MonoBehaviour
{
    public bool slotRight = false;

    PlayerControllerHelper pcHelper
    {
        get { return PlayerControllerHelper.instance; }
    }

    PlayerPowerUpListener ppuListener
    {
        get { return PlayerPowerUpListener.instance; }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!GameManager.instance.isGameActive())
        {
            return;
        }
        if (!pcHelper || !ppuListener)
        {
            return;
        }
        if (other.collider != pcHelper.collider)
        {
            return;
        }
        // Without an active speed-up the trigger does nothing.
        if (!ppuListener.isSpeedingUp)
        {
            return;
        }
        pcHelper.changeSlot(slotRight);
    }
}
