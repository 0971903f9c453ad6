/*
 * Shows scene objects that imitate banner, interstitial and reward-video ads and reports their
 * events back through AdsManager, either via Callback or by invoking its UnityActions directly. A
 * reward video runs a coroutine countdown that sets isCompleteWatchRewardVideo, and closing the
 * video fires onRewardComplete only when that flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PELRINO
{
public class FakeAds:MonoBehaviour
{
    public static FakeAds instance;
    public GameObject TopBanner;
    public GameObject BottomBanner;
    public GameObject Interstitial;
    public GameObject RewardVideo;
    public Text rewardVideoCountTimeText;
    public int rewardVideoTimeLength = 5;
    public bool isCompleteWatchRewardVideo = false;
    private bool isStop=false;//是否可以跳过广告
 
    private void Start()
    {
        // Unlike AdsManager, a second copy is neither destroyed nor kept across scenes; instance
        // simply keeps pointing at the first.
        if (instance==null) {
            instance = this;
        }
    }

    public void ShowBanner(bool top=false)
    {
        // The impression is routed through Callback as "BANNER_IMPRESSION", which reaches
        // onBannerImpression, so AdsManager.instance must already exist.
        if (top)
        {
            TopBanner.SetActive(true);
        }
        else
        {
            BottomBanner.SetActive(true);
        }
        //自动处置处理事件
        AdsManager.instance.Callback("BANNER_IMPRESSION");
    }

    public void HideBanner()
    {
     
        if (TopBanner.activeInHierarchy)
        {
            TopBanner.SetActive(false);
        }

        if (BottomBanner.activeInHierarchy)
        {
            BottomBanner.SetActive(false);
        }
    }

    public void ShowInterstitial()
    {
        Interstitial.SetActive(true);
        if (AdsManager.instance==null)
        {
            Debug.Log("[ AdsManager instance is null !]");
        }
     
    }

    public void OnCloseInterstitial()
    {
        // onInterstitialClose is called below without ?.Invoke, so AdsManager.instance and a
        // subscriber must both exist.
        Interstitial.SetActive(false);
        //自动处理事件
        AdsManager.instance.onInterstitialClose();

        TimerSchedule.Schedule(this, Random.Range(0, 10), () =>
        {
        });
    }


    public void ShowRewardVideo()
    {
        RewardVideo.SetActive(true);
        // A countdown left running from an earlier showing would complete this one early.
        StopAllCoroutines();
        StartCoroutine(StartCountDownTime());

    }

    IEnumerator StartCountDownTime()
    {
        isCompleteWatchRewardVideo = false;
        // With the default of 5, the text shows 5, 4, 3, 2, 1 a second apart and the flag is set
        // about five seconds after showing. A length of 0 completes at once, while a negative
        // length skips the loop and never sets the flag.
        int time = rewardVideoTimeLength;
        while (time>0)
        {
            if (isStop)
            {
                yield return null;
            }
            rewardVideoCountTimeText.text = time.ToString();
            time--;
            yield return new WaitForSeconds(1);
        }
        if (time == 0)
        {
            rewardVideoCountTimeText.text = "";
            isCompleteWatchRewardVideo = true;
        }

    }

    public void OnClickCloseRewardVideo()
    {
        RewardVideo.SetActive(false);
        // checked can close video   
        isStop = !isCompleteWatchRewardVideo;
        if (!isStop)
        {
            //自动处理事件
            AdsManager.instance.onRewardComplete();
          
        }

        TimerSchedule.Schedule(this, Random.Range(0, 10), () =>
        {
        });
    }


}
}
