/*
 * Fits camera viewports to a 640x1136 design aspect and takes screenshots. Compatation computes
 * viewWidthReflect, the screen's width-to-height ratio relative to the base. It scales each
 * camera's pixel-rect width about its centre by that ratio. AddCamera does the same for a new
 * menu's cameras, and getScreenRect and CaptureTheScreen use it for the visible area. Captures are
 * read at frame end into captureTex, downsampled into compressTex by MenuLoader.currentRate, and
 * saved as PNGs in fifty numbered slots or under a name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayingCameraAdjust : MonoBehaviour {

	[HideInInspector]
	public bool needWait;

	private static PlayingCameraAdjust pcAdjust;

	public int baseResWidth = 640;
	public int baseResHeight = 1136;

	/// <summary>
	/// 1 also means not yet adjusted; once it changes, Compatation returns early.
	/// </summary>
	private float viewWidthReflect = 1;

	public float vw_Reflect{
		get{
			return viewWidthReflect;
		}
	}

	public Camera[] exceptionCameras = new Camera[0];

	[HideInInspector]
	public Color filterColor = new Color(1,1,1,1);

	[HideInInspector]
	public Texture2D captureTex;
	[HideInInspector]
	public Texture2D compressTex;
	
	List<Camera> uiCameraList = new List<Camera>();

	public static PlayingCameraAdjust getMyCameraAdjust(){
		return pcAdjust;
	}

	// Use this for initialization
	void Awake () {
		pcAdjust = this;
	}

	public void Compatation(){
		if(viewWidthReflect != 1){
			return;
		}
		Camera[] cameras = (Camera[])FindObjectsOfType(typeof(Camera));
		// Off device the ratio stays 1, so every call repeats this pass and appends the UI cameras
		// again.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
			for(int i = 0; i < cameras.Length; i++){
				if(cameras[i].GetComponent<UICamera>()){
					uiCameraList.Add(cameras[i]);
				}
			}
			return;
		}
		
		Resolution currentRes = Screen.currentResolution;

		float rateWidth = currentRes.width * 1f / baseResWidth;
		float rateHeight = currentRes.height * 1f / baseResHeight;
		// E.g. 1536x2048: 2.4 / 1.803 ≈ 1.331, so a 1536-pixel rect becomes about 1154 pixels
		// wide; a ratio below 1 widens rects.
		viewWidthReflect = rateWidth / rateHeight;
		
		for(int i = 0; i < cameras.Length; i++){
			bool isException = false;
			for(int j = 0; j < exceptionCameras.Length; j++){
				if(exceptionCameras[j] == cameras[i]){
					isException = true;
					break;
				}
			}
			
			if(isException){
				continue;
			}
			
			if(cameras[i].GetComponent<UICamera>()){
				uiCameraList.Add(cameras[i]);
			}

			Rect pRect = cameras[i].pixelRect;
			Vector2 mCenter = pRect.center;
			pRect.width = pRect.width / viewWidthReflect;

			// Restoring the centre splits the width change evenly between both sides.
			pRect.center = mCenter;
			cameras[i].pixelRect = pRect;
		}
	}

	public Rect getScreenRect () {
			Rect currentRect = new Rect(0,0,Screen.width, Screen.height);
			Vector2 mCenter = currentRect.center;
			currentRect.width = currentRect.width / viewWidthReflect;
			
			currentRect.center = mCenter;

			return currentRect;
	}

	public void AddCamera(GameObject rootObject){
		Camera[] cameras = rootObject.GetComponentsInChildren<Camera>();
		for(int i = 0; i < cameras.Length; i++){
			if(!cameras[i].orthographic){
				continue;
			}
			
			Rect pRect = cameras[i].pixelRect;
			Vector2 mCenter = pRect.center;
			pRect.width = pRect.width / viewWidthReflect;
			
			pRect.center = mCenter;
			cameras[i].pixelRect = pRect;
		}
	}

	public void ResetCameras(){
		uiCameraList.Clear();
		UICamera[] uiCameras = (UICamera[])FindObjectsOfType(typeof(UICamera));
		foreach(UICamera uiCamera in uiCameras){
			uiCameraList.Add(uiCamera.camera);
		}
	}

	public bool isCapturing{
		get{
			return needWait;
		}
	}

	public void CaptureTheScreen(){
		// needWait blocks a second capture until the coroutine finishes; isCapturing exposes it.
		if(needWait){
			return;
		}
		needWait = true;

		Rect captureRect = new Rect(0,0,Screen.width, Screen.height);
		Vector2 mCenter = captureRect.center;
		captureRect.width = captureRect.width / viewWidthReflect;
		captureRect.center = mCenter;

		// UI cameras are turned off so the capture holds no UI.
		setUICamerasActive(false);
		StartCoroutine(CaptureAvailableSection(captureRect));
	}

	public void CaptureTheScreen(Rect captureRect){
		if(needWait){
			return;
		}
		needWait = true;
		// This overload leaves UI cameras on, though the coroutine still enables them at the end.
		StartCoroutine(CaptureAvailableSection(captureRect));
	}

	IEnumerator CaptureAvailableSection(Rect captureRect){
		// ReadPixels must run after the frame has rendered.
		yield return new WaitForEndOfFrame();

		captureTex	= new Texture2D((int)captureRect.width, (int)captureRect.height, TextureFormat.RGB24, false);
		captureTex.ReadPixels(captureRect, 0,0);
		captureTex.Apply();

		CompressTexture();
		setUICamerasActive(true);

		needWait = false;

	}

	public void CompressTexture(){

		int targetTextureWidth = captureTex.width / MenuLoader.currentRate;
		int targetTextureHeight = captureTex.height / MenuLoader.currentRate;

		Texture2D cTex = new Texture2D(targetTextureWidth, targetTextureHeight, TextureFormat.RGB24, false);
		
		Color[] colors = new Color[cTex.width * cTex.height];
		
		Color[] sourceColors = captureTex.GetPixels();
		
		for(int i = 0; i < cTex.height; i++){
			for(int j = 0; j < cTex.width; j++){
				// Every rate-th pixel of every rate-th row: at rate 2 a 1000x800 capture gives
				// 500x400, target (i,j) reading source row 2i, column 2j.
				colors[i * cTex.width + j] = sourceColors[i * MenuLoader.currentRate * captureTex.width + j * MenuLoader.currentRate];
			}
		}
		
		cTex.SetPixels(colors);
		cTex.Apply();

		compressTex = cTex;
	}

	public void copyCapture(out Texture2D tex){
		tex = null;
		tex = new Texture2D(captureTex.width, captureTex.height, TextureFormat.RGB24, false);
		Color[] colors = captureTex.GetPixels();
		tex.SetPixels(colors);
		tex.Apply();
		// Both textures are dropped afterwards, so capture again before another copy or save.
		ResetCapture();
	}

	public void SaveCapture(){
		if(!captureTex) return;
		byte[] bytes = captureTex.EncodeToPNG();
		byte[] compressBytes = compressTex.EncodeToPNG();
		// Slot 49 is deleted and files shift up from 48 down, so no move overwrites one and slot 0
		// is freed; at most fifty remain.
		for(int i = 49; i > 0; i --){
			if(i == 49){
				System.IO.File.Delete(fileName(i));
				System.IO.File.Delete(compressFileName(i));
			}

			if(System.IO.File.Exists(fileName(i-1))){
				System.IO.File.Move(fileName(i-1), fileName(i));
				System.IO.File.Move(compressFileName(i-1), compressFileName(i));
			}
		}

		System.IO.File.WriteAllBytes(fileName(0), bytes);
		System.IO.File.WriteAllBytes(compressFileName(0), compressBytes);

		ResetCapture();
	}

	public void SaveCapture(string captureName){
		if(!captureTex) return;
		byte[] bytes = captureTex.EncodeToPNG();
		if(System.IO.File.Exists(fileName(captureName))){
			System.IO.File.Delete(fileName(captureName));
		}
		System.IO.File.WriteAllBytes(fileName(captureName), bytes);
		
		ResetCapture();
	}

	public void RemoveCapture(int id){
		System.IO.File.Delete(fileName(id));
		System.IO.File.Delete(compressFileName(id));
		// Later slots move down one until the first missing file, closing the gap.
		for(int i = id; i < 50; i ++){

			if(System.IO.File.Exists(fileName(i+1))){
				System.IO.File.Move(fileName(i+1), fileName(i));
				System.IO.File.Move(compressFileName(i+1), compressFileName(i));
			}else{
				break;
			}
		}
	}

	public void ResetCapture(){
		captureTex = null;
		compressTex = null;
		System.GC.Collect();
	}

	public string fileName(int i){
		return Application.persistentDataPath + "/capture" + MonoRecordListener.UserName + i.ToString() + ".png";
	}

	public string compressFileName(int i){
		// E.g. compressFileName(3) is the same path with "Compress3" in place of the number.
		return fileName("Compress" + i.ToString());
	}

	public string fileName(string bundleName){
		return Application.persistentDataPath + "/capture" + MonoRecordListener.UserName + bundleName + ".png";
	}

	public void setUICamerasActive(bool enable){
		foreach(Camera cf in uiCameraList){
			if (cf){
				cf.enabled = enable;
			}
		}
	}

	[ContextMenu("输出接图目录")]
	public void printCapturePath(){
		Debug.Log(Application.persistentDataPath);
	}
}
