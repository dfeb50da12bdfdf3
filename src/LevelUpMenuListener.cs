/*
 * Runs the level-up menu. On Start every panel config snaps to its Target pose and then drops one
 * by one toward "Start", each with a sound and a dropDur gap. Start then waits for all of them to
 * finish. Update copies the coin and diamond totals into their labels every frame. The back button
 * stops coroutines on child item managers and purchase buttons and waits for its own fade. Then
 * easeOutProc sends the panels back to Target, clears the MenuClick lock and hands control to
 * character selection or the start menu. EaseOut does the same but first starts the eopEvent
 * handlers.
 */
using UnityEngine;
using System.Collections;

public class LevelUpMenuListener : MonoBehaviour {
    
    public UILabel coinCountLabel;
    public UILabel diamondCountLabel ;
    public UISprite backButton;
    public multyTransformConfig[] mtConfigs;
    public multyTransformConfig groupMtConfig ;
    public static LevelUpMenuListener instance;
    public float groupTransitionOut = 0.25f;
    public float dropDur = 0.2f ;
    public float dropUseTime = 1f;
    
    void Awake(){
        instance = this ;
    }

    IEnumerator Start () {
        UIEventListener.Get(backButton.gameObject).onClick = backPress;
        for(int i= 0;i<mtConfigs.Length ;i++){
            // Snapping to the target pose first makes each later lerp start from the hidden
            // position.
            mtConfigs[i].viewAsTargetStateMent();
        }
        for(int i =0 ;i<mtConfigs.Length;i++){
            AudioManager.instance.playSoundEffect(SoundEffects.MenuMove,false);
            mtConfigs[i].lerpToStatePointInTime("Start",dropUseTime);
            // With three configs and dropDur 0.2, drops begin at about 0, 0.2 and 0.4 seconds plus
            // a frame each, and each one lasts dropUseTime.
            yield return new WaitForSeconds(dropDur);
            yield return null;
        }
        for(int i= 0;i<mtConfigs.Length;i++){
            // Start ends only once every config has reported needWait false.
            while(mtConfigs[i].needWait){yield return null;}
            yield return null;
        }
    }
	
	void Update () 
    {
        coinCountLabel.text = DataManager.instance.getTotalCoins().ToString();
        diamondCountLabel.text = DataManager.instance.getTotalDiamond().ToString();
	}
    
    public void backPress(GameObject btn){
        StartCoroutine(backPressProc());
    }

    IEnumerator backPressProc(){
        // Stopping child coroutines halts icon animations and purchase routines before the menu
        // leaves.
        itemManager[] itManagers = GetComponentsInChildren<itemManager>();
        for(int i= 0 ;i<itManagers.Length;i++){
            itManagers[i].StopAllCoroutines();
        }
        PurchaseButton[] pchButtons = GetComponentsInChildren<PurchaseButton>();
        for(int i =0 ;i<pchButtons.Length;i++){
            pchButtons[i].StopAllCoroutines();
        }
        UIFadeManager uifManager = backButton.GetComponent<UIFadeManager>();
        if(uifManager){
            uifManager.btnClicked(); 
            while(uifManager.isFading){yield return null ; }
        }
        // backPressProc starts easeOutProc directly, so eopEvent subscribers run only when EaseOut
        // is called, for example from itemManager when coins are short.
        StartCoroutine(easeOutProc());
    }

    /// <summary>
    /// Handlers use the easeOutProc delegate type, whose name matches the coroutine method;
    /// StartCoroutine runs the enumerator that the Invoke call returns.
    /// </summary>
    public event easeOutProc eopEvent ;

    public void EaseOut(){
        if(eopEvent != null ){
            StartCoroutine(eopEvent.Invoke());
        }
        StartCoroutine(easeOutProc());
    }
    IEnumerator easeOutProc(){
        if(!groupMtConfig){
            // Configs leave in reverse order of their entry.
            for(int i= mtConfigs.Length-1;i>=0 ;i--){
                AudioManager.instance.playSoundEffect(SoundEffects.MenuMove,false);
                mtConfigs[i].lerpToStatePointInTime("Target",dropUseTime);
                yield return new WaitForSeconds(dropDur);
                yield return null;
            }
            for(int i= 0;i<mtConfigs.Length;i++){
                while(mtConfigs[i].needWait){yield return null;}
                yield return null;
            }
        }else {
            // A group config, when assigned, replaces the per-panel exit with a single move
            // lasting groupTransitionOut.
            groupMtConfig.lerpToStatePointInTime("Target",groupTransitionOut);
            while(groupMtConfig.needWait){yield return null ;}
        }
        // This releases the static click lock, so another menu tile can open.
        MenuClick.mClick = null;
        // Character selection takes over when it exists; otherwise the start menu transitions out.
        if(NewCharacterSelectionListener.instance) {
            NewCharacterSelectionListener.instance.ChartInOut("Start");
        } else {
		    startGameMenuManager.instance.transitionOutAll();
        }
	}
}
