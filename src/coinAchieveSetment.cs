using UnityEngine;

[System.Serializable]
public class coinAchieveSetment
{
		
		/// <summary>
		/// The coin in need.
		/// </summary>
		public int  coinInNeed;
		
		/// <summary>
		/// The name of the achieve.
		/// </summary>
		public string  achieveName;
		
		/// <summary>
		/// The achieved.
		/// </summary>
		private bool  achieved = false;
		
		
		/// <summary>
		/// Achieve the specified coinCount.
		/// 制定成就
		/// </summary>
		/// <param name="coinCount">Coin count.</param>
		public bool Achieve (int coinCount)
		{
				
				int coins = MissionManager.instance.coinMentCount;
				
				// This returns false below the threshold, or once this instance has already fired.
				if (coinCount < coinInNeed || achieved) {
						
						return false;
				}
				
				// The key and the value are both achieveName, as a persisted marker. Whether it is
				// new or already stored, the first qualifying call marks the instance achieved and
				// returns true, so an achievement earned in an earlier session still fires once
				// per run.
				string preAchieveName = PlayerPrefs.GetString (achieveName);
				
				if (achieveName != preAchieveName) {
						
						// 记录
						
						PlayerPrefs.SetString (achieveName, achieveName);
						
				} else //重复
				if (achieveName == preAchieveName) {
						achieved = true;
				}
				
				if (!achieved) {
						
						// 触发
						
						achieved = true;
				}
				
				return true;
		}
}
