using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the run state. The runner, camera and chaser start themselves once isGameActive() turns
/// true; a death deactivates the run and opens the game-over menu, a relive brings it back.
/// </summary>
public class GameManager : MonoBehaviour {

	public delegate void PauseHandler(bool paused);
	public event PauseHandler onPauseGame;

	public static GameManager instance;

	// The panel holding GAME_OVER_LISTENER, and the in-run HUD that leaves when the run stops.
	public string gameOverMenu = "GameOver";
	public string battleMenu = "BattleProp";

	[HideInInspector]
	public bool restartCalled;

	bool gameActive, died, dying;

	void Awake() {
		instance = this;
	}

	public bool isGameActive() {
		return gameActive;
	}

	/// <summary>
	/// The run goes active; with paused it starts frozen until pauseOnly(false).
	/// </summary>
	public void startGame(bool paused) {
		gameActive = true;
		restartCalled = false;
		if (paused) pauseOnly(true);
	}

	public void pauseOnly(bool pause) {
		if (onPauseGame != null) onPauseGame(pause);
	}

	/// <summary>
	/// Stops the run without a death (boss intro, tutorial tip, quit to menu).
	/// </summary>
	public void EndGame() {
		gameActive = false;
	}

	/// <summary>
	/// A fall into a pit: the runner stops and plays its end, then the death is routed after a
	/// second (delay) or at once.
	/// </summary>
	public void gameOver(GameOverType type, bool delay) {
		if (dying || restartCalled) return;
		dying = true;
		InputController.instance.enabled = false;
		InputController.instance.StopAllCoroutines();
		PlayerControllerHelper.instance.enabled = false;
		CameraController.instance.enabled = false;
		PlayerController.instance.GetComponent<PlayerAnimation>().gameOver(type);
		if (ChaseController.instance != null) ChaseController.instance.gameOver(type);
		CharacterReliveListener.instance.rEvent += OnPitRelive;
		StartCoroutine(lateRestart(delay ? 1f : 0f));
	}

	IEnumerator lateRestart(float wait) {
		yield return new WaitForSeconds(wait);
		restartGame(true);
	}

	void OnPitRelive() {
		CharacterReliveListener.instance.rEvent -= OnPitRelive;
		if (DeathTrigger.dTrigger) DeathTrigger.dTrigger.Relive();
		DeathTrigger.dTrigger = null;
		InputController.instance.enabled = true;
	}

	/// <summary>
	/// The runner died: the run stops once, everything paused listens freezes (pauseRun), and the
	/// game-over menu offers the relive.
	/// </summary>
	public void restartGame(bool pauseRun = true) {
		if (restartCalled) return;
		restartCalled = true;
		died = true;
		dying = false;
		gameActive = false;
		if (pauseRun) pauseOnly(true);
		if (Example.instance) Example.instance.FinishLevel();
		MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName(gameOverMenu);
	}

	/// <summary>
	/// With relive after a death the runner is put back through CharacterReliveListener, which
	/// calls back here to resume; otherwise the run just goes active again.
	/// </summary>
	public void gameRelive(bool relive = false) {
		if (relive && restartCalled) {
			CharacterReliveListener.instance.Relive();
			return;
		}
		gameActive = true;
		if (!died) return;
		died = false;
		MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName(battleMenu);
	}

	public void coinCollected(int coinValue) {
		DataManager.instance.collectCoins(PlayerPowerUpListener.instance.coinDouble ? coinValue * 2 : coinValue);
	}

	public void activatePowerUp(PowerUpTypes pType, bool activate) {
		if (activate) PlayerPowerUpListener.instance.activatePowerUp(pType);
		else PlayerPowerUpListener.instance.stopPowerUp(pType);
	}

	/// <summary>
	/// Clears the statics that would keep objects of this scene, then reloads it.
	/// </summary>
	public void InitAllStaticMembers() {
		PlatformLink.ClearAll();
		PlatformLink.currentPrePlatform = null;
		PlatformLink.cmpPoint = null;
		RelivePointGetter.rpGetterList.Clear();
		TeamListener.teamListenerList.Clear();
		HangingPlatformListener.hpList.Clear();
		BLADE_LISTENER.bListenerList.Clear();
		SimpleSwitchInOut.soList.Clear();
		SprintListener.slList.Clear();
		CoinCreater.unlockCoinList.Clear();
		CurveCoinCreater.unlockCoinList.Clear();
		BossModeExit.bossBattle = false;
		DeathTrigger.dTrigger = null;
		TurnTrigger.tTrigger = null;
		MenuClick.mClick = null;
		MoneyCountEvent.gameOver = false;
		FogSwitch.ResetFog();
		NGUIDelloc.getMyDelloc().GotoLevel(0);
	}
}
