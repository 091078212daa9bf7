/*
 * Keeps the first AppLovinAdManager to wake as instance. At Start it sets the reward listener and
 * preloads a rewarded interstitial, and after each show it loads the next one. Every reward is
 * passed on to UnityAdManager.instance.RewardedAdsFinished_500Coin.
 */
using UnityEngine;

public class AppLovinAdManager : MonoBehaviour
{
    public static AppLovinAdManager instance;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        AppLovin.SetRewardListener(RewardedInterstitialRewarded);
        AppLovin.LoadRewardedInterstitial();
    }
    public void ShowRewardedInterstitial()
    {
        AppLovin.ShowRewardedInterstitial();
        AppLovin.LoadRewardedInterstitial();
    }
    void RewardedInterstitialRewarded()
    {
        UnityAdManager.instance.RewardedAdsFinished_500Coin();
    }
}
