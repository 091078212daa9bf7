/*
 * Shows Unity, AppLovin and Google rewarded and skippable ads and grants coins for finished
 * rewarded ads, with PlayerPrefs keys as the shared, persistent counters and switches. Awake sets
 * the static instance and starts Unity Ads, and Start polls until a rewarded ad from Unity or
 * AppLovin is ready so it can show or hide the rewarded button. The button handlers pick an ad
 * network from PlayerPrefs values and set watchFor_500Coin or doubleCoinFlag before showing an ad.
 * When a Unity ad finishes, HandleShowResult reads those flags to grant the matching reward and
 * open the claim panel, and the close handlers hide panels and refresh coin text through MainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class UnityAdManager : MonoBehaviour
{
    public static UnityAdManager instance;
    public static int counterOfAds = 0;
    private string gameID = "YOUR_UNITY_ADS_GAME_ID";
    public GameObject NoInternetAlert;
    public GameObject RewardedAdsButton;
    public GameObject claimReaword;
    /// <summary>
    /// Set to 1 by ShowRewardedAds_500Coin and read by HandleShowResult when an ad finishes; the
    /// 500-coin grant sets it back to 0.
    /// </summary>
    public int watchFor_500Coin;
    /// <summary>
    /// Set to 1 by ShowRewardedAds_DoubleCoin and read by HandleShowResult; the double-coin grant
    /// sets it back to 0.
    /// </summary>
    public int doubleCoinFlag = 0;
    private void Awake()
    {
        // Only the first instance is stored, and later instances are not destroyed. Every instance
        // still calls Advertisement.Initialize when ads are supported, and the second argument
        // turns on Unity Ads test mode.
        if (instance == null)
        {
            instance = this;
        }
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameID,true);
        }
    }
    private void Start()
    {
        RewardedAdsAvailableOrNot();
    }
    public void RewardedAdsAvailableOrNot()
    {
        StartCoroutine("ShowRewardedAdWhenReady");
    }
    public void UnityAdsSkipable()
    {
        // With no connection nothing happens. Otherwise an ad is shown only while the
        // "UnitySkippableAds" count is above 0 and "_isStopUnitySkippableAds" is 0.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {

        }
        else if (PlayerPrefs.GetInt("UnitySkippableAds") > 0 && PlayerPrefs.GetInt("_isStopUnitySkippableAds") == 0)
        {
            StartCoroutine(ShowAdWhenReady());
        }
    }
    IEnumerator ShowAdWhenReady()
    {
        // Waits one frame at a time with no timeout, so the coroutine keeps running until an ad
        // loads.
        while (!Advertisement.IsReady())
        {
            yield return null;
        }
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
            // Each shown ad uses up one of the "UnitySkippableAds" count, so 3 becomes 2.
            PlayerPrefs.SetInt("UnitySkippableAds", PlayerPrefs.GetInt("UnitySkippableAds") - 1);
        }
    }
    // rewarded video watch quest
    IEnumerator ShowRewardedAdWhenReady()
    {
        // The loop ends as soon as either network has a rewarded ad ready.
        while (!Advertisement.IsReady("rewardedVideo") && !AppLovin.IsIncentInterstitialReady())
        {
            yield return null;
        }
        if (Advertisement.IsReady("rewardedVideo") || AppLovin.IsIncentInterstitialReady())
        {
            // The button is shown only while the "UnityRewardedAds" quota is positive; in every
            // other case control falls through and hides it.
            if (PlayerPrefs.GetInt("UnityRewardedAds") > 0)
            {
                RewardedAdsButton.SetActive(true);
                yield break;
            }
        }
        RewardedAdsButton.SetActive(false);
    }
    public void ShowRewardedAds_500Coin()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NoInternetAlert.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Max_RewardedAdsMobClicked") > 0)
        {
            watchFor_500Coin = 1;
            doubleCoinFlag = 0;
            // The value of "Max_RewardedAdsMobClicked" chooses the network: 6 and 3 use Google, 5
            // and 2 use Unity, 4 and 1 use AppLovin. A value of 0 or less does nothing, and a
            // value above 6 sets the flags but shows no ad. This method never changes that key.
            if (PlayerPrefs.GetInt("Max_RewardedAdsMobClicked") == 6)
            {
                GoogleMobileAdsDemoScript._instance.ShowRewardBasedVideo();
            }
            else if (PlayerPrefs.GetInt("Max_RewardedAdsMobClicked") == 5)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    if (PlayerPrefs.GetInt("UnityRewardedAds") > 0)
                    {
                        NoInternetAlert.SetActive(false);
                        var options = new ShowOptions();
                        // Only the Unity branches register HandleShowResult, which is where the
                        // reward flags are read.
                        options.resultCallback = HandleShowResult;
                        Advertisement.Show("rewardedVideo", options);
                        RewardedAdsButton.SetActive(false);
                        // Uses one unit of the rewarded quota, so 2 becomes 1. The coroutine below
                        // shows the button again after 60 seconds if any quota is left.
                        PlayerPrefs.SetInt("UnityRewardedAds", PlayerPrefs.GetInt("UnityRewardedAds") - 1);
                        StartCoroutine("RewardButtonEnableAfterSecond");
                    }
                }
            }
            else if (PlayerPrefs.GetInt("Max_RewardedAdsMobClicked") == 4)
            {
                if (AppLovin.IsIncentInterstitialReady())
                {
                    NoInternetAlert.SetActive(false);
                    RewardedAdsButton.SetActive(false);
                    StartCoroutine("RewardButtonEnableAfterSecond");
                    AppLovinAdManager.instance.ShowRewardedInterstitial();
                }
            }
            else if (PlayerPrefs.GetInt("Max_RewardedAdsMobClicked") == 3)
            {
                GoogleMobileAdsDemoScript._instance.ShowRewardBasedVideo();
            }
            else if (PlayerPrefs.GetInt("Max_RewardedAdsMobClicked") == 2)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    if (PlayerPrefs.GetInt("UnityRewardedAds") > 0)
                    {
                        NoInternetAlert.SetActive(false);
                        var options = new ShowOptions();
                        options.resultCallback = HandleShowResult;
                        Advertisement.Show("rewardedVideo", options);
                        RewardedAdsButton.SetActive(false);
                        PlayerPrefs.SetInt("UnityRewardedAds", PlayerPrefs.GetInt("UnityRewardedAds") - 1);

                        StartCoroutine("RewardButtonEnableAfterSecond");
                    }
                }
            }
            else if (PlayerPrefs.GetInt("Max_RewardedAdsMobClicked") == 1)
            {
                if (AppLovin.IsIncentInterstitialReady())
                {
                    NoInternetAlert.SetActive(false);
                    RewardedAdsButton.SetActive(false);
                    StartCoroutine("RewardButtonEnableAfterSecond");
                    AppLovinAdManager.instance.ShowRewardedInterstitial();
                }
            }

        }
    }
    public void ShowRewardedAds_DoubleCoin()
    {
        // Both flags are set before the connectivity check, so they change even when the device is
        // offline.
        doubleCoinFlag = 1;
        watchFor_500Coin = 0;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NoInternetAlert.SetActive(true);
        }
        else if(PlayerPrefs.GetInt("adsSwithFlag") == 0)
        {
            // "adsSwithFlag" switches between Unity (0) and Google (1) on each call. It flips even
            // when no Unity ad is ready or the quota is used up, in which case no ad is shown.
            PlayerPrefs.SetInt("adsSwithFlag", 1);
            if (Advertisement.IsReady("rewardedVideo"))
            {
                if (PlayerPrefs.GetInt("UnityRewardedAds") > 0)
                {
                    RewardedAdsButton.SetActive(false);
                    NoInternetAlert.SetActive(false);
                    var options = new ShowOptions();
                    options.resultCallback = HandleShowResult;
                    Advertisement.Show("rewardedVideo", options);
                    PlayerPrefs.SetInt("UnityRewardedAds", PlayerPrefs.GetInt("UnityRewardedAds") - 1);
                }
            }
        }
        else if(PlayerPrefs.GetInt("adsSwithFlag") == 1)
        {
            PlayerPrefs.SetInt("adsSwithFlag", 0);
            GoogleMobileAdsDemoScript._instance.ShowRewardBasedVideo();
        }
    }
    public void RewardedAdsFinished_DoubleCoin()
    {
        claimReaword.SetActive(true);
        // Adds the "CurrentCurrency" value to "Coins" a second time. For example, with 300 earned
        // and 1000 stored, Coins becomes 1300.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + PlayerPrefs.GetInt("CurrentCurrency"));
        doubleCoinFlag = 0;
    }
    public void RewardedAdsFinished_500Coin()
    {
        claimReaword.SetActive(true);
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 500);
        watchFor_500Coin = 0;
    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // When both flags are 1, both rewards are granted.
            case ShowResult.Finished:
                if(watchFor_500Coin == 1)
                {
                    RewardedAdsFinished_500Coin();
                }
                if(doubleCoinFlag == 1)
                {
                    RewardedAdsFinished_DoubleCoin();
                }
                break;
            // Skipped and Failed results only hide the claim panel; no reward is given and the
            // flags stay set.
            case ShowResult.Skipped:
                claimReaword.SetActive(false);
                break;
            case ShowResult.Failed:
                claimReaword.SetActive(false);
                break;
        }
    }
    public void CheckAdsIsReadyOrNot()
    {
        // Runs the same check as the polling coroutine, but only once and without waiting. When
        // offline, the button is left unchanged.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {

        }
        else
        {
            if (Advertisement.IsReady("rewardedVideo") || AppLovin.IsIncentInterstitialReady())
            {
                if (PlayerPrefs.GetInt("UnityRewardedAds") > 0)
                {
                    RewardedAdsButton.SetActive(true);
                    return;
                }
            }
            RewardedAdsButton.SetActive(false);
        }
    }
    public IEnumerator RewardButtonEnableAfterSecond()
    {
        // Called after a rewarded ad is shown; the button comes back only if some quota is left
        // after the wait.
        yield return new WaitForSeconds(60);
        if (PlayerPrefs.GetInt("UnityRewardedAds") > 0)
        {
            RewardedAdsButton.SetActive(true);
        }
    }
    public void close_watchVedeoClaimGameOver()
    {
        claimReaword.SetActive(false);
        // Coin text is refreshed only in the "Garage" scene. The home-page variant below refreshes
        // it in any scene.
        if (SceneManager.GetActiveScene().name == "Garage")
        {
            MainMenu.instance.UpdateAllCoinText();
        }
    }
    public void close_watchVedeoClaim_homePage()
    {
        claimReaword.SetActive(false);
        MainMenu.instance.UpdateAllCoinText();
    }
    public void close_InternetAlert()
    {
        NoInternetAlert.SetActive(false);
    }
}
