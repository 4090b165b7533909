/*
 * Checks CytarenSdk started in the editor with no device set up, with each body run through
 * Fresh.Run so the SDK's statics start empty. The tests cover keeping a single instance, the
 * timing of big-native preloads, instant rewards for rewarded video, and switching debug logging
 * on and off.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests {
    public class EditorTests {
        [Fact]
        public void StartUpKeepsTheFirstNamedInstanceInNoAds() => Fresh.Run(() => {
            var sdk = Game.Start();
            Game.Start();
            Engine.Run(3);

            // Game.Start names each host "Game", so this name shows the first instance renamed its
            // own object.
            Assert.Equal("CytarenSdk", sdk.gameObject.name);
            Assert.Same(sdk, CytarenSdk.Instance);
            Assert.True(CytarenSdk.IsNoAds);
            // The copy destroyed itself, so only the first one preloads.
            Assert.Equal(1, Game.Logged("LoadBigNative"));
        });

        [Fact]
        public void PreloadsComeAfterTwoAndAHalfSecondsThenEverySeventy() => Fresh.Run(() => {
            Game.Start();
            // 2.4 seconds is short of the first preload; the 0.4 that follows crosses 2.5.
            Engine.Run(2.4f);
            Assert.Equal(0, Game.Logged("LoadBigNative"));
            Engine.Run(0.4f);
            Assert.Equal(1, Game.Logged("LoadBigNative"));
            // Adding 67 seconds brings the total to about 69.8, still short of the next preload,
            // which falls within the following 0.4.
            Engine.Run(67);
            Assert.Equal(1, Game.Logged("LoadBigNative"));
            Engine.Run(0.4f);
            Assert.Equal(2, Game.Logged("LoadBigNative"));
        });

        [Fact]
        public void RewardedVideoInNoAdsRewardsAtOnce() => Fresh.Run(() => {
            Game.Start();
            int rewards = 0;
            CytarenSdk.PlayVideo(() => rewards++);
            // A null callback must neither throw nor count as a reward.
            CytarenSdk.PlayVideo(null);
            Assert.Equal(1, rewards);
        });

        [Fact]
        public void LogDLogsOnlyWhileDebugLogIsSet() => Fresh.Run(() => {
            var sdk = Game.Start();
            sdk.ShowBannerTop();
            sdk.DEBUG_LOG = false;
            sdk.ShowBannerBottom();
            Assert.Equal(1, Game.Logged("<color=#00FFFFFF>ShowBannerTop</color>"));
            Assert.Equal(0, Game.Logged("ShowBannerBottom"));
        });
    }
}
