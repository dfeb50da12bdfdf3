/*
 * Hooks two base-class events. eauClick activates pTypes for lastTime seconds, and ebuClick runs
 * USE_ENABLE_EXAM to enable or disable use.
 */
using UnityEngine;


public class clickUseProp : InSceneItemUse {

    public PowerUpTypes pTypes;
    public float lastTime = 60 ;
    
    PlayerPowerUpListener ppuListener { get { return PlayerPowerUpListener.instance; } }

    protected void Awake()
    {
        base.Awake();
        eauClick += p_EndUse;

        ebuClick += USE_ENABLE_EXAM;
    }

    protected void USE_ENABLE_EXAM()
    {
        // A missing listener or zero count disables use. Only CoinMagnet and Invincibility are
        // checked after that, and other types leave usage as it was.
        if (!ppuListener || count == 0)
        {
            DisableUsage();
            return;
        }
        switch (pTypes)
        {
            case PowerUpTypes.CoinMagnet:
                if (ppuListener.IsMagneting)
                    DisableUsage();
                else
                    EnableUsage();
                break;
            case PowerUpTypes.Invincibility:
                if (ppuListener.isInvincible)
                    DisableUsage();
                else
                    EnableUsage();
                break;
        }
        
    }


    public void p_EndUse()
    {
        ppuListener.activatePowerUp(pTypes, lastTime);
    }

}
