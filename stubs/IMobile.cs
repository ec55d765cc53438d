// Stand-in for the i-mobile ad SDK plugin (IMobileSdkAdsUnityPlugin and its native-ad types): no ad is ever
// delivered. Showing a spot is answered by "imobileSdkAdsSpotDidFail" sent to the observer object, as the
// SDK reports a spot with nothing to show; a native-ad request never calls back.
using System;
using UnityEngine;

public class IMobileSdkAdsUnityPlugin
{
	public enum AdType { InlineBanner }
	public enum AdAlignPosition { Center }
	public enum AdValignPosition { Top }

	static string observerName;
	static int lastViewId;

	public static void register(string publisherId, string mediaId, string spotId) { }
	public static void registerInline(string publisherId, string mediaId, string spotId) { }
	public static void registerFullScreen(string publisherId, string mediaId, string spotId) { }
	public static void start(string spotId) { }
	public static void stop(string spotId) { }

	public static void addObserver(string gameObjectName)
	{
		observerName = gameObjectName;
	}

	public static void show(string spotId)
	{
		Fail(spotId);
	}

	// Makes the banner view (nothing is drawn) and gives its id.
	public static int show(string spotId, AdType adType, AdAlignPosition alignPosition, AdValignPosition valignPosition, bool iconNameVisible)
	{
		Fail(spotId);
		return ++lastViewId;
	}

	public static void setVisibility(int adViewId, bool visible) { }

	public static void getNativeAdData(string spotId, IMobileNativeAdParams param, Action<IMobileNativeAdObject[]> onSuccess, bool isAutoRefresh) { }

	static void Fail(string spotId)
	{
		GameObject observer = observerName == null ? null : GameObject.Find(observerName);
		if (observer != null)
		{
			observer.SendMessage("imobileSdkAdsSpotDidFail", spotId, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class IMobileNativeAdParams
{
	public int requestAdCount;
	public bool nativeImageGetFlag;
}

public class IMobileIconParams
{
}

public class IMobileNativeAdObject
{
	public string AdTitle { get; private set; }
	public string AdDescription { get; private set; }
	public string AdSponserd { get; private set; }
	public Texture2D AdImage { get; private set; }

	public void setClickListener(GameObject obj) { }
}
