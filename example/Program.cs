// The start: it does the engine's part. GameScene builds what the game's scene would hold, plays frames
// and takes the commands of README.md, printing after each the PlayerPrefs values and the UI objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds every script and UI object the commands can reach. Run looks scripts up by their class
/// name, and the printout lists the ui objects in the order they were added.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Each command ends with one frame of this length, so Start calls and coroutines waiting for a
    /// next frame run, while timed waits move only 0.02 s nearer.
    /// </summary>
    public const double FrameSeconds = 0.02;
    public List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    public List<GameObject> ui = new List<GameObject>();
    public Text coinText;

    public static GameScene Build()
    {
        GameScene scene = new GameScene();
        // Sets the active scene name before any script wakes, so code reading GetActiveScene
        // during Awake or Start sees MainMenu.
        SceneManager.LoadScene("MainMenu");
        scene.Add<InAppPurchaseManager>();
        IAP_Methods popups = scene.Add<IAP_Methods>();
        // These fields are filled after Awake has run but before the first frame calls Start, so
        // Start already sees the popups.
        popups.coinPurchasedGo = scene.AddUI("CoinPurchasedPopup");
        popups.removeAdsGo = scene.AddUI("RemoveAdsPopup");
        UnityAdManager ads = scene.Add<UnityAdManager>();
        ads.NoInternetAlert = scene.AddUI("NoInternetAlert");
        ads.RewardedAdsButton = scene.AddUI("RewardedAdsButton");
        ads.claimReaword = scene.AddUI("ClaimRewardPopup");
        // The coin text is kept out of ui, so it never appears in the Active UI list and is
        // printed on its own instead.
        scene.coinText = new GameObject("CoinText").AddComponent<Text>();
        scene.Add<MainMenu>().coinTexts = new Text[] { scene.coinText };
        scene.Add<GoogleMobileAdsDemoScript>();
        scene.Add<AppLovinAdManager>();
        // The first frame starts the scripts; the store answers on the second.
        Engine.PlayFrame(FrameSeconds);
        Engine.PlayFrame(FrameSeconds);
        return scene;
    }
    /// <summary>
    /// The GameObject is named after the type, which is the name Run matches commands against;
    /// AddComponent runs Awake at once and registers the script so that the next PlayFrame calls
    /// its Start.
    /// </summary>
    T Add<T>() where T : MonoBehaviour, new()
    {
        T script = new GameObject(typeof(T).Name).AddComponent<T>();
        scripts.Add(script);
        return script;
    }
    /// <summary>
    /// Every UI object starts inactive, so it appears under Active UI only after a script activates
    /// it.
    /// </summary>
    GameObject AddUI(string name)
    {
        GameObject uiObject = new GameObject(name);
        uiObject.SetActive(false);
        ui.Add(uiObject);
        return uiObject;
    }
    /// <summary>
    /// Tries the command forms in order: set, offline or online, platform, scene, wait, then
    /// Script.Method; anything else prints an unknown-command line. Every command, known or not,
    /// ends with one short frame and then prints all PlayerPrefs, sorted by key, and the names of
    /// the active UI objects.
    /// </summary>
    public void Run(string command)
    {
        // Repeated spaces give no empty words; words[0] would fail on a blank command, which is
        // why Main passes only trimmed, non-blank lines.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string[] call = words[0].Split('.');
        // Only a first word with exactly one dot names a script, for example
        // UnityAdManager.ShowRewardedAds_500Coin splits into the class name and the method; set,
        // wait and the others have no dot, so script and method stay null.
        MonoBehaviour script = call.Length == 2 ? scripts.Find(s => s.GetType().Name == call[0]) : null;
        // Only public instance methods that take no arguments and are declared on the script's own
        // class qualify, so inherited members such as StartCoroutine can't be called this way.
        MethodInfo method = script == null ? null : script.GetType().GetMethod(call[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        int number = 0;
        RuntimePlatform platform;
        // A value that isn't an integer, as in "set Coins abc", matches no branch and ends as an
        // unknown command.
        if (words.Length == 3 && words[0] == "set" && int.TryParse(words[2], out number))
        {
            PlayerPrefs.SetInt(words[1], number);
        }
        else if (command == "offline" || command == "online")
        {
            Application.internetReachability = command == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        else if (words.Length == 2 && words[0] == "platform" && Enum.TryParse(words[1], out platform))
        {
            Application.platform = platform;
        }
        else if (words.Length == 2 && words[0] == "scene")
        {
            SceneManager.LoadScene(words[1]);
        }
        else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out number))
        {
            // The wait is N frames of one second each. A 60-second wait started by a command at
            // time T wakes at T+60: after "wait 59" the clock stands near T+59.04, and a following
            // "wait 1" passes T+60.
            for (int second = 0; second < number; second++)
            {
                Engine.PlayFrame(1);
            }
        }
        else if (words.Length == 1 && method != null)
        {
            method.Invoke(script, null);
        }
        else
        {
            Console.WriteLine("Unknown command: " + command);
        }
        // This extra frame lets newly added components start and lets coroutines that yielded null
        // resume before the state is printed.
        Engine.PlayFrame(FrameSeconds);
        List<string> prefs = new List<string>();
        foreach (KeyValuePair<string, int> pref in PlayerPrefs.values)
        {
            prefs.Add(pref.Key + "=" + pref.Value);
        }
        List<string> active = new List<string>();
        foreach (GameObject uiObject in ui)
        {
            if (uiObject.activeSelf)
            {
                active.Add(uiObject.name);
            }
        }
        Console.WriteLine("PlayerPrefs: " + string.Join(" ", prefs));
        // A coin text that was never set prints as empty.
        Console.WriteLine("Active UI: " + string.Join(" ", active) + "; coin text: " + coinText.text);
    }
}

public static class Program
{
    /// <summary>
    /// Reads standard input until it ends, echoing each non-blank line with "&gt; " before running
    /// it trimmed.
    /// </summary>
    public static void Main()
    {
        GameScene scene = GameScene.Build();
        string command;
        while ((command = Console.ReadLine()) != null)
        {
            if (command.Trim() != "")
            {
                Console.WriteLine("> " + command);
                scene.Run(command.Trim());
            }
        }
    }
}
