/*
 * Counts consecutive hits and shows the count as a row of digit textures through originalUIHint,
 * next to a tip transform whose scale shrinks over time. Each hit calls Chain, which bumps the
 * count, resets both display scales and stamps the hit time. Every frame, examChainAttack hides
 * the panel when no chain is active, ends the chain once duration passes without a hit, and
 * redraws the count under the "CHAIN" key once it exceeds 1. The showChainCount variants differ
 * only in the originalUIHint alignment method they call.
 */
using UnityEngine;
using System.Collections.Generic;

/*脚本介绍；打击连击计数显示脚本
*/
public class hitChainListener : MonoBehaviour {
	/// <summary>
	/// Working scales: Chain resets them to numScale and hitsScale, and each redraw eases them
	/// toward the targets.
	/// </summary>
	private float _numScale;				//原始数字默认缩放参数
	private float _hitsScale;				//原始连击放大参数
	public Camera uiCam;
	public Transform chainCountTransform;	//连击位置
	public Transform chainTipTransform;		//连击位置上HIT字样
	private int chain;			//连击次数
	private static hitChainListener hcListener;
	
	public float numScale= 1.2f, hitsScale= 1.1f;

	/*android 焦距系数可调整
	*默认为1.5，此为实验系数
	*可自行调整来适配项目分辨率
	*/
	public float androidScaleKey= 1.5f;
	[Range(0f, 1f)]public float edge= 0.3f;		//原始数字顶部间隔
	public float targetNumScale= 0.8f,			//目标数字缩放参数
				targetHitsScale= 0.8f;			//目标连击文字缩放参数
	public float duration= 2f;					//时间，这里为连击间隔
	protected UIPanel uiPanel;
	/// <summary>
	/// -1 means no chain is active; Chain sets it to the time of the latest hit.
	/// </summary>
	private float preTime= -1;
	private Vector3 startScale;
	
	public static hitChainListener getMyChainListener(){
		return hcListener;
	}
	
	void Awake(){
		hcListener= this;
	}
	
	// Use this for initialization
	protected void Start () {
		startScale= chainTipTransform.localScale;
		// On iPhone and Android only the number scales are multiplied, once; with the default key
		// of 1.5, a numScale of 1.2 becomes 1.8, and the hit tip scales stay unchanged.
		if(Application.platform== RuntimePlatform.IPhonePlayer 
				|| Application.platform== RuntimePlatform.Android){
			numScale*= androidScaleKey;
			targetNumScale*= androidScaleKey;
		}
	}
	
	// Update is called once per frame
	void Update () {
		examChainAttack();
	}

	/*判断连击
	*/
	public void examChainAttack(){
		uiPanel= GetComponent<UIPanel>();

		/*如果没有连击
		*则清空UI数组信息
		*并且设置透明度为0，让连击UI隐藏
		*/
		if(preTime== -1)
		{
			originalUIHint.getMyUIHint().DeleteKey("CHAIN");
			uiPanel.alpha= 0f;
			return;
		}

		/*连击间隔超过了设定值
		*则重置连击次数，并且
		*重置上次打击时间
		*/
		if(Time.time- preTime> duration)
		{
			// Setting preTime to -1 sends the next frame into the hiding branch above.
			chain= 0;
			preTime= -1f;
		}

		//当连击数大于1
		if(chain> 1)
		{
			// A single hit is never shown; the count appears from the second hit, and because
			// chain is zeroed above in the frame the window expires, nothing is drawn after
			// expiry.
			uiPanel.alpha= 1;
			showChainCount(chain, "CHAIN");
		}
	}

	void OnDestroy(){
		originalUIHint.getMyUIHint().ClearAll();
	}

	/*显示连击次数
	*int:		连击次数
	*string:	连击Key，同样连击段落会保留一段时间
				而连击再新起，则相同Key会被清除
	*/
	public void showChainCount(int num, string key){
		// The previous row under the same key is removed first, so each call replaces the display
		// instead of stacking rows.
		originalUIHint.getMyUIHint().DeleteKey(key);
		
		//转化连击次数为字符串数组
		List<string> chainCount= new List<string>();
		List<float> scaleList= new List<float>();
		List<float> edgeList= new List<float>();
		//chain 为连击次数，连击次数长度为每个连击数字显示的源数量
		
		for(int i= 0; i< num.ToString().Length; ++i){
			chainCount.Add(num.ToString()[i].ToString());
			scaleList.Add(_numScale);
			edgeList.Add(edge);
		}
		
		//转换
		string[] chainString= new string[chainCount.Count];
		float[] scaleArray= new float[scaleList.Count];
		float[] edgeArray= new float[edgeList.Count];
		chainCount.CopyTo(chainString);
		scaleList.CopyTo(scaleArray);
		edgeList.CopyTo(edgeArray);
		
		/*计算连击显示位置，并记录，这样前面的连击显示动画可以继续完成，然而新的连击显示已经创建，
		 * 这样将不会相互影响*/
		Vector3 screenPoint= uiCam.WorldToScreenPoint(chainCountTransform.position);
		// GUI coordinates grow downward, so the y from WorldToScreenPoint is flipped against
		// Screen.height.
		Vector2 showPoint= new Vector2(screenPoint.x, Screen.height- screenPoint.y);
		originalUIHint.getMyUIHint().addRect(showPoint, chainString, scaleArray, edgeArray, key, 1);
		
		//连击文字动画缩小
		float lerpValue= (Time.time- preTime)/ duration;
		_numScale= Mathf.Lerp(_numScale, targetNumScale, lerpValue);
		_hitsScale= Mathf.Lerp(_hitsScale, targetHitsScale, lerpValue);
		
		chainTipTransform.localScale= startScale* _hitsScale;
	}

	/*显示连击次数
	*int:		连击次数
	*string:	连击Key，同样连击段落会保留一段时间
				而连击再新起，则相同Key会被清除
	*/
	public void showChainCount_Center(int num, string key){
		originalUIHint.getMyUIHint().DeleteKey(key);
		
		//转化连击次数为字符串数组
		List<string> chainCount= new List<string>();
		List<float> scaleList= new List<float>();
		
		List<float> edgeList= new List<float>();
		//chain 为连击次数，连击次数长度为每个连击数字显示的源数量
		
		for(int i= 0; i< num.ToString().Length; ++i){
			chainCount.Add(num.ToString()[i].ToString());
			scaleList.Add(_numScale);
			edgeList.Add(edge);
		}
		
		//转换
		string[] chainString= new string[chainCount.Count];
		float[] scaleArray= new float[scaleList.Count];
		float[] edgeArray= new float[edgeList.Count];
		chainCount.CopyTo(chainString);
		scaleList.CopyTo(scaleArray);
		edgeList.CopyTo(edgeArray);
		
		/*计算连击显示位置，并记录，这样前面的连击显示动画可以继续完成，然而新的连击显示已经创建，
		 * 这样将不会相互影响*/
		Vector3 screenPoint= uiCam.WorldToScreenPoint(chainCountTransform.position);
		Vector2 showPoint= new Vector2(screenPoint.x, Screen.height- screenPoint.y);
		originalUIHint.getMyUIHint().addRect_Center(showPoint, chainString, scaleArray, edgeArray, key, 1);
		
		//连击文字动画缩小
		float lerpValue= (Time.time- preTime)/ duration;
		_numScale= Mathf.Lerp(_numScale, targetNumScale, lerpValue);
		_hitsScale= Mathf.Lerp(_hitsScale, targetHitsScale, lerpValue);
		
		chainTipTransform.localScale= startScale* _hitsScale;
	}
	
	public void showChainCount_Left(int num, string key){
		originalUIHint.getMyUIHint().DeleteKey(key);
		
		//转化连击次数为字符串数组
		List<string> chainCount= new List<string>();
		List<float> scaleList= new List<float>();
		List<float> edgeList= new List<float>();
		//chain 为连击次数，连击次数长度为每个连击数字显示的源数量
		
		for(int i= 0; i< num.ToString().Length; ++i){
			chainCount.Add(num.ToString()[i].ToString());
			scaleList.Add(_numScale);
			edgeList.Add(edge);
		}
		
		//转换
		string[] chainString= new string[chainCount.Count];
		float[] scaleArray= new float[scaleList.Count];
		float[] edgeArray= new float[edgeList.Count];
		chainCount.CopyTo(chainString);
		scaleList.CopyTo(scaleArray);
		edgeList.CopyTo(edgeArray);
		
		/*计算连击显示位置，并记录，这样前面的连击显示动画可以继续完成，然而新的连击显示已经创建，
		 * 这样将不会相互影响*/
		Vector3 screenPoint= uiCam.WorldToScreenPoint(chainCountTransform.position);
		Vector2 showPoint= new Vector2(screenPoint.x, Screen.height- screenPoint.y);
		originalUIHint.getMyUIHint().addRect_Left(showPoint, chainString, scaleArray, edgeArray, key, 1f);
		
		//连击文字动画缩小
		float lerpValue= (Time.time- preTime)/ duration;
		_numScale= Mathf.Lerp(_numScale, targetNumScale, lerpValue);
		_hitsScale= Mathf.Lerp(_hitsScale, targetHitsScale, lerpValue);
		
		chainTipTransform.localScale= startScale* _hitsScale;
	}
	
	/*连击数加一
	*参数都需要在脚本中设定
	*numScale： 初始数字缩放系数
	*hitsScale：初始提示缩放系数
	*targetNumScale：结束时数字缩放系数
	*targetHitsScale：结束时提示缩放系数
	*/
	public void Chain(){
		chain++;
		DataManager.instance.Kill();
		_numScale= numScale;
		_hitsScale= hitsScale;
		// Each hit restarts the duration window from the current time.
		preTime= Time.time;
	}
}
