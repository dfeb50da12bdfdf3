/*
 * Shows one life indicator for each baseLife of the player's current life; all are hidden at start
 * and refreshed every frame.
 */
using UnityEngine;

public class characterLifeCheck : MonoBehaviour
{
    public GameObject[] bloodElements;

    void Start()
    {
        for (int i = 0; i < bloodElements.Length; i++)
        {
            bloodElements[i].SetActive(false);
        }
    }

    void Update()
    {
        if (!CharacterLifeListener.instance) return;
        int currentBlood = CharacterLifeListener.instance.Life;

        for (int i = 0; i < bloodElements.Length; i++)
        {
            int baseLife = CharacterLifeListener.instance.baseLife;
            // Element i is shown when baseLife times i is below Life; with baseLife 2 and Life 3,
            // elements 0 and 1 show and element 2 does not.
            bool isActive = baseLife * i < currentBlood;
            bloodElements[i].SetActive(isActive);
        }
        
    }
}
