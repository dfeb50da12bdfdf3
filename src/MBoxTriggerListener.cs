/*
 * Handles the zone before boarding. Start records the helper's default horizontal speed, waits
 * until the player's current platform is this object's root platform, then fades in a looping
 * clip. On the player's first entry it slows sideways movement, moves the player to slot 0 and
 * locks the slot. It also stores itself, its clip and its fade-out time in static fields for
 * EndWaveSound. resetHormoveSpeed undoes the speed change and slot lock and re-arms the trigger.
 */
using UnityEngine;
using System.Collections;

public class MBoxTriggerListener : MonoBehaviour
{
    public static MBoxTriggerListener instance;
    float defaultHormoveSpeed;

    public float overrideHormoveSpeed = 0.1f;

    public float fadeInDuration = 5f;

    public float fadeOutDuration = 1f;

    public AudioClip clip;

    bool triggered = false;
    PlatformLink rootLink;

    public float fromVolumKey;
    public float targetVolumKey = 0.2f;

    /// <summary>
    /// These hold the values of the listener most recently entered, and stay null and zero until
    /// one is.
    /// </summary>
    public static AudioClip mClip;
    public static float m_fo_duration;

    PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    IEnumerator Start()
    {
        while (!pcHelper)
        {
            yield return null;
        }
        defaultHormoveSpeed = pcHelper.horMoveSpeed;
        rootLink = transform.root.GetComponent<PlatformLink>();
        while (pcHelper.CurrentPlatform != rootLink)
        {
            yield return null;
        }
        AudioManager.instance.loopClipLerp(fromVolumKey, targetVolumKey, fadeInDuration, clip);
    }

    void OnTriggerEnter(Collider other)
    {
        if (!pcHelper || other != pcHelper.collider)
            return;

        if (triggered) return;
        triggered = true;

        pcHelper.horMoveSpeed = overrideHormoveSpeed;
        pcHelper.changeSlot(0);
        pcHelper.freezeSlot = true;

        instance = this;
        mClip = clip;
        m_fo_duration = fadeOutDuration;
    }

    public static void EndWaveSound()
    {
        AudioManager.instance.loopClipFadeout(mClip, m_fo_duration);
    }

    public void resetHormoveSpeed()
    {
        pcHelper.horMoveSpeed = defaultHormoveSpeed;
        triggered = false;
        // Input events are frozen at the same moment the slot lock is released.
        InputController.instance.freezeEvent = true;
        pcHelper.freezeSlot = false;
    }
}
