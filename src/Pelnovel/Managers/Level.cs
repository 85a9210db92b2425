/*
 * Places the player and an optional second character at their spawn points on Awake, then runs one
 * level. Checkpoints in LevelCheckPoint are switched on one at a time, kills and arrests are
 * counted, and an optional countdown runs. MissionType decides what completes the level: Capture
 * and Kill need their own counter, Kill_Capture needs both, and CheckPointBased needs every
 * checkpoint plus both counters. Checkpoint progress arrives through OnCheckPointComplete, and
 * results leave only through LevelCompleteCallBack and LevelFailCallBack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Pelnovel.Managers
{
    public class Level : MonoBehaviour
    {
        public LevelMissionType MissionType;
        public TimerType LevelTimerType;
        public TrafficStatus TrafficIntensity;
        public NavigatorStatus Navigation;

        [Header("----- Player SpawnPoint  ----")]
        public Transform PlayerSpawnPoint;
        public Transform Player;

        public Transform secondaryPlayer;
        public Transform secondaryPlayerSpawnPoint;

        [Header("Level Reward")]
        public RewardValues Reward = new RewardValues();

        public Text TimerTxt;

        [HideInInspector]
        public int currentTask;

        [Header("----- Objective  ----")]
        public GameObject[] LevelCheckPoint;
        public int MaxKills;
        public int currentKills;

        [Space(5)]
        public int MaxArrests;
        public int currentArrests;

        [Space(5)]
        public float LevelTime;
        public string ObjectiveString;

        int CurrentReward;
        /// <summary>
        /// True by default, so only CheckPointBased missions, which Start resets to false, wait on
        /// checkpoints.
        /// </summary>
        private bool ObjectiveComplete = true;

        [Header("----- Call Backs  ----")]
        public UnityEvent LevelCompleteCallBack;
        public UnityEvent LevelFailCallBack;

        public UnityEvent onLevelStart;

        GameManager gm;

        float currentTime;
        bool TimeUp;

        Text TimerValText;

        //Cutscene
        public GameObject[] cutsceneList;
        

        int min;
        int seconds;
        int remainingTime;

        /// <summary>
        /// PlayerSpawnPoint is applied to Player without a null check on Player, and a secondary
        /// player needs its spawn point assigned.
        /// </summary>
        private void Awake()
        {
            if (Player != null)
            {
                Player.gameObject.SetActive(true);
            }

            if (PlayerSpawnPoint != null)
            {
                Player.position = PlayerSpawnPoint.position;
                Player.rotation = PlayerSpawnPoint.rotation;
            }

            if (secondaryPlayer != null)
            {
                secondaryPlayer.gameObject.SetActive(true);
                secondaryPlayer.position = secondaryPlayerSpawnPoint.position;
                secondaryPlayer.rotation = secondaryPlayerSpawnPoint.rotation;
            }
        }



        // Use this for initialization
        void Start()
        {
            onLevelStart.Invoke();
            // The attempt reward is stored globally as soon as the level starts.
            GameConstants.LevelReward = Reward.LevelAttemptReward;
            if (TimerTxt != null)
                TimerTxt.gameObject.SetActive(false);

            currentTime = 0;
            TimeUp = false;
            currentTask = 0;

            // Every checkpoint is hidden first, so only index 0 is active after
            // ActivateCheckPoint. Entries here must not be null, unlike in the guarded helpers.
            for (int i = 0; i < LevelCheckPoint.Length; i++)
            {
                LevelCheckPoint[i].SetActive(false);
            }

            if (LevelCheckPoint.Length > 0)
            {
                ActivateCheckPoint();
            }

            if (MissionType==LevelMissionType.CheckPointBased)
            {
                ObjectiveComplete = false;
            }

            if (LevelTimerType == TimerType.TimeBased)
            {
                // A time-based level needs TimerTxt, whose first child holds the Text that shows
                // the remaining time.
                TimerValText = TimerTxt.transform.GetChild(0).GetComponent<Text>();
                TimerTxt.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Hides the current checkpoint and shows the next; finishing the last one marks the
        /// objective done for checkpoint missions. With three checkpoints, completions at index 0
        /// and 1 advance, and the one at index 2 sets ObjectiveComplete. The completion test runs
        /// for any mission type, since ObjectiveComplete starts true elsewhere, so counts met
        /// earlier complete the level here too.
        /// </summary>
        void CompleteCheckPoint()
        {
            DeactivateTask();
            if (currentTask < LevelCheckPoint.Length-1)
            {
                currentTask++;
                ActivateCheckPoint();
            }
            else if(MissionType==LevelMissionType.CheckPointBased)
            {
                ObjectiveComplete = true;
            }

            if (ObjectiveComplete && currentKills >= MaxKills && currentArrests >= MaxArrests)
            {
                OnLevelComplete();
            }
        }

        void ActivateCheckPoint()
        {
            if (LevelCheckPoint.Length > 0 && LevelCheckPoint[currentTask] != null && !LevelCheckPoint[currentTask].activeInHierarchy)
            {
                LevelCheckPoint[currentTask].SetActive(true);
            }
        }

        void DeactivateTask()
        {
            if (LevelCheckPoint.Length > 0 && LevelCheckPoint[currentTask] != null && LevelCheckPoint[currentTask].activeInHierarchy)
            {
                LevelCheckPoint[currentTask].SetActive(false);
            }
        }

        /// <summary>
        /// Past the threshold, each further arrest invokes the complete callback again; in a Kill
        /// mission arrests are only counted.
        /// </summary>
        public void IncArrestCount()
        {
            currentArrests++;

            if (MissionType == LevelMissionType.Capture)
            {
                if (currentArrests >= MaxArrests)
                {
                    OnLevelComplete();
                }
            }
            else if (MissionType == LevelMissionType.CheckPointBased)
            {
                if (currentKills >= MaxKills && currentArrests >= MaxArrests && ObjectiveComplete)
                {
                    OnLevelComplete();
                }
            }
            else if (MissionType == LevelMissionType.Kill_Capture)
            {
                if (currentKills >= MaxKills && currentArrests >= MaxArrests)
                {
                    OnLevelComplete();
                }
            }
        }
        

        /// <summary>
        /// Mirrors IncArrestCount; in a Capture mission kills are only counted.
        /// </summary>
        public void IncKillCount()
        {

            currentKills++;
            if (MissionType == LevelMissionType.Kill)
            {
                if (currentKills >= MaxKills)
                {
                    OnLevelComplete();
                }
            }
            else if (MissionType == LevelMissionType.CheckPointBased)
            {
                if (currentKills >= MaxKills && currentArrests >=MaxArrests && ObjectiveComplete)
                {
                    OnLevelComplete();
                }
            }
            else if (MissionType == LevelMissionType.Kill_Capture)
            {
                if (currentKills >= MaxKills && currentArrests >= MaxArrests)
                {
                    OnLevelComplete();
                }
            }
        }
        

        /// <summary>
        /// Its name matches the message Level_CheckPoint sends upwards, so a Level on an ancestor
        /// of a checkpoint receives it.
        /// </summary>
        public void OnCheckPointComplete()
        {
            CompleteCheckPoint();
        }

        /// <summary>
        /// OnTaskFailed, OnLevelFailed and OnDeath all raise the same fail callback.
        /// </summary>
        public void OnTaskFailed()
        {
            if (LevelFailCallBack != null)
            {
                LevelFailCallBack.Invoke();
            }
        }

        /// <summary>
        /// Setting TimeUp makes Update return at once from then on.
        /// </summary>
        public void OnTimeUp()
        {
            TimeUp = true;
        }

        public void OnLevelComplete()
        {
            if (LevelCompleteCallBack != null)
            {
                LevelCompleteCallBack.Invoke();
            }
        }

        public void OnLevelFailed()
        {
            if (LevelFailCallBack != null)
            {
                LevelFailCallBack.Invoke();
            }
        }

        public void OnDeath()
        {
            if (LevelFailCallBack!=null)
            {
                LevelFailCallBack.Invoke();
            }
        }

        /// <summary>
        /// The clock advances only while the game is started and not over, so time behind the
        /// objective dialog is not counted. Remaining time is rounded up: with LevelTime 90 and 0.3
        /// seconds gone, ceil(89.7) = 90 shows 1 : 30, and 65 shows 1 : 5, as seconds are not
        /// zero-padded. The fail comes only once elapsed time exceeds LevelTime.
        /// </summary>
        private void Update()
        {
            if (TimeUp)
            {
                return;
            }

            if (LevelTimerType == TimerType.TimeBased  && GameConstants.isGameStarted && !GameConstants.isGameOver)
            {
                currentTime += Time.deltaTime;
                remainingTime = Mathf.CeilToInt(LevelTime - currentTime);

                seconds = (remainingTime % 60);
                min = remainingTime / 60;

                TimerValText.text = min+" : "+seconds;

                // Time-up stops the timer and fails the level.
                if (currentTime > LevelTime )
                {
                    OnTimeUp();
                    OnLevelFailed();
                }
            }
        }
    }

    /// <summary>
    /// Chooses which counters and checkpoints IncKillCount, IncArrestCount and CompleteCheckPoint
    /// test before completing.
    /// </summary>
    public enum LevelMissionType
    {
        CheckPointBased,
        Capture,
        Kill,
        Kill_Capture
    }

    /// <summary>
    /// No timer unless a level asks for one.
    /// </summary>
    public enum TimerType
    {
        None,
        TimeBased
    }

    public enum TrafficStatus
    {
    }

    public enum NavigatorStatus
    {
    }
}
