/*
 * Static wrapper that forwards ad calls to the AdsManager singleton and passes analytics tokens to
 * Analytics.LogAdjustEvent. The three callback setters each clear their delegate field before
 * subscribing, so each field holds only the latest callback. The remove methods unsubscribe a
 * given callback.
 */
using UnityEngine;
using UnityEngine.Events;
using PELRINO;

namespace AdsMethod
{
    public class AdsRoot
    {
        #region IInterstitialAd
        //设置全屏广告关闭后的事件，会替换之前添加的事件
        public static void InterstitialCloseAddAction(UnityAction _callback)
        {
            // Setting the field to null first drops every earlier subscriber, including ones added
            // directly on AdsManager rather than through this wrapper.
            AdsManager.instance.onInterstitialClose = null;
            AdsManager.instance.onInterstitialClose += _callback;
        }
        //移除全屏广告关闭后的事件
        public static void InterstitialCloseRemoveAction(UnityAction _callback)
        {
            // Removing a callback that is not currently subscribed leaves the delegate unchanged,
            // as C# delegate removal does.
            AdsManager.instance.onInterstitialClose -= _callback;
        }
        #endregion

        #region IRewardVideoAd
        //设置视频广告播放后的事件，会替换之前添加的事件
        public static void RewardCompleteAddAction(UnityAction _callback)
        {
            // Same reset-then-subscribe pattern, so registering a new reward callback discards the
            // previous one.
            AdsManager.instance.onRewardComplete = null;
            AdsManager.instance.onRewardComplete += _callback;
        }
        //移出视频广告播放后的事件
        public static void RewardCompleteRemoveAction(UnityAction _callback)
        {
            AdsManager.instance.onRewardComplete -= _callback;
        }
        #endregion

        //检测是否有加载成功全屏广告
        public static bool IsAvailableInterstitial()
        {
            return AdsManager.instance.IsAvailableInterstitial();
        }
        //检测是否有加载成功视频广告
        public static bool IsAvailableReward()
        {
            return AdsManager.instance.IsAvailableRewardVideo();
        }
        //播放全屏广告
        public static void ShowInterstitialAds()
        {
            AdsManager.instance.ShowInterstitial();
        }
        //观看视频广告
        public static void ShowRewardAds()
        {
            AdsManager.instance.ShowRewardVideo("");
        }
        //初使用化广告SDK
        public static void InitAdsSDK()
        {
            AdsManager.instance.Init();
        }
        //展示Banner广告
        public static void ShowBannerAd()
        {
            AdsManager.instance.ShowBanner(false);
        }
        //展示Banner广告监听
        public static void OnBannerImpression(UnityAction _callback)
        {
            // Same reset pattern as the other setters, so only the latest impression listener
            // stays subscribed.
            AdsManager.instance.onBannerImpression = null;
            AdsManager.instance.onBannerImpression += _callback;
        }
        //关闭Banner广告
        public static void HideBannerAd()
        {
            AdsManager.instance.HideBanner();
        }
        //展示开屏广告
        public static void ShowSplashAd()
        {
            // This calls LoadSplash rather than a show method, so any display is left to
            // AdsManager.
            AdsManager.instance.LoadSplash();
        }
        //调用数据统计
        public static void AnalyticsEvent(string eventToken)
        {
            // The token is passed through unchanged.
            Analytics.LogAdjustEvent(eventToken);
        }
    }
}
