/*
 * Bridges the game to a native Android ad object. The one surviving instance fetches that object's
 * singleton in Awake, asks it to initialize, and then forwards show, query and consent calls to it
 * by Java method name. Results come back as strings into Callback, which matches each one against
 * the message constants and raises the matching UnityAction, so game code subscribes to those
 * fields rather than polling. Only the init outcome is also kept as state, read through
 * IsAdsInitSucceed. FakeAds drives the same Callback and actions to imitate the native side.
 */
using UnityEngine;
using UnityEngine.Events;



namespace PELRINO
{
    public class AdsManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake that runs; it stays null until then, and other components reach
        /// the ads API through it.
        /// </summary>
        public static AdsManager instance;
        /// <summary>
        /// Raised from GetIDCallback with whatever id string that method is handed.
        /// </summary>
        public UnityAction<string> onGetAdvertismentID;//用来接受androidid
        /// <summary>
        /// Becomes true only on an INIT_SUCCEED message and false again on INIT_FAIL; it starts
        /// false, so a query before any reply reports not initialized.
        /// </summary>
        bool isInitAdsSucceed = false;
        /// <summary>
        /// Native ad manager singleton; every ad call below is routed through it by Java method
        /// name, and only Init checks it for null.
        /// </summary>
        AndroidJavaObject AndroidAdsManager = null;

        /// <summary>
        /// Message strings matched in Callback; each must equal, character for character, what
        /// Callback receives, since an unmatched string falls through to the default case and is
        /// dropped.
        /// </summary>
        private const string INIT_SUCCEED = "INIT_SUCCEED";
        private const string INIT_FAIL = "INIT_FAIL";
        private const string NEED_SHOW_GDPR = "NEED_SHOW_GDPR";
        private const string SPLASH_REQUEST = "SPLASH_REQUEST";
        private const string SPLASH_LOADED = "SPLASH_LOADED";
        private const string SPLASH_FAILED = "SPLASH_FAILED";
        private const string SPLASH_IMPRESSION = "SPLASH_IMPRESSION";
        /// <summary>
        /// The value is the full word BANNER_IMPRESSION, which is also the literal
        /// FakeAds.ShowBanner sends.
        /// </summary>
        private const string BANNER_IM = "BANNER_IMPRESSION";
        private const string BANNER_CLICK = "BANNER_CLICK";
        private const string BANNER_FAILED = "BANNER_FAILED";
        private const string BANNER_LODDSUCCESS = "BANNER_LODDSUCCESS";
        private const string INTERSTITIAL_REQUESTING = "INTERSTITIAL_REQUESTING";
        private const string INTERSTITIAL_LOADED = "INTERSTITIAL_LOADED";
        private const string INTERSTITIAL_FAILED = "INTERSTITIAL_FAILED";
        private const string INTERSTITIAL_OPEN = "INTERSTITIAL_OPEN";
        private const string INTERSTITIAL_CLOSE = "INTERSTITIAL_CLOSE";
        private const string INTERSTITIAL_CLICK = "INTERSTITIAL_CLICK";
        private const string REWARD_REQUESTING = "REWARD_REQUESTING";
        private const string REWARD_LOADED = "REWARD_LOADED";
        private const string REWARD_FAILED = "REWARD_FAILED";
        private const string REWARD_OPEN = "REWARD_OPEN";
        private const string REWARD_CLOSE = "REWARD_CLOSE";
        private const string REWARD_PLAY_ERROR = "REWARD_PLAY_ERROR";
        private const string REWARD_COMPLETE = "REWARD_COMPLETE";
        private const string REWARD_CLICK = "REWARD_CLICK";
        private const string FLAD_LOADED = "FLAD_LOADED";
        private const string FLAD_OPEN = "FLAD_OPEN";
        private const string FLAD_CLOSE = "FLAD_CLOSE";

        /// <summary>
        /// Hooks raised by Callback with ?.Invoke, so a message with no subscriber is simply
        /// ignored.
        /// </summary>
        public UnityAction onInitAdsSucceed;
        public UnityAction onInitAdsFailed;
        public UnityAction onSplashRequest;
        public UnityAction onSplashLoadedFailed;
        public UnityAction onSplashLoaded;
        public UnityAction onSplashImpression;
        public UnityAction onBannerImpression;
        public UnityAction onBannerLoadedFailed;
        public UnityAction onBannerClick;
        public UnityAction onBannerLoadSuccess;
        public UnityAction onInterstitialRequest;
        public UnityAction onInterstitialLoaded;
        public UnityAction onInterstitialLoadedFailed;
        public UnityAction onInterstitialClick;
        public UnityAction onInterstitialOpen;
        public UnityAction onInterstitialClose;
        public UnityAction onRewardRequest;
        public UnityAction onRewardLoaded;
        public UnityAction onRewardLoadFailed;
        public UnityAction onRewardOpen;
        public UnityAction onRewardClick;
        public UnityAction onRewardPlayError;
        /// <summary>
        /// Raised for REWARD_CLOSE rather than for a separate interrupt message, so it fires on
        /// every close whether or not REWARD_COMPLETE was sent.
        /// </summary>
        public UnityAction onRewardInterrupt;
        public UnityAction onRewardComplete;

        //Floating ad state
        public UnityAction onFloatAdLoaded;
        public UnityAction onFloatAdOpen;
        public UnityAction onFloatAdClose;

        /// <summary>
        /// Runs before Start, so the native handle and the init request exist before other scripts'
        /// Start methods in the same scene use instance.
        /// </summary>
        void Awake()
        {
            // Only the first instance is kept; a copy from a later scene load is destroyed.
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
                return;
            }

            // Fetched only on the surviving instance, after the duplicate check, so a destroyed
            // copy never touches the Java side.
            AndroidAdsManager = new AndroidJavaClass("com.velriria.ads.AdsManager").CallStatic<AndroidJavaObject>("getInstance");
            // Nothing is returned here; isInitAdsSucceed changes only when Callback later receives
            // INIT_SUCCEED or INIT_FAIL.
            Init();
            // Keeps the object, and with it the Callback receiver and its subscribed actions,
            // across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        public bool IsAdsInitSucceed()
        {
            return isInitAdsSucceed;
        }

        /// <summary>
        /// Can be called again to re-request initialization; when the handle is null it only logs,
        /// leaving isInitAdsSucceed unchanged.
        /// </summary>
        public void Init()
        {
            if (AndroidAdsManager != null)
            {
                AndroidAdsManager.Call("InitSDK");
                Debug.Log("初始化广告---");
            }
            else
            {
                Debug.Log("初始化广告失败");
            }
        }

        public bool CheckGdprStatus()
        {
            // Asks the native object synchronously on each call; nothing is cached on this side.
            return AndroidAdsManager.Call<bool>("getGDPRStatus");
        }
        #region 开屏广告
        public void LoadSplash()
        {
            // Passes the current Activity from AndroidManager plus a fixed false flag; progress
            // comes back through the SPLASH_ messages.
            AndroidAdsManager.Call("loadSplash", AndroidManager.GetCurrentlyActivity(), false);
        }

        #endregion

        #region 横幅广告
        public void ShowBanner(bool isTop = false)
        {
            AndroidAdsManager.Call("showBanner");
        }

        public void HideBanner()
        {
            AndroidAdsManager.Call("hideBanner");
        }
        #endregion

        #region 插屏广告

        /// <summary>
        /// ShowInterstitial returns nothing, so this is the only synchronous availability check;
        /// later outcomes arrive as INTERSTITIAL_ messages.
        /// </summary>
        public bool IsAvailableInterstitial()
        {
            return AndroidAdsManager.Call<bool>("hasInterstitial");
        }

        public void ShowInterstitial()
        {
            AndroidAdsManager.Call("showInterstitial");
        }


        #endregion

        #region 视频广告
        public bool IsAvailableRewardVideo()
        {
            return AndroidAdsManager.Call<bool>("hasRewardVideo");
        }

        public void ShowRewardVideo(string customString = "")
        {
            AndroidAdsManager.Call("showRewardVideo");
        }
        #endregion

        #region 悬浮广告
        public bool IsAvailableFloatingAd()
        {
            return AndroidAdsManager.Call<bool>("hasFloatingAd");
        }

        /// <summary>
        /// Coordinates are passed unchanged as Java ints; their unit and origin are decided by the
        /// native object.
        /// </summary>
        public void ShowFloatingAd(int x, int y)
        {
            AndroidAdsManager.Call("showFloatingAd", x, y);
        }

        #endregion

        #region  设备号
        /// <summary>
        /// Forwards the id to onGetAdvertismentID and does nothing when no listener is attached.
        /// </summary>
        private void GetIDCallback(string id)
        {
            onGetAdvertismentID?.Invoke(id);
        }

        public string GetIOSIDFA()
        {
            return string.Empty;
        }
        #endregion

        #region GDPR & COPPA

        /// <summary>
        /// Forwards the consent choice to the same native object that CheckGdprStatus reads from.
        /// </summary>
        public void AgreeGDPR(bool isAuthorization)
        {
            AndroidAdsManager.Call("agreeGDPR", isAuthorization);
        }

        public void AgreeCOPPA(bool state)
        {
            AndroidAdsManager.Call("agreeCOPPA", state);
        }
        #endregion

        /// <summary>
        /// Dispatches by exact, case-sensitive string equality. For example, "INIT_SUCCEED" sets
        /// isInitAdsSucceed before raising onInitAdsSucceed, so a listener that calls
        /// IsAdsInitSucceed already sees true.
        /// </summary>
        public void Callback(string message)
        {
            switch (message)
            {
                case INIT_SUCCEED:
                    isInitAdsSucceed = true;
                    onInitAdsSucceed?.Invoke();
                    break;
                case INIT_FAIL:
                    isInitAdsSucceed = false;
                    onInitAdsFailed?.Invoke();
                    break;

                case FLAD_LOADED: onFloatAdLoaded?.Invoke(); break;
                case FLAD_OPEN: onFloatAdOpen?.Invoke(); break;
                case FLAD_CLOSE: onFloatAdClose?.Invoke(); break;


                case SPLASH_REQUEST: onSplashRequest?.Invoke(); break;
                case SPLASH_LOADED: onSplashLoaded?.Invoke(); break;
                case SPLASH_FAILED: onSplashLoadedFailed?.Invoke(); break;
                case SPLASH_IMPRESSION: onSplashImpression?.Invoke(); break;

                case BANNER_IM: onBannerImpression?.Invoke(); break;
                case BANNER_FAILED: onBannerLoadedFailed?.Invoke(); break;
                case BANNER_CLICK: onBannerClick?.Invoke(); break;
                case BANNER_LODDSUCCESS: onBannerLoadSuccess?.Invoke(); break;

                //插屏
                case INTERSTITIAL_REQUESTING: onInterstitialRequest?.Invoke(); break;
                case INTERSTITIAL_LOADED: onInterstitialLoaded?.Invoke(); break;
                case INTERSTITIAL_FAILED: onInterstitialLoadedFailed?.Invoke(); break;
                case INTERSTITIAL_OPEN: onInterstitialOpen?.Invoke(); break;
                case INTERSTITIAL_CLICK: onInterstitialClick?.Invoke(); break;
                case INTERSTITIAL_CLOSE: onInterstitialClose?.Invoke(); break;

                //视频
                case REWARD_REQUESTING: onRewardRequest?.Invoke(); break;
                case REWARD_LOADED: onRewardLoaded?.Invoke(); break;
                case REWARD_FAILED: onRewardLoadFailed?.Invoke(); break;
                case REWARD_OPEN: onRewardOpen?.Invoke(); break;
                case REWARD_PLAY_ERROR: onRewardPlayError?.Invoke(); break;
                case REWARD_CLICK:onRewardClick?.Invoke(); break;
                case REWARD_CLOSE:onRewardInterrupt?.Invoke(); break;
                case REWARD_COMPLETE: onRewardComplete?.Invoke(); break;
                // Unknown messages, including ones with different case or extra whitespace, are
                // dropped without a log.
                default: break;
            }
        }
    }
}
