/*
 * Drives an AI object along a platform link. StartAI scales its speed by boss level, places it and
 * derives its jump timing, then starts a coroutine. Each unpaused frame, the coroutine calls
 * GoBack and turns the object 180 degrees, and it destroys the object once the link is gone. The
 * pause event is hooked on Start and unhooked on destroy.
 */
using UnityEngine;
using System.Collections;

public class ATT01_AI_Listener : AITemplate
{
	public float shootLength = 15.0f;

	int currentKillThrough;

	public float levelSpeedUp = 0.3f;

	void Start()
	{
		GameManager.instance.onPauseGame += OnGamePause;
	}

	public void StartAI(PlatformLink pLink, int index, float horValue = 0.0f)
	{
		// Speed grows geometrically with boss level: with levelSpeedUp 0.3 and BossLevel 3 it is
		// multiplied by 1.3^2 = 1.69, and level 1 leaves it unchanged.
		speed = speed * Mathf.Pow(1 + levelSpeedUp, DataManager.instance.BossLevel - 1);
		currentPlatform = pLink;
		currentIndex = index;
		SetHorizontal(horValue);
		
		offHeight = 0;
		
		subDistance = currentIndex * currentPlatform.pointStep;
		
		// Time to rise jumpHeight under gravity is sqrt(2h/g), and gravity times that time is the
		// launch speed that reaches exactly that height.
		maxHeightTime = Mathf.Sqrt(2 * jumpHeight / gravity);
		startSpeed = gravity * maxHeightTime;

		StartCoroutine(ShootProc());
	}

	IEnumerator ShootProc()
	{
		while(currentPlatform)
		{
			while(paused)
			{
				yield return null;
			}

			GoBack();
			transform.eulerAngles += new Vector3(0, 180, 0);
		
			yield return null;
		}

		Destroy(this.gameObject);
	}

	public void setOffHeight(Transform gunPoint)
	{
		offHeight = gunPoint.position.y - transform.position.y;
	}
	 
	void OnDestroy()
	{
		GameManager.instance.onPauseGame -= OnGamePause;
	}
}
