// Stand-in for Umeng's Analytics (the Umeng SDK is not available here).
namespace Umeng
{
	public class Analytics
	{
		// The key and channel given at start.
		public static string AppKey { get; private set; }
		public static string ChannelId { get; private set; }

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AppKey = appKey;
			ChannelId = channelId;
			UmengLog.Add("Analytics.StartWithAppKeyAndChannelId", appKey, channelId);
		}

		public static void onResume(string appKey, string channelId) { UmengLog.Add("Analytics.onResume", appKey, channelId); }
		public static void onPause() { UmengLog.Add("Analytics.onPause"); }
		public static void onKillProcess() { UmengLog.Add("Analytics.onKillProcess"); }
	}
}
