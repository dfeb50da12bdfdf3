/*
 * Runs a share screen as one Start coroutine. It fills the score and kill labels, spawns the
 * selected character on the "Player" layer and hands it to CharacterPreview. It then waits for the
 * weapon and the panel fade-out, fades in the logo and light, and captures the screen. On Android
 * or iPhone it shares the saved capture and waits for ShareCallBack before flashing a success
 * sprite. Every path ends with the transition to the "Score" menu; cancelClick performs the same
 * transition on demand, and Update spins the light.
 */
using UnityEngine;
using System.Collections;

public class ShareUIListener : MonoBehaviour {
	
	public UILabel scoreLabel;
	
	public UILabel killCountLabel;
	
	public UISprite lightSprite;
	
	public UISprite logoSprite;
	
	public GameObject btnCancel;
	
	public PanelFadeIn pfIn;
	
	public string wxAppId = "YOUR_WECHAT_APP_ID";
	
	public string wxAppSecret = "YOUR_WECHAT_APP_SECRET";
	
	public string url = "http://www.game-store.example/game/gamedetail/5036944.htm";
	
	public float rotateSpeed = 2;
	
	public float callBackDelay = 2;
	
	public CharacterPreview cPreview;
	
	private multyTransformConfig logoMTConfig;
	
	private Transform rotateLight;
	
	private Vector3   preWorldPos;
	
	private Quaternion preWorldRot;
	
	private Vector3   preLocalScale;
	
	//分享成功的提示框
	public UISprite shareSuccessSprite;
	
	private bool callBack;
	
	/// <summary>
	/// Clicks that arrive while the button's UIFadeManager is fading are ignored, so repeated taps
	/// start only one transition.
	/// </summary>
	public void cancelClick(GameObject btn)
	{
		UIFadeManager	uifManager = this.btnCancel.GetComponent<UIFadeManager>();
		if(uifManager)
		{
			if(uifManager.isFading)
			{
				return ;
			}
		}
		
		if(uifManager)
		{
			uifManager.btnClicked();
		}
		
		this.callBack = false;
		
		startGameMenuManager.instance.linkMenu = "Score";
   		startGameMenuManager.instance.transitionInAll(1.0f);
	}
	
	IEnumerator Start()
	{
		this.scoreLabel.text = DataManager.instance.getScore(true).ToString();
		
		this.killCountLabel.text = DataManager.instance.KillCount.ToString();
		
		this.lightSprite.alpha = 0;
		this.logoSprite.alpha = 0;
		
		this.rotateLight = this.lightSprite.transform;
		
		this.logoMTConfig = this.logoSprite.GetComponent<multyTransformConfig>();
	
		int selectedIndex = DataManager.instance.getSelectedCharacter();
		
		GameObject characterPrefab = StaticData.instance.getCharacterPrefab(selectedIndex);
		
		GameObject characterObj = Instantiate(characterPrefab) as GameObject;
		
		preWorldPos = characterObj.transform.position;
		
		preWorldRot = characterObj.transform.rotation;
		
		preLocalScale = characterObj.transform.localScale;
		
		// GetComponentsInChildren includes the root transform, so the character and every
		// descendant move to the "Player" layer.
		Transform [] chObjChildren = characterObj.GetComponentsInChildren<Transform>();
		
		foreach(Transform child in chObjChildren)
		{
			child.gameObject.layer = LayerMask.NameToLayer("Player");
		}
		
		PlayerAnimation pAnim = characterObj.GetComponent<PlayerAnimation>();
		pAnim.init();		
		pAnim.run();
		
		this.cPreview.setCharacterObj(characterObj);
		
		weaponTaker wt = characterObj.GetComponentInChildren<weaponTaker>();
		
		// The weapon can be attached after the character spawns, so this waits until weaponTaker
		// reports one; the weapon's meshes then get the same layer.
		while(wt && !wt.Weapon)
		{
			yield return null;
		}
		
		MeshFilter[] mFilters = wt.Weapon.GetComponentsInChildren<MeshFilter>();
		for(int i = 0 ; i < mFilters.Length ; i ++ )
		{
			mFilters[i].gameObject.layer = LayerMask.NameToLayer("Player");
		}
		
		// The first loop waits for the fade-out to begin and the second for it to end, so a fade
		// that has not started yet is not mistaken for a finished one.
		while(!pfIn.isFadingOut)
		{
			yield return null;
		}
		while(pfIn.isFadingOut)
		{
			yield return null;
		}
		
		this.logoMTConfig.viewAsTargetStateMent();
		
		// Both alphas rise by 0.1 per frame from 0, so the fade-in takes about ten frames.
		while(this.lightSprite.alpha < 1.0F)
		{
			this.logoSprite.alpha += 0.1F;
			this.lightSprite.alpha += 0.1F;
			yield return null;
		}
		
		this.logoMTConfig.lerpToStatePointInTime("Start",0.25f);
		
		yield return new WaitForSeconds(1.0f);
		
		// The cancel button is hidden from setting the capture rect until the capture is saved,
		// keeping it out of the image; only afterwards is it shown and wired.
		this.btnCancel.SetActive(false);
		
		SectionCaptureListener.getMyCaptureListener().setCaptureRect();
		
		while(PlayingCameraAdjust.getMyCameraAdjust().isCapturing)
		{
			yield return null;
		}
		
		PlayingCameraAdjust.getMyCameraAdjust().SaveCapture("Capture");
		
		this.btnCancel.SetActive(true);
		
		UIEventListener.Get(btnCancel).onClick = cancelClick;
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			WXAndroid.Instance.setWXAppidAndSecret(wxAppId,wxAppSecret);
			// The object name and "ShareCallBack" are passed so the share result can come back to
			// ShareCallBack on this object. The loop that follows waits for that call.
			WXAndroid.Instance.Share("",url,
			                         PlayingCameraAdjust.getMyCameraAdjust().fileName("Capture"),gameObject.name,"ShareCallBack");
			while(!this.callBack)
			{
				yield return null;
			}
			
			this.callBack = false;
			
			yield return new WaitForSeconds(1.0f);
			
			float preTime = 0.0f;
			while(preTime < 0.25F)
			{
				float lerpValue = preTime / 0.25F;
				this.shareSuccessSprite.alpha = lerpValue;
				// Time advances by fixedDeltaTime per rendered frame, so each 0.25 ramp lasts 0.25
				// / fixedDeltaTime frames, for example about 13 with a 0.02 step.
				preTime += Time.fixedDeltaTime;
				yield return null;
			}
			
			this.shareSuccessSprite.alpha = 1;
			
			preTime = 0.0f;
			
			yield return new WaitForSeconds(0.5f);
			
			while(preTime < 0.25F)
			{
				float lerpValue = preTime / 0.25F;
				this.shareSuccessSprite.alpha = 1- lerpValue;
				preTime += Time.fixedDeltaTime;
				yield return null;
			}
			
			this.shareSuccessSprite.alpha = 0;
		}
		
		startGameMenuManager.instance.linkMenu = "Score";
   		startGameMenuManager.instance.transitionInAll(1.0f);
	}
	
	void Update()
	{
		// The angle is in degrees per frame, so 2 degrees at 60 frames per second turns 120
		// degrees per second.
		this.rotateLight.RotateAround(this.rotateLight.position,this.rotateLight.forward,rotateSpeed);
	}
	
	public void ShareCallBack(string errorMsg)
	{
		// Setting the flag releases the waiting loop in Start. The message is shown as a toast
		// whatever it contains.
		this.callBack = true;
		
		AndroidAlerts.Instance.AlertToast(errorMsg);
	}
}
