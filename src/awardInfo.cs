/*
 * Serializable pairing of a UI sprite with a coin amount.
 */
using UnityEngine;

[System.Serializable]
public class awardInfo {
    public UISprite sprite;
    public int coinAward;
}
