/*
 * Clicking this widget sets the test mode, forwards the click to the start button and disables its
 * own collider so the click works once. After that, once the camera has started, Update
 * reactivates the speed increase power-up whenever it is not active, keeping it running.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

    public GameObject startButton;
    public ExecuteType eType;

    UIWidget uiWidget;

    void Start()
    {
        uiWidget = GetComponent<UIWidget>();
    }

    void Update()
    {
        if (eType == ExecuteType.Undefined)
            return;
        if (!CameraController.instance.isCameraStart) return;
        if (!PlayerPowerUpListener.instance.isSpeedingUp)
        {
            GameManager.instance.activatePowerUp(PowerUpTypes.SpeedIncrease,true);
        }
    }

    void OnClick()
    {
        eType = ExecuteType.Test;
        startButton.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
        collider.enabled = false;
    }
}
