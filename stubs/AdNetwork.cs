// Stand-in for the ad network's rewarded videos: a video is shown and watched to the end when the device is
// online; offline none can load. The result goes straight back to the caller.
using System;
using UnityEngine;

public static class AdNetwork
{
	public static void ShowRewardedVideo(Action<bool> iCallback)
	{
		iCallback(Application.internetReachability != NetworkReachability.NotReachable);
	}
}
