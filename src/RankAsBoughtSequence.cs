/*
 * Records each purchased item key once per current character in foreverDataSaver;
 * PROP_USE_ENABLE.canBuy counts these records.
 */
using UnityEngine;

public class RankAsBoughtSequence : MonoBehaviour {
    public static RankAsBoughtSequence instance ;
    
    void Awake(){
        instance = this ;
    }

    foreverDataSaver fdSaver;

    void Start(){
        fdSaver = foreverDataSaver.getMyDataSaver();
    }

    public void recordPurchase(string refferKey){
        string characterName = itemManager.characterId.ToString();
        // Duplicates are skipped, so a repeat purchase is not counted against the limit twice.
        if(fdSaver.hasPureValue(refferKey,characterName)){
            return ;
        }
        fdSaver.addPureData(refferKey,characterName);
    }
}
