/*
 * On click, waits for pfIn's fade-out to begin and finish, reloads the main menu through
 * delayCallMenu and releases its own root panel. With pfIn unset, both waits are skipped.
 */
using UnityEngine;
using System.Collections;

public class pf_RestartListener : MonoBehaviour
{
    public PanelFadeIn pfIn;

    IEnumerator OnClick()
    {
        while (pfIn && !pfIn.isFadingOut) yield return null;
        while (pfIn && pfIn.isFadingOut) yield return null;

        //最先加载子视口精灵。
        delayCallMenu.instance.reLoadMajor();

        NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
    }
}
