/*
 * Bridges game code to an ads and analytics class that is found only at run time by reflection, so
 * this code builds and runs whether or not that class is present. Every method resolves the type
 * AdsMethod.AdsRoot by name, looks up one public method on it and invokes it as static, passing at
 * most one argument. When the type or method cannot be found, the void methods return silently and
 * the availability queries return false. Nothing is cached or shared, so each call repeats the
 * lookup.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

public class AdsReflection
{
    public static void AddInterstitialCloseAction(UnityAction _callback)
    {
        // Type.GetType with a namespace-qualified name and no assembly name searches only the
        // calling assembly and the core library, so AdsRoot must sit in the same assembly as this
        // class or the lookup yields null.
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return;
        }
        // GetMethod by name alone finds only public methods, and it throws rather than returning
        // null if the name is overloaded.
        var method = classType.GetMethod("InterstitialCloseAddAction");
        if (method == null)
        {
            return;
        }
        // The target is null because the method is static; the callback is wrapped in an object
        // array so that it becomes the single parameter.
        method.Invoke(null, new object[]{_callback});
    }
    public static void RemoveInterstitialCloseAction(UnityAction _callback)
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return;
        }
        var method = classType.GetMethod("InterstitialCloseRemoveAction");
        if (method == null)
        {
            return;
        }
        method.Invoke(null, new object[]{_callback});
    }

    public static void AddRewardCompleteAction(UnityAction _callback)
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return;
        }
        var method = classType.GetMethod("RewardCompleteAddAction");
        if (method == null)
        {
            return;
        }
        method.Invoke(null, new object[]{_callback});
    }
    public static void RemoveRewardCompleteAction(UnityAction _callback)
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return;
        }
        var method = classType.GetMethod("RewardCompleteRemoveAction");
        if (method == null)
        {
            return;
        }
        method.Invoke(null, new object[]{_callback});
    }
    
    /// <summary>
    /// Reports whether a rewarded ad can be shown; false also means AdsRoot or its method is
    /// absent, so callers cannot tell the two cases apart.
    /// </summary>
    public static bool IsAvailableReward()
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return false;
        }
        var method = classType.GetMethod("IsAvailableReward");
        if (method == null)
        {
            return false;
        }
        // The boxed result is unboxed straight to bool, so the target method must return bool.
        return (bool)method.Invoke(null, null);
    }
    
    public static bool IsAvailableInterstitial()
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return false;
        }
        var method = classType.GetMethod("IsAvailableInterstitial");
        if (method == null)
        {
            return false;
        }
        var isCanShow = (bool) method.Invoke(null, null);
        // Every query result is logged, unlike the reward check.
        Debug.Log("[isCanShow ----- ]"+ isCanShow);
        return isCanShow;
    }
    
    public static void ShowInter()
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return;
        }
        var method = classType.GetMethod("ShowInterstitialAds");
        if (method == null)
        {
            return;
        }
        method.Invoke(null, null);
    }
    
    public static void ShowReward()
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return ;
        }
        var method = classType.GetMethod("ShowRewardAds");
        if (method == null)
        {
            return ;
        }
        method.Invoke(null, null);
    }
    
    /// <summary>
    /// Only forwards to InitAdsSDK; no other method here triggers it.
    /// </summary>
    public static void InitAds()
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return ;
        }
        var method = classType.GetMethod("InitAdsSDK");
        if (method == null)
        {
            return ;
        }
        method.Invoke(null, null);
    }
    
    public static void ShowBanner()
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return ;
        }
        var method = classType.GetMethod("ShowBannerAd");
        if (method == null)
        {
            return ;
        }
        method.Invoke(null, null);
    }
    
    public static void HideBanner()
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return ;
        }
        var method = classType.GetMethod("HideBannerAd");
        if (method == null)
        {
            return ;
        }
        method.Invoke(null, null);
    }

    /// <summary>
    /// Registers the callback by passing it to AdsRoot.OnBannerImpression; it does not raise an
    /// impression itself.
    /// </summary>
    public static void OnBannerImpression(UnityAction _callback)
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return;
        }
        var method = classType.GetMethod("OnBannerImpression");
        if (method == null)
        {
            return;
        }
        method.Invoke(null, new object[]{_callback});
    }
    
    public static void ShowSplash()
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return ;
        }
        var method = classType.GetMethod("ShowSplashAd");
        if (method == null)
        {
            return ;
        }
        method.Invoke(null, null);
    }
    
    /// <summary>
    /// The token string is passed through unchanged as the only argument of AnalyticsEvent, and a
    /// null token is forwarded as null.
    /// </summary>
    public static void AnalyticsLogEvent(string eventToken)
    {
        var classType = Type.GetType("AdsMethod.AdsRoot");
        if (classType == null)
        {
            return;
        }
        var method = classType.GetMethod("AnalyticsEvent");
        if (method == null)
        {
            return;
        }
        method.Invoke(null, new object[]{eventToken});
    }
}
