/*
 * Wraps a native Android ad and platform layer, reached through static calls on the current Unity
 * activity, behind one persistent MonoBehaviour singleton, and draws simulated blue ads with IMGUI
 * on every other platform. Awake reads the no-ads flag, SDK type, expected package name and
 * signature hash from the native side, checks the running package against them, and then asks a
 * server for an ad mode and starts analytics. Show and load methods update a shared static status
 * dictionary that OnGUI draws from off Android, and then, on Android with ads enabled, forward to
 * a native method. The nested Ersansan class adds time gaps between interstitials and full-screen
 * videos for that SDK type. Reward videos keep the caller's callback in a static field until
 * WatchVideoSuccess runs it, and Update reloads ads every 70 seconds and polls the three-minute
 * full-video rule.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;

public class CytarenSdk : MonoBehaviour {
    /// <summary>
    /// Implements the Java DialogInterface.OnClickListener through AndroidJavaProxy, which routes
    /// the Java onClick to the C# method of the same name; NoAdQuit uses it for the confirm button,
    /// which ends the process with System.exit(0).
    /// </summary>
    private class AndroidDialogClickPositiveListener : AndroidJavaProxy {
        public AndroidDialogClickPositiveListener() : base("android.content.DialogInterface$OnClickListener") { }

        public void onClick(AndroidJavaObject dialog, int which) {
            AndroidJavaClass systemClass = new AndroidJavaClass("java.lang.System");
            systemClass.CallStatic("exit", 0);
        }
    }

    /// <summary>
    /// Same interface with an empty onClick, for the cancel button; an AlertDialog dismisses itself
    /// on a button click, so nothing more is needed.
    /// </summary>
    private class AndroidDialogClickNegativeListener : AndroidJavaProxy {
        public AndroidDialogClickNegativeListener() : base("android.content.DialogInterface$OnClickListener") { }

        public void onClick(AndroidJavaObject dialog, int which) {
        }
    }

    /// <summary>
    /// Set once in Init by GetNoAds; when true, nearly every native call in this class becomes a
    /// no-op and PlayVideo grants the reward at once.
    /// </summary>
    private static bool isNoAds;
    /// <summary>
    /// Filled by InitAndroidJava only on Android and null elsewhere, which is why GetNoAds throws
    /// and falls back to no ads off Android; native ad methods are called as static methods through
    /// UnityJo.
    /// </summary>
    private static AndroidJavaClass UnityJc;
    private static AndroidJavaObject UnityJo;

    /// <summary>
    /// When checked, ShowInterstitial always takes the throttled Ersansan path, whatever sdkType
    /// is.
    /// </summary>
    [Header("Editor模式下测试233广告，打包不能勾上")]
    public bool TEST_ERSANSAN;

    private string secret_id;

    /// <summary>
    /// Parsed from the native side in GetSdkType; left at the enum's default value off Android.
    /// </summary>
    private AdSdkType sdkType;

    /// <summary>
    /// Expected package name and signature hash from the native side, compared with the running app
    /// by CheckGameLegal; both stay empty off Android or with no ads.
    /// </summary>
    private string packageName;
    private string sha1;

    /// <summary>
    /// Analytics key from native; when it is null or empty, needAnalysis is false and no Umeng
    /// events are sent.
    /// </summary>
    private string analysisId;

    /// <summary>
    /// Single pending reward callback shared by PlayVideo and Ersansan.PlayVideo; a new request
    /// overwrites an earlier one, and WatchVideoSuccess runs it and then clears it.
    /// </summary>
    private static System.Action videoComplete;

    /// <summary>
    /// Scaled Time.time of IsVideoReady's last reload; it starts at 0, so the first reload it
    /// triggers needs 60 seconds of game time.
    /// </summary>
    private static float last_video_load_time;

    private GameObject yinsiObj;

    public static bool IsNoAds {
        get { return isNoAds; }
    }

    #region 获取SDK单例类
    private static CytarenSdk _instance;

    /// <summary>
    /// Null until the first Awake; LogD and the Ersansan checks read it, so they can't run before
    /// that.
    /// </summary>
    public static CytarenSdk Instance {
        get {
            return _instance;
        }
    }
    #endregion

    #region SDK初始化
    private string appId = "你的appId ，可以用他Demo里面的";
    private string adsId = "你的adsID，可以用他Demo里面的";

    [Header("广告Debug信息")]
    public bool DEBUG_LOG = true;

    /// <summary>
    /// Seconds of unscaled time between two ShowInterstitialTime ads.
    /// </summary>
    int ad_duration = 180;

    /// <summary>
    /// Starts at 0, so ShowInterstitialTime shows nothing during the first 180 unscaled seconds.
    /// </summary>
    private float last_interstitial_time;

    void Awake() {
        this.name = "CytarenSdk";

        // A second instance, for example when the scene holding this object loads again, destroys
        // its own GameObject and keeps the first one as the singleton.
        if (_instance != null) {
            Destroy(gameObject);
            return;
        }

        _instance = this;

        DontDestroyOnLoad(this);
        // Order matters: Init fills isNoAds, sdkType, packageName and sha1, which CheckGameLegal,
        // Get233AdType and InitAnalysis all read.
        Init();
        ShowZhongGao();
        CheckGameLegal();
        if (!IsNoAds) {
            StartCoroutine(Get233AdType());
            InitAnalysis();
        }
    }

    /// <summary>
    /// InitAndroidJava must come first because the following calls use UnityJo, and GetSdkType must
    /// precede the two Ersansan getters, which return early unless CurrentSdkType is ERSANSAN.
    /// </summary>
    void Init() {
        InitAndroidJava();
        GetNoAds();
        GetSdkType();
        packageName = getPredefinedPackageName();
        sha1 = getPredefinedSha1();
        getErsansanServiceId();
        getRequireThreeMinutes();
    }

    /// <summary>
    /// Shows a fixed long toast on Android and does nothing elsewhere.
    /// </summary>
    void ShowZhongGao() {
        showToast("健康游戏忠告：抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防受骗上当。适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。");
    }

    /// <summary>
    /// Base address of the ad-mode server that Get233AdType asks.
    /// </summary>
    public static string adTypeServerUrl = "http://203.0.113.10:8081";

    /// <summary>
    /// Runs only for ERSANSAN: requests the ad mode for this service id and app version, then
    /// stores the parsed integer in Ersansan.ersansanAdType, or -1 when the reply is not a number.
    /// A reply of 99 turns off isShowGameAd, after which Ersansan's show methods quit the app
    /// instead of showing an ad; replies of 3 and 4 shorten the ad gaps, see interLimitTime.
    /// </summary>
    IEnumerator Get233AdType() {
        if (CurrentSdkType == AdSdkType.ERSANSAN) {
            if (Ersansan.serviceId == string.Empty) {
                Debug.LogError("Ersansan.serviceId==null");
                yield break;
            }

            WWW www = new WWW(adTypeServerUrl + "/game/getAdEnable/" + Ersansan.serviceId + "/" + Application.version);
            yield return www;
            // A failed request leaves ersansanAdType at its previous value, -1 at start, so the
            // default gaps apply.
            if (www.isDone && string.IsNullOrEmpty(www.error)) {
                int adType = -1;
                if (!int.TryParse(www.text, out adType)) {
                    adType = -1;
                }
                Debug.Log("fuwuqi_id = " + Ersansan.serviceId + "==,,,www.text==" + www.text);
                if (adType == 99) {
                    Ersansan.isShowGameAd = false;
                }
                Ersansan.ersansanAdType = adType;
            }
        }
    }

    #endregion [SDK初始化]

    #region 广告SDK-隐私条款
    /// <summary>
    /// Asks the native side to show its privacy text, on Android with ads only.
    /// </summary>
    public void ShowYinSiContents() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        UnityJo.CallStatic("showPrivacyInGame");
    }
    #endregion [广告SDK-隐私条款]

    /// <summary>
    /// Start runs after Awake, so isNoAds is already set when the delayed first load begins.
    /// </summary>
    private void Start() {
        StartCoroutine(InitAllAd());
    }

    void InitAndroidJava() {
        if (Application.platform != RuntimePlatform.Android) return;

        UnityJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        UnityJo = UnityJc.GetStatic<AndroidJavaObject>("currentActivity");
        Debug.Log("UnityJc==" + UnityJc + ",,UnityJo===" + UnityJo);
    }

    void GetNoAds() {
        try {
            isNoAds = UnityJo.CallStatic<bool>("isNoAds");
        } catch (Exception e) {
            Debug.Log(e.StackTrace);
            Debug.Log("catched a exception !!! isNoAds=true");
            isNoAds = true;
        } finally {
            Debug.Log("isNoAds=" + isNoAds);
        }
    }


    #region 广告SDK Enum
    public enum TXADPos {
        Center, TopCenter, BottomCenter
    }

    public enum BigNativeAdType {
        TOP, BOTTOM
    }
    #endregion


    #region 广告SDK-初始化
    /// <summary>
    /// Waits 2.5 seconds of scaled time before the first video and big native loads; later loads
    /// come from UpdateLoadAds every 70 seconds.
    /// </summary>
    IEnumerator InitAllAd() {
        yield return new WaitForSeconds(2.5f);
        LoadVideo();
        LoadBigNativeNormal();
    }

    public AdSdkType CurrentSdkType {
        get {
            return sdkType;
        }
    }
    #endregion [广告SDK-初始化]

    #region 广告SDK-原生广告
    public void LoadBigNativeNormal() {
        LoadBigNative(-1, -1);
    }

    /// <summary>
    /// Marks the simulated big native as loaded and hides a shown simulated top one, or failing
    /// that a bottom one. Then, on Android with ads, it passes width and height to native
    /// loadBigNativeAd; LoadBigNativeNormal passes -1 for both.
    /// </summary>
    void LoadBigNative(int _width, int _height) {
        isSimBigNativeLoaded = true;
        if (SimAdsStatus("BigNativeTop")) {
            Debug.LogError("LoadBigNative");
            SimAdsStatus("BigNativeTop", false);
        } else {
            if (SimAdsStatus("BigNativeBottom")) {
                Debug.LogError("LoadBigNative");
                SimAdsStatus("BigNativeBottom", false);
            } else {
                LogD("LoadBigNative");
            }
        }
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[2] { _width, _height };
        UnityJo.CallStatic("loadBigNativeAd", param);
    }

    /// <summary>
    /// Offset 0 means top and any other value bottom for the simulated state, while native receives
    /// the raw offset. Conflicting edge ads are closed first, so at most one of the banner and big
    /// native edge ads is marked shown. Clearing isSimBigNativeLoaded means that off Android a
    /// second show needs another load first. When no ad is ready it logs and starts a load, so the
    /// caller has to try again later.
    /// </summary>
    void ShowBigNative(int _offset) {
        if (IsBigNativeAdReady()) {
            var noteAdName = "BigNative" + (_offset == 0 ? "Top" : "Bottom");
            LogD("Show" + noteAdName);

            CloseAllConflictAds(noteAdName);
            SimAdsStatus(noteAdName, true);
            isSimBigNativeLoaded = false;
            if (Application.platform != RuntimePlatform.Android || isNoAds) return;

            object[] param = new object[1] { _offset };
            UnityJo.CallStatic("showBigNativeAd", param);
        } else {
            Debug.LogError("ShowBigNative Failed ! You need LoadBigNative first !");
            LoadBigNativeNormal();
        }
    }

    /// <summary>
    /// Passing string.Empty to CloseAllConflictAds hides all four simulated edge ads, banners
    /// included, not only the big native.
    /// </summary>
    public void CloseBigNative() {
        LogD("CloseBigNative");
        CloseAllConflictAds(string.Empty);
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[0];
        UnityJo.CallStatic("closeBigNativeAd", param);
    }

    public void ShowBigNativeTop() {
        ShowBigNative(0);
    }

    public void ShowBigNativeBottom() {
        ShowBigNative(1);
    }

    /// <summary>
    /// Off Android or with no ads this reports the simulated flag; on Android any positive native
    /// result counts as ready.
    /// </summary>
    public bool IsBigNativeAdReady() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return isSimBigNativeLoaded;

        object[] param = new object[0];
        int result = UnityJo.CallStatic<int>("isBigNativeAdReady", param);
        if (result > 0) return true;
        return false;
    }

    #region 原生-流量广告
    /// <summary>
    /// Calls native loadBigNativeAd with no arguments, unlike LoadBigNative, which passes width and
    /// height.
    /// </summary>
    void LoadStreamBigNative() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[0];
        UnityJo.CallStatic("loadBigNativeAd", param);
    }

    void ShowStreamBigNativeTop() {
        ShowStreamBigNative(0, 0);
    }

    void ShowStreamBigNativeBottom() {
        ShowStreamBigNative(0, 2);
    }

    /// <summary>
    /// Passes size, then offset, to the same native showBigNativeAd; the top and bottom wrappers
    /// use offsets 0 and 2, not the 0 and 1 of ShowBigNative, and no simulated state is touched.
    /// </summary>
    void ShowStreamBigNative(int _native_size, int _offset) {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[2] { _native_size, _offset };
        UnityJo.CallStatic("showBigNativeAd", param);
    }

    void CloseStreamBigNative() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[0];
        UnityJo.CallStatic("closeStreamBigNativeAd", param);
    }
    #endregion [原生-流量广告]
    #endregion [广告SDK-原生广告]

    #region 广告SDK Banner
    public void ShowBannerTop() {
        ShowBanner(0);
    }

    public void ShowBannerBottom() {
        ShowBanner(1);
    }

    /// <summary>
    /// Offset 0 is top and any other value bottom; the simulated state is updated on every platform
    /// before the Android check, so editor drawing follows the same calls.
    /// </summary>
    void ShowBanner(int _offset) {
        LogD("ShowBanner" + (_offset == 0 ? "Top" : "Bottom"));
        var noteAdName = _offset == 0 ? "BannerTop" : "BannerBottom";
        CloseAllConflictAds(noteAdName);
        SimAdsStatus(noteAdName, true);

        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[1] { _offset };
        UnityJo.CallStatic("showBanner", param);
    }

    /// <summary>
    /// Like CloseBigNative, this hides all four simulated edge ads before calling native
    /// closeBanner.
    /// </summary>
    public void CloseBanner() {
        LogD("CloseBanner");
        CloseAllConflictAds(string.Empty);

        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[0];
        UnityJo.CallStatic("closeBanner", param);
    }

    #endregion [广告SDK Banner]


    #region 广告SDK Interstitial
    /// <summary>
    /// For ERSANSAN, or when TEST_ERSANSAN is checked, the Ersansan path decides by elapsed time
    /// between a full video, an interstitial or nothing; other SDK types show an interstitial on
    /// every call with no gap.
    /// </summary>
    public void ShowInterstitial() {
        if (CurrentSdkType == AdSdkType.ERSANSAN || TEST_ERSANSAN) {
            Ersansan.ShowInterstitial();
            return;
        }

        LogD("Interstitial");
        SimAdsStatus("Interstitial", true);

        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[0];
        UnityJo.CallStatic("showInterstitialAd", param);
    }

    /// <summary>
    /// Shows at most one interstitial per ad_duration seconds of unscaled time and never routes to
    /// Ersansan. The timestamp is taken before the platform check, so a skipped native call still
    /// starts the gap. Example: with last_interstitial_time at 0, a call at 100 s returns; a call
    /// at 200 s shows an ad and sets the time to 200, so the next one is allowed after 380 s.
    /// </summary>
    public void ShowInterstitialTime() {
        if (Time.unscaledTime - last_interstitial_time > ad_duration) {
            last_interstitial_time = Time.unscaledTime;
        } else return;
        LogD("Interstitial");
        SimAdsStatus("Interstitial", true);

        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[0];
        UnityJo.CallStatic("showInterstitialAd", param);
    }

    void InitInterstitial() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[0];
        UnityJo.CallStatic("initInterAd", param);
    }

    /// <summary>
    /// Called by UpdateLoadAds every 70 seconds; InitAllAd does not load interstitials.
    /// </summary>
    void LoadInterstitial() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        object[] param = new object[0];
        UnityJo.CallStatic("loadInterstitialAd", param);
    }

    #endregion [广告SDK Interstitial]

    /// <summary>
    /// Forwards to Ersansan.PlayFullVideoTime, which is gated by fullScreenLimitTime.
    /// </summary>
    public static void PlayFullVideoTime() {
        Ersansan.PlayFullVideoTime();
    }

    #region 广告SDK Reward Video
    void LoadVideo() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;
        UnityJo.CallStatic("loadVideo");
    }

    // 此方法会强制播放IO奖励视频
    static void PlayRewardVideo() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        Debug.Log("PlayRewardVideo========");
        UnityJo.CallStatic("playVideo");
    }

    // 播放奖励视频
    public static void PlayVideo(System.Action _delegateEvent) {
        if (isNoAds) {
            if (_delegateEvent != null) _delegateEvent();
            return;
        }
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        if (Instance.CurrentSdkType == AdSdkType.ERSANSAN) {
            Ersansan.PlayVideo(_delegateEvent);
            return;
        }

        videoComplete = _delegateEvent;
        PlayRewardVideo();
    }

    private bool CheckVideo() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return false;

        object[] param = new object[0];
        int result = UnityJo.CallStatic<int>("isVideoReady", param);
        if (result > 0) return true;
        return false;
    }

    /// <summary>
    /// When no video is ready it also starts a native load, at most once per 60 seconds of scaled
    /// time, so polling it every frame does not flood loads. Example: a miss at 30 s does nothing,
    /// since 30 - 0 is not over 60; a miss at 61 s starts a load and stores 61.
    /// </summary>
    public bool IsVideoReady() {
        if (CheckVideo()) {
            return true;
        }
        if (Time.time - last_video_load_time > 60) {
            last_video_load_time = Time.time;
            LoadVideo();
        }
        return false;
    }

    public bool IsInterAdReady() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return false;

        object[] param = new object[0];
        int result = UnityJo.CallStatic<int>("isInterReady", param);
        if (result > 0) return true;
        return false;
    }

    /// <summary>
    /// Static rules for the ERSANSAN SDK type: time gaps between ads, driven by ersansanAdType from
    /// the server, and a switch that makes its show methods quit the app. All of its native calls
    /// need Android, ads on and CurrentSdkType set to ERSANSAN.
    /// </summary>
    private class Ersansan {
        /// <summary>
        /// Filled by getErsansanServiceId; stays null when that method returns early.
        /// </summary>
        public static string serviceId;
        /// <summary>
        /// Read from native; CheckShowInterSanfenZhong does nothing unless it is true.
        /// </summary>
        public static bool requireThreeMinutes;

        public static int ersansanAdType = -1;//游戏整体评测文案
        /// <summary>
        /// Cleared when the server returns 99.
        /// </summary>
        public static bool isShowGameAd = true;

        /// <summary>
        /// Starts at -60, so the first interstitial is allowed right away under the 60-second
        /// default gap.
        /// </summary>
        private static float last_interstitial_time = -60f;

        /// <summary>
        /// These start at 0, so full videos and the three-minute rule first fire only once their
        /// gap has passed since start; PlayVideoTime instead treats 0 as never played.
        /// </summary>
        private static float last_reward_video_time;
        private static float last_fullVideo_time;
        private static float last_inter_fullVideo_time;

        public static bool IsPingCeZhong() {
            return ersansanAdType == 3;
        }

        public static bool IsPingCeOver() {
            return ersansanAdType == 4;
        }

        /// <summary>
        /// Sets the simulated full video before anything else, so the editor shows it too; with
        /// isShowGameAd off, the app quits instead.
        /// </summary>
        static void PlayFullVideo() {
            LogD("PlayFullVideo(233)");
            SimAdsStatus("FullVideo", true);
            if (!isShowGameAd) {
                Application.Quit();
                return;
            }
            if (Application.platform != RuntimePlatform.Android || isNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.ERSANSAN) return;
            UnityJo.CallStatic("playFullVideo");
        }

        /// <summary>
        /// Checks the platform and type before isShowGameAd, unlike PlayFullVideo and ShowInter, so
        /// off Android this method never quits.
        /// </summary>
        static void PlayRewardVideo() {
            if (Application.platform != RuntimePlatform.Android || isNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.ERSANSAN) return;

            if (!isShowGameAd) {
                Application.Quit();
                return;
            }
            UnityJo.CallStatic("playVideo");
        }

        /// <summary>
        /// Stores the callback in the outer class's videoComplete only when the native call can
        /// happen; otherwise nothing is kept or run.
        /// </summary>
        public static void PlayVideo(System.Action _delegateEvent) {
            if (Application.platform != RuntimePlatform.Android || isNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.ERSANSAN) return;

            videoComplete = _delegateEvent;
            PlayRewardVideo();
        }

        /// <summary>
        /// Allows one reward video per 180 unscaled seconds, and a last_reward_video_time of 0
        /// means none has played, so the first call always passes. The time is stored before the
        /// platform check. It clears videoComplete, so a video started here grants no callback.
        /// </summary>
        public static void PlayVideoTime() {
            if (Time.unscaledTime - last_reward_video_time < 180f && last_reward_video_time != 0) {
                return;
            }
            last_reward_video_time = Time.unscaledTime;

            if (Application.platform != RuntimePlatform.Android || isNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.ERSANSAN) return;

            videoComplete = null;
            PlayRewardVideo();
        }

        /// <summary>
        /// Gap in seconds between Ersansan interstitials: 60 by default, 30 when ersansanAdType is
        /// 4 and 15 when it is 3.
        /// </summary>
        static int interLimitTime {
            get {
                int lim_t = 60;

                if (IsPingCeOver()) {
                    lim_t = 30;
                }
                if (IsPingCeZhong()) {
                    lim_t = 15;
                }
                return lim_t;
            }
        }

        /// <summary>
        /// Gap in seconds between full videos: 180 by default, 90 for type 4 and 30 for type 3.
        /// </summary>
        static int fullScreenLimitTime {
            get {
                int lim_t = 180;

                if (IsPingCeOver()) {
                    lim_t = 90;
                }
                if (IsPingCeZhong()) {
                    lim_t = 30;
                }
                return lim_t;
            }
        }

        public static void ShowInter() {
            LogD("Interstitial(233)");
            SimAdsStatus("Interstitial", true);

            if (!isShowGameAd) {
                Application.Quit();
                return;
            }

            if (Application.platform != RuntimePlatform.Android || isNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.ERSANSAN) return;
            UnityJo.CallStatic("showInterstitialAd");
        }

        /// <summary>
        /// A full video has priority once its gap has passed; otherwise an interstitial shows if
        /// its own gap has passed; otherwise nothing happens. Each branch restarts only its own
        /// timer. Example with default gaps: at 10 s, 10 - 0 is not over 180, but 10 - (-60) = 70
        /// is over 60, so an interstitial shows and its timer becomes 10; at 200 s the full video
        /// plays.
        /// </summary>
        public static void ShowInterstitial() {
            if (Time.unscaledTime - last_fullVideo_time > fullScreenLimitTime) {
                PlayFullVideo();
                last_fullVideo_time = Time.unscaledTime;
            } else if (Time.unscaledTime - last_interstitial_time > interLimitTime) {
                ShowInter();
                last_interstitial_time = Time.unscaledTime;
            } else {
                return;
            }
        }

        /// <summary>
        /// Shares last_fullVideo_time with ShowInterstitial, so either one restarts the other's
        /// full-video gap; unlike PlayFullVideo, it does not check isShowGameAd.
        /// </summary>
        public static void PlayFullVideoTime() {
            if (Time.unscaledTime - last_fullVideo_time > fullScreenLimitTime) {
                LogD("PlayFullVideoTime(233)");
                SimAdsStatus("FullVideo", true);

                last_fullVideo_time = Time.unscaledTime;
                if (Application.platform != RuntimePlatform.Android || isNoAds || CytarenSdk.Instance.CurrentSdkType != AdSdkType.ERSANSAN) return;
                UnityJo.CallStatic("playFullVideo");
            }
        }

        /// <summary>
        /// Polled every frame from Update. It plays a full video every 180 unscaled seconds, but
        /// only when native required it and ersansanAdType is 4, and it keeps its own timer apart
        /// from ShowInterstitial's.
        /// </summary>
        public static void CheckShowInterSanfenZhong() {
            if (!requireThreeMinutes) return;
            if (!IsPingCeOver()) return;
            int lim_t = 180;
            if (Time.unscaledTime - last_inter_fullVideo_time < lim_t) return;
            last_inter_fullVideo_time = Time.unscaledTime;
            PlayFullVideo();
        }
    }
    #endregion [广告SDK Reward Video]


    /// <summary>
    /// Runs the pending reward callback once and then clears it, so a repeated call does nothing
    /// until the next PlayVideo. With analytics on, the callback's method name is sent as a Umeng
    /// event, so each rewarding method shows up by name.
    /// </summary>
    public void WatchVideoSuccess() {
        Debug.Log("WatchVideoSuccess event run222222222222222222");
        if (videoComplete != null) {
            Debug.Log("WatchVideoSuccess========");
            videoComplete();

            if (!IsNoAds && needAnalysis) {
                //友盟事件
                if (videoComplete.Method != null) {
                    Umeng.Analytics.Event("kanshipin", videoComplete.Method.Name);
                } else {
                    Debug.Log("videoComplete.Method is null");
                }
            }

            videoComplete = null;
        }
    }

    #region 休闲专题
    /// <summary>
    /// Acts only for AdSdkType.OPPO; other types just log an error.
    /// </summary>
    public static void JumpLeisureSubject() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        if (Instance == null) {
            Debug.LogError("JumpLeisureSubject Failed ! Instance==null");
            return;
        }
        if (Instance.CurrentSdkType == AdSdkType.OPPO) {
            UnityJo.CallStatic("jumpLeisureSubject");
        } else {
            Debug.LogError("JumpLeisureSubject Failed !   CurrentSdkType==" + Instance.CurrentSdkType);
        }
    }
    #endregion [休闲专题]

    /// <summary>
    /// With ads, quitting is left to native quitGame; without ads, a confirm dialog is shown
    /// instead. Off Android nothing happens.
    /// </summary>
    public void OnQuitGame() {
        if (Application.platform != RuntimePlatform.Android) return;

        if (isNoAds) {
            NoAdQuit();
            return;
        }

        UnityJo.CallStatic("quitGame");
    }

    /// <summary>
    /// Builds the AlertDialog on the Android UI thread, since Unity's script thread can't create
    /// dialogs; confirm ends the process and cancel only closes the dialog.
    /// </summary>
    private void NoAdQuit() {
        if (Application.platform != RuntimePlatform.Android) return;

        AndroidJavaClass UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mContext = UnityClass.GetStatic<AndroidJavaObject>("currentActivity");

        mContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            AndroidJavaObject builder = new AndroidJavaObject("android.app.AlertDialog$Builder", mContext);
            builder.Call<AndroidJavaObject>("setTitle", "确认退出？");

            builder.Call<AndroidJavaObject>("setPositiveButton", "确定", new AndroidDialogClickPositiveListener());
            builder.Call<AndroidJavaObject>("setNegativeButton", "取消", new AndroidDialogClickNegativeListener());

            AndroidJavaObject dialog = builder.Call<AndroidJavaObject>("create");
            dialog.Call("show");
        }));
    }


    #region 广告SDK 基础类

    /// <summary>
    /// Returns string.Empty off Android or with no ads.
    /// </summary>
    public string GetMetaValue(string _meta_tag) {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return string.Empty;

        object[] param = new object[1] { _meta_tag };
        return UnityJo.CallStatic<string>("getMetaValue", param);
    }

    /// <summary>
    /// With no ads the type comes from the manifest meta-data SDK_TYPE, otherwise from native
    /// getSdkType. Enum.Parse here is case-sensitive and throws for a value that names no member,
    /// which would end Awake before the later Init steps.
    /// </summary>
    void GetSdkType() {
        if (Application.platform != RuntimePlatform.Android) return;

        string resultSdkType;
        if (isNoAds) {
            resultSdkType = getMetaDataInCurrentActivity("SDK_TYPE");
        } else {
            resultSdkType = UnityJo.CallStatic<string>("getSdkType");
        }
        sdkType = (AdSdkType)Enum.Parse(typeof(AdSdkType), resultSdkType);
    }

    /// <summary>
    /// Reads one key from the application's manifest meta-data, returning string.Empty when there
    /// is no application info or no meta-data bundle.
    /// </summary>
    private string getMetaDataInCurrentActivity(String metaName) {
        AndroidJavaClass UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mContext = UnityClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass PackageManagerClass = new AndroidJavaClass("android.content.pm.PackageManager");
        AndroidJavaObject PackageManager = mContext.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject ApplicationInfo = PackageManager.Call<AndroidJavaObject>("getApplicationInfo", mContext.Call<string>("getPackageName"), PackageManagerClass.GetStatic<int>("GET_META_DATA"));
        if (ApplicationInfo != null) {
            AndroidJavaObject meta = ApplicationInfo.Get<AndroidJavaObject>("metaData");
            if (meta != null) {
                return meta.Call<string>("get", metaName);
            }
        }
        return string.Empty;
    }

    string GetAnalysis() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return string.Empty;

        return UnityJo.CallStatic<string>("getAnalysis");
    }

    string getPredefinedPackageName() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return string.Empty;

        return UnityJo.CallStatic<string>("getPredefinedPackageName");
    }

    /// <summary>
    /// The expected signature hash passes through Sha1Utils.decode before CheckGameLegal compares
    /// it with GetSignatureSHA1Hash.
    /// </summary>
    string getPredefinedSha1() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return string.Empty;

        string result = UnityJo.CallStatic<string>("getPredefinedBluepr");
        return Sha1Utils.decode(result);
    }

    /// <summary>
    /// Acts only for ERSANSAN on Android with ads; otherwise serviceId keeps its previous value.
    /// </summary>
    void getErsansanServiceId() {
        if (Application.platform != RuntimePlatform.Android || isNoAds || CurrentSdkType != AdSdkType.ERSANSAN) return;

        Ersansan.serviceId = UnityJo.CallStatic<string>("getServiceId");
    }

    void getRequireThreeMinutes() {
        if (Application.platform != RuntimePlatform.Android || isNoAds || CurrentSdkType != AdSdkType.ERSANSAN) return;

        Ersansan.requireThreeMinutes = UnityJo.CallStatic<bool>("requireThreeMinutes");
    }
    #endregion [广告SDK 基础类]

    #region SDK Tool

    /// <summary>
    /// A toast must be made on a thread with a Looper, hence runOnUiThread; a duration of 1 is
    /// Toast.LENGTH_LONG.
    /// </summary>
    public static void showToast(string msg) {
        if (Application.platform != RuntimePlatform.Android) return;

        AndroidJavaClass UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mContext = UnityClass.GetStatic<AndroidJavaObject>("currentActivity");

        mContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            using (var toastClass = new AndroidJavaClass("android.widget.Toast")) {
                var toast = toastClass.CallStatic<AndroidJavaObject>("makeText", mContext, msg, 1 /** LENGTH_LONG */);
                toast.Call("show");
            }
        }));
    }

    /// <summary>
    /// Vibrates for _dur milliseconds, only on Android with ads and the ERSANSAN type, and only
    /// when the device reports a vibrator.
    /// </summary>
    public void PlayVibrate(long _dur) {
        if (Application.platform != RuntimePlatform.Android || IsNoAds || Instance.CurrentSdkType != AdSdkType.ERSANSAN) return;

        AndroidJavaClass UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mContext = UnityClass.GetStatic<AndroidJavaObject>("currentActivity");

        var ContextClass = new AndroidJavaClass("android.content.Context");
        string Context_VIBRATOR_SERVICE = ContextClass.GetStatic<string>("VIBRATOR_SERVICE");//震动：VIBRATOR_SERVICE  
        AndroidJavaObject Vibrator = mContext.Call<AndroidJavaObject>("getSystemService", Context_VIBRATOR_SERVICE);
        bool hasVibrator = Vibrator.Call<bool>("hasVibrator");
        if (hasVibrator) {
            Vibrator.Call("vibrate", _dur);
        }
    }

    /// <summary>
    /// Cancels any vibration; unlike PlayVibrate, it runs for every SDK type and in no-ads mode.
    /// </summary>
    public void StopVibrate() {
        if (Application.platform != RuntimePlatform.Android) return;

        AndroidJavaClass UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mContext = UnityClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject mVibrator = mContext.Call<AndroidJavaObject>("getSystemService", "vibrator");//震动：VIBRATOR_SERVICE  
        if (mVibrator != null) {
            mVibrator.Call("cancel");  //停止震动
        }
    }

    #endregion [SDK Tool]

    /// <summary>
    /// Scaled time of the last periodic reload; it starts at 0, so the first reload happens 70
    /// seconds in.
    /// </summary>
    static float last_update_load_ad;
    private void Update() {
        UpdateLoadAds();
        Ersansan.CheckShowInterSanfenZhong();
    }

    /// <summary>
    /// Every 70 seconds of scaled Time.time, which stops while Time.timeScale is 0, this reloads
    /// the interstitial, video and big native; the big native reload also hides any simulated big
    /// native being shown.
    /// </summary>
    void UpdateLoadAds() {
        if (Time.time - last_update_load_ad > 70f) {
            last_update_load_ad = Time.time;
            LoadInterstitial();
            LoadVideo();
            LoadBigNativeNormal();
            Debug.Log("last_update_load_ad====" + last_update_load_ad);
        }
    }

    void TestSuc() {
        Debug.Log("watch video TestSuc=====================");
    }


    /// <summary>
    /// Quits when the running package name differs from packageName, or when the signature hash
    /// differs from sha1. A failed hash read returns "error" or an empty string, which is then
    /// compared like any other hash. Application.Quit does not stop the current method, so Awake
    /// continues afterwards.
    /// </summary>
    void CheckGameLegal() {
        if (Application.platform != RuntimePlatform.Android || isNoAds) return;

        AndroidJavaClass UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mContext = UnityClass.GetStatic<AndroidJavaObject>("currentActivity");

        var PackageManagerClass = new AndroidJavaClass("android.content.pm.PackageManager");

        string packageName = mContext.Call<string>("getPackageName");
        if (this.packageName == null || !packageName.Equals(this.packageName)) {
            Application.Quit();
            return;
        }
        string SecurityHash = sha1;
        string hashString = GetSignatureSHA1Hash();
        if (SecurityHash == null || !hashString.Equals(SecurityHash)) {
            Application.Quit();
            return;
        }
    }

    /// <summary>
    /// Hashes the first signing certificate with SHA-1 and formats it as uppercase hex byte pairs
    /// joined by colons. Example: digest bytes 0x0A and 0xB3 give "a" and "b3", which are
    /// uppercased and padded to "0A:B3:" before the trailing colon is cut, so a 20-byte digest
    /// gives 59 characters. Any exception returns "error", and no signatures returns string.Empty.
    /// </summary>
    string GetSignatureSHA1Hash() {
        try {
            var UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var mContext = UnityClass.GetStatic<AndroidJavaObject>("currentActivity");
            var PackageManagerClass = new AndroidJavaClass("android.content.pm.PackageManager");
            var packageName = mContext.Call<string>("getPackageName");
            var signaturesField = PackageManagerClass.GetStatic<int>("GET_SIGNATURES");// PackageManager.GET_SIGNATURES

            var PackageManager = mContext.Call<AndroidJavaObject>("getPackageManager");

            var PackageInfo = PackageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, signaturesField);

            var signatures = PackageInfo.Get<AndroidJavaObject[]>("signatures");
            AndroidJavaClass messageDigestClass = new AndroidJavaClass("java.security.MessageDigest");
            AndroidJavaObject messagedDigest = messageDigestClass.CallStatic<AndroidJavaObject>("getInstance", "SHA1");
            AndroidJavaClass IntegerClass = new AndroidJavaClass("java.lang.Integer");
            if (signatures != null && signatures.Length > 0) {
                var signature = signatures[0].Call<byte[]>("toByteArray");
                byte[] digest = messagedDigest.Call<byte[]>("digest", signature);
                StringBuilder hexString = new StringBuilder();
                for (int i = 0; i < digest.Length; i++) {
                    // The mask gives an int from 0 to 255, so toHexString returns one or two
                    // digits; a single digit gets a leading zero below.
                    string hex = IntegerClass.CallStatic<string>("toHexString", 0xFF & digest[i]);
                    string hexx = hex.ToUpper();
                    if (hexx.Length == 1) hexString.Append("0");
                    hexString.Append(hexx);
                    hexString.Append(":");
                }
                string s = hexString.ToString();
                return s.Substring(0, s.Length - 1);
            }
        } catch (Exception e) {
            Debug.Log("Exception=============" + e.Message.ToString());
            return "error";
        }
        return string.Empty;
    }

    /// <summary>
    /// Starts Umeng with the native analytics key as the app key and packageName as the channel;
    /// Awake calls it only when ads are on. With an empty key nothing starts and needAnalysis stays
    /// false.
    /// </summary>
    public void InitAnalysis() {
        if (this.packageName == null) return;
        this.analysisId = GetAnalysis();
        if (analysisId != null && analysisId != string.Empty) {
            Debug.Log("InitAnalysis!!!!!!!!!  analysisId=" + analysisId + " , packageName=" + this.packageName);
            Umeng.Analytics.StartWithAppKeyAndChannelId(analysisId, this.packageName);
        }
    }

    bool needAnalysis { get { return analysisId != null && analysisId != string.Empty; } }


    //===================  模拟广告加载  ==================
    private bool isSimBigNativeLoaded;
    /// <summary>
    /// Blue 500 by 500 texture, created on the first OnGUI pass off Android and drawn for every
    /// simulated ad.
    /// </summary>
    private Texture2D simAd;

    /// <summary>
    /// Shown state of each simulated ad by name, static and so shared across instances;
    /// SimAdsStatus creates entries on their first write.
    /// </summary>
    static Dictionary<string, bool> simAdsStatus;

    /// <summary>
    /// OnGUI can run several times a frame, and each pass redraws every simulated ad whose status
    /// is true.
    /// </summary>
    private void OnGUI() {
        SimAllAds();
    }

    /// <summary>
    /// Draw order is also the layering: later ads are drawn over earlier ones, so the edge ads
    /// cover the full-screen ones.
    /// </summary>
    void SimAllAds() {
        if (Application.platform == RuntimePlatform.Android) return;

        CreateSimAdIfNecessary();
        SimShowInterstitial();
        SimPlayVideo();
        SimPlayFullVideo();
        SimShowBannerTop();
        SimShowBannerBottom();
        SimShowBigNativeTop();
        SimShowBigNativeBottom();
    }

    void CreateSimAdIfNecessary() {
        if (simAd == null) {
            simAd = new Texture2D(500, 500);
            for (int i = 0; i < simAd.width; i++) {
                for (int j = 0; j < simAd.height; j++) {
                    simAd.SetPixel(i, j, Color.blue);
                }
            }
            simAd.Apply();
        }
    }

    /// <summary>
    /// Centres the texture: on a 1920 by 1080 screen, x is (1920 - 500) / 2 = 710 and y is (1080 -
    /// 500) / 2 = 290; the division is done on ints, so odd remainders round down.
    /// </summary>
    void SimShowInterstitial() {
        SimAd("Interstitial", new Rect((Screen.width - simAd.width) / 2, (Screen.height - simAd.height) / 2, simAd.width, simAd.height), true);
    }

    void SimPlayVideo() {
        SimAd("Video", new Rect(0, 0, Screen.width, Screen.height), true);
    }

    void SimPlayFullVideo() {
        SimAd("FullVideo", new Rect(0, 0, Screen.width, Screen.height), true);
    }

    /// <summary>
    /// A 100-pixel strip along the top edge; the bottom banner uses the same strip at the bottom
    /// edge.
    /// </summary>
    void SimShowBannerTop() {
        SimAd("BannerTop", new Rect(0, 0, Screen.width, 100), false);
    }

    void SimShowBannerBottom() {
        SimAd("BannerBottom", new Rect(0, Screen.height - 100, Screen.width, 100), false);
    }

    /// <summary>
    /// A 300-pixel strip along the top edge; the bottom big native mirrors it at the bottom edge.
    /// </summary>
    void SimShowBigNativeTop() {
        SimAd("BigNativeTop", new Rect(0, 0, Screen.width, 300), false);
    }

    void SimShowBigNativeBottom() {
        SimAd("BigNativeBottom", new Rect(0, Screen.height - 300, Screen.width, 300), false);
    }

    /// <summary>
    /// Draws simAd over rect while the ad is shown; a full-screen ad has a button that closes it.
    /// </summary>
    void SimAd(string adName, Rect rect, bool closable) {
        if (!SimAdsStatus(adName)) return;

        GUI.DrawTexture(rect, simAd);
        // The X button is 100 by 50 at the ad's top-right corner; a click hides the ad from the
        // next OnGUI pass.
        if (closable && GUI.Button(new Rect(rect.x + rect.width - 100, rect.y, 100, 50), "X")) {
            SimAdsStatus(adName, false);
        }
    }

    /// <summary>
    /// The ads that hold a screen edge conflict: all but tag are closed.
    /// </summary>
    void CloseAllConflictAds(string tag) {
        // A tag outside this list, such as string.Empty, closes all four.
        foreach (var adName in new string[] { "BannerTop", "BannerBottom", "BigNativeTop", "BigNativeBottom" }) {
            if (adName != tag) SimAdsStatus(adName, false);
        }
    }

    /// <summary>
    /// Stores status when one is given, and returns the ad's shown state, false for an ad never set.
    /// </summary>
    static bool SimAdsStatus(string adName, bool? status = null) {
        if (simAdsStatus == null) simAdsStatus = new Dictionary<string, bool>();
        if (status != null) simAdsStatus[adName] = status.Value;

        bool shown;
        return simAdsStatus.TryGetValue(adName, out shown) && shown;
    }

    /// <summary>
    /// Static, but reads Instance.DEBUG_LOG, so it throws when called before the first Awake; the
    /// message is wrapped in a rich-text colour tag for the Unity console.
    /// </summary>
    public static void LogD(string msg) {
        if (Instance.DEBUG_LOG) {
            Debug.LogFormat("<color=#00FFFFFF>{0}</color>", msg);
        }
    }
}
