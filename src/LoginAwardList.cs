/*
 * Shows the daily login reward. Start reads the current time from page text already downloaded by
 * delayCallMenu and picks today's slot from the date and day saved in PlayerPrefs; any failure
 * closes the menu. SetAwardLabel fades this panel into targetPanel with the coin amount.
 * acceptCoins saves the new date and day, pays the coins and closes.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoginAwardList : MonoBehaviour
{
    public float RingRotAngle = 1f;

    public UISprite btnGet;
    public UISprite lightRing;
    public awardInfo[] aInfos;
    public UILabel awardLabel;
    public UIPanel targetPanel;

    private UIPanel thisPanel;
    private bool needWait;
    private int day;
    private DateTime dt = new DateTime();

    public static LoginAwardList instance;

    void Awake()
    {
        instance = this;
        thisPanel = GetComponent<UIPanel>();
    }

	void Start()
    {
        try
        {
            dt = GetComponent<BaiduTimeGetter>().BaiduTime(delayCallMenu.instance.wwwText);
            string mDt = PlayerPrefs.GetString("DateTime", "1970-1-1 0:0:0");
            DateTime savedTime = Convert.ToDateTime(mDt);
            // More than 48 hours since the last claim resets the streak to slot 0. Otherwise the
            // saved day advances and wraps, so with 7 slots a saved day of 6 gives 7 % 7 = 0. With
            // nothing saved, the 1970 default puts any real time over the limit.
            DateTime limitTime = savedTime.AddHours(48);

            if (OverTime(dt, limitTime))
            {
                day = 0;
            }
            else
            {
                day = PlayerPrefs.GetInt("Day", day) + 1;
                day %= aInfos.Length;
            }

            for (int loop = 0; loop < aInfos.Length; ++loop)
            {
                string endName = "A";
                // Sprite names are the slot number with a leading zero and an A suffix: slot 0
                // gets 01A and slot 2 gets 03A.
                aInfos[loop].sprite.spriteName = "0" + (loop + 1) + endName;

                if (loop == day)
                {
                    lightRing.transform.position = aInfos[loop].sprite.transform.position;
                }
            }
        }
        catch (Exception)
        {
            // A missing match in the page text, a bad saved date or any other exception closes the
            // menu without an award.
            QuitGiftMenu();
         }
    }

    public void QuitGiftMenu()
    {
        delayCallMenu.canTypeStart = true;
        NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
    }

    public void acceptCoins()
    {
        // Stores the fetched server time as text, which Start reads back with Convert.ToDateTime.
        PlayerPrefs.SetString("DateTime", dt.ToString());
        PlayerPrefs.SetInt("Day", day);
        DataManager.instance.addToTotalCoin(aInfos[day].coinAward);
        QuitGiftMenu();
    }

    public void SetAwardLabel()
    {
        if (needWait)
        {
            return;
        }

        needWait = true;
        awardLabel.text = "X" + aInfos[day].coinAward.ToString();
        StartCoroutine(panelLerpOut());
    }

    IEnumerator panelLerpOut()
    {
        UIPanel[] childPanels = thisPanel.GetComponentsInChildren<UIPanel>(true);

        // Each frame moves 0.1 of alpha from this panel to targetPanel and copies it to the child
        // panels, so from full alpha the fade takes about ten frames.
        while (thisPanel.alpha > 0.0f)
        {
            thisPanel.alpha -= 0.1f;
            targetPanel.alpha += 0.1f;

            for (int loop = 0; loop < childPanels.Length; ++loop)
            {
                childPanels[loop].alpha = thisPanel.alpha;
            }

            yield return null;
        }

        needWait = false;
    }

    /// <summary>
    /// Compares field by field from year down to millisecond, so it returns true only when
    /// sourceTime is strictly later; equal times return false.
    /// </summary>
    public static bool OverTime(DateTime sourceTime, DateTime targetTime)
    {
        if (sourceTime.Year > targetTime.Year)
        {
            return true;
        }
        else if (sourceTime.Year == targetTime.Year)
        {
            if (sourceTime.Month > targetTime.Month)
            {
                return true;
            }
            else if (sourceTime.Month == targetTime.Month)
            {
                if (sourceTime.Day > targetTime.Day)
                {
                    return true;
                }
                else if (sourceTime.Day == targetTime.Day)
                {
                    if (sourceTime.Hour > targetTime.Hour)
                    {
                        return true;
                    }
                    else if (sourceTime.Hour == targetTime.Hour)
                    {
                        if (sourceTime.Minute > targetTime.Minute)
                        {
                            return true;
                        }
                        else if (sourceTime.Minute == targetTime.Minute)
                        {
                            if (sourceTime.Second > targetTime.Second)
                            {
                                return true;
                            }
                            else if (sourceTime.Second == targetTime.Second)
                            {
                                if (sourceTime.Millisecond > targetTime.Millisecond)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    void Update()
    {
        // Rotates by RingRotAngle degrees every frame, so the spin speed follows the frame rate.
        lightRing.transform.Rotate(0, 0, RingRotAngle);
    }
}
