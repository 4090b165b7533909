using System;
using android.app;
using com.unity3d.player;
using UnityEngine;
using Xunit;

namespace Tests {
    public class DeviceTests {
        [Fact]
        public void StartUpWithAdsReadsThePluginShowsTheAdviceAndQuitsOnTheSignature() => Fresh.Run(() => {
            var sdk = Game.StartOnDevice("OPPO");

            Assert.False(CytarenSdk.IsNoAds);
            Assert.Equal(AdSdkType.OPPO, sdk.CurrentSdkType);
            foreach (var call in new[] { "isNoAds()", "getSdkType()", "getPredefinedPackageName()", "getPredefinedBluepr()" }) {
                Assert.Equal(1, Game.Called(call));
            }
            Assert.Contains(UnityPlayerActivity.calls, call => call.StartsWith("Toast.show(健康游戏忠告："));
            Assert.Equal(1, Application.quitCount);
        });

        [Fact]
        public void StartUpInNoAdsTakesTheSdkTypeFromMetaDataAndRunsNoCheck() => Fresh.Run(() => {
            // With noAds neither getSdkType nor the fingerprint is asked, so ERSANSAN has to come
            // from the meta data, and nothing quits.
            var sdk = Game.StartOnDevice("ERSANSAN", noAds: true);

            Assert.True(CytarenSdk.IsNoAds);
            Assert.Equal(AdSdkType.ERSANSAN, sdk.CurrentSdkType);
            Assert.Equal(0, Game.Called("getSdkType()"));
            Assert.Equal(0, Game.Called("getPredefinedBluepr()"));
            Assert.Equal(0, Application.quitCount);
        });

        [Theory]
        [InlineData("umeng-key", "StartWithAppKeyAndChannelId(umeng-key, com.example.game)")]
        [InlineData("", "")]
        public void AnalyticsStartWithThePluginsKey(string key, string started) => Fresh.Run(AnalyticsStart, key, started);

        /// <summary>
        /// A key starts Umeng once, with the package name as the channel. The second InlineData
        /// case expects no Umeng call at all when the key is empty.
        /// </summary>
        static void AnalyticsStart(string key, string started) {
            UnityPlayerActivity.analysisKey = key;
            Game.StartOnDevice("OPPO");
            Assert.Equal(started, string.Join("; ", Umeng.Analytics.calls));
        }

        [Fact]
        public void BannerBigNativeAndInterstitialReachThePlugin() => Fresh.Run(() => {
            var sdk = Game.StartOnDevice("OPPO");
            sdk.ShowBannerTop();
            sdk.ShowBannerBottom();
            sdk.CloseBanner();
            sdk.ShowBigNativeTop();
            Assert.True(sdk.IsBigNativeAdReady());
            sdk.ShowBigNativeBottom();
            sdk.CloseBigNative();
            Assert.False(sdk.IsInterAdReady());
            sdk.ShowInterstitial();

            // Top and bottom map to offsets 0 and 1. ShowBigNativeTop leaves no showBigNativeAd(0)
            // although the ad counts as ready, and showInterstitialAd still reaches the plugin
            // after IsInterAdReady said false.
            var calls = new[] { "showBanner(0)", "showBanner(1)", "closeBanner()", "loadBigNativeAd(-1, -1)", "showBigNativeAd(1)", "closeBigNativeAd()", "showInterstitialAd()" };
            foreach (var call in calls) Assert.Equal(1, Game.Called(call));
            Assert.Equal(0, Game.Called("showBigNativeAd(0)"));
        });

        [Fact]
        public void RewardedVideoRewardsOnceAtTheNextFrameAndReloadsAtMostOnceAMinute() => Fresh.Run(() => {
            UnityPlayerActivity.analysisKey = "umeng-key";
            var sdk = Game.StartOnDevice("OPPO");
            int rewards = 0;
            Action reward = () => rewards++;
            CytarenSdk.PlayVideo(reward);
            Assert.Equal(1, Game.Called("playVideo()"));
            Assert.Equal(0, rewards);
            Engine.Step(0.1f);
            Assert.Equal(1, rewards);
            // The Umeng event is labelled with the reward delegate's method name, and calling
            // WatchVideoSuccess again adds no second reward.
            Assert.Contains("Event(kanshipin, " + reward.Method.Name + ")", Umeng.Analytics.calls);
            sdk.WatchVideoSuccess();
            Assert.Equal(1, rewards);

            // 61 seconds later the used-up video is reloaded once, giving a count of 2 (the
            // preload plus this one). An immediate second PlayVideo falls within the minute and
            // loads nothing.
            Engine.Run(61);
            CytarenSdk.PlayVideo(reward);
            Assert.False(sdk.IsVideoReady());
            Assert.Equal(2, Game.Called("loadVideo()"));
            CytarenSdk.PlayVideo(reward);
            Assert.False(sdk.IsVideoReady());
            Assert.Equal(2, Game.Called("loadVideo()"));
        });

        [Fact]
        public void PreloadsReachThePlugin() => Fresh.Run(() => {
            var sdk = Game.StartOnDevice("OPPO");
            // Run(3) is 30 frames of 0.1 s and brings one video and one big-native load but no
            // interstitial. 68 more seconds, 71 in all, bring the second of each and the first
            // interstitial.
            Engine.Run(3);
            Assert.Equal(1, Game.Called("loadVideo()"));
            Assert.Equal(1, Game.Called("loadBigNativeAd(-1, -1)"));
            Assert.Equal(0, Game.Called("loadInterstitialAd()"));
            Engine.Run(68);
            Assert.Equal(2, Game.Called("loadVideo()"));
            Assert.Equal(2, Game.Called("loadBigNativeAd(-1, -1)"));
            Assert.Equal(1, Game.Called("loadInterstitialAd()"));
            Assert.True(sdk.IsInterAdReady());
        });

        [Fact]
        public void QuitWithAdsGoesThroughThePlugin() => Fresh.Run(() => {
            // With ads, quitting is handed to the plugin's quitGame.
            Game.StartOnDevice("OPPO").OnQuitGame();
            Assert.Equal(1, Game.Called("quitGame()"));
        });

        [Fact]
        public void QuitInNoAdsAsksInADialog() => Fresh.Run(() => {
            var sdk = Game.StartOnDevice("OPPO", noAds: true);
            sdk.OnQuitGame();
            Assert.Equal(1, Game.Called("AlertDialog.show(确认退出？)"));
            // 取消 is the negative button, so the dialog closes and nothing quits.
            AlertDialog.shown.press("取消");
            Assert.Null(AlertDialog.shown);
            Assert.Equal(0, Application.quitCount);

            sdk.OnQuitGame();
            AlertDialog.shown.press("确定");
            Assert.Equal(0, java.lang.System.exitStatus);
            Assert.Equal(1, Application.quitCount);
        });

        [Fact]
        public void HelpersReachTheDevice() => Fresh.Run(() => {
            UnityPlayerActivity.metaData["CHANNEL"] = "store";
            var sdk = Game.StartOnDevice("OPPO");
            sdk.ShowYinSiContents();
            CytarenSdk.JumpLeisureSubject();
            CytarenSdk.showToast("hello");
            sdk.StopVibrate();
            sdk.PlayVibrate(200);

            Assert.Equal("store", sdk.GetMetaValue("CHANNEL"));
            foreach (var call in new[] { "showPrivacyInGame()", "jumpLeisureSubject()", "Toast.show(hello)", "cancel()" }) {
                Assert.Equal(1, Game.Called(call));
            }
            // StopVibrate reaches the vibrator's cancel, yet PlayVibrate(200) must leave no
            // vibrate(200) on record.
            Assert.Equal(0, Game.Called("vibrate(200)"));
        });
    }
}
