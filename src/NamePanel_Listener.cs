/*
 * One leaderboard row. RenderItem writes a 1-based rank, the score and the name, and remembers the
 * row index. SetColor then colours all three labels red when that index equals the player's and
 * white otherwise.
 */
using UnityEngine;

public class NamePanel_Listener : MonoBehaviour
{
    public UILabel labelNumber;
    
    public UILabel labelScore;

    public UILabel labelName;

    private Color startColor;

    private int bindIndex;

    // Use this for initialization
    void Start()
    {
        //缓存起始颜色信息。
        startColor = labelNumber.color;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RenderItem(chartInfo cInfo,int index)
    {
        // Index 0 shows as "1.".
        labelNumber.text = (index + 1) + ".";

        labelScore.text = cInfo.chartScore.ToString();

        labelName.text = cInfo.chartName;
        //绑定Index；
        bindIndex = index;
    }

    public void SetColor(int playerIndex)
    {
        // A playerIndex of -1 matches no rendered row, so every row is white.
        bool isPlayer = playerIndex == bindIndex;

        labelNumber.color = isPlayer ? Color.red : Color.white;

        labelScore.color = isPlayer ? Color.red : Color.white;
        
        labelName.color = isPlayer ? Color.red : Color.white;
    }
}
