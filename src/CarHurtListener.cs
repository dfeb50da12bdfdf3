/*
 * When a PlayerAnimation enters, ends the game with DuckObstacle, calls
 * moveHorizontalByAcceleration(0), then runs the base hurt handling.
 */
using UnityEngine;

public class CarHurtListener : hurtListener
{
    private bool inStuck;

    protected void OnTriggerEnter(Collider other)
    {
        if (!other.GetComponent<PlayerAnimation>())
        {
            return;
        }
        other.GetComponent<PlayerAnimation>().gameOver(GameOverType.DuckObstacle);
        PlayerControllerHelper.instance.moveHorizontalByAcceleration(0);
        base.OnTriggerEnter(other);
    }
}
