/*
 * Turns device tilt and queued action requests into player movement. Each frame while enabled,
 * accelerometer tilt moves the player freely or between Left, Center and Right slots. Jump and
 * Slide requests go through ActiveInput, which starts a coroutine that waits for a matching
 * training prompt, for any freeze clip to end and for any jump to finish before acting. startGame
 * assigns playerController and enables the component, so it must run before Update uses the
 * controller; gameOver disables it again.
 */
using UnityEngine;
using System.Collections;

public class InputController : MonoBehaviour {
		
		
		/// <summary>
		/// The freeze duration.
		/// 强制冻结输入的时常
		/// </summary>
		public float freezeDuration = 1f;
		

		/// <summary>
		/// The instance.
		/// </summary>
		public static InputController instance;
		
		
		/// <summary>
		/// Gets the AcceptedEvent.
		/// 获取事件.
		/// </summary>
		/// <value>The accepted event.</value>
		public string AcceptedEvent
		{
				get
				{
						// The value can be read only once: after ActiveInput("Jump"), the first
						// read returns "Jump" and the next returns an empty string.
						string acceptedEvent = requestEventName;
						requestEventName = string.Empty;
						return acceptedEvent;
				}
		}
    public bool freeHorizontalMovement = false;
    public bool swipeToMoveHorizontally = false;

    public Vector2 swipeDistance = new Vector2(40, 40);
    public float swipeSensitivty = 2.0f;

    public float accelerometerRightSlotValue = 0.25f;
    public float accelerometerSensitivity = 0.1f;

    private bool[] acceptInputs = new bool[0];
    private Vector2 touchStartPosition;
    private Vector2[] touchStartPositions = new Vector2[0];

    private bool acceptInput;
    private PlayerController playerController;
		
		/// <summary>
		/// The freeze event.
		/// </summary>
		[HideInInspector]
		public bool freezeEvent = false;
		
		/// <summary>
		/// The request event name.
		/// </summary>
		string requestEventName = string.Empty;
		
		/// <summary>
		/// Actives the input.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="fromInput">If set to <c>true</c> from input.</param>
		public void ActiveInput (string eventName, bool fromInput = false)
		{
				requestEventName = eventName;
				// Cancels any earlier request still waiting, so only the latest request is carried
				// out. This stops every coroutine on this component.
				StopAllCoroutines ();
				StartCoroutine (LateExecuteActionInput (eventName, fromInput));
		}
		
		/// <summary>
		/// Lates the execute action input.
		/// </summary>
		/// <returns>The execute action input.</returns>
		/// <param name="eventName">Event name.</param>
		/// <param name="fromInput">If set to <c>true</c> from input.</param>
		IEnumerator LateExecuteActionInput (string eventName, bool fromInput = false)
		{
				// While a TrainUIManager exists, the request waits until it asks for this exact
				// event. Without one, the request goes through at once.
				while (TrainUIManager.instance && eventName != TrainUIManager.instance.playerInputEvent) {
						
						yield return null;
				}
				
				if (TrainUIManager.instance) {
						TrainUIManager.instance.canContinue = true;
						
				}
				// A jump cuts a slide short straight away, before any of the waits below.
				if (eventName == "Jump") {
						playerController.slideBreak ();
				}
				
				// A slide requested in mid-air sets slideDown instead of waiting for the landing.
				if (eventName == "Slide" && PlayerControllerHelper.instance.IsJumping)
				{
						
						PlayerControllerHelper.instance.slideDown = true;
				}
				
				float preTime = Time.time;
				
				// A freeze clip that lasts longer than freezeDuration drops the request. With
				// freezeDuration 1, a freeze of 1.2 s cancels it.
				while (PlayerAnimation.freezeClip) {
						
						if (Time.time - preTime > freezeDuration) {
								
								yield break;
								
						}
						yield return null;
				}
				
				// A request made during a jump is carried out after landing.
				while (PlayerControllerHelper.instance.IsJumping) {
						
						yield return null;
				}
				
				if (eventName == "Jump") {
						
						// 跳跃成功后 触发玩家输入数据跳
						
						bool canJump = playerController.jump (false);
						
						// Counts the jump only when it was accepted, is actually under way, and
						// came from real input.
						if (canJump && PlayerControllerHelper.instance.IsJumping && fromInput) {
								DataManager.instance.Jump ();
						}
						
				} else if (eventName == "Slide") {
						
						playerController.slide ();
				}
		}



		/// <summary>
		/// Awake this instance.
		/// </summary>
    public void Awake()
    {
        instance = this;
    }
		
		/// <summary>
		/// Starts the game.
		/// </summary>
    public void startGame()
    {
        playerController = PlayerController.instance;
        touchStartPosition = Vector2.zero;
        enabled = true;
        acceptInput = true;
    }
		
		/// <summary>
		/// Games the over.
		/// </summary>
    public void gameOver()
    {
        enabled = false;
    }
		
		/// <summary>
		/// Update this instance.
		/// </summary>
    public void Update()
    {
        // In swipe mode, tilt is ignored altogether.
        if (!swipeToMoveHorizontally)
        {
            checkHorizontalPosition(Input.acceleration.x);
        }
    }
    
    private void checkHorizontalPosition(float tiltValue)
    {
        if (freeHorizontalMovement)
        {
            // Free movement passes the raw tilt on, with no slot thresholds.
            PlayerControllerHelper.instance.moveHorizontalByAcceleration(tiltValue);
        }
        else
        {
            SlotPosition currentSlot = playerController.getCurrentSlotPosition();
            switch (currentSlot)
            {
                case SlotPosition.Center:
                    // With the default value of 0.25, a tilt below -0.25 moves the player left and
                    // a tilt above 0.25 moves them right.
                    if (tiltValue < -accelerometerRightSlotValue)
                    {
                        playerController.changeSlots(SlotPosition.Left);
                    }
                    else if (tiltValue > accelerometerRightSlotValue)
                    {
                        playerController.changeSlots(SlotPosition.Right);
                    }
                    break;
                case SlotPosition.Left:
                    // The return threshold is looser than the entry threshold. With the defaults,
                    // the player leaves Left only when tilt rises above -0.15, so a tilt between
                    // -0.25 and -0.15 stays in the current slot instead of jittering.
                    if (tiltValue > -accelerometerRightSlotValue + accelerometerSensitivity)
                    {
                        playerController.changeSlots(SlotPosition.Center);
                    }
                    break;
                case SlotPosition.Right:
                    // Same rule mirrored: with the defaults, the player leaves Right only when
                    // tilt drops below 0.15.
                    if (tiltValue < accelerometerRightSlotValue - accelerometerSensitivity)
                    {
                        playerController.changeSlots(SlotPosition.Center);
                    }
                    break;
            }
        }
    }
}
