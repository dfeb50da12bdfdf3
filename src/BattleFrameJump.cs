/*
 * Wires the jump panel's menu and start buttons and mirrors the Tack field into the PlayerPrefs
 * key "Tack". Start writes 1 and hooks both buttons, and either click writes 0 before acting.
 */
using UnityEngine;

public class BattleFrameJump : MonoBehaviour {
    public GameObject MenuBtn; //菜单返回
    public GameObject StartBtn; //开始游戏
    public GameObject QuitPanel; //退出游戏面板
    public GameObject JumpPanel; //跳转面板
    public GameObject PauseBtn; //跳转到暂停

    /// <summary>
    /// Holds the enabled instance only, because OnDisable resets it to null.
    /// </summary>
    public static BattleFrameJump instance; //单例
    private int Tack = 1; //记录是否是第一次游戏 1 代表不是

    private void OnEnable()
    {
        instance = this;
    }

    private void OnDisable()
    {
        instance = null;
    }

    void Start()
    {
        PlayerPrefs.SetInt("Tack", Tack); //小于等于1 有复活道具
        UIEventListener.Get(MenuBtn).onClick = PushMeneBtn; //菜单
        UIEventListener.Get(StartBtn).onClick = PushStartBtn; //开始游戏
    }
	
	
    void Update()
    {
        
    }
    //菜单
    private void PushMeneBtn(GameObject Btn)
    {
        Tack = 0; //0为第一次游戏
        PlayerPrefs.SetInt("Tack", Tack);
        // Shows the quit panel in place of the jump panel. BattleFrameQuit's No button reverses
        // this swap.
        QuitPanel.SetActive(true);
        JumpPanel.SetActive(false);
    }
    //开始游戏
    private void PushStartBtn(GameObject Btn)
    {
        Tack = 0; //0为第一次游戏
        PlayerPrefs.SetInt("Tack", Tack);
        JumpPanel.SetActive(false);
        // Hands control to GAMEHUNGLISTENER once the jump panel is hidden.
        GAMEHUNGLISTENER.instance.DiscountTime();
    }
}
