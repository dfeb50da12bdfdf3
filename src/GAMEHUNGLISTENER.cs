using UnityEngine;
using System.Collections;

public class GAMEHUNGLISTENER : MonoBehaviour
{
		
		
		/// <summary>
		/// Gets a value indicating whether this instance is discounting.
		/// </summary>
		/// <value><c>true</c> if this instance is discounting; otherwise, <c>false</c>.</value>
		public bool isDiscounting {
				
				get{ 
						
						// This is also true during the paused phase before the numbers appear,
						// since missingTime is set to 3 then.
						return missingTime > 0;
				}
		}
		
		/// <summary>
		/// The number user interface.
		/// </summary>
		UISprite numberUI;
		
		/// <summary>
		/// The missing time.
		/// </summary>
		float missingTime;
		
		/// <summary>
		/// The instance.
		/// </summary>
		public static GAMEHUNGLISTENER instance;
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake ()
		{
				
				instance = this;
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
				
		}
		
		/// <summary>
		/// Discounts the time.
		/// 开始倒计数核心方法
		/// </summary>
		public void DiscountTime ()
		{
				// The order matters. The first call finds missingTime at 0, sets it to 3 and
				// pauses without yielding. The second then finds 3 and runs the countdown.
				StartCoroutine (OnApplicationFocus ());
				StartCoroutine (OnApplicationFocus ());
				

		}
		
		
		/// <summary>
		/// Raises the application focus event.
		/// 监听程序状态
		/// </summary>
		IEnumerator OnApplicationFocus ()
		
		{
				
				/// 如果复活面板 倒计数能量 将失效。
				if (GameContinue_PanelListener.instance) {
						
						// There is no countdown while the continue panel exists, while the game is
						// inactive, or when there is no countdown sprite.
						yield break;
				}
				
				/// 游戏暂停状态 倒数计时不同步
				
				if (!GameManager.instance.isGameActive ()) {
						
						yield break;
				}
				
				
				// 获取汉字倒计数精灵
				numberUI = MajorUIListener.instance.discountSprite;
				
				if (!numberUI) {
						
						yield break;
				}
				
				
				// Exact comparisons work because missingTime is only ever set to exactly 0 or 3,
				// and the countdown clamps it to 0.
				if (missingTime == 0) {
						
						
						missingTime = 3;
						
						GameManager.instance.pauseOnly (true);
						
						PlayerControllerHelper.instance.enabled = false;
						
						if (PauseButton_Listener.instance) {
								
								PauseButton_Listener.instance.OnPausePress (null);
								
						}
						
						
				} else if (missingTime == 3) {
						
						
						yield return new WaitForSeconds (1);
						
						
						numberUI.gameObject.SetActive (true);
						
						while (missingTime > 0) {
								
								missingTime -= Time.deltaTime;
								
								if (missingTime < 0) {
										
										missingTime = 0;
								}
								
								// 微调倒计时数字精灵
								
								numberUI.MakePixelPerfect ();
								
								// MakePixelPerfect resets the scale first, so multiplying each
								// frame does not compound.
								numberUI.transform.localScale *= ValidDatas.instance.discountScale;
								
								
								// Rounding shows "3" until below 2.5, then "2", "1" and "0", so
								// sprites with those names must exist. The sound plays on each
								// change.
								string targetSName = Mathf.RoundToInt (missingTime).ToString ();
								
								if (numberUI.spriteName != targetSName) {
										
										numberUI.spriteName = targetSName;
										
										AudioManager.instance.playSoundEffect (SoundEffects.READY_GO_EFFECT, false);
								}
								
								yield return null;
						}
						
						
						numberUI.gameObject.SetActive (false);
						
						GameManager.instance.pauseOnly (false);
						
						PlayerControllerHelper.instance.enabled = true;
				}
				
		
				
		}
	
}
