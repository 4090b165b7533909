/*
 * Checks the editor simulation through what OnGUI draws. Game.Frame steps one frame and joins
 * GUI.drawn, and GUI.Click presses the drawn close buttons. The positions fit a 1280 by 720
 * screen.
 */
using UnityEngine;
using Xunit;

namespace Tests {
    public class SimulationTests {
        /// <summary>
        /// The 500-square texture is centred, at (1280-500)/2 = 390 and (720-500)/2 = 110. Its
        /// 100-wide button sits at 390+500-100 = 790, so a click at (800, 120) lands on it.
        /// </summary>
        const string Interstitial = "Texture (390, 110, 500, 500); Button X (790, 110, 100, 50)";
        /// <summary>
        /// The full video covers the screen, and its button sits at 1280-100 = 1180, so a click at
        /// (1200, 10) lands on it.
        /// </summary>
        const string FullVideo = "Texture (0, 0, 1280, 720); Button X (1180, 0, 100, 50)";

        [Fact]
        public void BannersHoldOneEdgeAtATime() => Fresh.Run(() => {
            var sdk = Game.Start();
            sdk.ShowBannerTop();
            Assert.Equal("Texture (0, 0, 1280, 100)", Game.Frame());
            sdk.ShowBannerBottom();
            // The bottom banner sits at 720-100 = 620 and replaces the top one.
            Assert.Equal("Texture (0, 620, 1280, 100)", Game.Frame());
            sdk.CloseBanner();
            Assert.Equal("", Game.Frame());
        });

        [Fact]
        public void BigNativeShowsOnlyOnceLoaded() => Fresh.Run(() => {
            var sdk = Game.Start();
            sdk.ShowBigNativeTop();
            Assert.Equal(1, Game.Logged("You need LoadBigNative first"));
            Assert.Equal("", Game.Frame());
            // The refused show still leads to one LoadBigNative being logged.
            Assert.Equal(1, Game.Logged("LoadBigNative</color>"));

            // Three seconds passes the 2.5-second preload, so the show now draws.
            Engine.Run(3);
            sdk.ShowBigNativeTop();
            Assert.Equal("Texture (0, 0, 1280, 300)", Game.Frame());
            sdk.LoadBigNativeNormal();
            // Loading again hides the native ad that was shown.
            Assert.Equal("", Game.Frame());
            sdk.ShowBigNativeBottom();
            // The bottom native ad sits at 720-300 = 420.
            Assert.Equal("Texture (0, 420, 1280, 300)", Game.Frame());
            sdk.CloseBigNative();
            Assert.Equal("", Game.Frame());
        });

        [Fact]
        public void InterstitialClosesByItsButtonAndShowsOncePerThreeMinutesByTime() => Fresh.Run(() => {
            var sdk = Game.Start();
            sdk.ShowInterstitial();
            Assert.Equal(Interstitial, Game.Frame());
            GUI.Click(800, 120);
            // The frame after the click handles it, and only the frame after that draws nothing.
            Game.Frame();
            Assert.Equal("", Game.Frame());

            // Right after a manual interstitial, the timed one is refused until 180 seconds pass.
            sdk.ShowInterstitialTime();
            Assert.Equal("", Game.Frame());
            Engine.Run(180);
            sdk.ShowInterstitialTime();
            Assert.Equal(Interstitial, Game.Frame());
            GUI.Click(800, 120);
            Game.Frame();
            sdk.ShowInterstitialTime();
            Assert.Equal("", Game.Frame());
        });

        [Fact]
        public void ErsansanTestTimesInterstitialsAndFullVideos() => Fresh.Run(() => {
            var sdk = Game.Start();
            // The extra frame lets the SDK take up the flag before any ad call.
            sdk.TEST_ERSANSAN = true;
            Game.Frame();
            sdk.ShowInterstitial();
            Assert.Equal(Interstitial, Game.Frame());
            GUI.Click(800, 120);
            Game.Frame();

            Engine.Run(30);
            // At about 30 seconds, neither the interstitial nor the full video is allowed yet.
            sdk.ShowInterstitial();
            CytarenSdk.PlayFullVideoTime();
            Assert.Equal("", Game.Frame());
            // By about 61 seconds the interstitial shows again.
            Engine.Run(31);
            sdk.ShowInterstitial();
            Assert.Equal(Interstitial, Game.Frame());
            GUI.Click(800, 120);
            Game.Frame();

            // At about 181 seconds the full video plays. After it is closed, another 181 seconds
            // makes ShowInterstitial bring up the full video.
            Engine.Run(120);
            CytarenSdk.PlayFullVideoTime();
            Assert.Equal(FullVideo, Game.Frame());
            GUI.Click(1200, 10);
            Game.Frame();
            Engine.Run(181);
            sdk.ShowInterstitial();
            Assert.Equal(FullVideo, Game.Frame());
        });
    }
}
