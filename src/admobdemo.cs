/*
 * Keeps one ad object across scenes that loads an interstitial and a rewarded video on Start, and
 * shows or swaps a single banner on request. The ad callbacks only raise flags, and the next
 * Update acts on them: a reward turns on Item_Button's tip if once is set, and a closed ad of
 * either kind calls Item_Button.SetDisPlayVideo. Each show call makes and loads a new ad of that
 * kind, whether or not one was shown.
 */
using GoogleMobileAds.Api;
using UnityEngine;

//广告
public class admobdemo : MonoBehaviour
{
    public static admobdemo instance;
    public bool once;                       //奖励只给一次
    public bool DisplayVideo;               //正在播放视频
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardedAd rewardedAd;
    // Ad events only set these flags; Update acts on them.
    private bool isRewarded;
    private bool isClosed;

    private const string BannerId = "hidden-object-banner";
    private const string InterstitialId = "hidden-object-interstitial";
    private const string RewardedId = "hidden-object-rewarded";

    void Awake()
    {
        // The first instance survives scene loads; a later copy, such as the one built when Title
        // loads again, destroys itself.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        RequestInterstitial();
        RequestRewardedVideo();
    }

    void Update()
    {
        if (isRewarded)
        {
            isRewarded = false;
            // Clearing once means a second reward gives nothing until once is set again.
            if (once)
            {
                once = false;
                Item_Button.instance.isTip = true;
            }
        }
        if (isClosed)
        {
            isClosed = false;
            Item_Button.instance.SetDisPlayVideo();
        }
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(InterstitialId);
        interstitial.OnAdClosed += (sender, args) => isClosed = true;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void RequestRewardedVideo()
    {
        rewardedAd = new RewardedAd(RewardedId);
        rewardedAd.OnUserEarnedReward += (sender, args) => isRewarded = true;
        rewardedAd.OnAdClosed += (sender, args) => isClosed = true;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowBannerTop()
    {
        ShowBanner(AdPosition.Top);
    }

    public void ShowBannerMiddle()
    {
        ShowBanner(AdPosition.Center);
    }

    private void ShowBanner(AdPosition position)
    {
        // There is only one banner field, so the old banner is destroyed first.
        RemoveBanner();
        bannerView = new BannerView(BannerId, AdSize.Banner, position);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void RemoveBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        // A new ad is loaded whether or not one was shown.
        RequestInterstitial();
    }

    public void ShowRewardedVideo()
    {
        if (rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
        }
        RequestRewardedVideo();
    }
}
