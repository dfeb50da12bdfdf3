// Stand-in for the Umeng share SDK's Social (the Umeng SDK is not available here).
// Global namespace: UMuengShare.cs names it without "using Umeng".
using System.Collections.Generic;
using Umeng;

public class Social
{
	// stCode 200 is success.
	public delegate void ShareDelegate(Platform platform, int stCode, string errorMsg);
	public delegate void AuthDelegate(Platform platform, int stCode, Dictionary<string, string> message);

	public static void SetAppKey(string appKey) { UmengLog.Add("Social.SetAppKey", appKey); }
	public static void SetWechatAppIdAndSecret(string appId, string appSecret) { UmengLog.Add("Social.SetWechatAppIdAndSecret", appId, appSecret); }
	public static void SetTargetUrl(string url) { UmengLog.Add("Social.SetTargetUrl", url); }

	// Opens the share panel; the user shares to the first platform shown (all of them for an empty list).
	public static void OpenShareWithImagePath(Platform[] platforms, string text, string imagePath, ShareDelegate callback)
	{
		UmengLog.Add("Social.OpenShareWithImagePath", "[" + string.Join(", ", platforms) + "]", text, imagePath);
		if (callback != null) callback(platforms.Length > 0 ? platforms[0] : Platform.SINA, 200, "");
	}

	public static void DirectShare(Platform platform, string text, string imagePath, ShareDelegate callback)
	{
		UmengLog.Add("Social.DirectShare", platform, text, imagePath);
		if (callback != null) callback(platform, 200, "");
	}

	public static void Authorize(Platform platform, AuthDelegate callback)
	{
		UmengLog.Add("Social.Authorize", platform);
		if (callback != null) callback(platform, 200, new Dictionary<string, string>());
	}
}
