// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), an ad service that can't be reached here.
// A rewarded video loads at once; shown, it plays to its end and raises OnAdRewarded.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        bool loaded;

        public void LoadAd(string adUnitId)
        {
            loaded = true;
        }
        public bool IsLoaded()
        {
            return loaded;
        }
        public void Show()
        {
            loaded = false;
            Debug.Log("Google Mobile Ads: rewarded video shown");
            OnAdRewarded(this, new Reward());
        }
    }
}
