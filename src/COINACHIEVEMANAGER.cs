using UnityEngine;
using System.Collections;

public class COINACHIEVEMANAGER : MonoBehaviour
{
		
		
		/// <summary>
		/// The ca setments.
		/// </summary>
		public coinAchieveSetment[] caSetments;
		
		/// <summary>
		/// The mode of the a.
		/// </summary>
		public achieveMode aMode;
		
		/// <summary>
		/// The ui label.
		/// </summary>
		UILabel uiLabel;
		
		/// <summary>
		/// The coin count.
		/// </summary>
		int coinCount;
		
		/// <summary>
		/// Gets the sum jurney.
		/// </summary>
		/// <value>The sum jurney.</value>
		public float SumJurney {
				
				get{ return sumJurney; }
		}
		
		/// <summary>
		/// The sum jurney.
		/// </summary>
		float sumJurney;
		
		/// <summary>
		/// The p controller.
		/// </summary>
		PlayerController pController;
		
		
		/// <summary>
		/// The instance.
		/// </summary>
		public static COINACHIEVEMANAGER instance;
		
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
		IEnumerator Start ()
		{
				
				
				// This polls each frame until PlayerController.instance exists.
				while (pController == null) {
						
						pController = PlayerController.instance;
						
						yield return null;
				}
				
				
				// Each setting already stored in PlayerPrefs adds one to achieveMentCount. The
				// count is added onto whatever value it already holds.
				for (int i = 0; i < caSetments.Length; i++) {
						
						coinAchieveSetment setment = caSetments [i];
						
						if (PlayerPrefs.HasKey (setment.achieveName)) {
								
								// set the achieve ment count
								
								int count = MissionManager.instance.achieveMentCount;
								
								count++;
								
								MissionManager.instance.achieveMentCount = count;
						}
				}
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update ()
		{
				
				coinCount = DataManager.instance.getLevelCoins ();
				// In Score mode the thresholds are compared against the score instead of the level
				// coins.
				if (aMode == achieveMode.Score) {
						coinCount = DataManager.instance.getScore (true);
				}
				// The scan runs from the last setting down and stops at the first success, so at
				// most one achievement fires per frame. Others that qualify fire on later frames.
				for (int i = caSetments.Length - 1; i >= 0; i--) {
						
						if (caSetments [i].Achieve (coinCount)) {
								
								break;
						}
				}
		}
}
