/*
 * Keeps the first instance to wake as _instance. At Start it subscribes to the shared
 * RewardBasedVideoAd's reward event and loads an ad. A show happens only when an ad is loaded, and
 * the next ad is loaded right after it. On a reward, the handler checks UnityAdManager's two flags
 * one after the other: watchFor_500Coin at 1 pays the 500-coin reward and doubleCoinFlag at 1 pays
 * the double-coin reward, so both at 1 pays both.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public static GoogleMobileAdsDemoScript _instance;
    private string rewardedVideoAdUnitId = "YOUR_ADMOB_REWARDED_VIDEO_AD_UNIT_ID";
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    void Start()
    {
        RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.LoadAd(rewardedVideoAdUnitId);
    }
    public void ShowRewardBasedVideo()
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
            RewardBasedVideoAd.Instance.LoadAd(rewardedVideoAdUnitId);
        }
    }
    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (UnityAdManager.instance.watchFor_500Coin == 1)
        {
            UnityAdManager.instance.RewardedAdsFinished_500Coin();
        }
        if (UnityAdManager.instance.doubleCoinFlag == 1)
        {
            UnityAdManager.instance.RewardedAdsFinished_DoubleCoin();
        }
    }
}
