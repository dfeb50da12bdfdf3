/*
 * A lazily created singleton wrapping the Social API. Each Share overload sets the app key,
 * supplies the WeChat id and secret when WEIXIN is targeted (SINA needs nothing here), then shares
 * the image saved under "Capture" and reports to the callback field. The first overload shares
 * directly to one platform with a target URL; the others open a share panel for one platform or
 * for a list.
 */
using UnityEngine;

public class UMuengShare  {


	private static UMuengShare instance;
	
	/// <summary>
	/// Assign this before sharing, since each call passes whatever value it holds at that moment.
	/// </summary>
	public Social.ShareDelegate callback;
	
	public Social.AuthDelegate  authCallBack;
	
	public static UMuengShare umShareInstance 
	{
		get 
		{
			if (instance == null) 
			{
				instance = new UMuengShare();
			}
			return instance;
		}
	}
	
	public void Share(string appKey, Platform sharePlatform,
	                  string platformId,string platformSecret,
	                  string url,string shareText)
	{	
	    Social.SetAppKey(appKey);
		
	    switch(sharePlatform)
		{
		    case Platform.SINA:
			break;
		    case Platform.WEIXIN:
		    Social.SetWechatAppIdAndSecret(platformId,platformSecret);
		    break;
		}
		
		Social.SetTargetUrl(url);
		Social.DirectShare(sharePlatform, shareText, 
		                   PlayingCameraAdjust.getMyCameraAdjust().fileName("Capture"), callback);
		
	}
	
	public void Authorize(Platform sharePlatform)
	{
		Social.Authorize(sharePlatform, authCallBack);
	}
	
	public void Share(string appKey,Platform sharePlatform,
                      string platformId,string platformSecret,
	                  string shareText)
	{
		Social.SetAppKey(appKey);
        Platform[] platforms = new Platform[] { sharePlatform };

		switch(sharePlatform)
		{
		    case Platform.SINA:
			break;
		    case Platform.WEIXIN:
		    Social.SetWechatAppIdAndSecret(platformId,platformSecret);
		    break;
		}
		
		Social.OpenShareWithImagePath(platforms,shareText,
		                              PlayingCameraAdjust.getMyCameraAdjust().fileName("Capture"), callback);
	}
	
	public void Share(string appKey,Platform[] platforms,
	                  string platformId,string platformSecret,
	                  string shareText)
	{
		Social.SetAppKey(appKey);
	    for (int i = 0; i < platforms.Length; i++)
		{
			// The credentials are set once for each WEIXIN entry, so duplicates only repeat the
			// same call.
			Platform platformTmp = platforms[i];
			switch(platformTmp)
			{
			    case Platform.SINA:
				break;
			    case Platform.WEIXIN:
			    Social.SetWechatAppIdAndSecret(platformId,platformSecret);
			    break;
			}
		}
		Social.OpenShareWithImagePath(platforms, shareText, 
		                              PlayingCameraAdjust.getMyCameraAdjust().fileName("Capture"), callback);
	}
	
	
}
