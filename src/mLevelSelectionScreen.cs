/*
 * Drives the main menu and level-selection screen. It tweens panels, shows ConsoliAds
 * interstitials, banners and rewarded videos unless ads were purchased, and locks levels above the
 * highest index stored in PlayerPrefs. Ad callbacks are static ConsoliAds events, so most show
 * calls remove and then re-add their handler, and each handler removes itself when it fires;
 * OnDestroy clears any that remain. The slot-6 rewarded video grants either a boost (GetOffer) or
 * the next level (ShowRewardeVideoToGetReward), and each registration removes the other's handler
 * so only one reward applies. Picking a level stores it in GameConstants.LEVELNO, starts a zoom
 * and loads Gameplay two seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Pelnovel.Managers;
using UnityEngine.Events;

using UnityEngine.Advertisements;

public class mLevelSelectionScreen : MonoBehaviour
{
    /// <summary>
    /// Zoom centre for each level, indexed by the level number passed to PlayBtnPressed.
    /// </summary>
    public ZoomIn2dPos[] selectedLevelsZoomInPos;
    /// <summary>
    /// Lock overlay per level: index i covers level i, and UnLockLevels shows those above the
    /// highest unlocked index.
    /// </summary>
    public GameObject[] levelLocked;
    public GameObject[] levelOpen;
    public GameObject Loading;
    public GameObject LoadingForLGDevice;
    public GameObject exitPanel;
    public GameObject levelSelection;
    public GameObject objectivePanel;
    public GameObject settingPanel;
    public GameObject offerPanel;
    public GameObject MainMenu;
    public GameObject videoNotAvalible;
    public GameObject levelLockedDialogue;
    /// <summary>
    /// Hidden once the stored level reaches MAX_MISSIONS, when nothing is left to unlock.
    /// </summary>
    public GameObject levelUnlockButton;

    public GameObject rewardVideoEffectImage;

    public GameObject[] mainMenuTweenElements;
    public GameObject[] selectionScreenTweenElements;
    public GameObject[] exitPanelTweenElements;
    public GameObject[] lockPanelTweenElements;
    public GameObject[] settingPanelTweenElements;
    public GameObject[] offerPanelTweenElements;

    /// <summary>
    /// Update eases its Fade toward 1 while cinematicZoomLerp is set.
    /// </summary>
    public CameraFilterPack_Vision_SniperScore cinematicZoom;
    public GameObject activitySelectionCam;
    public GameObject mainMenuCam;

    public GameObject[] lockButtons;
    public GameLevels[] unlockButtons;
    /// <summary>
    /// Analytics hooks fired when the slot-6 video is shown and when it completes, one set for the
    /// exit offer and one for level unlocks.
    /// </summary>
    public RewardAdAnalyticsEvents exitOfferEvents;
    public RewardAdAnalyticsEvents unlockLevelEvents;
    /// <summary>
    /// Each of these is invoked once, after the matching interstitial has actually been shown.
    /// </summary>
    public UnityEvent menuAdEvent;
    public UnityEvent exitAdEvent;
    public UnityEvent selectionSceneAdEvent;

    [Header("For Test InApp")]
    public bool isQAInApp;

    /// <summary>
    /// Levels above this stored index stay locked.
    /// </summary>
    int highestStoryToBeUnlocked;

    /// <summary>
    /// Set by PlayBtnPressed; nothing in this class clears it.
    /// </summary>
    bool cinematicZoomLerp;

    void Start()
    {
        highestStoryToBeUnlocked = PlayerPrefs.GetInt(GameConstants.LevelNoPref, 0);

        if(InAppConsoli.Instance && InAppConsoli.Instance.isAdPurchased())
        {
            // Requires an active object named RemoveAds in the scene, since GameObject.Find only
            // returns active objects.
            GameObject.Find("RemoveAds").SetActive(false);
        }

        // The menu interstitial comes up only after gameplay has been entered, and only once per
        // app session, because the static flag is set before the ad.
        if(GameConstants.gamePlayEntered && !GameConstants.mainMenuAdShowed)
        {
            GameConstants.mainMenuAdShowed = true;
            if(InAppConsoli.Instance && !InAppConsoli.Instance.isAdPurchased())
            {
                ConsoliAds.Instance.ShowInterstitial(0);
                // CallMenuAdEvent unsubscribes itself on the first interstitial shown.
                ConsoliAds.onInterstitialAdShownEvent += CallMenuAdEvent;
            }
        }
        if(InAppConsoli.Instance)
        {
            if(!InAppConsoli.Instance.isAdPurchased())
            {
                ConsoliAds.Instance.ShowBanner(0);
            }
            if(AdsManager.Instance )
            {
                // Preloads slot 6 so GetOffer and the unlock video can find one ready.
                AdsManager.Instance.LoadRewardedVideo(6);
            }
        }
    }

    /// <summary>
    /// The shown event carries no slot, so whichever interstitial is shown next triggers this.
    /// </summary>
    private void CallMenuAdEvent()
    {
        Debug.Log("CallMenuAdEvent()...");
        menuAdEvent.Invoke();
        ConsoliAds.onInterstitialAdShownEvent -= CallMenuAdEvent;
    }

    

    private void CallSelectionSceneAdEvent()
    {
        Debug.Log("CallSelectionSceneAdEvent()...");
        selectionSceneAdEvent.Invoke();
        ConsoliAds.onInterstitialAdShownEvent -= CallSelectionSceneAdEvent;
    }

    private void CallExitAdEvent()
    {
        Debug.Log("CallExitAdEvent()...");
        exitAdEvent.Invoke();
        ConsoliAds.onInterstitialAdShownEvent -= CallExitAdEvent;
    }

    /// <summary>
    /// Matching is case-sensitive; an unknown string leaves the current difficulty unchanged.
    /// </summary>
    public void SetDifficultyLevel(string difficultyType)
    {
        switch(difficultyType)
        {
            case "Easy" :
            {
                AdsManager.Instance.difficultyType = DifficultyType.Easy;
                break;
            }
            case "Medium" :
            {
                AdsManager.Instance.difficultyType = DifficultyType.Medium;
                break;
            }
            case "Hard" :
            {
                AdsManager.Instance.difficultyType = DifficultyType.Hard;
                break;
            }
        }
    }
    public void ShowSettingPanel()
    {
        settingPanel.SetActive(true);
        foreach (var element in settingPanelTweenElements)
        {
            // Resetting before PlayForward makes the tween replay from its start each time the
            // panel opens.
            element.GetComponent<UITweener>().ResetToBeginning();
            element.GetComponent<UITweener>().PlayForward();
        }
    }

    public void HideSettingPanel()
    {
        settingPanel.SetActive(false);
    }

    public void ShowOneTimeOfferPanel()
    {
        offerPanel.SetActive(true);
        foreach (var element in offerPanelTweenElements)
        {
            element.GetComponent<UITweener>().ResetToBeginning();
            element.GetComponent<UITweener>().PlayForward();
        }
    }

    /// <summary>
    /// Closing the offer moves straight on to the exit confirmation.
    /// </summary>
    public void HideOneTimeOfferPanel()
    {
        offerPanel.SetActive(false);
        ExitGame();
    }
    #region GET OFFER
    public void GetOffer()
    {
        // In the macOS editor the reward is granted at once, with no video.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            RewardCompleteEvent();
            Debug.Log("ShowRewardeVideoToGetReward()...");
        }
        else if (ConsoliAds.Instance != null && ConsoliAds.Instance.IsRewardedVideoAvailable(6))
        {
            ConsoliAds.Instance.ShowRewardedVideo(6);
            // A handler left from a slot-6 video that was not completed goes first.
            ConsoliAds.onRewardedVideoAdCompletedEvent -= UnLockLevel;
            // Removing before adding keeps a single RewardCompleteEvent subscription even if
            // GetOffer is pressed repeatedly.
            ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardCompleteEvent;
            ConsoliAds.onRewardedVideoAdCompletedEvent += RewardCompleteEvent;
        }

        // This fires on every path, including the editor and when no video was available.
        exitOfferEvents.RewardAdShown.Invoke();
    }

    void RewardCompleteEvent()
    {
        offerPanel.SetActive(false);
        exitOfferEvents.RewardAdCompleted.Invoke();
        // An absent BoostCount counts as 0, so the first reward stores 1.
        PlayerPrefs.SetInt("BoostCount", PlayerPrefs.GetInt("BoostCount", 0)+1);
       
        rewardVideoEffectImage.SetActive(true);
		rewardVideoEffectImage.GetComponent<TweenPosition>().ResetToBeginning();
		rewardVideoEffectImage.GetComponent<TweenPosition>().PlayForward();
        // Detaches so a later slot-6 video for a level unlock does not also grant a boost.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardCompleteEvent;

        if(AdsManager.Instance)
        {
            AdsManager.Instance.LoadRewardedVideo(6);
        }
    }
    #endregion

    public void ExitGame()
    {
        // The check stops the exit interstitial from being requested twice while the panel is
        // already open.
        if(!exitPanel.activeSelf)
        {
            ExitPanelActive();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is handled in priority order. An open offer panel leads to the exit panel.
            // Level selection returns to the menu cameras. With nothing open, the offer panel
            // appears. An open exit panel closes.
            if(!exitPanel.activeSelf && offerPanel.activeSelf)
            {
                ExitPanelActive();
                // HideOneTimeOfferPanel then calls ExitGame, which finds exitPanel already active
                // and stops, so the exit interstitial is requested only once.
                HideOneTimeOfferPanel();
            }
            else if(levelSelection.activeSelf) 
            {
                BackButtonPress();
                activitySelectionCam.SetActive(false);
		        mainMenuCam.SetActive(true);
            }
            else if(!offerPanel.activeSelf && !levelSelection.activeSelf && !exitPanel.activeSelf)
            {
                ShowOneTimeOfferPanel();
            }
            else if(exitPanel.activeSelf)
            {
                exitPanel.SetActive(false);
            }
            
        }

        if(cinematicZoomLerp)
        {
            // Each frame closes 9% of the remaining gap to 1: starting from 0, Fade becomes 0.09,
            // then about 0.172, then about 0.246.
            cinematicZoom.Fade = Mathf.Lerp(cinematicZoom.Fade,1f,0.09f);
        }
    }

    public void ExitPanelActive()
    {
        exitPanel.SetActive(true);
        foreach (var element in exitPanelTweenElements)
        {
            element.GetComponent<TweenPosition>().ResetToBeginning();
            element.GetComponent<TweenPosition>().PlayForward();
        }
        if (InAppConsoli.Instance && !InAppConsoli.Instance.isAdPurchased())
        {
            ConsoliAds.Instance.ShowInterstitial(2);
            // Remove then add, so repeated exits keep one CallExitAdEvent subscription.
            ConsoliAds.onInterstitialAdShownEvent -= CallExitAdEvent;
            ConsoliAds.onInterstitialAdShownEvent += CallExitAdEvent;
        }
    }

    public void QuitYesPress()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    public void QuitNoPress()
    {
        exitPanel.SetActive(false);
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Handlers still waiting for an ad that was never shown leave with the menu.
    /// </summary>
    void OnDestroy()
    {
        ConsoliAds.onInterstitialAdShownEvent -= CallMenuAdEvent;
        ConsoliAds.onInterstitialAdShownEvent -= CallSelectionSceneAdEvent;
        ConsoliAds.onInterstitialAdShownEvent -= CallExitAdEvent;
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardCompleteEvent;
        ConsoliAds.onRewardedVideoAdCompletedEvent -= UnLockLevel;
    }

    void OnEnable()
    {
        // Each time the screen is enabled, the loading overlay is hidden and the lock overlays are
        // rebuilt from PlayerPrefs.
        Loading.SetActive(false);
        UnLockLevels();
        if(InAppConsoli.Instance)
        {
        }
        string deviceModel = SystemInfo.deviceModel;
        // A device model starting with L or l also gets the alternate loading screen; an empty
        // model string would throw on deviceModel[0].
        if(deviceModel[0] == 'L' || deviceModel[0] == 'l')
        {
             LoadingForLGDevice.SetActive(true);
        }
    }
    #region PlayButton Functions
    public void PlayButtonPress()
    {
        foreach (var element in mainMenuTweenElements)
        {
            // Menu tweens run backward to slide out while the selection tweens play forward to
            // slide in; BackButtonPress does the reverse.
            element.GetComponent<TweenPosition>().PlayReverse();
        }
        foreach (var element in selectionScreenTweenElements)
        {
            element.GetComponent<TweenPosition>().PlayForward();
        }
        foreach (var element in lockPanelTweenElements)
        {
            element.GetComponent<TweenScale>().ResetToBeginning();
            element.GetComponent<TweenScale>().PlayForward();
        }
        levelSelection.SetActive(true);
        // A new interstitial on every Play press; one subscription at most, as the handler detaches
        // only after an ad is actually shown.
        if (InAppConsoli.Instance && !InAppConsoli.Instance.isAdPurchased())
        {
            ConsoliAds.Instance.ShowInterstitial(1);
            ConsoliAds.onInterstitialAdShownEvent -= CallSelectionSceneAdEvent;
            ConsoliAds.onInterstitialAdShownEvent += CallSelectionSceneAdEvent;
        }
    }

    public void BackButtonPress()
    {
        foreach (var element in mainMenuTweenElements)
        {
            element.GetComponent<TweenPosition>().PlayForward();
        }
        foreach (var element in selectionScreenTweenElements)
        {
            element.GetComponent<TweenPosition>().PlayReverse();
        }
        levelSelection.SetActive(false);
    }

    public void ExitButtonPress()
    {
        // Slides the menu out and hides selection without bringing the selection tweens in.
        foreach (var element in mainMenuTweenElements)
        {
            element.GetComponent<TweenPosition>().PlayReverse();
        }
        levelSelection.SetActive(false);
    }
    #endregion
    public void ShowRewaredVideo()
    {
        if (InAppConsoli.Instance == null)
        { }
        else
        {
            // Slot 0 is requested even when unavailable, after showing the videoNotAvalible
            // notice; no completion handler is attached here.
            if (ConsoliAds.Instance.IsRewardedVideoAvailable(0))
            {
                ConsoliAds.Instance.ShowRewardedVideo(0);
            }
            else
            {
                videoNotAvalible.SetActive(true);
                ConsoliAds.Instance.ShowRewardedVideo(0);
            }
        }
    }

    public void ShowRewardeVideoToGetReward()
    {

        // In the macOS editor the level unlocks immediately.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {          
            UnLockLevel();
            Debug.Log("ShowRewardeVideoToGetReward()...");
        }
        else if (AdsManager.Instance.RewardedVideoAvaible(6))
        {
            // Only this branch fires unlockLevelEvents.RewardAdShown.
            unlockLevelEvents.RewardAdShown.Invoke();
            AdsManager.Instance.ShowRewardedVideo(6);
            ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardCompleteEvent;
            ConsoliAds.onRewardedVideoAdCompletedEvent -= UnLockLevel;
            ConsoliAds.onRewardedVideoAdCompletedEvent += UnLockLevel;
        }

    }
    /// <summary>
    /// Runs either as the completion handler or directly from the editor path. The analytics event
    /// and self-removal are skipped in the macOS editor, where no subscription was made.
    /// </summary>
    void UnLockLevel()
    {
        CompleteReward();
        Debug.Log("UnLockLevel()...");
        if (Application.platform == RuntimePlatform.OSXEditor)
        {}
        else
        {
            unlockLevelEvents.RewardAdCompleted.Invoke();
            ConsoliAds.onRewardedVideoAdCompletedEvent -= UnLockLevel;
        }
        if(AdsManager.Instance)
        {
            AdsManager.Instance.LoadRewardedVideo(6);
        }
    }

    public void CompleteReward()
    {
        // Advances the stored level by one until MAX_MISSIONS: a stored 4 becomes 5, and a stored
        // 5 stays 5. GetInt with no default returns 0 when the key is unset.
        if (PlayerPrefs.GetInt(GameConstants.LevelNoPref)<GameConstants.MAX_MISSIONS)
        {
            PlayerPrefs.SetInt(GameConstants.LevelNoPref, PlayerPrefs.GetInt(GameConstants.LevelNoPref) + 1);
            PlayerPrefs.Save();
        }
        for (int i = 0; i < levelLocked.Length; i++)
        {
            levelLocked[i].SetActive(false);
        }
		
        levelSelection.SetActive(true);
        Loading.SetActive(false);
        UnLockLevels();
    }

    void UnLockLevels()
    {
        for (int i = 0; i < levelLocked.Length ; i++)
        {
            levelLocked[i].SetActive(false);
            Debug.Log("UnLockLevels()...");
        }

        // Rereads the stored level and writes it back, so an unset key ends up stored as 0.
        highestStoryToBeUnlocked = PlayerPrefs.GetInt(GameConstants.LevelNoPref, 0);
        PlayerPrefs.SetInt(GameConstants.LevelNoPref, highestStoryToBeUnlocked);
        Debug.Log("HighestStoryToBeUnlocked is : " + highestStoryToBeUnlocked);
        // Overlays from index highest+1 upward are shown, so levels 0 to highest stay open. For
        // example, a stored 2 with six overlays locks indexes 3, 4 and 5.
        for (int i = highestStoryToBeUnlocked+1; i < levelLocked.Length; i++)
        {
            levelLocked[i].SetActive(true);
        }
        // CompleteReward stops at MAX_MISSIONS, so equality here means no level is left to unlock.
        if (PlayerPrefs.GetInt(GameConstants.LevelNoPref)==GameConstants.MAX_MISSIONS)
        {
            levelUnlockButton.SetActive(false);

        }
    }

    //ON CLICK WEBPAGES
    public void MoreApps()
    {
        Application.OpenURL(GameConstants.MOREAPPS);
    }
    public void RateUs()
    {
        Application.OpenURL(GameConstants.RATEUS);
    }
    public void Facebook()
    {
        Application.OpenURL(GameConstants.FACEBOOK);
    }
    public void GooglePlus()
    {
        Application.OpenURL(GameConstants.GOOGLEPLUS);
    }
    public void Youtube()
    {
        Application.OpenURL(GameConstants.YOUTUBE);
    }

    public void RemoveAds(string id)
    {
        // With isQAInApp set, a fixed test product string is bought instead of the given id.
        if(isQAInApp)
            IAPPlugin.BuyProduct("android.test.purchased");
        else
            IAPPlugin.BuyProduct(id);
    }
    public void Restore()
    {
        IAPPlugin.RestorePurchases();
    }



    //Play Buttons
    public void PlayBtnPressed(int levelNo)
    {
        foreach (var element in selectionScreenTweenElements)
        {
            element.GetComponent<TweenPosition>().PlayReverse();
        }
        Loading.SetActive(true);
        // levelNo must index both selectedLevelsZoomInPos here and GameLevels.Missions in the next
        // scene.
        GameConstants.LEVELNO = levelNo;

        levelSelection.SetActive(false);

        if(cinematicZoom)
        {
            cinematicZoom._PosX = selectedLevelsZoomInPos[levelNo].posX;
            cinematicZoom._PosY = selectedLevelsZoomInPos[levelNo].posY;
            cinematicZoomLerp = true;
        }

        // The two-second delay lets the zoom fade play; the string must match the LoadGP method
        // name.
        Invoke("LoadGP",2f);
    }

    void LoadGP()
    {
        Loading.SetActive(true);
        // Loads the scene named Gameplay in single mode, so it must be in the build settings.
        SceneManager.LoadSceneAsync("Gameplay");
    }
}

/// <summary>
/// Where the cinematic zoom centres for one level.
/// </summary>
[System.Serializable]
public class ZoomIn2dPos
{
    public float posX;
    public float posY;
}
