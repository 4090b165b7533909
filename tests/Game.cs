using System.Linq;
using com.unity3d.player;
using UnityEngine;

namespace Tests {
    /// <summary>
    /// Starts CytarenSdk as a game does: a GameObject with the component added.
    /// </summary>
    static class Game {
        /// <summary>
        /// The ad-mode server that each start points at: a closed loopback port unless a test starts one.
        /// </summary>
        public static string adModeServer = "http://127.0.0.1:9";

        public static CytarenSdk Start() {
            CytarenSdk.adTypeServerUrl = adModeServer;
            return new GameObject("Game").AddComponent<CytarenSdk>();
        }

        /// <summary>
        /// Starts on the device stand-in, with sdkType as the plugin's answer and the SDK_TYPE meta-data.
        /// </summary>
        public static CytarenSdk StartOnDevice(string sdkType, bool noAds = false) {
            Application.platform = RuntimePlatform.Android;
            UnityPlayerActivity.sdkType = sdkType;
            UnityPlayerActivity.metaData["SDK_TYPE"] = sdkType;
            UnityPlayerActivity.noAds = noAds;
            return Start();
        }

        /// <summary>
        /// Starts an ERSANSAN build with ads and steps the frame that reads the mode of its ad-mode
        /// server; with a null mode, no server answers.
        /// </summary>
        public static CytarenSdk StartErsansan(string mode) {
            UnityPlayerActivity.serviceId = "service-1";
            using (var server = new AdModeServer(mode ?? "")) {
                adModeServer = server.url;
                if (mode == null) server.Dispose();
                var sdk = StartOnDevice("ERSANSAN");
                Engine.Step(0.1f);
                return sdk;
            }
        }

        public static int Called(string call) {
            return UnityPlayerActivity.calls.Count(c => c == call);
        }

        /// <summary>
        /// Steps one frame and answers what its OnGUI drew.
        /// </summary>
        public static string Frame() {
            Engine.Step(0.1f);
            return string.Join("; ", GUI.drawn);
        }

        public static int Logged(string text) {
            return Debug.logs.Count(line => line.Contains(text));
        }
    }
}
