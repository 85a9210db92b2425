/*
 * Counts down a quiz, drawn as a filling bar and two turning clock needles. Two repeating invokes
 * drive it: a 0.1 s tick fills the bar and raises the alert, and a 1 s tick counts seconds down.
 * The first full bar pauses both ticks and offers one rewarded-video revival. A completed video
 * hands back 10 seconds and restarts the ticks. A second full bar, or a refused offer, fires
 * timeUp and deactivates the object.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Utility;

public class QuizTimer : MonoBehaviour
{
    public float quizTime;

    public Image quizTimerOuterBar;

    public AutoMoveAndRotate hourNeedle;
    public AutoMoveAndRotate minuteNeedle;

    public AudioSource audioSource;
    public AudioClip clockAlertClip;
    public AudioClip clockAlarmClip;

    /// <summary>
    /// Share of the total time, in percent, left when the looping alert starts.
    /// </summary>
    public float clockAlertPercentage = 10f;

    public GameObject gameOverPanel;
    public UnityEvent timeUp;

    private float currentTime;
    /// <summary>
    /// Bar fill added per 0.1 s tick.
    /// </summary>
    private float quizTimerOuterBarRate;
    /// <summary>
    /// Seconds remaining at which the alert starts.
    /// </summary>
    private float startAlertDelay;
    private bool alertTriggered;

    /// <summary>
    /// Allows only one revival offer per quiz.
    /// </summary>
    private bool revivalOffered;

    private TweenScale scaleTweener;

    void Start()
    {
        SetQuizTimer(quizTime);
    }

    public void SetQuizTimer(float quizTime)
    {
        currentTime = quizTime;
        // Over quizTime seconds the hour needle turns 30 degrees and the minute needle a full 360;
        // quizTime must be positive, since zero makes these rates infinite.
        hourNeedle.rotateDegreesPerSecond.value = new Vector3(0, 0, 30 / quizTime);
        minuteNeedle.rotateDegreesPerSecond.value = new Vector3(0, 0, 360 / quizTime);
        // One tenth of a second's share of the bar, so a bar starting empty fills in quizTime
        // seconds; for 60 s, 0.1/60 ≈ 0.00167 per tick over 600 ticks.
        quizTimerOuterBarRate = 0.1f / quizTime;
        // For 60 s at 10 %, 60 × 10 / 100 = 6, so the alert starts with 6 seconds left.
        startAlertDelay = GetAlertPercentage(quizTime, clockAlertPercentage);
        ActiveClock();
    }

    public void Revived()
    {
        ActiveClock(true);
    }

    private void ActiveClock(bool revived)
    {
        InvokeRepeating("FillQuizTimerOuterBar", 0.1f, 0.1f);
        InvokeRepeating("DecreaseTime", 1f, 1f);

        // Fill 0.95 becomes 95 %, which is at least 100 − 10 = 90, so the alert restarts at once.
        float currentFillAmountPercentage = GetPercentage(quizTimerOuterBar.fillAmount);
        float currentMaxalertPercentage = 100-clockAlertPercentage;

        if (currentFillAmountPercentage >= currentMaxalertPercentage)
        {
            PlayAlertClip();
        }


      


        quizTimerOuterBar.gameObject.SetActive(true);
        hourNeedle.gameObject.SetActive(true);
        minuteNeedle.gameObject.SetActive(true);

    }

    private void ActiveClock()
    {
        // On revival these ticks start again only after CheckIfRewardIsAvailable has cancelled
        // them.
        InvokeRepeating("FillQuizTimerOuterBar", 0.1f, 0.1f);
        InvokeRepeating("DecreaseTime", 1f, 1f);
        quizTimerOuterBar.gameObject.SetActive(true);
        hourNeedle.gameObject.SetActive(true);
        minuteNeedle.gameObject.SetActive(true);

    }

    private void DecreaseTime()
    {
        // Only the alert check reads this count; time-up is decided by the bar fill.
        currentTime--;
    }

    private void OnDisable()
    {
        if (IsInvoking("FillQuizTimerOuterBar")) CancelInvoke("FillQuizTimerOuterBar");
        if (IsInvoking("DecreaseTime")) CancelInvoke("DecreaseTime");

        // Paired with the subscription in OnEnable, so the revival callback only reaches an
        // enabled timer.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= ShowRewardedVideoComplete;
    }

    void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += ShowRewardedVideoComplete;
    }

    private float GetPercentage(float value)
    {
        return (value / 1) * 100;
    }

    private float GetAlertPercentage(float value, float percentage)
    {
        return (value * percentage) / 100;
    }

    private void PlayAlertClip()
    {
        // The TweenScale is read from this same GameObject, and the clip loops until the audio is
        // stopped.
        scaleTweener = GetComponent<TweenScale>();
        scaleTweener.PlayForward();
        audioSource.clip = clockAlertClip;
        audioSource.loop = true;
        audioSource.Play(); 
    }

    private void PlayAlarmClip()
    {
        StopPlayingSound();

        audioSource.loop = false;
        audioSource.clip = clockAlarmClip;
        audioSource.Play();

        Invoke("StopPlayingSound", 3f);
    }

    private void StopPlayingSound()
    {
        audioSource.Stop();
    }

    private void FillQuizTimerOuterBar()
    {
        //To outer bar
        quizTimerOuterBar.fillAmount += quizTimerOuterBarRate;

        // The flag keeps the alert from restarting on every later tick.
        if (currentTime <= startAlertDelay && !alertTriggered)
        {
            alertTriggered = true;
            PlayAlertClip();
        }


        //When time's up
        if (quizTimerOuterBar.fillAmount >= 1)
        {
            //If revival hasn't been offered
            if (!revivalOffered)
            {
                revivalOffered = true;
                CheckIfRewardIsAvailable();
            }

            //Rejected reward offer
            else
            {
                // Reached when the bar fills again after a revival, so no second offer is made.
                RejectRewardForRevival();
            }
        }
    }

    public void RejectRewardForRevival()
    {
        revivalOffered = true;
        gameOverPanel.SetActive(false);
        timeUp.Invoke();

        // Deactivating runs OnDisable, which cancels any remaining ticks and unsubscribes from the
        // ad event.
        this.gameObject.SetActive(false);
    }

    private void CheckIfRewardIsAvailable()
    {
        //for error and editor test
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            Debug.Log("ShowRewaredVideo()...");
            gameOverPanel.SetActive(true);

        }

        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(AdPosition.TimerGameOver))
        {

            // The panel's buttons are expected to lead to ShowRewaredVideo or
            // RejectRewardForRevival.
            gameOverPanel.SetActive(true);
        }

        else
        {
            Debug.Log("Task Failed...");
            // With no video available, time-up fires straight away and no panel is shown.
            timeUp.Invoke();
        }

        // Every branch pauses both ticks, so the bar stays full while the offer is open.
        if (IsInvoking("FillQuizTimerOuterBar")) CancelInvoke("FillQuizTimerOuterBar");
        if (IsInvoking("DecreaseTime")) CancelInvoke("DecreaseTime");
    }

    public void ShowRewaredVideo()
    {

        //for error and editor test
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            Debug.Log("ShowRewaredVideo()...");
            // In the macOS editor the ad is skipped and the revival is granted directly.
            ShowRewardedVideoComplete();
        }
        else
        {
            if (ConsoliAds.Instance.IsRewardedVideoAvailable(AdPosition.TimerGameOver))
            {
                // The revival arrives later through onRewardedVideoAdCompletedEvent, which
                // triggers ShowRewardedVideoComplete.
                ConsoliAds.Instance.ShowRewardedVideo(AdPosition.TimerGameOver);
            }

            else
            {
                ConsoliAds.Instance.ShowRewardedVideo(AdPosition.TimerGameOver);
            }
        }

    }

    //Revived
    private void ShowRewardedVideoComplete()
    {
        Debug.Log("ShowRewardedVideoComplete()...");
        // Revival adds 10 seconds, to the count and to the bar whose fill decides time-up, and
        // clearing the flag lets the alert fire again.
        currentTime += 10;
        // For a 60 s quiz this is 100 × 0.00167 ≈ 0.167 of the bar, which is 100 ticks.
        quizTimerOuterBar.fillAmount -= 100 * quizTimerOuterBarRate;

        alertTriggered = false;
        gameOverPanel.SetActive(false);

        ActiveClock();
    }
}

/// <summary>
/// Rewarded-video placements passed where other calls pass the placement number.
/// </summary>
public static class AdPosition
{
    /// <summary>
    /// The time-up revival video, placement 6 as in mClockTimer.
    /// </summary>
    public const int TimerGameOver = 6;
}
