// Stand-in for AppLovin's Unity plugin, an ad service that can't be reached here.
// A rewarded interstitial loads at once; shown, it plays to its end and reports the reward to the listener.
using System;
using UnityEngine;

public class AppLovin
{
    static Action rewardListener;
    static bool loaded;

    public static void SetRewardListener(Action listener)
    {
        rewardListener = listener;
    }
    public static void LoadRewardedInterstitial()
    {
        loaded = true;
    }
    public static bool IsIncentInterstitialReady()
    {
        return loaded;
    }
    public static void ShowRewardedInterstitial()
    {
        loaded = false;
        Debug.Log("AppLovin: rewarded interstitial shown");
        rewardListener();
    }
}
