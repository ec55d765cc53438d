// Stand-in for the AppLovin plugin (legacy static API): no ad is ever loaded; a rewarded-ad load request is
// answered by the "LOADREWARDEDFAILED" event, sent by name to the listener object as the plugin does.
using UnityEngine;

public class AppLovin
{
	static string listenerName;

	public static void InitializeSdk() { }

	public static void SetUnityAdListener(string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	public static void LoadRewardedInterstitial()
	{
		GameObject listener = listenerName == null ? null : GameObject.Find(listenerName);
		if (listener != null)
		{
			listener.SendMessage("onAppLovinEventReceived", "LOADREWARDEDFAILED", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static bool IsIncentInterstitialReady() { return false; }

	public static bool IsPreloadedInterstitialVideo() { return false; }

	public static void ShowRewardedInterstitial() { }
}
