using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The managers live as long as the game: the example's scene is built once and the tests share it.
public class GameFixture
{
    public GameScene scene;
    public string startLog;

    public GameFixture()
    {
        startLog = Log(() => scene = GameScene.Build());
    }
    public string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
    public string Run(params string[] commands)
    {
        return Log(() => Array.ForEach(commands, scene.Run));
    }
    public GameObject UI(string name)
    {
        return scene.ui.Find(uiObject => uiObject.name == name);
    }
    // Lets the pending coroutines run out, then puts the device, the services and the scene back as at start.
    public void Reset()
    {
        Run("wait 61");
        PlayerPrefs.values.Clear();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.platform = RuntimePlatform.LinuxPlayer;
        StoreController.approvePurchases = false;
        Advertisement.nextResult = ShowResult.Finished;
        UnityAdManager.instance.watchFor_500Coin = 0;
        UnityAdManager.instance.doubleCoinFlag = 0;
        scene.ui.ForEach(uiObject => uiObject.SetActive(false));
        scene.coinText.text = null;
        Run("scene MainMenu");
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
