/*
 * Checks InAppPurchaseManager against StoreController. It covers the connection made at start, the
 * store ids requested for the six products, approved and declined purchases, a manager that never
 * connected, and restoring on Apple and on other platforms. StoreController.approvePurchases,
 * cleared by every Reset, decides whether a purchase reaches ProcessPurchase or fails as declined.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[Collection("Game")]
public class PurchaseTests
{
    GameFixture game;

    public PurchaseTests(GameFixture game)
    {
        this.game = game;
        game.Reset();
    }

    [Fact]
    public void StoreConnectsAtStartWithAllSixProducts()
    {
        // The store connects during GameScene.Build, so its log lines are found in the fixture's
        // startLog rather than in a Run, and the two lines are expected to be consecutive.
        Assert.Contains("Initialize Success" + System.Environment.NewLine + "OnInitialized: PASS", game.startLog);
        string log = game.Run("InAppPurchaseManager.BuyRemoveAds", "InAppPurchaseManager.BuyIAP_10_000Coin", "InAppPurchaseManager.BuyIAP_20_000Coin",
            "InAppPurchaseManager.BuyIAP_40_000Coin", "InAppPurchaseManager.BuyIAP_60_000Coin", "InAppPurchaseManager.BuyIAP_100_000Coin");
        // Each buy call is expected to log the full store id, made of a shared prefix and the
        // product's suffix.
        foreach (string id in new[] { "removeads", "10_000coin", "20_000coin", "40_000coin", "60_000coin", "100_000coin" })
        {
            Assert.Contains("Purchasing product asychronously: 'com.renratro.real.bike.rider." + id + "'", log);
        }
        Assert.DoesNotContain("BuyProductID: FAIL", log);
    }

    [Fact]
    public void BuyingDoesNothingBeforeTheStoreConnectsOrAfterItFails()
    {
        // A second manager is destroyed at Awake and never starts: its store is not connected.
        InAppPurchaseManager unconnected = new GameObject("Spare").AddComponent<InAppPurchaseManager>();
        // Approval is switched on so that a purchase reaching the store would change Currency or
        // AdsAvailable; the checks show that neither changes.
        StoreController.approvePurchases = true;
        string log = game.Log(() =>
        {
            // OnInitializeFailed is called by hand to check its log line; buying and restoring
            // afterwards are expected to start no purchase.
            unconnected.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
            unconnected.BuyIAP_10_000Coin();
            unconnected.RestoreAds();
        });
        Assert.Contains("OnInitializeFailed InitializationFailureReason:PurchasingUnavailable", log);
        Assert.DoesNotContain("Purchasing product", log);
        Assert.Equal(0, PlayerPrefs.GetInt("Currency"));
        Assert.Equal(0, PlayerPrefs.GetInt("AdsAvailable"));
    }

    [Fact]
    public void ApprovedCoinPackAddsItsAmountAndShowsThePopup()
    {
        StoreController.approvePurchases = true;
        int currency = 0;
        foreach ((string pack, int amount) in new[] { ("10_000", 10000), ("20_000", 20000), ("40_000", 40000), ("60_000", 60000), ("100_000", 100000) })
        {
            game.UI("CoinPurchasedPopup").SetActive(false);
            game.Run("InAppPurchaseManager.BuyIAP_" + pack + "Coin");
            currency += amount;
            Assert.Equal(currency, PlayerPrefs.GetInt("Currency"));
            Assert.True(game.UI("CoinPurchasedPopup").activeSelf);
        }
    }

    [Fact]
    public void UnpaidStoreDeclinesAndAddsNothing()
    {
        string log = game.Run("InAppPurchaseManager.BuyIAP_100_000Coin");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.renratro.real.bike.rider.100_000coin', PurchaseFailureReason: PaymentDeclined", log);
        Assert.Equal(0, PlayerPrefs.GetInt("Currency"));
        Assert.False(game.UI("CoinPurchasedPopup").activeSelf);
    }

    [Fact]
    public void ApprovedRemoveAdsSetsAdsAvailableAndShowsItsPopup()
    {
        StoreController.approvePurchases = true;
        game.Run("InAppPurchaseManager.RestoreAds");
        Assert.Equal(1, PlayerPrefs.GetInt("AdsAvailable"));
        Assert.True(game.UI("RemoveAdsPopup").activeSelf);
    }

    [Fact]
    public void RestorePurchasesRestoresOnAppleDevicesOnly()
    {
        StoreController.approvePurchases = true;
        string log = game.Run("platform IPhonePlayer", "InAppPurchaseManager.RestorePurchases");
        Assert.Contains("RestorePurchases continuing: True", log);
        Assert.Equal(1, PlayerPrefs.GetInt("AdsAvailable"));

        PlayerPrefs.SetInt("AdsAvailable", 0);
        log = game.Run("platform LinuxPlayer", "InAppPurchaseManager.RestorePurchases");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", log);
        Assert.Equal(0, PlayerPrefs.GetInt("AdsAvailable"));
    }
}
