/*
 * Lazily created singleton that asks a Java class to start or stop shaking. Each call looks up the
 * current Unity activity and posts a runnable to the activity's UI thread, so the static Java
 * method runs there rather than on Unity's thread.
 */
using UnityEngine;

public class ShockAndroid
{
	AndroidJavaClass klass = new AndroidJavaClass(".MobileShock");
	private static ShockAndroid _instance;
	/// <summary>
	/// This value is passed unchanged to both Java calls. The lambda reads it when the runnable
	/// executes, not when Shake is called.
	/// </summary>
	public long milliseconds = 1;
	
	public static ShockAndroid Instance
    {
		get
        {
			if(_instance == null) 
            {
				_instance = new ShockAndroid();
			}
			return _instance;
		}
	}
	
	public void Shake()
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		// The activity is fetched again on every call rather than cached.
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");  
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
		                                                          {
		                                                              klass.CallStatic("Shake", milliseconds);
		                                                          }));
	}

	public void StopShake()
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");  
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
		                                                          {
		                                                              klass.CallStatic("StopShake", milliseconds);
		                                                          }));
	}
}
