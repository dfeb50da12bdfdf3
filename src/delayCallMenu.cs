/*
 * Loads MajorUI at start and, while overrideWithLoading holds, shows a LOADING menu and fetches a
 * web page to read the current time. On a timeout, a request error, gift turned off or OverTime
 * returning false, it sets canTypeStart, and Update then clears the override, removes the loading
 * menu and fades in the major UI. Otherwise it waits two seconds and loads WeekGift. showMajorUI
 * raises the theme panel alpha by 0.1 a frame and copies it to the start menu panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class delayCallMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so once Update clears it, the loading path stays off for any later Start in the same
    /// run.
    /// </summary>
    public static bool overrideWithLoading = true;

	private GameObject loadingMenu;
    public static delayCallMenu instance;
    private GameObject majorUI;
    [HideInInspector]
    public string wwwText;


    public float timeOut = 3;
    public bool giftOn = true;
    void Awake()
    {
        instance = this;
    }
	public void reLoadMajor()
	{
		MenuClick.mClick=null;
		Destroy(majorUI);
        majorUI = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("MajorUI");
        StartCoroutine(showMajorUI());
	}
    UIPanel panelTheme;

    public static bool canTypeStart;
	IEnumerator Start ()
    {
        majorUI = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("MajorUI");
        if (overrideWithLoading)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
            }

            loadingMenu = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("LOADING");

            //请求网络时间
            WWW www = new WWW("http://open.baidu.com/special/time/");
            float preTime = Time.time;
            while (www.isDone == false)
            {
                // Time.time is scaled time, so timeOut counts scaled seconds from the request.
                if (Time.time - preTime > timeOut)
                {
                    canTypeStart = true;
                    yield break;
                }
                yield return null;
            }
            
            if (www.error != null)
            {
                canTypeStart = true;
                yield break;
            }
            else
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }
                if (giftOn == false)
                {
                    canTypeStart = true;
                    yield break;
                }

                wwwText = www.text;

                DateTime dt = GetComponent<BaiduTimeGetter>().BaiduTime(wwwText);
                // With no saved value, the comparison uses the fallback 1970 date.
                string savedTimeStr = PlayerPrefs.GetString("DateTime", "1970-1-1 0:0:0");
                DateTime savedTime = Convert.ToDateTime(savedTimeStr);
                DM_Listener.instance.StartTask(dt);
                // Waits until DM_Listener finishes the task it was started with for the fetched
                // time.
                while (DM_Listener.instance.isTimeLocking)
                {
                    yield return null;
                }
                DateTime limitMin = savedTime.AddHours(24);
                // limitMin is the saved time plus 24 hours, so a save at 10:00 gives 10:00 the
                // next day; when OverTime returns false, the normal start path runs.
                if (!LoginAwardList.OverTime(dt, limitMin))
                {
                    
                    canTypeStart = true;
                    yield break;
                }
                
                
            }
            yield return new WaitForSeconds(2);


            DestroyImmediate(loadingMenu);
            MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("WeekGift");
        }
        else
        {
            StartCoroutine(showMajorUI());
        }
	}
	
	void Update ()
    {
        if (canTypeStart)
        {
            overrideWithLoading = false;
            if (loadingMenu)
            {
                DestroyImmediate(loadingMenu);
            }
            StartCoroutine(showMajorUI());
            canTypeStart = false;
        }
	}
	IEnumerator showMajorUI()
    {
        while(ThemePanelListener.themePanel == null)
        {
            yield return null;
        }
        panelTheme = ThemePanelListener.themePanel;
        // Starting from an alpha of 0, this takes about ten frames.
        while(panelTheme.alpha < 1)
        {
            panelTheme.alpha += 0.1f;
            MajorUIListener.instance.startMenuPanel.alpha = panelTheme.alpha;
            yield return null;
        }
    }
	public void ContinueGame()
	{
		PlayerPrefs.SetInt("ResurrectionNumber",1);
		GameManager.instance.startGame(false);
	}
	
	[ContextMenu("删除档案")]
	public void removeAllKey()
	{
		PlayerPrefs.DeleteAll();
	}
}
