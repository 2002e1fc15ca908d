using UnityEngine;
using Tapdaq;

/// <summary>
/// Asks the ad network for interstitials and rewarded videos.
/// </summary>
public class AdsManager : MonoBehaviour
{
	const string AdTag = "default";

	public void RequestForAd()
	{
		AdManager.RequestInterstitial(AdTag);
		AdManager.RequestRewardedVideo(AdTag);
	}

	public void ShowInterstitial()
	{
		if (AdManager.IsInterstitialReady(AdTag))
			AdManager.ShowInterstitial(AdTag);
		else
			AdManager.RequestInterstitial(AdTag);
	}

	public void ShowAdOnLevelEnd()
	{
		ShowInterstitial();
	}

	public void ShowRewardedVideo()
	{
		if (AdManager.IsRewardedVideoReady(AdTag))
			AdManager.ShowRewardVideo(AdTag);
		else
			Debug.Log("No video to show");
	}

	/// <summary>In single-player the quest complete popup, with its prize XP, follows the ad.</summary>
	public void ShowLevelEndOrCategoryAd()
	{
		ShowInterstitial();
		SingletonForScripts<QuestManager>.Instance.ShowQuestCompletePopUp();
	}
}
