using System;
using UnityEngine;

using GoogleMobileAds.Api;
using CompleteProject;

/// <summary>
/// AdMob front: a bottom banner, an interstitial and a rewarded video. The interstitial and the
/// rewarded ad load at Start and load again after they close. Once "remove_ad" is bought (see
/// Purchaser.IsAdRemoved) the banner and the interstitial show nothing; rewarded ads stay.
/// </summary>
public class GoogleAdMobManager : MonoBehaviour
{
    // идентификаторы рекламных блоков (задаются в инспекторе); по умолчанию тестовые блоки Google
    public string banner_id = "ca-app-pub-3940256099942544/6300978111";
    public string interstitial_id = "ca-app-pub-3940256099942544/1033173712";
    public string reward_id = "ca-app-pub-3940256099942544/5224354917";

    BannerView bannerView;                  // баннер, создается при первом показе
    InterstitialAd interstitial;            // межстраничная реклама
    RewardBasedVideoAd rewardBasedVideo;    // реклама с вознаграждением

    // singleton
    static GoogleAdMobManager instance;

    public static GoogleAdMobManager GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        RequestInterstitial();
        RequestRewardBasedVideo();
    }

    private void OnDestroy()
    {
        // RewardBasedVideoAd is one for the whole app: a new scene subscribes again
        if (rewardBasedVideo == null) return;
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

    // показать баннер внизу экрана
    public void BannerShow()
    {
        if (Purchaser.IsAdRemoved())
        {
            Debug.Log("GoogleAdMobManager: ads removed, banner not shown");
            return;
        }

        if (bannerView == null)
        {
            bannerView = new BannerView(banner_id, AdSize.SmartBanner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        bannerView.Show();
    }

    // скрыть баннер
    public void BannerHide()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void ShowInterstitialAd()
    {
        if (Purchaser.IsAdRemoved())
        {
            Debug.Log("GoogleAdMobManager: ads removed, interstitial not shown");
            return;
        }

        if (IsInterstitialLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowRewardAds()
    {
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            Debug.Log("GoogleAdMobManager: rewarded ad not loaded yet");
        }
    }

    // загружена ли межстраничная реклама (для NotifierInterstitial)
    public bool IsInterstitialLoaded()
    {
        return interstitial != null && interstitial.IsLoaded();
    }

    // межстраничная реклама одноразовая: на каждую загрузку новый объект
    void RequestInterstitial()
    {
        if (interstitial != null)
        {
            interstitial.OnAdClosed -= HandleInterstitialClosed;
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interstitial_id);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), reward_id);
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        RequestInterstitial();
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Core.GetInstance().RewardAdsSuccess();
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }
}
