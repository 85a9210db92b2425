using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the character's reactions: blinking on a timer, delayed voice clips, and smile or wink
/// while the mid body is dragged.
/// </summary>
public class mBehaviourManager : MonoBehaviour {
    public AudioClip[] naughtySound;
    public AudioClip[] enjoySound;
    public AudioClip[] painSound;
    public AudioSource audioManager;
    mExpressionsManager _expressionManager;
    float updateTimer = 1f;
    float idleTimer = 7f;
    bool isNaughty;
    bool dragging = false;
    bool playingSound;
	// Use this for initialization
	void Start () {
        this._expressionManager = this.GetComponent<mExpressionsManager>();
        HumanBlinking();
    }
    //  make the character blink repeatedly
    public void HumanBlinking()
    {
        // The repeat interval is picked once here, so every blink in this run uses the same gap;
        // first blink comes after 3 seconds.
        this.InvokeRepeating("StartBlinking" , 3, UnityEngine.Random.Range(1.5f,4f));
    }
    /// <summary>
    /// The playingSound guard keeps at most one delayed clip pending; calls made while one waits
    /// are dropped.
    /// </summary>
    void PlaySoundOfPain()
    {
        if (!playingSound)
        {
            StartCoroutine(PlaySoundAfterDelay(painSound[Random.Range(0, painSound.Length)]));
        }
    }
    public void PlaySoundOfHappiness()
    {
        if (!playingSound)
        {
            StartCoroutine(PlaySoundAfterDelay(enjoySound[UnityEngine.Random.Range(0, enjoySound.Length)]));
        }
    }

    public void PlayWinSoundDialogue()
    {
        // Stops pending delayed clips so they cannot play over the win line, and frees the guard
        // they held.
        StopAllCoroutines();
        playingSound = false;
        audioManager.PlayOneShot(enjoySound[UnityEngine.Random.Range(0, enjoySound.Length)]);
    }
    void PlaySoundOfNaughty()
    {
        if (!playingSound)
        {
            StartCoroutine(PlaySoundAfterDelay(naughtySound[Random.Range(0, naughtySound.Length)]));
        }
    }

    /// <summary>
    /// Waits 1.5 to 4.5 seconds before playing, and holds playingSound true for that whole wait.
    /// </summary>
    IEnumerator PlaySoundAfterDelay(AudioClip clip)
    {
        playingSound = true;
        yield return new WaitForSeconds(Random.Range(1.5f,4.5f));
        audioManager.PlayOneShot(clip);
        playingSound = false;
    }
    void StartBlinking()
    {
        this._expressionManager.Blink();
        // Cancels any pending close so a short earlier delay cannot end this new blink early.
        this.CancelInvoke("StopBlinking");
        this.Invoke("StopBlinking" , Random.Range(.1f,.6f));
    }
    void StopBlinking ()
    {
        this._expressionManager.StopBlinking();
    }

    public void StartShowingPain()
    {
        // Cancels every Invoke on this component, including repeated blinking and a pending
        // StopNaughty.
        CancelInvoke();
        this._expressionManager.ShowPain();
    }
    public void StopGirlBlinkingWhenPain()
    {
        CancelInvoke("StartBlinking");
    }

    public void StopGirlPain()
    {
        // Only the blinking is restarted, with a fresh random interval: a pending StopNaughty
        // must stay, as this runs every frame of a drag on the body.
        StopGirlBlinkingWhenPain();
        HumanBlinking();
    }

    /// <summary>
    ///  rotating eyes and head
    /// </summary>
    public void RotatingEyesAndFace()
    {
        this._expressionManager.LookLeftRightWithAnimation();
    }

    // ShowingNaughtyBehaviour 
    public void NaughtyBehaviour()
    {
        if(!isNaughty)
        {
            isNaughty = true;
            // we have two methods, one randomly call wink or smile
            int randomNo = Random.Range(1,3);
            if (randomNo == 1)
            {
                this._expressionManager.StopWinking();
                this._expressionManager.Smile();
            }
            // wink by its own
            else if (randomNo >= 2)
            {
                this._expressionManager.StopSmiling();
                this._expressionManager.Wink();
            }
            PlaySoundOfNaughty();
            // isNaughty stays true for 2 seconds, so repeated touches in that window do not
            // restart the expression.
            this.Invoke("StopNaughty" ,2f);
        }
    }

    /// <summary>
    /// The girl is looking around watching objects
    /// for some seconds while acting normal.
    /// </summary>
    public void RandomLooking()
    {
        // Counts down only while called each frame from Update; first change after 7 seconds, then
        // every 3.
        idleTimer -= Time.deltaTime;
        if (idleTimer < 0f)
        {
            idleTimer = 3f;
            int randomNo = Random.Range(1,3);
            if (randomNo == 1)
            {
                this._expressionManager.StopLookLeftRightWithAnimation();
            }
            else
            {
                this._expressionManager.LookLeftRightWithAnimation();
            }
        }
    }
    public void StopNaughty()
    {
        isNaughty = false;
        this._expressionManager.StopSmiling();
        this._expressionManager.StopWinking();
    }

    //Tracks mouse dragging and reacts when the body is touched.
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
            dragging = true;
        else if (Input.GetMouseButtonUp(0))
            dragging = false;

        if (dragging)
        {
            Ray ray;
            RaycastHit rayHit;
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out rayHit, 100))
            {
                if (rayHit.collider.CompareTag("face"))
                {
                }
                else if (rayHit.collider.CompareTag("MidBody"))
                {
                    this._expressionManager.StopInPain();
                    // Called every frame while dragging on the mid body, which also restarts the
                    // blink timer each frame.
                    StopGirlPain();
                    NaughtyBehaviour();
                    PlaySoundOfNaughty();
                }
            }
        }
        else
        {
            this._expressionManager.StopInPain();
            RandomLooking();
        }
    }
}
