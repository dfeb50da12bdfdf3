/*
 * Moves and scales this object between named states. Position targets are scene objects found at
 * resolutionWidth_resolutionHeight "Points/" plus the state, "Point" and this object's name, and
 * scale targets are the stored startScale and targetScale. Each tween runs in a coroutine that
 * either steps a fixed amount per frame or interpolates over a given duration. needWait blocks a
 * second position tween and scaleWait blocks a second scale tween until the running one ends.
 * Context-menu methods record the current scale and preview the start or target pose.
 */
using UnityEngine;
using System.Collections;

public class multyTransformConfig : SimpleSwitchInOut{
	public Vector3 startScale;				//起始大小
	public Vector3 targetScale;				//目标大小
	//状态管理
	[HideInInspector]public bool needWait= false;
	[HideInInspector]public bool scaleWait= false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/*直接
	*根据对应状态定位到自身
	*状态：
	*“Start”，“Death”，“Target”,"Running"
	*/
	public void fetchStatePoint(string stateMent){
		GameObject cpObject= GameObject.Find(resolutionWidth+ "_"+ resolutionHeight+"Points/"+
				stateMent+"Point"+name);
		if(!cpObject) return;
		transform.position= cpObject.transform.position;
		
	}
	
	/*返回设定好的点即：
	*“Start”，“Death”，“Target”,"Running"状态走点
	*/
	public Vector3 getStatePoint(string stateMent){
		GameObject cpObject= GameObject.Find(resolutionWidth+ "_"+ resolutionHeight+"Points/"+
				stateMent+"Point"+name);
		if(!cpObject) return Vector3.zero;
		return cpObject.transform.position;
	}
	
	/*返回设定好的状态走点
	*直接返回Transform
	*/
	public Transform getStateTransform(string stateMent){
		GameObject cpObject= GameObject.Find(resolutionWidth+ "_"+ resolutionHeight+"Points/"+
				stateMent+"Point"+name);
		if(!cpObject) return null;
		return cpObject.transform;
	}
	
	/*缓动到某一状态
	*状态：
	*“Start”，“Death”，“Target”,"Running"
	*
	*ps：无可视网格，亦无法设定走点
	*/
	public void lerpToStatePoint(string stateMent){
		// A call made while a tween is running is dropped, not queued.
		if(needWait) {
			return;
		}
		needWait= true;
		GameObject cpObject= GameObject.Find(resolutionWidth+ "_"+ resolutionHeight+ "Points/"+
				stateMent+"Point"+name);
		// The flag is cleared when no point object exists, so later calls are not blocked.
		if(!cpObject){
			needWait= false;
			return;
		}
		StartCoroutine(Lerp(cpObject));
	}

	/*使用移动值缓动
	*/
	IEnumerator Lerp(GameObject targetObject){
		// The object moves 0.1 units per frame toward the target, which is re-read each frame, and
		// the final snap covers the last gap; a target 1 unit away takes about 10 frames.
		while(Vector3.Distance(targetObject.transform.position, transform.position)> 0.1f){
			Vector3 direction= (targetObject.transform.position- transform.position).normalized;
			transform.position+= direction* 0.1f;
			yield return null;
		}
		transform.position= targetObject.transform.position;
		needWait= false;
	}
	
	/*缓动到某一状态， 带有时间量
	*状态：
	*“Start”，“Death”，“Target”,"Running"
	*/
	public void lerpToStatePointInTime(string stateMent, float duration){
		if(needWait) return;
		needWait= true;
		GameObject cpObject= GameObject.Find(resolutionWidth+ "_"+ resolutionHeight+ "Points/"+
				stateMent+"Point"+name);
		if(!cpObject){
			needWait= false;
			return;
		}
		StartCoroutine(LerpInTime(cpObject, duration));
	}
	
	/*使用时间缓动，像动画一样
	*/
	IEnumerator LerpInTime(GameObject targetObject, float duration){
		// The start is captured once, and each frame interpolates from it toward the target's
		// current position.
		Vector3 prePosition= transform.position;
		float preTime= 0;
		while(preTime< duration){
			//下面这句是为时间系数的线行差值
			float lerpValue= preTime/ duration;
			transform.position= Vector3.Lerp(prePosition, targetObject.transform.position, lerpValue);
			
			//累加当前时间段，用于时间系数查询
			preTime+= Time.fixedDeltaTime;
			yield return null;
		}
		transform.position= targetObject.transform.position;
		needWait= false;
	}
	
	/*缓动到目标缩放
	*状态：
	*“Start”，“Death”，“Target”,"Running"
	*会默认到缩放初始和缩放目标
	*/
	public void lerpToStateScale(string stateMent){		//缓动到目标缩放
		if(scaleWait) return;
		scaleWait= true;
		// Any state other than "Start" or "Target" leaves the goal at Vector3.zero.
		Vector3 stateScale= Vector3.zero;
		if(stateMent== "Start"){
			stateScale= startScale;
		}
		if(stateMent== "Target"){
			stateScale= targetScale;
		}
		StartCoroutine(LerpScale(stateScale));
	}
	
	/*使用字面值缓动缩放*/
	IEnumerator LerpScale(Vector3 scale){
		while(Vector3.Distance(scale, transform.localScale)> 0.1f){
			// Each frame closes 15% of the remaining gap, and the scale snaps to the goal once it
			// is within 0.1.
			transform.localScale= Vector3.Lerp(transform.localScale, scale, 0.15f);
			yield return null;
		}
		transform.localScale= scale;
		scaleWait= false;
	}
	
	/*缓动到目标缩放 带有时间量
	*状态：
	*“Start”，“Death”，“Target”,"Running"
	*会默认到缩放初始和缩放目标
	*/
	public void lerpToScaleInTime(string stateMent, float duration){		//缓动到目标缩放
		if(scaleWait) return;
		scaleWait= true;
		Vector3 stateScale= Vector3.zero;
		if(stateMent== "Start"){
			stateScale= startScale;
		}
		if(stateMent== "Target"){
			stateScale= targetScale;
		}
		StartCoroutine(lerpScaleInTime(stateScale, duration));
	}
	
	/*使用时间的缓动缩放*/
	IEnumerator lerpScaleInTime(Vector3 scale, float time){
		Vector3 preLocalScale= transform.localScale;
		float preTime= 0f;
		while(preTime< time){
			float lerpValue= preTime/ time;
			transform.localScale= Vector3.Lerp(preLocalScale, scale, lerpValue);
			preTime+= Time.fixedDeltaTime;
			yield return null;
		}
		transform.localScale= scale;
		scaleWait= false;
	}

	/*当应用程序结束时停止所有协程任务
	*防止跳转时报错
	*/
	void OnApplicationQuit(){
		StopAllCoroutines();
	}

	#region Stable Methods
	/*将当前缩放度设定为初始缩放
	*/
	[ContextMenu("设定初始缩放")]
	public void setStartScale(){
		startScale= transform.localScale;
	}

	/*将当前缩放度设定为目标缩放
	*/
	[ContextMenu("设定目标缩放")]
	public void setTargetScale(){
		targetScale= transform.localScale;
	}

	/*预览起始状态
		物体缩放和物体位置都将发生改变
	*/
	[ContextMenu("预览起始状态")]
	public void viewAsStartStatement(){
		transform.localScale= startScale;
		// Position is left unchanged if no Start point object is found.
		fetchStatePoint("Start");
	}

	/*预览目标状态
		物体缩放和物体位置都将发生改变
	*/
	[ContextMenu("预览目标状态")]
	public void viewAsTargetStateMent(){
		transform.localScale= targetScale;
		fetchStatePoint("Target");
	}
	#endregion 
}
