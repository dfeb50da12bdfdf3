/*
 * Swaps the main texture of each blade material for the one listed for the selected character, and
 * leaves the materials unchanged when no entry matches.
 */
using UnityEngine;using System.Collections;
[System.Serializable]
public class bladeTexInfo
{
    public int bundleCharacter;
    public Texture bundleTexture;
}

public class BladeTextureListener : MonoBehaviour
{
    public Material[] bladeMats;
    public bladeTexInfo[] bt_Infos;
    public Texture getTexture()
    {
        int bundleCharacter = DataManager.instance.getSelectedCharacter();
        for (int i = 0; i < bt_Infos.Length; i++)
        {
            // The first entry matching the selected character wins, and later duplicates are
            // ignored.
            if (bt_Infos[i].bundleCharacter == bundleCharacter)
            {
                return bt_Infos[i].bundleTexture;
            }
        }
        return null;
    }

    void Start()
    {
        Texture loadTex=getTexture();
        if (!loadTex)
        {
            return;
        }
        for (int i = 0; i < bladeMats.Length; i++)
        {
            bladeMats[i].mainTexture = loadTex;
        }
    }
}
