// Stand-in for the Android device and its ad plugin, reached through the bridge (AndroidJava.cs)
// by their Java class names: the activity with the plugin's static methods, and the Android and
// Java classes that CytarenSdk names. Its answers come from settings that the host gives before
// the start; each plugin call and each toast, dialog and vibration is printed and kept in
// UnityPlayerActivity.calls.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using android.content.pm;
using android.os;
using com.unity3d.player;
using UnityEngine;

namespace com.unity3d.player {
    public static class UnityPlayer {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        public static void UnitySendMessage(string objectName, string methodName, string message) {
            Engine.SendMessage(objectName, methodName, message);
        }
    }

    /// <summary>
    /// The game's activity with the ad plugin's static methods. A load makes that kind of ad ready
    /// and a show uses it up.
    /// </summary>
    public class UnityPlayerActivity {
        public static bool noAds;
        public static string sdkType = "OPPO";
        public static string serviceId = string.Empty;
        public static bool threeMinutes;
        public static string analysisKey = string.Empty;
        public static readonly Dictionary<string, string> metaData = new Dictionary<string, string>();
        public static string packageName = "com.example.game";
        public static bool hasVibrator = true;

        public static readonly List<string> calls = new List<string>();
        static bool bigNativeReady, interReady, videoReady;

        internal static void Record(string method, params object[] args) {
            string call = method + "(" + string.Join(", ", args) + ")";
            calls.Add(call);
            Console.WriteLine("device: " + call);
        }

        public static bool isNoAds() {
            Record("isNoAds");
            return noAds;
        }

        public static string getSdkType() {
            Record("getSdkType");
            return sdkType;
        }

        public static string getPredefinedPackageName() {
            Record("getPredefinedPackageName");
            return packageName;
        }

        /// <summary>
        /// The hidden fingerprint is no fingerprint of the stand-in's signature: the check refuses.
        /// </summary>
        public static string getPredefinedBluepr() {
            Record("getPredefinedBluepr");
            return string.Empty;
        }

        public static string getServiceId() {
            Record("getServiceId");
            return serviceId;
        }

        public static bool requireThreeMinutes() {
            Record("requireThreeMinutes");
            return threeMinutes;
        }

        public static string getAnalysis() {
            Record("getAnalysis");
            return analysisKey;
        }

        public static string getMetaValue(string name) {
            Record("getMetaValue", name);
            return metaData.GetValueOrDefault(name);
        }

        public static void showPrivacyInGame() {
            Record("showPrivacyInGame");
        }

        public static void showBanner(int offset) {
            Record("showBanner", offset);
        }

        public static void closeBanner() {
            Record("closeBanner");
        }

        public static void loadBigNativeAd(int width, int height) {
            Record("loadBigNativeAd", width, height);
            bigNativeReady = true;
        }

        public static void showBigNativeAd(int offset) {
            Record("showBigNativeAd", offset);
            bigNativeReady = false;
        }

        public static void closeBigNativeAd() {
            Record("closeBigNativeAd");
        }

        public static int isBigNativeAdReady() {
            Record("isBigNativeAdReady");
            return bigNativeReady ? 1 : 0;
        }

        public static void loadInterstitialAd() {
            Record("loadInterstitialAd");
            interReady = true;
        }

        public static void showInterstitialAd() {
            Record("showInterstitialAd");
            interReady = false;
        }

        public static int isInterReady() {
            Record("isInterReady");
            return interReady ? 1 : 0;
        }

        public static void loadVideo() {
            Record("loadVideo");
            videoReady = true;
        }

        public static int isVideoReady() {
            Record("isVideoReady");
            return videoReady ? 1 : 0;
        }

        /// <summary>
        /// The video plays to its end, and the plugin reports it to the game.
        /// </summary>
        public static void playVideo() {
            Record("playVideo");
            videoReady = false;
            UnityPlayer.UnitySendMessage("CytarenSdk", "WatchVideoSuccess", "");
        }

        public static void playFullVideo() {
            Record("playFullVideo");
        }

        public static void jumpLeisureSubject() {
            Record("jumpLeisureSubject");
        }

        public static void quitGame() {
            Record("quitGame");
        }

        public string getPackageName() {
            return packageName;
        }

        public PackageManager getPackageManager() {
            return new PackageManager();
        }

        /// <summary>
        /// Runs the action at once on the calling thread, unlike Android, which queues it for the
        /// UI thread unless the caller is already on it.
        /// </summary>
        public void runOnUiThread(AndroidJavaRunnable action) {
            action();
        }

        /// <summary>
        /// Only the vibrator exists here: any other name gives null, where Android returns that
        /// service.
        /// </summary>
        public object getSystemService(string name) {
            return name == android.content.Context.VIBRATOR_SERVICE ? new Vibrator() : null;
        }
    }
}

namespace android.content {
    public class Context {
        public const string VIBRATOR_SERVICE = "vibrator";
    }
}

namespace android.content.pm {
    public class PackageManager {
        public const int GET_SIGNATURES = 64;
        public const int GET_META_DATA = 128;

        /// <summary>
        /// The package name is ignored and every name gets this game's info, where Android throws
        /// NameNotFoundException for a package that is not installed.
        /// </summary>
        public ApplicationInfo getApplicationInfo(string packageName, int flags) {
            return new ApplicationInfo { metaData = (flags & GET_META_DATA) != 0 ? new Bundle(UnityPlayerActivity.metaData) : null };
        }

        public PackageInfo getPackageInfo(string packageName, int flags) {
            return new PackageInfo { signatures = (flags & GET_SIGNATURES) != 0 ? new[] { new Signature() } : null };
        }
    }

    public class ApplicationInfo {
        public Bundle metaData;
    }

    public class PackageInfo {
        public Signature[] signatures;
    }

    /// <summary>
    /// The stand-in's signing certificate.
    /// </summary>
    public class Signature {
        public byte[] toByteArray() {
            return Encoding.UTF8.GetBytes("stand-in signing certificate");
        }
    }
}

namespace android.os {
    public class Bundle {
        readonly Dictionary<string, string> values;

        public Bundle(Dictionary<string, string> values) {
            this.values = new Dictionary<string, string>(values);
        }

        public object get(string key) {
            return values.GetValueOrDefault(key);
        }
    }

    public class Vibrator {
        public bool hasVibrator() {
            return UnityPlayerActivity.hasVibrator;
        }

        public void vibrate(long milliseconds) {
            UnityPlayerActivity.Record("vibrate", milliseconds);
        }

        public void cancel() {
            UnityPlayerActivity.Record("cancel");
        }
    }
}

namespace android.widget {
    public class Toast {
        readonly string text;

        Toast(string text) {
            this.text = text;
        }

        /// <summary>
        /// Context and duration are ignored, and show only records the text instead of displaying
        /// it as Android does.
        /// </summary>
        public static Toast makeText(object context, string text, int duration) {
            return new Toast(text);
        }

        public void show() {
            UnityPlayerActivity.Record("Toast.show", text);
        }
    }
}

namespace android.app {
    public class AlertDialog {
        /// <summary>
        /// The dialog on screen, whose buttons the host presses.
        /// </summary>
        public static AlertDialog shown;

        string title;
        readonly Dictionary<string, (AndroidJavaProxy listener, int which)> buttons = new Dictionary<string, (AndroidJavaProxy, int)>();

        public void show() {
            shown = this;
            UnityPlayerActivity.Record("AlertDialog.show", title);
        }

        /// <summary>
        /// Closes the dialog and calls the button's listener with its which (-1 positive, -2 negative).
        /// </summary>
        public void press(string button) {
            shown = null;
            var (listener, which) = buttons[button];
            listener.Invoke("onClick", new object[] { AndroidJavaObject.Wrap(this), which });
        }

        public class Builder {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(object context) {
            }

            public Builder setTitle(string title) {
                dialog.title = title;
                return this;
            }

            public Builder setPositiveButton(string text, AndroidJavaProxy listener) {
                dialog.buttons[text] = (listener, -1);
                return this;
            }

            public Builder setNegativeButton(string text, AndroidJavaProxy listener) {
                dialog.buttons[text] = (listener, -2);
                return this;
            }

            public AlertDialog create() {
                return dialog;
            }
        }
    }
}

namespace java.lang {
    public static class Integer {
        public static string toHexString(int value) {
            return value.ToString("x");
        }
    }

    public static class System {
        public static int? exitStatus;

        /// <summary>
        /// Records the status and quits as Application.Quit does.
        /// </summary>
        public static void exit(int status) {
            // Unlike Java's exit, which never returns, this records the status, counts a quit and
            // returns to the caller, so code after it still runs.
            exitStatus = status;
            Application.Quit();
        }
    }
}

namespace java.security {
    public class MessageDigest {
        /// <summary>
        /// The algorithm name is ignored and every digest is SHA-1, where Java gives the named
        /// algorithm or throws NoSuchAlgorithmException.
        /// </summary>
        public static MessageDigest getInstance(string algorithm) {
            return new MessageDigest();
        }

        public byte[] digest(byte[] input) {
            return SHA1.HashData(input);
        }
    }
}
