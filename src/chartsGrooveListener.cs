/*
 * Leaderboard shown inside a PropGroove scroll. chartInfo parses "score|name" lines. LoadCharts
 * reads the text asset and inserts the player's entry before the first lower score. It registers
 * render, clamp and paging callbacks with the base, renders the last page and starts
 * waitForTargetIndex. That coroutine slides the panels in and auto-scrolls to the player's row.
 * ChartsOut reverses the slides and returns to the selection chart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class chartInfo
{
    public int chartScore;
         
    public string chartName;

    public chartInfo() { }

    public chartInfo(string infoString)
    {
        // A non-numeric score leaves chartScore at 0, and info[1] needs at least one '|' in the
        // line.
        string[] info = infoString.Split('|'); int.TryParse(info[0], out chartScore);

        chartName = info[1];
    }
}

public class chartsGrooveListener : PropGroove
{
    public multyTransformConfig back_MtConfig;

    public NamePanel_Listener[] npListeners;

    public TextAsset tAsset_Chart;

    public UIViewport uiViewport;

    public int StopAt = 5;

    private List<chartInfo> cInfoList = new List<chartInfo>();

    /// <summary>
    /// Stays -1 when the player's score beats no entry, so no row is highlighted.
    /// </summary>
    private int playerIndex = -1;

    private int pageDownMax = -1, pageUpMax = 1;

    void Start()
    {

        LoadCharts();
    }

    public void LoadCharts()
    {

        //设定上下滑动界限事件
        SectionSetting();

        canControl = false;

        string[] chartContents = tAsset_Chart.text.Split('\n');

        //动态获取当前玩家排名信息。

        chartInfo cInfo = new chartInfo();

        int selectedCharacter = DataManager.instance.getSelectedCharacter();

        cInfo.chartScore = DataManager.instance.getHighScore();

        cInfo.chartName = StaticData.instance.getCharacterTitle(selectedCharacter);

        for (int i = 0; i < chartContents.Length; i++)
        {
            chartInfo ci = new chartInfo(chartContents[i]);

            // The player goes before the first entry with a strictly lower score, so ties stay
            // above. With scores 500, 300, 100 and a player score of 300, the player lands at
            // index 2.
            if (playerIndex == -1 && cInfo.chartScore > ci.chartScore)
            {
                playerIndex = cInfoList.Count; cInfoList.Add(cInfo);
            }

            // The list stops at the file's line count, so inserting the player drops the last file
            // line.
            if (cInfoList.Count == chartContents.Length) break;

            cInfoList.Add(ci);
        }

        //注册对应的回调。
        itRenders += ChartsRender;

        csIndex += clampCInfoIndex;

        puEnable += cInfoPUEnable;

        pdEnable += cInfoPDEnable;

        // Start of the last page. With 20 entries and 5 rows this gives 16, so rows show indices
        // 16 to 20, and the row for 20 is hidden.
        startIndex = cInfoList.Count - npListeners.Length + 1;

        // With fewer entries than rows, this stops at -1, leaving the first row blank.
        if (startIndex < -1) startIndex = -1;
                     
        //开始渲染。
        ChartsRender(startIndex);

        // A target of -1 makes the first auto-scroll phase run to the top of the list.
        int targetIndex = -1;

        //基本逻辑：要不就高亮显示，要不就通过高亮当前条目检测到玩家条目。
        //一个都不匹配显示从头显示。
        StartCoroutine(waitForTargetIndex(targetIndex));
    }

    /// <summary>
    /// Widens the paging limits to -2 and 2 and disables this component while both configs slide
    /// from their target state into "Start". It then drives the base's autoMove to targetIndex,
    /// pauses 1 s and scrolls to the player's target. Finally it restores the limits and hands
    /// control back to the user.
    /// </summary>
    IEnumerator waitForTargetIndex(int targetIndex)
    {
        pageDownMax = -2; pageUpMax = 2;

        enabled = false;

        back_MtConfig.viewAsTargetStateMent();
        
        back_MtConfig.lerpToStatePointInTime("Start", 0.5f);

        multyTransformConfig mtConfig = GetComponent<multyTransformConfig>();
        
        mtConfig.viewAsTargetStateMent();
 
        while (back_MtConfig.needWait) yield return null;
        
        mtConfig.lerpToStatePointInTime("Start", 0.5f);
        
        while (mtConfig.needWait) yield return null;

        enabled = true;

        autoMove = true;
        
        // autoMoveKey is 1 when the target lies below startIndex and -1 otherwise.
        autoMoveKey = targetIndex < startIndex ? 1 : -1;

        //检查能否自动移动到玩家目标序列。
        while (targetIndex != startIndex) yield return null;

        // Puts the player on row StopAt. playerIndex 12 with StopAt 5 gives 8, so rows 8 to 12
        // show and the player is fifth.
        targetIndex = playerIndex - StopAt + 1;

        // A target below -1 or a missing "HighScore" key scrolls back to the top.
        if (targetIndex < -1 || !PlayerPrefs.HasKey("HighScore")) targetIndex = -1;

        autoMove = false; yield return new WaitForSeconds(1.0f); autoMove = true;

        // The target is clamped to the start of the last page.
        if (targetIndex > cInfoList.Count - npListeners.Length + 1) targetIndex = cInfoList.Count - npListeners.Length + 1;
        
        autoMoveKey = targetIndex < startIndex ? 1 : -1;

        //检查是否归位。
        while (targetIndex != startIndex) yield return null;

        autoMove = false; canControl = true; pageDownMax = -1; pageUpMax = 1;
    }

    public void clampCInfoIndex()
    {
        // With more entries than rows, startIndex stays between -1 and Count minus rows plus 1.
        // Otherwise it is fixed at -1.
        startIndex = cInfoList.Count > npListeners.Length ? 
            Mathf.Clamp(startIndex, -1, cInfoList.Count - npListeners.Length + 1) : -1;
    }

    public bool cInfoPUEnable()
    {
        // Allowed while startIndex is below the last-page start minus 1 plus pageUpMax, which is 1
        // normally and 2 during auto-scroll.
        return cInfoList.Count > npListeners.Length && startIndex < cInfoList.Count - npListeners.Length + pageUpMax;
    }

    public bool cInfoPDEnable()
    {
        // Allowed while startIndex is above pageDownMax, which is -1 normally and -2 during
        // auto-scroll.
        return cInfoList.Count > npListeners.Length && startIndex > pageDownMax;
    }

    /// <summary>
    /// Shows each row whose list index is in range and hides the rest.
    /// </summary>
    public void ChartsRender(int startIndex)
    {
        for (int i = 0; i < npListeners.Length; i++)
        {
            if (startIndex + i < cInfoList.Count && startIndex + i >= 0)
            {
                npListeners[i].RenderItem(cInfoList[startIndex + i], startIndex + i);

                //假如玩家的巅峰时刻已落出排行榜，战绩评判的纽带被断裂。
                npListeners[i].SetColor(playerIndex);
                                     
                npListeners[i].gameObject.SetActive(true);
            }
            else
            {
                npListeners[i].gameObject.SetActive(false);
            }
        }
    }

    public void ChartsOut()
    {
        StartCoroutine(ChartsOutProc());
    }

    /// <summary>
    /// Slides this list and then the back panel to "Target" one after the other before returning
    /// the selection chart to "Start".
    /// </summary>
    IEnumerator ChartsOutProc()
    {
        enabled = false;

        multyTransformConfig mtConfig = GetComponent<multyTransformConfig>();

        mtConfig.lerpToStatePointInTime("Target", 0.5f);

        while (mtConfig.needWait) yield return null;

        back_MtConfig.lerpToStatePointInTime("Target", 0.5f);

        while (back_MtConfig.needWait) yield return null;
        
        NewCharacterSelectionListener.instance.ChartInOut("Start");
    }
    
    //检查当前屏幕分辨率的高度来确定以高宽比为基础的域值范围。
    [ContextMenu("范围设定")]
    public void SectionSetting()
    {
        // Converts the viewport corners to screen points and stores their y values as the base's
        // vertical bounds. It logs an error and stops when uiViewport is unset.
        if(!uiViewport){ Debug.LogError("请先指定uiViewPort"); return; }

        Camera cam = uiViewport.sourceCamera;

        //应把它设置成视口。
        Vector3 topLeft = cam.WorldToScreenPoint(uiViewport.topLeft.position);

        Vector3 bottomRight = cam.WorldToScreenPoint(uiViewport.bottomRight.position);

        heightKey_Min = bottomRight.y; heightKey_Max = topLeft.y;
    }
}
