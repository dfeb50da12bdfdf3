/*
 * Runs the tutorial lessons. Each lesson hides the skip button and stores its input event name,
 * readable through playerInputEvent. It starts input, ends the game state, and loops its arrow
 * hint until other code sets canContinue. It then stops the hint, ends input and revives the game.
 */
using UnityEngine;
using System.Collections;

public class TrainUIManager : MonoBehaviour {
	
	public UISprite tipSprite;
	public GameObject skipButton;

	public InputTip tipUp;
	public InputTip tipDown;
	public InputTip tipLeft;
	public InputTip tipRight;
	
	
	private string inputEventName;

	public static TrainUIManager instance;
	[HideInInspector]
	public bool canContinue;

	public string playerInputEvent
	{
		get
		{
			return inputEventName;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	public void JumpTeach()
	{
		skipButton.SetActive(false);

		StartCoroutine(jumpAndSlideTeachProc("Jump", tipUp));
	}

	public void SlideTeach()
	{
		skipButton.SetActive(false);
		StartCoroutine(jumpAndSlideTeachProc("Slide", tipDown));
	}

	public void RightSlotTeach()
	{
		skipButton.SetActive(false);
		StartCoroutine(jumpAndSlideTeachProc("RightSlot", tipRight));
	}

	public void LeftSlotTeach()
	{
		skipButton.SetActive(false);
		StartCoroutine(jumpAndSlideTeachProc("LeftSlot", tipLeft));
	}

	IEnumerator jumpAndSlideTeachProc(string eventName, InputTip inputTip)
	{
		// 设定输入事件名称
		inputEventName = eventName;
		InputController inputController = InputController.instance;
		GameManager gameManager = GameManager.instance;

		// 行动开始
		inputController.startGame();
		gameManager.EndGame();

		// 开始提示
		inputTip.TipLoop();

		// canContinue is never set to true in this class; the lesson waits here until it is.
		while(! canContinue)
			yield return null;


		// 行动结束
		canContinue = false;
		// canContinue is reset first, so the next lesson waits again.
		inputTip.EndTipLoop();


		inputController.gameOver();
		gameManager.gameRelive(true);	
	}
}
