/*
 * Start either replays a click once per raise of autoStart, or creates the shared start scene
 * object if none exists. OnClick hides the menu panel, disables the collider against repeat clicks
 * and destroys that object.
 */
using UnityEngine;

public class StartButtonListener : MenuClick {
	

	
	public GameObject startScene;
	
	private static GameObject startSceneObject;
	
	public static bool autoStart = false;
	
	void Start ()
	{
		if(StartButtonListener.autoStart)
		{
			StartButtonListener.autoStart = false;
			delayCallMenu.instance.StopAllCoroutines();
			this.OnClick();
			delayCallMenu.instance.ContinueGame();
			DragonAutoMove.dam_Instance.StartAI();
		}
		else 
		{
			// Unity's == null also treats a destroyed object as missing, so it gets created again.
			if(startSceneObject == null)
			{
				startSceneObject = Instantiate(startScene) as GameObject;
			}
		}
	}
	
	void OnClick()
	{
		metroPanel.alpha = 0;
		
		base.collider.enabled = false;
		

		DestroyImmediate(startSceneObject);
	}
}
