/*
 * Counts kills and arrests reported to it, or a player entering its trigger, and completes once
 * the thresholds for its Reason are met. The Status check lets completion happen at most once.
 * After WaitBeforeCompletion seconds it sends OnCheckPointComplete to this object and its
 * ancestors and fires the matching UnityEvent. Enabling and disabling the object fire the start
 * and end events.
 */
using UnityEngine;
using UnityEngine.Events;

public class Level_CheckPoint : MonoBehaviour
{
    public CheckPointStatus Status;
    public Reason CompleteOn;
    public int ArrestToComplete;
    public int KillsToComplete;
    public int WaitBeforeCompletion = 0;

    [Space(10)]
    public UnityEvent OnCheckPointComplete;
    public UnityEvent OnCheckPointSTART;
    public UnityEvent OnCheckPointEND;

    public int kills;
    int arrests;

    private void OnEnable()
    {
        if (OnCheckPointSTART!=null)
        {
            OnCheckPointSTART.Invoke();
        }
    }

    private void OnDisable()
    {
        if (OnCheckPointEND!=null)
        {
            OnCheckPointEND.Invoke();
        }
    }

    public void CheckPointComplete()
    {
        if (Status == CheckPointStatus.InProgress)
        {
            Status = CheckPointStatus.Completed;
            // Invoke runs on scaled time, so a frozen timeScale holds the message back.
            Invoke("SendCompleteMSG", WaitBeforeCompletion);
        }
    }

    void SendCompleteMSG()
    {
        gameObject.SendMessageUpwards("OnCheckPointComplete", SendMessageOptions.DontRequireReceiver);
        if (OnCheckPointComplete!=null)
        {
            OnCheckPointComplete.Invoke();
        }
    }

    public void KillInCheckPoint()
    {
        // Counts rise whatever CompleteOn is. In Kill_Capture either call checks both totals, so
        // with 3 kills and 1 arrest required, the third kill completes it if the arrest came
        // first.
        kills++;

        if (CompleteOn == Reason.Kill)
        {
            if (kills >= KillsToComplete)
            {
                CheckPointComplete();
            }
        }
        else if (CompleteOn == Reason.Kill_Capture)
        {
            if (kills >= KillsToComplete && arrests >= ArrestToComplete)
            {
                CheckPointComplete();
            }
        }
    }

    public void ArrestInCheckPoint()
    {
        arrests++;
        if (CompleteOn == Reason.Capture)
        {
            if (arrests >= ArrestToComplete)
            {
                CheckPointComplete();
            }
        }
        else if(CompleteOn == Reason.Kill_Capture)
        {
            if (kills >= KillsToComplete && arrests >= ArrestToComplete)
            {
                CheckPointComplete();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (CompleteOn!=Reason.CheckPointCompleted)
        {
            return;
        }

        // Contains matches any tag holding the word, such as PlayerCar as well as Player.
        if (other.tag.Contains("Player"))
        {
            CheckPointComplete();
        }
    }
}

/// <summary>
/// A checkpoint starts in progress; only CheckPointComplete moves it on.
/// </summary>
public enum CheckPointStatus
{
    InProgress,
    Completed
}

/// <summary>
/// What completes a checkpoint.
/// </summary>
public enum Reason
{
    CheckPointCompleted,
    Kill,
    Capture,
    Kill_Capture
}
