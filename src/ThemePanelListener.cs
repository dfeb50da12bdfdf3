/*
 * Publishes its UIPanel statically and, while the game is active, lowers the panel's alpha by 0.1
 * each frame until it reaches zero.
 */
using UnityEngine;

public class ThemePanelListener : MonoBehaviour {

	private UIPanel panel;
	public static UIPanel themePanel;

	private void Awake()
	{
		panel = GetComponent<UIPanel>();
		themePanel = panel;	
	}

	void Update()
	{

		if(! GameManager.instance.isGameActive()) return;
		if(panel.alpha > 0)
			panel.alpha -= 0.1f;
	}
	
}
