/*
 * Keeps one AdsManager alive across scene loads and passes ad and analytics calls on to the
 * ConsoliAds and GameAnalytics SDKs. Awake claims the static slot for the first instance and
 * destroys any later duplicate. The Instance getter can also find an instance in the scene and
 * mark it persistent if Awake has not run yet. Most ad calls reach the SDK only on Android and
 * iPhone players. Elsewhere the availability checks report true and the guarded show calls do
 * nothing. ShowAdd and ShowBanner also skip once the RemoveAds preference is nonzero. The public
 * fields hold the pending reward type and the difficulty that the level-selection screen sets.
 */
using UnityEngine;
using System;

public class AdsManager : MonoBehaviour
{

    public bool isUsingPriority;
    public CurrentScreen screen;
    /// <summary>
    /// Read by the parameterless BindReward to choose the reward case instead of taking an
    /// argument.
    /// </summary>
    public RewardType rewardType;
    /// <summary>
    /// Set by mLevelSelectionScreen.SetDifficultyLevel from a button string.
    /// </summary>
    public DifficultyType difficultyType;
    public int rewardIndex;

    /// <summary>
    /// Backing field for Instance, and the marker Awake checks to decide whether this object
    /// survives.
    /// </summary>
    private static AdsManager _instance;

    public string gamePlaySceneName = string.Empty;

    void OnApplicationQuit()
    {
        Debug.Log("Application ending after " + Time.time + " seconds");
        // Time.time is seconds since startup, so a 95.5-second session sends an event ending in
        // Time_Duration:95.5.
        Instance.ShowStat("UI_Navigation:Game_Quit:Time_Duration:" + Time.time);
    }

    void Awake()
    {
        if (_instance == null)
        {
            //If I am the first instance, make me the Singleton
            _instance = this;
            // Keeps the manager through scene loads so later scenes reach this same object through
            // Instance.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            if (this != _instance)
                Destroy(this.gameObject);
        }
    }

    void Start()
    {
    }


	/// <summary>
	/// Unity calls this with the build index of the scene that was just loaded.
	/// </summary>
	void OnLevelWasLoaded(int levelIndex)
    {
        //if current level is Gameplay
        if (levelIndex == 4)
        {
        }
    }

    #region  Advertizement functions
    public void LoadRewardedVideo(int rewardedVideoIndex)
    {
        // The SDK is asked to load only on device players; in the editor and other players this
        // does nothing.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ConsoliAds.Instance.LoadRewarded(rewardedVideoIndex);
        }
    }

    public void ShowRewardedVideo(int rewardedVideoIndex)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {            
            // An SDK exception is written to the console instead of propagating, so a failed ad
            // does not abort the calling UI handler.
            try
            {
                ConsoliAds.Instance.ShowRewardedVideo(rewardedVideoIndex);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("ConsoliAds RewardedVideo Ad Error : {0}", e);
            }

        }
    }

    /// <summary>
    /// Off-device this returns true, so callers that check availability carry on as if a video were
    /// ready.
    /// </summary>
    public bool RewardedVideoAvaible(int rewardedVideoIndex)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return ConsoliAds.Instance.IsRewardedVideoAvailable(rewardedVideoIndex);
        }

        return true;
    }

    public bool InterstitialAvaible(int interstitialIndex)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return ConsoliAds.Instance.IsInterstitialAvailable(interstitialIndex);
        }

        return true;
    }

    /// <summary>
    /// The interstitial shows only while RemoveAds reads 0, which is also the default when the key
    /// is unset; any nonzero value skips it.
    /// </summary>
    public void ShowAdd(int addIndex)
    {
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                try
                {
                    ConsoliAds.Instance.ShowInterstitial(addIndex);
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("ConsoliAds Interstitial Ad Error : {0}", e);
                }
            }
        }
    }

    /// <summary>
    /// Same as ShowAdd but without the RemoveAds check, so the interstitial is requested whatever
    /// that preference holds.
    /// </summary>
    public void ShowAdd1(int addIndex)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            try
            {
                ConsoliAds.Instance.ShowInterstitial(addIndex);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("ConsoliAds Interstitial Ad Error : {0}", e);
            }
        }
    }
    #endregion
    #region For Reward

    public void BindReward()
    {
        switch (rewardType)
        {
            case RewardType.UnlockLevels:
                break;

            case RewardType.IncreaseTouchEffect:
                break;
        }
    }

    /// <summary>
    /// Values other than 0 and 1 match neither branch.
    /// </summary>
    public void BindReward(int rewardType)
    {
        if (rewardType == 0) //UnlockLevels
        {
        }
        else if (rewardType == 1)//IncreaseTouchEffect
        {
        }

    }

    /// <summary>
    /// Matched case-sensitively against the enum member names; any other string matches no case.
    /// </summary>
    public void BindRewards(string rewardType)
    {
        switch (rewardType)
        {
            case "UnlockLevels":
                break;

            case "IncreaseTouchEffect":
                break;
        }
    }

    public void UnBindReward(int rewardType)
    {
        if (rewardType == 0)
        {
        }
        else if (rewardType == 1)
        {
        }
    }

    #endregion

    /// <summary>
    /// This is a lazy lookup. If Awake has not stored an instance yet, it searches the scene and
    /// marks the object it finds persistent. It returns null when none exists, so several callers
    /// test the result before using it.
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            //Condition Check For Instance is null and assign the reference with current script
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<AdsManager>();

                //If instance is already present than apply the Singleton Pattern
                //because It will not apply the Dont Destroy on load if first instance of
                //that class is already present
                if (_instance && _instance.gameObject)
                    DontDestroyOnLoad(_instance.gameObject);
            }

            //Return the instance of the current class
            return _instance;
        }
    }

    /// <summary>
    /// The stat string is passed unchanged as the design event id on device players and is also
    /// logged to the Unity console on every platform.
    /// </summary>
    public void ShowStat(string stat)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            try
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(stat);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("GameAnalytics Error : {0}", ex);
            }
        }
        Debug.Log(stat);
    }
    public void OpenRateUsLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.schoolsim");
    }

    public void OpenMoreAppsLink()
    {
        // This calls the SDK for the URL with no platform check.
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    /// <summary>
    /// The only gate is the RemoveAds preference; there is no platform check.
    /// </summary>
    public void ShowBanner(int bannerIndex)
    {
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowBanner(bannerIndex);
        }
    }

    public void HideBanner()
    {
        // Hiding does not check RemoveAds, so a banner can still be hidden after that preference
        // is set.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ConsoliAds.Instance.HideBanner();
        }
    }

}

/// <summary>
/// What the next completed rewarded video grants. UnlockLevels and IncreaseTouchEffect are 0 and 1,
/// as BindReward(int) reads them.
/// </summary>
public enum RewardType
{
    UnlockLevels,
    IncreaseTouchEffect,
    UnlockBlushOn,
    UnlockLipStick,
    UnLockEyeShade
}

/// <summary>
/// Indexes LevelTimer.difficulty.
/// </summary>
public enum DifficultyType
{
    Easy,
    Medium,
    Hard
}

public enum CurrentScreen
{
}
