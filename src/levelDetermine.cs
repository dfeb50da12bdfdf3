/*
 * Character detail view. bindCharacterIndex reads the level from PlayerPrefs and shows that many
 * stars and level plus one blood icons through alpha. It then fills each prop slot from
 * foreverDataSaver's list for that character, blanking slots beyond the list.
 */
using UnityEngine;

public class levelDetermine : MonoBehaviour
{
    public UISprite[] levelStars;

    public UISprite[] bloodElements;

    public addButtonListener[] adbListeners;

    public static levelDetermine instance;

    private int currentIndex;

    void Awake()
    {
        instance = this;
    }

    public string refferKey = "BloodCharacter";

    public void bindCharacterIndex(int index)
    {
        currentIndex = index;

        // For "BloodCharacter2" at level 2, stars 0 and 1 and blood icons 0 to 2 are visible.
        int characterLevel = PlayerPrefs.GetInt(refferKey + currentIndex.ToString(), 0);
        
        //进度星的显示。
        for (int i = 0; i < levelStars.Length; i++)
        { levelStars[i].alpha = (i < characterLevel) ? 1 : 0; }

        //血vip图标的显示。
        for (int i = 0; i < bloodElements.Length; i++)
        { bloodElements[i].alpha = (i < characterLevel + 1) ? 1 : 0; }

        // With no data saver, the stars and blood icons still update but the prop slots keep their
        // earlier content.
        var dataSaver = foreverDataSaver.getMyDataSaver();if (!dataSaver) return;
        
        //这里还是要处理不可能出现的情况。
        var list = dataSaver.getDataList(currentIndex.ToString());
        
        //addButtonLisenter动画的显示。
        for (int i = 0; i < adbListeners.Length; i++)
        {
            if (i < list.Count)
            {
                string animName = dataSaver.getPureValue(i, currentIndex.ToString());

                adbListeners[i].setAnimInfo(animName,currentIndex);
            }
            else { adbListeners[i].setAnimInfo(string.Empty,currentIndex); }
        }
    }
}
