// Stand-in for the ad service's Android plugin: a plain ad service with no network. It answers
// each request with the messages the service sends to "AdsManager".Callback.
using System;
using com.unity3d.player;

namespace com.velriria.ads
{
    public class AdsManager
    {
        static readonly AdsManager instance = new AdsManager();
        bool interstitialLoaded, rewardLoaded, floatingAdLoaded, gdprAgreed;

        public static AdsManager getInstance() => instance;

        public void InitSDK()
        {
            Send("INIT_SUCCEED");
            interstitialLoaded = rewardLoaded = floatingAdLoaded = true;
            Send("INTERSTITIAL_LOADED");
            Send("REWARD_LOADED");
            Send("FLAD_LOADED");
            UnityPlayer.UnitySendMessage("AdsManager", "GetIDCallback", Guid.NewGuid().ToString());
        }

        // The service loads the next ad at once after one is shown, so these stay true.
        public bool hasInterstitial() => interstitialLoaded;

        public bool hasRewardVideo() => rewardLoaded;

        public bool hasFloatingAd() => floatingAdLoaded;

        public void showBanner()
        {
            Send("BANNER_LODDSUCCESS");
            Send("BANNER_IMPRESSION");
        }

        public void hideBanner()
        {
        }

        public void showInterstitial()
        {
            Send("INTERSTITIAL_OPEN");
            Send("INTERSTITIAL_CLOSE");
        }

        public void showRewardVideo()
        {
            Send("REWARD_OPEN");
            Send("REWARD_COMPLETE");
            Send("REWARD_CLOSE");
        }

        public void showFloatingAd(int x, int y) => Send("FLAD_OPEN");

        public void loadSplash(object activity, bool flag)
        {
            Send("SPLASH_REQUEST");
            Send("SPLASH_LOADED");
            Send("SPLASH_IMPRESSION");
        }

        public void agreeGDPR(bool agreed) => gdprAgreed = agreed;

        public bool getGDPRStatus() => gdprAgreed;

        public void agreeCOPPA(bool agreed)
        {
        }

        static void Send(string message) => UnityPlayer.UnitySendMessage("AdsManager", "Callback", message);
    }
}
