/*
 * Counts down a level's time limit and shows it as minutes:seconds, then either offers one revival
 * by rewarded video or ends the level. SetLevelTimer reads the start time from levelTimer, indexed
 * by the current level and the AdsManager difficulty. Update ticks only while
 * GameConstants.startGame is set. At zero it sets rewardPanelShown, which freezes the count. The
 * first expiry opens the game-over panel, and a finished video adds revivalTimeReward seconds and
 * resumes ticking. A later expiry, or one after game over, goes through RejectRewardForRevival and
 * onTimeUp.
 */
using Pelnovel.Managers;
using Pelnovel;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Events;

public class mClockTimer : MonoBehaviour
{
    public Text textTime;

    public float second;

    public int second2;

    public int minutes = 1;

    public float revivalTimeReward = 20;

    public GameObject gameOverPanel;

    private bool revivalOffered;

    private int easy;
    private int medium;
    private int hard;

    [SerializeField] private bool rewardPanelShown;

    public LevelTimer[] levelTimer;

    public UnityEvent onTimeUp;

    public RewardAdAnalyticsEvents reviveAdEvents;
    
    // Use this for initialization
    void Start()
    {
        SetLevelTimer();
    }

    public void SetLevelTimer()
    {
        // Falls back to the first difficulty entry when no AdsManager exists.
        int timeTypeIndex = 0;
        
        if(AdsManager.Instance)
        {
            timeTypeIndex = (int)AdsManager.Instance.difficultyType;
        }
        
        Debug.Log("timeTypeIndex is : " + timeTypeIndex);

        minutes = levelTimer[GameConstants.LEVELNO].difficulty[timeTypeIndex].minutes;
        second = levelTimer[GameConstants.LEVELNO].difficulty[timeTypeIndex].seconds;
    }

    void Update()
    {
        if (GameConstants.startGame)
        {
            Debug.Log("Value of GameConstants.isGameOver is : " + GameConstants.isGameOver);
            
            // Seconds are not zero-padded, so one minute five seconds shows as "1:5".
            textTime.text = minutes + ":" + second2;

            // Time stops while the revival offer is open or once the game is over, but the display
            // keeps refreshing.
            if (!rewardPanelShown && !GameConstants.isGameOver)
            {
                second -= Time.deltaTime;
            }


            second2 = (int) second;


            // Borrows a minute once under one second is left: for example, 1 minute and 0.6 s
            // becomes 0 minutes and 59.6 s.
            if (minutes >= 1 && second < 1)
            {
                minutes = minutes - 1;
                second = second + 59;
            }


            // Time is up at one second or less, not zero. Setting rewardPanelShown first stops
            // both the countdown and this branch from running again on later frames.
            if (minutes == 0 && second <= 1 && rewardPanelShown == false)
            {
                rewardPanelShown = true;
                
                // Revival is offered only once per level and never after game over.
                if (!GameConstants.isGameOver && !revivalOffered)
                {
                    CheckIfRewardIsAvailable();
                }
                else
                {
                    RejectRewardForRevival();
                }
            }
        }
    }

    public void AddTime()
    {
        second += revivalTimeReward;
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= ShowRewardedVideoComplete;
    }
    private void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += ShowRewardedVideoComplete;
    }



    /// <summary>
    /// Deactivating this object ends Update and, through OnDisable, unsubscribes from the video
    /// completion event.
    /// </summary>
    public void RejectRewardForRevival()
    {
        revivalOffered = true;
        gameOverPanel.SetActive(false);
        onTimeUp.Invoke();
        
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// In the macOS editor the panel always opens. On devices it opens only if placement 6 has a
    /// video ready. Otherwise onTimeUp fires straight away, and the clock stays frozen because
    /// rewardPanelShown remains true.
    /// </summary>
    private void CheckIfRewardIsAvailable()
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            Debug.Log("ShowRewaredVideo()...");
            gameOverPanel.SetActive(true);
        }
        
        else
        {
            if (ConsoliAds.Instance.IsRewardedVideoAvailable(6))
            {
                gameOverPanel.SetActive(true);
            }

            else
            {
                Debug.Log("Task Failed...");
                onTimeUp.Invoke();
            }
        }
    }

    /// <summary>
    /// In the editor, completion is simulated at once. On devices the revival arrives later,
    /// through the completion event subscribed in OnEnable.
    /// </summary>
    public void ShowRewaredVideo()
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            Debug.Log("ShowRewaredVideo()...");
            ShowRewardedVideoComplete();
        }
        else
        {
            if (ConsoliAds.Instance.IsRewardedVideoAvailable (6))
            {
                ConsoliAds.Instance.ShowRewardedVideo (6);
            }
            else
            {
                ConsoliAds.Instance.ShowRewardedVideo (6);
            }
            reviveAdEvents.RewardAdShown.Invoke();
        }
    }

    void ShowRewardedVideoComplete()
    {
        // Another offer's video (a booster, a colour) is no revival while time is left.
        if (!rewardPanelShown)
        {
            return;
        }
        Debug.Log("ShowRewardedVideoComplete()...");
        // With revivalTimeReward 20 and about 0.9 s left, the clock resumes at about 20.9 s.
        // revivalOffered makes the next expiry end the level, and clearing rewardPanelShown lets
        // Update tick again.
        gameOverPanel.SetActive(false);
        AddTime();
        revivalOffered = true;
        rewardPanelShown = false;
        reviveAdEvents.RewardAdCompleted.Invoke();
        
        
        if (AdsManager.Instance) AdsManager.Instance.LoadRewardedVideo(6);
    }

}

/// <summary>
/// One level's countdown, one entry per DifficultyType.
/// </summary>
[System.Serializable]
public class LevelTimer
{
    public DifficultyTimer[] difficulty;
}

/// <summary>
/// Start time for one difficulty, copied into minutes and second by SetLevelTimer.
/// </summary>
[System.Serializable]
public class DifficultyTimer
{
    public int minutes;
    public int seconds;
}
