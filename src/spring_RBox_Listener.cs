/*
 * Spring box that takes control on the player's first entry during play: the helper is disabled,
 * dragon auto-move is switched off, and the player is pinned to the box through the ready and jump
 * clips. Afterwards it fixes the root PlatformLink's start index, re-enables the helper, sends
 * bounceUp with bounceNear and plays the jp_T_id clip.
 */
using UnityEngine;
using System.Collections;

public class spring_RBox_Listener : MonoBehaviour {

    private PlayerControllerHelper pcHelper
    { get { return PlayerControllerHelper.instance; } }

    bool hasTriggered = false;
    public Animation rootAnim;
    public AnimationClip readyClip;
    public AnimationClip jumpClip;
    public AnimationClip jp_T_id;
    public bool bounceNear = true;

    void OnTriggerEnter(Collider other) {
        if (!ValidDatas.instance.IsGamePlaying) return;

        if (!pcHelper || other != pcHelper.collider) return;
        if (hasTriggered) return;
        hasTriggered = true;
        pcHelper.enabled = false;

        StartCoroutine(stepToCenter());
    }

    private IEnumerator stepToCenter() {
        rootAnim.clip = readyClip;
        rootAnim.Play();

        Transform playerTransform = pcHelper.transform;
        DragonAutoMove.dam_Instance.enableDragon = false;

        // The helper is disabled, so the player's position is set to the box every frame while
        // each clip plays.
        while (rootAnim.isPlaying) {
            playerTransform.position = transform.position;
            yield return null;
        }

        rootAnim.clip = jumpClip;
        rootAnim.Play();

        while (rootAnim.isPlaying) {
            playerTransform.position = transform.position;
            yield return null;
        }

        PlatformLink pLink = transform.root.GetComponent<PlatformLink>();
        pLink.fixStartIndex();

        pcHelper.enabled = true;
        pcHelper.SendMessage("bounceUp", bounceNear,
            SendMessageOptions.DontRequireReceiver);

        rootAnim.clip = jp_T_id;
        rootAnim.Play();
    }
}
