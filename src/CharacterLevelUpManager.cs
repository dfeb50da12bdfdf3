/*
 * Shows a character's current and next level side by side, built on itemManager. Each level has a
 * percentage from ValidDatas.instance.roles, level icons and a row of blood sprites. Init reloads
 * roles and runs base Start, which reads the stored level and wires the buy button. It then
 * renders the next level, clamped to the last role index. Init is hooked to ecEvent, so it runs
 * again after every buy click. fullLevelClick stores the character id and starts the
 * fullLevelProductId purchase. FullLevel renders and saves the last role index.
 */
using UnityEngine;

public class CharacterLevelUpManager : itemManager {
    public itemInfo nextItemInfo ;
    public GameObject btnFullLevel;
    public UISprite[] bloodSprites_Current;
    public UISprite[] bloodSprites_Next;
    public static CharacterLevelUpManager instance;
    public string fullLevelProductId;
    float[] roles = new float[6] ;
    void Awake(){
        instance = this ;
    }
    
    void Start () {
        Init();
        ecEvent += Init;
        UIEventListener.Get(btnFullLevel).onClick = fullLevelClick;
    }

    public void Init(){
        roles = ValidDatas.instance.roles ;
        // base.Start sets level from PlayerPrefs through RenderItem, so roles[level] on the next
        // line must come after it; it also reassigns the buy button's onClick, so repeated Init
        // calls replace rather than stack the handler.
        base.Start();
        item.DiscriptionLabel.text =  (roles[level]*100f).ToString() + "%";
        int nextindex = level+1;
        // With six roles and stored level 5, nextindex 6 clamps back to 5, so the "next" column
        // repeats the final percentage.
        nextindex = Mathf.Clamp(nextindex,0,roles.Length-1);
        lInfo.discription = (roles[nextindex]*100f).ToString() + "%";
        RenderItem(lInfo,nextindex,nextItemInfo);
        RenderCharacterLevelPanel(level,bloodSprites_Current);
        RenderCharacterLevelPanel(nextindex,bloodSprites_Next);
    }

    public void FullLevel(){
        roles = ValidDatas.instance.roles;
        int indexAsFullLevel = roles.Length-1 ;
        lInfo.discription = (roles[indexAsFullLevel]*100f).ToString()+"%";
        RenderItem(lInfo,indexAsFullLevel,item);
        int nextIndex = indexAsFullLevel + 1;
        nextIndex = Mathf.Clamp(nextIndex, 0, roles.Length-1);
        lInfo.discription = (roles[nextIndex]*100f).ToString()+"%";
        RenderItem(lInfo,nextIndex,nextItemInfo);
        RenderCharacterLevelPanel(indexAsFullLevel,bloodSprites_Current);
        RenderCharacterLevelPanel(nextIndex,bloodSprites_Next);
        // This key has the same shape itemManager reads while its refferKey keeps the default
        // "Character", so later renders start from the full level.
        PlayerPrefs.SetInt(InfoName+"Character"+itemManager.characterId,indexAsFullLevel);
    }

    public void RenderCharacterLevelPanel(int level,UISprite[] bloodElements){
        for(int i= bloodElements.Length-1 ;i>=0 ;i--){
            // Sprite i is visible when i <= level; level 2 shows sprites 0, 1 and 2, one more than
            // itemManager's level icons, which show only i < level.
            bloodElements[i].alpha = i > level?0:1;
        }
    }

    public void fullLevelClick(GameObject btn){
        int tempLevel = PlayerPrefs.GetInt(InfoName+"Character"+itemManager.characterId);
        // A character already stored at the last role index gets no purchase.
        if(tempLevel == roles.Length-1){ return ;}
        UIFadeManager uifManager = btnFullLevel.GetComponent<UIFadeManager>();
        if(uifManager && uifManager.isFading){return ;}
        uifManager.btnClicked();
        // The character id is saved under a fixed key before the purchase starts, so it can still
        // be read after the purchase call returns.
        PlayerPrefs.SetInt("FullLevelCharacter",itemManager.characterId);
        GamePillingListener.instance.Purchase(fullLevelProductId);
    }
}
