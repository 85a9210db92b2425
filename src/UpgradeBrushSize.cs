/*
 * Manages a consumable booster that enlarges the painting brush for a few seconds. The number of
 * boosts owned is stored in PlayerPrefs, and Start gives one free boost the first time. OnEnable
 * either schedules a first-time offer after 15 seconds or shows the booster panel at once, and it
 * subscribes to the rewarded-ad completion event. UseBoost spends one boost, enlarges the brush
 * (or swaps blade objects on level 4), and after 5 seconds RemoveBooster restores the default.
 * Each completed rewarded video adds one boost, refreshes the UI, and raises analytics events
 * chosen by the game-over flag.
 */
using Pelnovel.Managers;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBrushSize : MonoBehaviour
{
    public P3D_Painter painter;
    public Vector2 defaultBrushSize;
    public Vector2 boostedBrushSize;
    /// <summary>
    /// PlayerPrefs key holding the number of boosts the player owns.
    /// </summary>
    public string boostCountPref = "BoostCount";
    /// <summary>
    /// PlayerPrefs key that reads 0 or is missing until GetBooster sets it to 1, which ends the
    /// first-time offer.
    /// </summary>
    public string firstTimeBoostOffer = "FirstTimeBoost";
    public Text boosterCountText;
    public GameObject boosterPanel;

    public GameObject boostBlockButton;

    public GameObject firstTimeBoosterPanel;

    public UITweener boostRewardPanel;

    public GameObject boosterBlade;
    public GameObject defaultBlade;

    public Button useBoosterButton;
    public FilImage boosterUseButtonFilImage;

    /// <summary>
    /// True during the 5-second boost window; it stops UseBoost from stacking boosts and keeps the
    /// use button disabled after a reward.
    /// </summary>
    public bool isUsingBooster;

    public RewardAdAnalyticsEvents getMoreBoosterEvents;
    public RewardAdAnalyticsEvents getLevelCompleteBoosterEvents;

    void Start()
    {
        if(!PlayerPrefs.HasKey(boostCountPref))
        {
            // Seeds the count only when the key is missing, so a saved count of 0 stays 0.
            PlayerPrefs.SetInt(boostCountPref, 1);
        }
        if (PlayerPrefs.GetInt(firstTimeBoostOffer, 0) == 1)
        {
        }
        ShowBoostCount();
        SetDefaultBrushSize();
    }



    void OnDisable()
    {
        // Pairs with the subscription in OnEnable, so a disabled object gets no ad-completion
        // callbacks.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= ShowRewardedVideoComplete;
    }

    public void SetDefaultBrushSize()
    {
        // On level 4 the brush size is never changed; the booster shows by swapping which blade
        // object is active.
        if(GameConstants.LEVELNO == 4)
        {
            defaultBlade.SetActive(true);
            boosterBlade.SetActive(false);
        }
        else
        painter.Brush.Size = defaultBrushSize;
    }

    public void SetBoostedBrushSize()
    {
        if (GameConstants.LEVELNO == 4)
        {
            defaultBlade.SetActive(false);
            boosterBlade.SetActive(true);
        }
        else
        painter.Brush.Size = boostedBrushSize;
    }

    void OnEnable()
    {
        {
            if (PlayerPrefs.GetInt(firstTimeBoostOffer, 0) == 0)
            {
                // Invoke counts scaled game time, so the 15-second delay stretches if timeScale is
                // lowered.
                Invoke("ShowFirstTimeBoostPanel", 15);
            }
            else
            {
                ShowBoosterPanel();
            }
        }

        ConsoliAds.onRewardedVideoAdCompletedEvent += ShowRewardedVideoComplete;
    }

    void ShowFirstTimeBoostPanel()
    {
        // Pauses the game while the offer is shown; GetBooster and UseBoost set timeScale back to
        // 1.
        Time.timeScale = 0;
        firstTimeBoosterPanel.SetActive(true);
    }

    void ShowBoosterPanel()
    {
        // With a count of 0 the block button is shown over the use option; with 2 it is hidden.
        if(PlayerPrefs.GetInt(boostCountPref, 0) > 0)
        {
            boostBlockButton.SetActive(false);
        }
        else
        {
            boostBlockButton.SetActive(true);
        }
        boosterPanel.SetActive(true);
        boosterCountText.transform.parent.gameObject.SetActive(true);
    }

    public void UseBoost()
    {
        if(PlayerPrefs.GetInt(boostCountPref, 0) > 0 && !isUsingBooster)
        {
            // For example, 3 becomes 2; the guard above keeps this path from going below 0.
            PlayerPrefs.SetInt(boostCountPref, PlayerPrefs.GetInt(boostCountPref, 0) - 1);
            ShowBoostCount();
            boosterPanel.SetActive(false);
           
            BoostUp();
            // Re-shows the panel hidden above and sets the block button again from the new count.
            ShowBoosterPanel();
            {
                firstTimeBoosterPanel.SetActive(false);

                Time.timeScale = 1;
            }
            isUsingBooster = true;
            boosterUseButtonFilImage.StartFilling();

            // After 5 seconds RemoveBooster undoes the effects and clears isUsingBooster.
            Invoke("RemoveBooster", 5f);
        }
    }

    void BoostUp()
    {
        Debug.Log("BoostUp()...");

        AcitvateBoosterEffects();
    }

    void RemoveBooster()
    {
        DeActiveBoosterEffects();
        isUsingBooster = false;
    }

    void EnableBoosterUsage() 
    {
        useBoosterButton.interactable = true;
    }

    public void GetBooster()
    {
        // Marks the offer as taken, so later OnEnable calls go straight to the booster panel.
        PlayerPrefs.SetInt(firstTimeBoostOffer, 1);
        firstTimeBoosterPanel.SetActive(false);
        Time.timeScale = 1;
        ShowBoostCount();
        ShowBoosterPanel();
        // Calls the completion handler directly, so accepting the offer grants one boost and
        // raises the completed event without an ad.
        ShowRewardedVideoComplete();
    }

    void AcitvateBoosterEffects()
    {
        Debug.Log("AcitvateBoosterEffects()...");
        SetBoostedBrushSize();
        useBoosterButton.interactable = false;

        // Shared static flag that mirrors the boost window for other code to read.
        GameConstants.isUsingBoost = true;
    }

    void DeActiveBoosterEffects()
    {
        Debug.Log("DeActiveBoosterEffects()...");
        SetDefaultBrushSize();
        useBoosterButton.interactable = true;
        GameConstants.isUsingBoost = false;
    }

    public void ShowBoosterRewardPanel()
    {
        boostRewardPanel.PlayForward();
    }

    public void HideBoosterRewardPanel()
    {
        boostRewardPanel.PlayReverse();
    }



    public void ShowRewaredVideo()
    {
        // In the macOS editor no ad is requested, and the reward is granted at once.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            Debug.Log("ShowRewaredVideo()...");
            ShowRewardedVideoComplete();
        }
        else
        {
            if (ConsoliAds.Instance.IsRewardedVideoAvailable(6))
            {
                ConsoliAds.Instance.ShowRewardedVideo(6);
            }
            else
            {
                ConsoliAds.Instance.ShowRewardedVideo(6);
            }
        }


        // While the game is running, the get-more events fire; after game over, the level-complete
        // events fire.
        if (!GameConstants.isGameOver)
        {
            getMoreBoosterEvents.RewardAdShown.Invoke();
        }
        else
        {
            getLevelCompleteBoosterEvents.RewardAdShown.Invoke();
        }
    }

    void ShowRewardedVideoComplete()
    {
        Debug.Log("ShowRewardedVideoComplete()...");
        PlayerPrefs.SetInt(boostCountPref, PlayerPrefs.GetInt(boostCountPref, 0) + 1);
        ShowBoostCount();
        HideBoosterRewardPanel();
        ShowBoosterPanel();

        if (!GameConstants.isGameOver)
        {
            getMoreBoosterEvents.RewardAdCompleted.Invoke();
        }
        else
        {
            getLevelCompleteBoosterEvents.RewardAdCompleted.Invoke();
        }


        if (AdsManager.Instance)
        {
            // Loads another rewarded video with the same argument used when showing one.
            AdsManager.Instance.LoadRewardedVideo(6);
        }

        // During a boost the button stays disabled, and RemoveBooster re-enables it later.
        if (!isUsingBooster)
            useBoosterButton.interactable = true;
    }

    void ShowBoostCount()
    {
        int boostCount = PlayerPrefs.GetInt(boostCountPref, 0);
        // The label shows the raw stored count, with 0 as the default when the key is missing.
        boosterCountText.text = boostCount.ToString();
    }
}

/// <summary>
/// Analytics hooks raised when a rewarded video is shown and when it completes.
/// </summary>
[System.Serializable]
public class RewardAdAnalyticsEvents
{
    /// <summary>
    /// Raised by ShowRewaredVideo right after an ad is requested.
    /// </summary>
    public UnityEngine.Events.UnityEvent RewardAdShown;
    /// <summary>
    /// Raised by ShowRewardedVideoComplete, which also runs from GetBooster and from the editor
    /// path.
    /// </summary>
    public UnityEngine.Events.UnityEvent RewardAdCompleted;
}
