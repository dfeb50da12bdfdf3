/*
 * Finds and instantiates UI prefabs made for each screen resolution. Prefabs sit under Resources
 * at UIPATH + "W_H" + "UI/" and are named "W_H" + menu name, e.g. "640_1136PurchaseSuccess" in
 * "UI/640_1136UI/". loadMenuByResolutionAndName tries the real or simulated resolution divided by
 * 1 up to maxRate and records the matching divisor in currentRate. Failing that, it falls back to
 * the default resolution and resizes cameras through PlayingCameraAdjust.
 */
using UnityEngine;

public class MenuLoader : MonoBehaviour {

	public static Resolution simulationRes = new Resolution();

	static MenuLoader mLoader;

	GameObject[] ALL_UIS;

	public int defaultRes_Width = 640;
	public int defaultRes_Height = 1136;

	public int maxRate = 2;
	
	Resolution defaultResolution = new Resolution();

	public string UIPATH = "UI/";
	public static int currentRate = 1;

	public static MenuLoader getMyMenuLoader(){
		return mLoader;
	}

	void Awake(){
		mLoader = this;
		defaultResolution.width = defaultRes_Width;
		defaultResolution.height = defaultRes_Height;
		// simulationRes is static, so a value set earlier survives; only an unset one takes the
		// default.
		if(simulationRes.width == 0 && simulationRes.height == 0){
			simulationRes = defaultResolution;
		}
	}

	// Use this for initialization
	void Start(){
		// Before Start runs the cache is null, so lookups fail.
		ALL_UIS = new GameObject[0];
	}

	public void GET_ALL_UIS(Resolution targetRes){
		// The first folder loaded stays cached; later calls for other resolutions search that same
		// set.
		if(ALL_UIS.Length != 0){
			return;
		}
		string path = UIPATH + targetRes.width + "_" + targetRes.height + "UI/";
		ALL_UIS = Resources.LoadAll<GameObject>(path);
	}

	public GameObject getUI(string UINAME){
		for(int i = 0; i < ALL_UIS.Length; i++){
			if(UINAME == ALL_UIS[i].name){
				return ALL_UIS[i];
			}
		}
		return null;
	}

	public GameObject loadMenuByName(string menuName){
		return Instantiate(getUI(menuName)) as GameObject;
	}

	public GameObject loadMenuByResolutionAndName(string menuName){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			for(int i = 0; i < maxRate; i++){
				// E.g. a 1280x2272 screen tries "1280_2272" at rate 1, then "640_1136" at rate 2,
				// leaving currentRate 2 on a match.
				GameObject loaded = getResourceByResolution(Screen.currentResolution, menuName, i + 1);
				if(loaded){
					currentRate = i + 1;
					return Instantiate(loaded) as GameObject;
				}
			}
		}

		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
			for(int i = 0; i < maxRate; i++){
				GameObject loaded = getResourceByResolution(simulationRes, menuName, i + 1);
				if(loaded){
					currentRate = i + 1;
					return Instantiate(loaded) as GameObject;
				}
			}
		}

		// The default layout needs viewports fitted to the screen's aspect, including the new
		// menu's own orthographic cameras.
		PlayingCameraAdjust.getMyCameraAdjust().Compatation();
		GameObject defaultMenu = Instantiate(getResourceByResolution(defaultResolution, menuName)) as GameObject;
		PlayingCameraAdjust.getMyCameraAdjust().AddCamera(defaultMenu);
		return defaultMenu;
	}

	public GameObject getResourceByResolution(Resolution res, string menuName){
		GET_ALL_UIS(res);
		
		string heightAndWidth = res.width + "_" + res.height;
		
		return getUI(heightAndWidth + menuName);
	}

	public GameObject getResourceByResolution(Resolution res, string menuName, int rate){
		Resolution rateRes = new Resolution();
		rateRes.width = res.width / rate;
		rateRes.height = res.height / rate;
		GET_ALL_UIS(rateRes);

		string heightAndWidth = (res.width / rate) + "_" + (res.height / rate);
		
		return getUI(heightAndWidth + menuName);
	}
}
