using UnityEngine;
using System.Collections;

public class CliffLitener : MonoBehaviour
{
	protected PlatformLink pLink;

	protected PlayerControllerHelper pcHelper
	{
		get
		{
			return PlayerControllerHelper.instance;
		}
	}

	protected PlayerAnimation pAnim
	{
		get
		{
			if (!pcHelper)
				return null;

			return pcHelper.GetComponent<PlayerAnimation>();
		}
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		pLink = GetComponent<PlatformLink> ();
		while(!pAnim)
		{
			yield return null;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (!ValidDatas.instance.IsGamePlaying || !pAnim)
			return;

		if (PlayerControllerHelper.instance.CurrentPlatform != pLink)
			return;

		if (!pLink.startJumpTrigger || !pLink.endJumpConnect)
			return;

		if (PlayerControllerHelper.instance.IsJumping)
			return;

		if(PlayerPowerUpListener.instance.isSpeedingUp)
			return;

		Transform playerTransform = PlayerControllerHelper.instance.transform;
		Vector3 toTriggerDirection = playerTransform.position - pLink.startJumpTrigger.position;
		toTriggerDirection.y = 0f;
		Vector3 toEndDirection = playerTransform.position - pLink.endJumpConnect.position;
		toEndDirection.y = 0f;
		if (Vector3.Dot (toTriggerDirection, toEndDirection) < 0f)
		{
			StartCoroutine (GameOver());
			enabled = false;
		}
	}

	protected IEnumerator GameOver ()
	{
		CharacterReliveListener.instance.rEvent += new CharacterReliveListener.ReliveEvent (Relive);
		PlayerControllerHelper.instance.enabled = false;
		CameraController.instance.enabled = false;
		InputController.instance.enabled = false;
		InputController.instance.StopAllCoroutines ();
		if(ChaseController.instance != null)
			ChaseController.instance.enabled = false;

		float preTime = 0f;
		CliffPointGetter cpGetter = GetComponentInChildren<CliffPointGetter> ();
		Transform playerTransform = PlayerControllerHelper.instance.transform;
		Vector3 upDirection = Vector3.Cross (playerTransform.forward, Vector3.right);
		if (Vector3.Dot (upDirection, Vector3.up) < 0f)
			upDirection *= -1f;

		Quaternion targetRot = Quaternion.LookRotation (playerTransform.forward, upDirection);
		while (!cpGetter.dead)
		{
			if (preTime < 0.25f)
			{
				float lerpValue = preTime/.25f;
				playerTransform.rotation = Quaternion.Slerp (playerTransform.rotation, targetRot, lerpValue);
			}

			playerTransform.position += .5f * PlayerController.instance.gravity * preTime * preTime * Vector3.up;
			cpGetter.examColliderInsert ();
			preTime += Time.deltaTime;
			yield return null;
		}

		#if UNITY_IPHONE||UNITY_ANDROID
		if(Application.platform == RuntimePlatform.Android || 
		   Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Handheld.Vibrate();
		}
		#endif
		pAnim.gameOver (GameOverType.DuckObstacle);
		GameManager.instance.restartGame (true);
	}

	void Relive ()
	{
		CharacterReliveListener.instance.rEvent -= new CharacterReliveListener.ReliveEvent (Relive);
		pLink.startIndex = pLink.getIndex (pLink.startJumpTrigger);
		PlayerControllerHelper.instance.enabled = true;
		CameraController.instance.enabled = true;
		InputController.instance.enabled = true;
		if(ChaseController.instance != null)
			ChaseController.instance.enabled = true;

		CliffPointGetter cpGetter = GetComponentInChildren<CliffPointGetter> ();
		cpGetter.dead = false;
		enabled = true;
	}

	void OnDestroy ()
	{
		CharacterReliveListener.instance.rEvent -= new CharacterReliveListener.ReliveEvent (Relive);
	}
}
