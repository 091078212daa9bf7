/*
 * Drives UnityAdManager through the shared example scene with text commands, then checks the
 * PlayerPrefs counters, the coin balances and the popups for rewarded, double-coin and skippable
 * ads. Which ad network showed an ad is read from the log lines each ad service prints when it
 * shows. Every test starts from a reset fixture, so the counters, the connectivity, the next Unity
 * Ads result and the popups are the same whichever test ran before.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[Collection("Game")]
public class AdTests
{
    GameFixture game;

    /// <summary>
    /// xUnit creates a new class instance for each test, so Reset runs before every test; the
    /// Collection attribute shares one GameFixture with PurchaseTests and keeps these tests from
    /// running in parallel with them.
    /// </summary>
    public AdTests(GameFixture game)
    {
        this.game = game;
        game.Reset();
    }

    [Fact]
    public void RewardedButtonShowsOnceReadyOnlyWhileRewardedAdsAreLeft()
    {
        game.Run("set UnityRewardedAds 1", "UnityAdManager.RewardedAdsAvailableOrNot");
        Assert.True(game.UI("RewardedAdsButton").activeSelf);
        game.Run("set UnityRewardedAds 0", "UnityAdManager.RewardedAdsAvailableOrNot");
        Assert.False(game.UI("RewardedAdsButton").activeSelf);
    }

    [Fact]
    public void SkippableAdShowsAndCountsDownOnlyOnlineAndNotStopped()
    {
        game.Run("set UnitySkippableAds 2", "UnityAdManager.UnityAdsSkipable");
        Assert.Equal(1, PlayerPrefs.GetInt("UnitySkippableAds"));
        game.Run("set _isStopUnitySkippableAds 1", "UnityAdManager.UnityAdsSkipable");
        Assert.Equal(1, PlayerPrefs.GetInt("UnitySkippableAds"));
        game.Run("set _isStopUnitySkippableAds 0", "offline", "UnityAdManager.UnityAdsSkipable");
        Assert.Equal(1, PlayerPrefs.GetInt("UnitySkippableAds"));
        game.Run("online", "UnityAdManager.UnityAdsSkipable", "UnityAdManager.UnityAdsSkipable");
        Assert.Equal(0, PlayerPrefs.GetInt("UnitySkippableAds"));
    }

    [Fact]
    public void RewardedAdPays500CoinsThroughEachNetwork()
    {
        game.Run("set UnityRewardedAds 9");
        foreach (int clicked in new[] { 6, 5, 4, 3, 2, 1 })
        {
            int coins = PlayerPrefs.GetInt("Coins");
            string log = game.Run("set Max_RewardedAdsMobClicked " + clicked, "UnityAdManager.ShowRewardedAds_500Coin");
            Assert.Equal(coins + 500, PlayerPrefs.GetInt("Coins"));
            Assert.True(game.UI("ClaimRewardPopup").activeSelf);
            Assert.Contains(clicked % 3 == 0 ? "Google" : clicked % 3 == 2 ? "Unity Ads" : "AppLovin", log);
        }
        // The counter is expected to fall from 9 to 7, two fewer, matching the two shows through
        // Unity Ads at clicks 5 and 2.
        Assert.Equal(7, PlayerPrefs.GetInt("UnityRewardedAds"));
    }

    [Fact]
    public void RewardedAdOfflineShowsTheAlertAndPaysNothing()
    {
        game.Run("set UnityRewardedAds 2", "set CurrentCurrency 300", "set Max_RewardedAdsMobClicked 5", "offline", "UnityAdManager.ShowRewardedAds_500Coin");
        Assert.True(game.UI("NoInternetAlert").activeSelf);
        game.Run("UnityAdManager.ShowRewardedAds_DoubleCoin");
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnityRewardedAds"));
        game.Run("UnityAdManager.close_InternetAlert");
        Assert.False(game.UI("NoInternetAlert").activeSelf);
        game.Run("online", "UnityAdManager.ShowRewardedAds_500Coin");
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void RewardedButtonComesBackSixtySecondsLaterWhileAdsAreLeft()
    {
        game.Run("set UnityRewardedAds 2", "set Max_RewardedAdsMobClicked 5", "UnityAdManager.CheckAdsIsReadyOrNot", "UnityAdManager.ShowRewardedAds_500Coin");
        Assert.False(game.UI("RewardedAdsButton").activeSelf);
        game.Run("wait 59");
        Assert.False(game.UI("RewardedAdsButton").activeSelf);
        game.Run("wait 1");
        Assert.True(game.UI("RewardedAdsButton").activeSelf);

        // The second show uses the last of the two rewarded ads, so after a full 60 seconds the
        // counter is 0 and the button stays hidden.
        game.Run("UnityAdManager.ShowRewardedAds_500Coin", "wait 60");
        Assert.Equal(0, PlayerPrefs.GetInt("UnityRewardedAds"));
        Assert.False(game.UI("RewardedAdsButton").activeSelf);
    }

    [Fact]
    public void DoubleCoinAlternatesUnityAndGoogle()
    {
        game.Run("set UnityRewardedAds 2", "set CurrentCurrency 300", "UnityAdManager.ShowRewardedAds_DoubleCoin");
        Assert.Equal(300, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnityRewardedAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("adsSwithFlag"));
        string log = game.Run("UnityAdManager.ShowRewardedAds_DoubleCoin");
        Assert.Contains("Google", log);
        Assert.Equal(600, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnityRewardedAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("adsSwithFlag"));
        Assert.Equal(0, UnityAdManager.instance.doubleCoinFlag);
    }

    [Fact]
    public void SkippedOrFailedUnityAdHidesTheClaimAndGivesNothing()
    {
        game.Run("set UnityRewardedAds 3", "set Max_RewardedAdsMobClicked 5");
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.nextResult = result;
            game.UI("ClaimRewardPopup").SetActive(true);
            game.Run("UnityAdManager.ShowRewardedAds_500Coin");
            Assert.False(game.UI("ClaimRewardPopup").activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        }
        Advertisement.nextResult = ShowResult.Finished;
        game.Run("set CurrentCurrency 300", "UnityAdManager.ShowRewardedAds_DoubleCoin");
        Assert.Equal(300, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void CheckAdsIsReadyOrNotShowsOrHidesTheButtonOnline()
    {
        game.Run("set UnityRewardedAds 1", "UnityAdManager.CheckAdsIsReadyOrNot");
        Assert.True(game.UI("RewardedAdsButton").activeSelf);
        game.Run("set UnityRewardedAds 0", "offline", "UnityAdManager.CheckAdsIsReadyOrNot");
        Assert.True(game.UI("RewardedAdsButton").activeSelf);
        game.Run("online", "UnityAdManager.CheckAdsIsReadyOrNot");
        Assert.False(game.UI("RewardedAdsButton").activeSelf);
    }

    [Fact]
    public void ClosingTheClaimRefreshesCoinTextsInGarageOrOnTheHomePage()
    {
        game.UI("ClaimRewardPopup").SetActive(true);
        game.Run("set Coins 700", "UnityAdManager.close_watchVedeoClaimGameOver");
        Assert.False(game.UI("ClaimRewardPopup").activeSelf);
        Assert.Null(game.scene.coinText.text);
        game.Run("scene Garage", "UnityAdManager.close_watchVedeoClaimGameOver");
        Assert.Equal("700", game.scene.coinText.text);
        game.UI("ClaimRewardPopup").SetActive(true);
        game.Run("scene MainMenu", "set Coins 800", "UnityAdManager.close_watchVedeoClaim_homePage");
        Assert.False(game.UI("ClaimRewardPopup").activeSelf);
        Assert.Equal("800", game.scene.coinText.text);
    }
}
