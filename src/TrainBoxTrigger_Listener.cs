/*
 * When the player's collider enters, asks the training UI to show the lesson that matches
 * trainItem, then destroys itself so each lesson shows once.
 */
using UnityEngine;

public class TrainBoxTrigger_Listener : MonoBehaviour
{

    public TrainItem trainItem = TrainItem.itemUp;

    PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    void OnTriggerEnter(Collider other)
    {
        if (!pcHelper || pcHelper.collider != other)
            return;
        // Returning here skips the Destroy, so the trigger stays armed while no training UI
        // exists.
        if (!TrainUIManager.instance) return;

        switch (trainItem)
        {
            case TrainItem.itemUp:
                TrainUIManager.instance.JumpTeach();
                break;

            case TrainItem.itemDown:
                TrainUIManager.instance.SlideTeach();
                break;

            case TrainItem.itemLeft:
                TrainUIManager.instance.LeftSlotTeach();
                break;

            case TrainItem.itemRight:
                TrainUIManager.instance.RightSlotTeach();
                break;
        }
        Destroy(gameObject);
    }
}
