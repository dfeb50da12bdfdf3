/*
 * Warning panel for the per-character item limit, starting hidden at Target. canBuy returns false
 * when the current character already has maxCount entries saved in foreverDataSaver and refferName
 * is not among them. On that refusal it slides the warning in with a sound, unless the panel is
 * moving or the menu is leaving. The fade button slides it out again. lateEaseOut, hooked to
 * LevelUpMenuListener.eopEvent, hides it when the menu eases out.
 */
using UnityEngine;
using System.Collections;

public class PROP_USE_ENABLE : MonoBehaviour {
    multyTransformConfig mtConfig ;
    public static PROP_USE_ENABLE instance;
    public UIFadeManager uifManager;

    void Awake(){
        instance = this ;
    }

    void Start () 
    {
        mtConfig = GetComponent<multyTransformConfig>();	
        mtConfig.viewAsTargetStateMent();
        uifManager.btnClicked();
        UIEventListener.Get(uifManager.gameObject).onClick = MenuOut;
        if(LevelUpMenuListener.instance){
            // The subscription happens only if a level-up menu exists when Start runs.
            LevelUpMenuListener.instance.eopEvent += lateEaseOut;
        }
    }

    public int maxCount = 3;

    bool outCalled ;
    public bool canBuy(string refferName){
        string characterString = itemManager.characterId.ToString() ;
        foreverDataSaver fdSaver = foreverDataSaver.getMyDataSaver() ;
        // With maxCount 3 and three keys stored, a new key is refused, while a key already stored
        // is still allowed.
        if(fdSaver.getDataList(characterString).Count >= maxCount
            && !fdSaver.hasPureValue(refferName,characterString)){
            if(!mtConfig.needWait){
                if(!outCalled){
             	   AudioManager.instance.playSoundEffect(SoundEffects.ITEMSFULL_EFFECT,false);
                    mtConfig.lerpToStatePointInTime("Start",0.5f);
                }
            }
            return false ;
        }
        return true ;
    }

    public void MenuOut(GameObject btn){
        if(mtConfig.needWait){return ;}
        mtConfig.lerpToStatePointInTime("Target",0.5f);
    }

    IEnumerator lateEaseOut() {
        // outCalled is set first so canBuy no longer slides the warning in during the menu exit.
        outCalled = true ;
        while(mtConfig.needWait){yield return null ;}
        mtConfig.lerpToStatePointInTime("Target",0.5f);
    }
}
