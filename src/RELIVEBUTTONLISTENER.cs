/*
 * On click, revives the game through GameManager only when resurrectionPropListener's Relive
 * returns true.
 */
using UnityEngine;

public class RELIVEBUTTONLISTENER : MonoBehaviour {
    void Start()
    {


    }

    void Update()
    {
    }

    void OnClick()
    {
        if(!resurrectionPropListener.instance.Relive()){
            return;
        }

        GameManager.instance.gameRelive(true);
    }

}
