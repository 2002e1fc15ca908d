// Stand-in for the Tapdaq ad network, which can't be had here: it never has an ad to show, so no
// video is watched to its end and nothing is rewarded.
using System;
using UnityEngine;

public class TapdaqUIManager : MonoBehaviour
{
	public void HideOverAll() { }
}

namespace Tapdaq
{
	public static class AdManager
	{
		public static void RequestInterstitial(string tag) { }
		public static bool IsInterstitialReady(string tag) { return false; }
		public static void ShowInterstitial(string tag) { Console.WriteLine("Ad: no interstitial to show"); }
		public static void RequestRewardedVideo(string tag) { }
		public static bool IsRewardedVideoReady(string tag) { return false; }
		public static void ShowRewardVideo(string tag) { Console.WriteLine("Ad: no rewarded video to show"); }
	}
}
