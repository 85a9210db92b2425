// Stand-in for the ConsoliAds ad network SDK: ads are shown at once (printed) and raise their events at the next frame.
using System;
using UnityEngine;

public class ConsoliAds
{
    static ConsoliAds s_Instance;

    public static event Action onInterstitialAdShownEvent;
    public static event Action onRewardedVideoAdCompletedEvent;

    // Set by the host: whether a rewarded video is there to show.
    public bool rewardedVideoAvailable = true;
    public bool bannerShowing;
    public string moreFunUrl = "https://play.google.com/store/apps/developer?id=Example+Studio";
    public int interstitialsShown;
    public int rewardedVideosShown;

    static ConsoliAds()
    {
        Engine.ResetHooks += () =>
        {
            s_Instance = null;
            onInterstitialAdShownEvent = null;
            onRewardedVideoAdCompletedEvent = null;
        };
    }

    public static ConsoliAds Instance
    {
        get { return s_Instance ?? (s_Instance = new ConsoliAds()); }
    }

    public void LoadRewarded(int placement)
    {
        Console.WriteLine("[ConsoliAds] rewarded video requested (placement " + placement + ")");
    }

    public bool IsRewardedVideoAvailable(int placement)
    {
        return rewardedVideoAvailable;
    }

    // The game subscribes right after the Show call, so the event is raised next frame, never at once.
    public void ShowRewardedVideo(int placement)
    {
        if (!IsRewardedVideoAvailable(placement))
        {
            Console.WriteLine("[ConsoliAds] no rewarded video to show (placement " + placement + ")");
            return;
        }
        rewardedVideosShown++;
        Console.WriteLine("[ConsoliAds] rewarded video shown (placement " + placement + ")");
        Engine.RunLater(() => onRewardedVideoAdCompletedEvent?.Invoke());
    }

    public bool IsInterstitialAvailable(int placement)
    {
        return true;
    }

    public void ShowInterstitial(int placement)
    {
        interstitialsShown++;
        Console.WriteLine("[ConsoliAds] interstitial shown (placement " + placement + ")");
        Engine.RunLater(() => onInterstitialAdShownEvent?.Invoke());
    }

    public void ShowBanner(int placement)
    {
        bannerShowing = true;
        Console.WriteLine("[ConsoliAds] banner shown (placement " + placement + ")");
    }

    public void HideBanner()
    {
        bannerShowing = false;
        Console.WriteLine("[ConsoliAds] banner hidden");
    }

    public string MoreFunURL()
    {
        return moreFunUrl;
    }
}
