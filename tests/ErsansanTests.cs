using com.unity3d.player;
using UnityEngine;
using Xunit;

namespace Tests {
    public class ErsansanTests {
        /// <summary>
        /// A null mode means no server answers, so it ends up on the same 60/180 intervals as a
        /// mode that does not parse.
        /// </summary>
        [Theory]
        [InlineData("3", 15, 30)]
        [InlineData("4", 30, 90)]
        [InlineData(null, 60, 180)]
        [InlineData("not a number", 60, 180)]
        public void TheModeSetsTheIntervals(string mode, int inter, int full) => Fresh.Run(ModeSetsTheIntervals, mode, inter, full);

        /// <summary>
        /// With mode "3": the interstitial shows at 0, is refused at 14 and shows again at 16. By
        /// 31 seconds the 30-second full-screen interval has passed, and ShowInterstitial reaches
        /// playFullVideo.
        /// </summary>
        static void ModeSetsTheIntervals(string mode, int inter, int full) {
            var sdk = Game.StartErsansan(mode);
            sdk.ShowInterstitial();
            Engine.Run(inter - 1);
            sdk.ShowInterstitial();
            Assert.Equal(1, Game.Called("showInterstitialAd()"));
            Engine.Run(2);
            sdk.ShowInterstitial();
            Assert.Equal(2, Game.Called("showInterstitialAd()"));
            Assert.Equal(0, Game.Called("playFullVideo()"));
            Engine.Run(full - inter);
            sdk.ShowInterstitial();
            Assert.Equal(1, Game.Called("playFullVideo()"));
        }

        [Fact]
        public void Mode99QuitsAtTheNextAd() => Fresh.Run(() => {
            var sdk = Game.StartErsansan("99");
            // The count is read first so the check stays relative to any earlier quits.
            int quits = Application.quitCount;
            sdk.ShowInterstitial();
            Assert.Equal(0, Game.Called("showInterstitialAd()"));
            Assert.Equal(quits + 1, Application.quitCount);
        });

        [Fact]
        public void AnEmptyServiceIdAsksNoServer() => Fresh.Run(() => {
            using (var server = new AdModeServer("3")) {
                Game.adModeServer = server.url;
                // Unlike StartErsansan, this leaves UnityPlayerActivity.serviceId unset in the
                // fresh statics, so the running server must receive no request at all.
                Game.StartOnDevice("ERSANSAN");
                Assert.Equal(1, Game.Logged("Ersansan.serviceId==null"));
                Assert.Equal(0, server.requests);
            }
        });
    
        [Fact]
        public void RewardedVideoGoesThroughErsansan() => Fresh.Run(() => {
            Game.StartErsansan("3");
            int rewards = 0;
            CytarenSdk.PlayVideo(() => rewards++);
            Assert.Equal(1, Game.Called("playVideo()"));
            // The reward arrives a frame after playVideo, not during the call.
            Engine.Step(0.1f);
            Assert.Equal(1, rewards);
        });

        [Fact]
        public void PlayFullVideoTimePlaysOncePerFullScreenInterval() => Fresh.Run(() => {
            Game.StartErsansan("3");
            CytarenSdk.PlayFullVideoTime();
            Engine.Run(30);
            // Of three calls spread over 30 seconds, only one reaches playFullVideo.
            CytarenSdk.PlayFullVideoTime();
            CytarenSdk.PlayFullVideoTime();
            Assert.Equal(1, Game.Called("playFullVideo()"));
        });

        [Theory]
        [InlineData(true, "4", 2)]
        [InlineData(false, "4", 0)]
        [InlineData(true, "3", 0)]
        public void ThreeMinuteFullVideoNeedsTheFlagAndMode4(bool threeMinutes, string mode, int played) => Fresh.Run(ThreeMinuteFullVideo, threeMinutes, mode, played);

        /// <summary>
        /// 361 seconds takes in two 180-second marks, so both the flag and mode "4" give two plays.
        /// If either is missing, nothing plays.
        /// </summary>
        static void ThreeMinuteFullVideo(bool threeMinutes, string mode, int played) {
            UnityPlayerActivity.threeMinutes = threeMinutes;
            Game.StartErsansan(mode);
            Engine.Run(361);
            Assert.Equal(played, Game.Called("playFullVideo()"));
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void PlayVibrateNeedsAVibrator(bool hasVibrator, int vibrated) => Fresh.Run(PlayVibrate, hasVibrator, vibrated);

        static void PlayVibrate(bool hasVibrator, int vibrated) {
            UnityPlayerActivity.hasVibrator = hasVibrator;
            Game.StartErsansan("3").PlayVibrate(200);
            Assert.Equal(vibrated, Game.Called("vibrate(200)"));
        }

        [Fact]
        public void JumpLeisureSubjectRefusesErsansan() => Fresh.Run(() => {
            Game.StartErsansan("3");
            CytarenSdk.JumpLeisureSubject();
            Assert.Equal(1, Game.Logged("JumpLeisureSubject Failed !   CurrentSdkType==ERSANSAN"));
            Assert.Equal(0, Game.Called("jumpLeisureSubject()"));
        });
    }
}
