// Stand-in for the ConsoliAds ad SDK: there is no ad service here, so a request is logged and nothing is shown.
using UnityEngine;

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds();

	public void ShowInterstitial(int sceneIndex) => Debug.Log("ConsoliAds: interstitial " + sceneIndex + " requested, none shown");
	public void ShowRewardedVideo(int sceneIndex) => Debug.Log("ConsoliAds: rewarded video " + sceneIndex + " requested, none shown");
}
