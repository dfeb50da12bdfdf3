/*
 * Answers the quit prompt. Yes ends the game, points the start menu at "GameMenu", transitions it
 * in over one second and releases this UI root. No swaps back to the jump panel and loads
 * "TackPanel" through MenuLoader.
 */
using UnityEngine;

public class BattleFrameQuit : MonoBehaviour {
    public GameObject YesBtn; //退出游戏
    public GameObject NoBtn; //回到主页面

    public GameObject QuitPanel; //退出游戏面板
    public GameObject JumpPanel; //跳转面板
	// Use this for initialization
	void Start () {
        UIEventListener.Get(YesBtn).onClick = PauseYesBtn;
        UIEventListener.Get(NoBtn).onClick = PauseNoBtn;
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    //退出游戏按钮
    private void PauseYesBtn(GameObject Btn)
    {
        GameManager.instance.EndGame();
        startGameMenuManager.instance.linkMenu = "GameMenu";
        startGameMenuManager.instance.transitionInAll(1.0f);
        NGUIDelloc.getMyDelloc().ReleasePanel(transform.root.gameObject);
    }

    //返回按钮
    private void PauseNoBtn(GameObject Btn)
    {
        // Restores the jump panel that BattleFrameJump's menu button hid.
        JumpPanel.SetActive(true);
        QuitPanel.SetActive(false);
        MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName("TackPanel");
        
    }
}
