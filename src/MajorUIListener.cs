/*
 * Holds the start menu panels and the discount sprite, published through a static instance set in
 * Awake, where the last one to wake wins.
 */
using UnityEngine;

public class MajorUIListener : MonoBehaviour
{
    public UIPanel startMenuPanel;

    public UIPanel startGameMenuPanel;

    public static MajorUIListener instance;

    public UISprite discountSprite;

    void Awake()
    {
        instance = this;
    }
}
