/*
 * Drives one gameplay session. BeforeStartGame resets the shared GameConstants flags, hides
 * dialogs and either freezes time behind the objective dialog or starts play; StartGame unfreezes
 * time and shows the mobile controls. A level ends through LevelFailed or LevelCompleted, and both
 * stop at GameConstants.isGameOver, so the first outcome wins. Each then starts a coroutine that
 * waits, mutes audio, shows its dialog and, when ads are not purchased, requests an interstitial
 * and subscribes a handler that removes itself. A finished rewarded video while the fail dialog is
 * open revives the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Pelnovel.Managers
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned only in BeforeStartGame, so it stays null until that has run.
        /// </summary>
        public static GameManager instance;


        [Header("Player")]
        public GameObject playerGameObject;

        [Space(10)]
        [Header("Mobile Controlls")]
        public GameObject PlayerControls;

        [Space(10)]
        [Header("Game Dialouges")]
        public GameObject ObjectiveDLG;
        public GameObject PauseDLG;
        public GameObject LevelCompleteDLG;
        public GameObject LevelFailDLG;
        public GameObject RateUSDLG;
        public GameObject Loading;

        [Space(10)]
        [Header("Game Buttons")]
        public GameObject NextButton;
        public GameObject HomeButton;

        public Image FadePanel;
        public Text ObjectiveText;

        [Space(10)]
        public float WaitBeforeLF;
        public float WaitBeforeLC;

        public bool revived;

        public bool directGameply;
        public GameObject tutorilPanel;

        AudioSource GamePlaySound;

        FailReason DefaultFailReason;

        public AudioSource ButtonClickAudioSource;

        public UnityEvent onComplete;
        public UnityEvent onFail;
        public UnityEvent onStart;
        public UnityEvent onRevive;
        public UnityEvent levelCompleteAdEvent;
        public UnityEvent levelFailedAdEvent;
        public UnityEvent restartedAdEvent;

        /// <summary>
        /// Each of these three handlers unsubscribes itself on its first call, so one interstitial
        /// request raises its UnityEvent once when the ad is reported shown.
        /// </summary>
        void ShowLevelCompleteAdEvent()
        {
            Debug.Log("ShowLevelCompleteAdEvent()...");
            levelCompleteAdEvent.Invoke();
            ConsoliAds.onInterstitialAdShownEvent -= ShowLevelCompleteAdEvent;
        }

        void ShowLevelFailedAdEvent()
        {
            Debug.Log("ShowLevelFailedAdEvent()...");
            levelFailedAdEvent.Invoke();
            ConsoliAds.onInterstitialAdShownEvent -= ShowLevelFailedAdEvent;
        }

        void ShowPauseRestartedAdEvent()
        {
            Debug.Log("ShowPauseRestartedAdEvent()...");
            restartedAdEvent.Invoke();
            ConsoliAds.onInterstitialAdShownEvent -= ShowPauseRestartedAdEvent;
        }

        /// <summary>
        /// Does nothing when the purchase plugin has no instance; the product id is passed through
        /// unchanged.
        /// </summary>
        public void RemoveAds(string id)
        {
            if (IAPPlugin.instance != null)
            {
                IAPPlugin.BuyProduct(id);
            }
        }

        public void ShowControlls()
        {
            if (PlayerControls!=null)
            {
                PlayerControls.SetActive(true);
            }
        }

        /// <summary>
        /// The four dialogs and Loading are used without null checks and must be assigned;
        /// FadePanel alone is optional.
        /// </summary>
        void ClearCanvas()
        {
            LevelCompleteDLG.SetActive(false);
            LevelFailDLG.SetActive(false);
            PauseDLG.SetActive(false);
            RateUSDLG.SetActive(false);
            if (FadePanel!=null)
            {
                FadePanel.gameObject.SetActive(false);
            }
            Loading.SetActive(false);
        }

        /// <summary>
        /// WaitForEndOfFrame ignores timeScale, so typing runs even while the objective dialog
        /// holds time at 0. Each character takes two frames, so a 30-character objective needs
        /// about 60 frames.
        /// </summary>
        private IEnumerator ObjectiveRoutine(string objective)
        {
            AudioSource TypeAudio = ObjectiveText.GetComponent<AudioSource>();
            AudioClip typeclip = TypeAudio.clip;
            ObjectiveText.text = string.Empty;

            for (int i = 0; i < objective.Length; i++)
            {
                if (!TypeAudio.isPlaying)
                {
                    TypeAudio.PlayOneShot(typeclip);
                }
                ObjectiveText.text = ObjectiveText.text + objective[i];
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }

            yield return null;
        }

        public void SetObjectiveString(string objective)
        {
            // The typed version is used only once the DemoPref key exists, which Restart writes
            // after a demo mission; otherwise the text appears whole.
            if (PlayerPrefs.HasKey(GameConstants.DemoPref))
            {
                StartCoroutine(ObjectiveRoutine(objective));   
            }
            else
            {
                ObjectiveText.text = objective;
            }
        }

        /// <summary>
        /// Unfreezes time and closes the dialog but, unlike StartGame, leaves isGameStarted and the
        /// controls as they are.
        /// </summary>
        public void HideObjective()
        {
            Time.timeScale = 1;
            ObjectiveDLG.SetActive(false);
        }

        /// <summary>
        /// Must run before the fail, complete and pause paths. It assigns instance, fetches
        /// GamePlaySound and resets the isGameOver and isGameStarted flags that those paths test.
        /// </summary>
        public void BeforeStartGame()
        {
            Handheld.Vibrate();

           
            LevelSelectionScript.next = false;
            instance = this;
                revived = false;

            onStart.Invoke();
            GamePlaySound = GetComponent<AudioSource>();
            ClearCanvas();
            GameConstants.isGameOver = false;
            GameConstants.isGameStarted = false;

            if (ObjectiveDLG != null)
            {
                // Time stays frozen behind the objective dialog until StartGame or HideObjective
                // sets timeScale back to 1.
                Time.timeScale = 0;
                ObjectiveDLG.SetActive(true);
            }
            else
            {
                StartGame();
                Time.timeScale = 1;
            }

            GameConstants.gamePlayEntered = true;

            if (InAppConsoli.Instance && InAppConsoli.Instance.isAdPurchased())
            {
                // GameObject.Find sees only active objects, so an active object named RemoveAds
                // has to be in the scene whenever ads were purchased.
                GameObject.Find("RemoveAds").SetActive(false);
            }

            if (AdsManager.Instance)
            {
                // Starts loading a rewarded video now, ahead of any request to show one.
                AdsManager.Instance.LoadRewardedVideo(6);
            }
        }

        /// <summary>
        /// The Level timer counts only once isGameStarted is true, which happens here.
        /// </summary>
        public void StartGame()
        {
            Time.timeScale = 1;
            GameConstants.isGameStarted = true;
            GameConstants.startGame = true;
            GameConstants.isGameOver = false;

            if (ObjectiveDLG != null)
            {
                ObjectiveDLG.SetActive(false);
            }

            ShowControlls();
        }

        IEnumerator waitCo(float wait)
        {
            yield return new WaitForSeconds(wait);
            Time.timeScale = 0;
        }

        /// <summary>
        /// Gameplay keeps running during the wait, because time is frozen only after the dialog
        /// appears. Audio is muted and the gameplay sound stopped first, then onFail fires.
        /// </summary>
        IEnumerator LevelFailedCo(float wait, FailReason reason)
        {
          

            ClearCanvas();
            yield return new WaitForSeconds(wait);
            MuteAllAudio();
            if (GamePlaySound != null)
            {
                GamePlaySound.Stop();
            }

            
            LevelFailDLG.SetActive(true);

            onFail.Invoke();

            Time.timeScale = 0;

            // levelFailedAdEvent fires now, as the interstitial is requested, and once more
            // through ShowLevelFailedAdEvent when the ad is reported shown.
            if (InAppConsoli.Instance && !InAppConsoli.Instance.isAdPurchased())
            {
                levelFailedAdEvent.Invoke();
                ConsoliAds.Instance.ShowInterstitial(4);
                ConsoliAds.onInterstitialAdShownEvent += ShowLevelFailedAdEvent;
            }

            if (InAppConsoli.Instance && InAppConsoli.Instance.isAdPurchased())
            {
                GameObject.Find("RemoveAds").SetActive(false);
            }


            if (InAppConsoli.Instance && InAppConsoli.Instance.isAdPurchased())
            {
                GameObject.Find("RemoveAds").SetActive(false);
            }
        }

        /// <summary>
        /// FindObjectsOfType returns only active sources; any on an object named ButtonPress stay
        /// audible.
        /// </summary>
        void MuteAllAudio()
        {

            AudioSource[] allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            
            foreach (AudioSource audioS in allAudioSources)
            {
                if(audioS.gameObject.name != "ButtonPress")
                    audioS.mute = true;
            }
        }

        void UnMuteAllAudio()
        {
            AudioSource[] allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

            foreach (AudioSource audioS in allAudioSources)
            {
                audioS.mute = false;
            }
        }

        /// <summary>
        /// The int is cast to FailReason without a range check, so any value is stored before the
        /// usual fail path runs.
        /// </summary>
        public void LevelFailReciever(int val)
        {
            DefaultFailReason = (FailReason)val;
            LevelFailed();
        }

        private void OnEnable()
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent += CompleteReward;
        }

        private void OnDisable()
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent -= CompleteReward;
        }

        /// <summary>
        /// Handlers still waiting for an interstitial that was never shown leave with the scene.
        /// </summary>
        private void OnDestroy()
        {
            ConsoliAds.onInterstitialAdShownEvent -= ShowLevelCompleteAdEvent;
            ConsoliAds.onInterstitialAdShownEvent -= ShowLevelFailedAdEvent;
            ConsoliAds.onInterstitialAdShownEvent -= ShowPauseRestartedAdEvent;
        }

        void CompleteReward()
        {
            // Another offer's video (a booster, a colour) is no revive while the level is on.
            if (!LevelFailDLG.activeSelf)
            {
                return;
            }
            LevelFailDLG.SetActive(false);
            Time.timeScale = 1;
            revived = true;

            // Clearing the latch lets a later LevelFailed call pass its first guard again.
            executed = false;

            LevelFailDLG.SetActive(false);
            // The fail step muted the sources and stopped the gameplay sound; revived play has them
            // back.
            UnMuteAllAudio();
            if (GamePlaySound != null && !GamePlaySound.isPlaying)
            {
                GamePlaySound.Play();
            }
            // Invoke counts scaled time, which runs again now that timeScale is 1; revived is set
            // again one second later.
            Invoke("Revive", 1f);

            onRevive.Invoke();
        }

        public void ShowRewaredVideo()
        {
            ConsoliAds.Instance.ShowRewardedVideo(0);
        }
    
        void Revive()
        {
            revived = true;
        }

        /// <summary>
        /// Latch for LevelFailed, set by its first call and cleared only by CompleteReward.
        /// </summary>
        bool executed = false;

        /// <summary>
        /// Two guards stop repeats: the latch blocks a second failure until a revive, and
        /// isGameOver blocks failing after a completion. A call that passes both waits WaitBeforeLF
        /// seconds before showing the dialog.
        /// </summary>
        public void LevelFailed()
        {
            if (!executed)
            {
                executed = true;
            }
            else
            {
                return;
            }

            if (GameConstants.isGameOver)
            {
                return;
            }
            GameConstants.isGameOver = true;

            StartCoroutine(LevelFailedCo(WaitBeforeLF, DefaultFailReason));
        }

        /// <summary>
        /// Skips both guards and the delay, so the fail sequence runs again at once: the canvas is
        /// cleared, the dialog reshown, onFail invoked and, without a purchase, another
        /// interstitial requested.
        /// </summary>
        public void DontRevive()
        {
            GameConstants.isGameOver = true;
            StartCoroutine(LevelFailedCo(0, DefaultFailReason));
        }

        IEnumerator LevelCompleteCo(float wait)
        {

           

            ClearCanvas();

            // With MAX_MISSIONS of 10, LEVELNO 9 counts as the last mission, swaps Next for Home
            // and saves finalCompleted.
            if (GameConstants.LEVELNO == GameConstants.MAX_MISSIONS - 1)
            {
                NextButton.SetActive(false);
                HomeButton.SetActive(true);
                PlayerPrefs.SetInt("finalCompleted", GameConstants.MAX_MISSIONS);
            }

           

            yield return new WaitForSeconds(wait);
            MuteAllAudio();
            if (GamePlaySound != null)
            {
                GamePlaySound.Stop();
            }
            LevelCompleteDLG.SetActive(true);
            onComplete.Invoke();

            // The rate-us prompt comes on every third completion. levelCount goes 0, 1, 2, and the
            // third call, finding 2, shows the dialog unless RateUs stored -1, then resets the
            // count to 0.
            if (PlayerPrefs.GetInt("levelCount",0) ==  2)
            {
                if (PlayerPrefs.GetInt("rateus", 0) != -1)
                {
                    // Time is still running here, so this second wait delays the prompt by the
                    // same WaitBeforeLC seconds.
                    yield return new WaitForSeconds(wait);
                    wait = 1.5f;
                    RateUSDLG.SetActive(true);
                }

                PlayerPrefs.SetInt("levelCount",0);
            }
            else
            {
                PlayerPrefs.SetInt("levelCount",PlayerPrefs.GetInt("levelCount",0) + 1);
            }


            if ((InAppConsoli.Instance && !InAppConsoli.Instance.isAdPurchased()))
            {
                levelCompleteAdEvent.Invoke();
                ConsoliAds.Instance.ShowInterstitial(3);
                ConsoliAds.onInterstitialAdShownEvent += ShowLevelCompleteAdEvent;
            }

        }

        /// <summary>
        /// Shares the isGameOver guard with LevelFailed, so whichever outcome comes first is the
        /// only one shown. Time is set running so the coroutine's scaled wait can finish.
        /// </summary>
        public void LevelCompleted()
        {
            
                if (GameConstants.isGameOver)
            {
                return;
            }

            GameConstants.isGameOver = true;

            Time.timeScale = 1;

            if (GameConstants.LEVELNO < GameConstants.MAX_MISSIONS)
            {
                // Unlocks the next level only when the highest saved level is finished. With
                // LevelNoPref at 4, completing level 4 stores 5, while replaying level 2 leaves 4.
                if (GameConstants.LEVELNO == PlayerPrefs.GetInt(GameConstants.LevelNoPref, 0))
                {
                    PlayerPrefs.SetInt(GameConstants.LevelNoPref, GameConstants.LEVELNO + 1);
                }
            }

            StartCoroutine(LevelCompleteCo(WaitBeforeLC));
        }

        /// <summary>
        /// The gameplay sound is paused rather than stopped, and time freezes behind the pause
        /// dialog; the controls are left as they are.
        /// </summary>
        public void Pause()
        {
            ButtonClickAudioSource.Play();
            MuteAllAudio();
            if (GamePlaySound != null)
            {
                GamePlaySound.Pause();
            }
            Time.timeScale = 0;

            PauseDLG.SetActive(true);
        }

        public void Restart()
        {
            Loading.SetActive(true);
            ButtonClickAudioSource.Play();
            Time.timeScale = 1;

            // An interstitial is requested only for a restart mid-level, not from the complete or
            // fail dialogs, because those paths set isGameOver.
            if (!GameConstants.isGameOver && InAppConsoli.Instance && !InAppConsoli.Instance.isAdPurchased())
            {
                restartedAdEvent.Invoke();
                ConsoliAds.Instance.ShowInterstitial(5);
                ConsoliAds.onInterstitialAdShownEvent += ShowPauseRestartedAdEvent;
            }

            // Leaving a demo mission by restart records DemoPref, which switches
            // SetObjectiveString to the typed animation.
            if (GameConstants.DemoMissionPlaying)
            {
                PlayerPrefs.SetInt(GameConstants.DemoPref, 1);
                GameConstants.DemoMissionPlaying = false;
            }

            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Uses GamePlaySound without a null check, so it relies on BeforeStartGame having found an
        /// AudioSource on this object.
        /// </summary>
        public void Resume()
        {
           
            UnMuteAllAudio();
            ButtonClickAudioSource.Play();
            GamePlaySound.Play();
            ShowControlls();
            PauseDLG.SetActive(false);
            Time.timeScale = 1;
        }

        public void Home()
        {
            Loading.SetActive(true);
            ButtonClickAudioSource.Play();
            // timeScale is global and survives a scene load, so it is reset before leaving a
            // paused or failed level.
            Time.timeScale = 1;

            SceneManager.LoadScene("Menu");
        }

        public void RateUs()
        {
            ButtonClickAudioSource.Play();

            Application.OpenURL(GameConstants.RATEUS);

            PlayerPrefs.SetInt("rateus", -1);
            PlayerPrefs.Save();

            RateUSDLG.SetActive(false);
        }

        public void RateUsLater()
        {
            ButtonClickAudioSource.Play();
            
            RateUSDLG.SetActive(false);
        }

        public void Next()
        {

            ButtonClickAudioSource.Play();
            Loading.SetActive(true);
            // LEVELNO is capped at MAX_MISSIONS; with 10 missions, 9 becomes 10 and stays 10, and
            // Gameplay loads with that value.
            GameConstants.LEVELNO++;

            if (GameConstants.LEVELNO >= GameConstants.MAX_MISSIONS)
            {
                GameConstants.LEVELNO = GameConstants.MAX_MISSIONS;
            }

            Time.timeScale = 1;

            if (GameConstants.LEVELNO <= GameConstants.MAX_MISSIONS)
            {
                SceneManager.LoadScene("Gameplay");
            }
            else
            {
                SceneManager.LoadScene("Menu");
            }

        }

        public void Fade(float duration, FadeType fadeType)
        {
            // Both overloads double the duration, so Fade(1) runs a two-second routine; the
            // single-argument form uses Auto.
            StartCoroutine(FadeInRoutine(duration * 2f, fadeType));
        }

        public void Fade(float duration)
        {
            StartCoroutine(FadeInRoutine(duration * 2f, FadeType.Auto));
        }

        /// <summary>
        /// In sets alpha to 0, raises it linearly to 1 over the duration in physics steps and
        /// leaves the panel visible. Out starts opaque and lowers alpha each frame, but hides the
        /// panel as soon as alpha drops under 0.4, so with duration 2 the panel disappears near 1.2
        /// seconds. Auto simply runs Out.
        /// </summary>
        public IEnumerator FadeInRoutine(float duration, FadeType type)
        {
            float time = 0;

            switch (type)
            {
                case FadeType.In:

                    Color tempColor = FadePanel.color;
                    tempColor.a = 0;
                    FadePanel.color = tempColor;

                    FadePanel.gameObject.SetActive(true);

                    time = 0;

                    while (time <= duration)
                    {
                        time += Time.deltaTime;
                        tempColor.a = 1f / duration * time;
                        FadePanel.color = tempColor;
                        yield return new WaitForFixedUpdate();
                    }

                    break;
                case FadeType.Out:

                    tempColor = FadePanel.color;
                    tempColor.a = 1;
                    FadePanel.color = tempColor;

                    FadePanel.gameObject.SetActive(true);

                    time = 0;

                    while (time <= duration)
                    {
                        yield return new WaitForEndOfFrame();
                        time += Time.deltaTime;
                        tempColor.a = 1f - 1f / duration * time;
                        FadePanel.color = tempColor;
                        if (tempColor.a < .4f)
                            break;
                    }

                    FadePanel.gameObject.SetActive(false);
                    break;

                case FadeType.Auto:

                    yield return StartCoroutine(FadeInRoutine(duration, FadeType.Out));

                    break;
            }


            yield return null;
        }
    }

    [System.Serializable]
    public class RewardValues
    {
        public int ObjectiveReward;
        public int LevelCompleteReward;
        public int LevelAttemptReward;
        public int KillReward;
        public int CivilianDeathPenalty;
        public int RemainingTimeReward;
    }

    /// <summary>
    /// Why a level failed; LevelFailReciever casts it from an int.
    /// </summary>
    public enum FailReason
    {
    }

    public enum FadeType
    {
        In,
        Out,
        Auto
    }

}
