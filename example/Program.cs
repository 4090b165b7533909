// Plays the engine's part: starts CytarenSdk on a GameObject, steps frames and calls its jobs as a
// game would, and stops when Application.Quit is called. Arguments "android SDK_TYPE [noads]"
// start it on the device stand-in instead of the editor.
using System;
using System.Linq;
using android.app;
using com.unity3d.player;
using UnityEngine;

static class Program {
    static void Main(string[] args) {
        if (args.FirstOrDefault() == "android") {
            Application.platform = RuntimePlatform.Android;
            UnityPlayerActivity.sdkType = args.ElementAtOrDefault(1) ?? "OPPO";
            UnityPlayerActivity.metaData["SDK_TYPE"] = UnityPlayerActivity.sdkType;
            UnityPlayerActivity.noAds = args.Contains("noads");
            UnityPlayerActivity.analysisKey = "example-key";
            UnityPlayerActivity.serviceId = "example-service";
        }
        var adModeServer = new AdModeServer("4");
        CytarenSdk.adTypeServerUrl = adModeServer.url;
        var sdk = new GameObject("Game").AddComponent<CytarenSdk>();
        Play(3);
        Do("ShowBannerTop", sdk.ShowBannerTop);
        Do("ShowBigNativeBottom", sdk.ShowBigNativeBottom);
        Do("ShowInterstitial", sdk.ShowInterstitial);
        Do("click the interstitial's close button", () => GUI.Click(800, 120));
        Do("PlayVideo", () => CytarenSdk.PlayVideo(() => Debug.Log("reward: 100 coins")));
        Do("CloseBanner", sdk.CloseBanner);
        Do("OnQuitGame", sdk.OnQuitGame);
        Do("press 确定", () => AlertDialog.shown?.press("确定"));
    }

    static void Do(string job, Action call) {
        Console.WriteLine("> " + job);
        call();
        Play(1);
        if (GUI.drawn.Count > 0) Console.WriteLine("  drawn: " + string.Join("; ", GUI.drawn));
    }

    /// <summary>
    /// Steps frames through seconds of game time; stops the program once the game has quit.
    /// </summary>
    static void Play(float seconds) {
        for (int i = 0; i < seconds * 10 && Application.quitCount == 0; i++) Engine.Step(0.1f);
        if (Application.quitCount > 0) Environment.Exit(0);
    }
}
