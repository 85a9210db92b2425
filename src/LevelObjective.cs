/*
 * Types objective strings into a UI text one character per physics step, with a typing sound, on a
 * panel it switches on. Auto mode chains every entry of Objectives with a pause between them,
 * while Manual types only the entry at currentObjective. ObjectiveRoutine advances
 * currentObjective after each array entry and hides the panel once the index passes the end.
 * ShowObective types a one-off string with the panel's button disabled until the text is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelObjective : MonoBehaviour
{

    public enum D_On
    {
        OnStart,
        OnEvent
    }

    public enum D_Type
    {
        Auto,
        Manual
    }

    public D_On DisplayOn;
    public D_Type DisplayType;
    public string[] Objectives;

    [Space(10)]
    public GameObject Objective;
    public Text ObjectiveText;
    int currentObjective;

    bool ShowingObj = false;
    bool SingleObj = false;

    public float WaitBeforeDisplay = 2;

    private void Start()
    {
        ShowingObj = false;
        // With OnEvent nothing is typed at start; text appears only through the public show
        // methods.
        if (DisplayOn==D_On.OnStart)
        {
            ShowCurrentObjective();
        }
    }


    void ShowCurrentObjective()
    {
        if (Objective != null && !Objective.activeInHierarchy)
        {
            Objective.SetActive(true);
        }

        if (DisplayType==D_Type.Auto)
        {
            StartCoroutine(AutoObjective());
        }
        else if (DisplayType == D_Type.Manual)
        {
            StartCoroutine(ManualObjective());
        }
    }

    /// <summary>
    /// SingleObj makes the next finished ObjectiveRoutine re-enable the button and leave
    /// currentObjective unchanged; the first Button found under the panel is the one toggled.
    /// </summary>
    public void ShowObective(string objectiveString)
    {
        Objective.SetActive(true);
        SingleObj = true;
        Objective.GetComponentInChildren<Button>().enabled = false;
        StartCoroutine(ObjectiveRoutine(objectiveString));
    }

    public void ShowCurrentObective()
    {
        StartCoroutine(ObjectiveRoutine(Objectives[currentObjective]));
    }

    IEnumerator ManualObjective()
    {
        // If ShowingObj is set, this polls each frame until it is false, then waits
        // WaitBeforeDisplay seconds before typing the current entry.
        if (ShowingObj)
        {
            while (ShowingObj)
            {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(WaitBeforeDisplay);
        }

        StartCoroutine(ObjectiveRoutine(Objectives[currentObjective]));

        yield return null;
    }

    IEnumerator AutoObjective()
    {
        for (int i = 0; i < Objectives.Length; i++)
        {
            // Waiting on the inner coroutine keeps entries from overlapping. With three entries
            // and a wait of 2, the entries appear about 2 seconds apart and the panel hides 4
            // seconds after the third.
            yield return StartCoroutine(ObjectiveRoutine(Objectives[i]));
            yield return new WaitForSeconds(WaitBeforeDisplay);
        }
        yield return null;
    }

    IEnumerator ObjectiveRoutine(string Obj)
    {
        ShowingObj = true;
        AudioSource TypeAudio = ObjectiveText.GetComponent<AudioSource>();
        AudioClip typeclip = TypeAudio.clip;
        ObjectiveText.text = string.Empty;
        for (int i = 0; i < Obj.Length; i++)
        {
            // A new one-shot starts only when the last one has finished, so the sound repeats as
            // characters appear rather than stacking per character.
            if (!TypeAudio.isPlaying)
            {
                TypeAudio.PlayOneShot(typeclip);
            }
            ObjectiveText.text = ObjectiveText.text + Obj[i];
            yield return new WaitForFixedUpdate();
        }

        if (SingleObj)
        {
            Objective.GetComponentInChildren<Button>().enabled = true;
            SingleObj = false;
        }
        // Each typed objective advances the index; one-off strings from ShowObective do not.
        // After the last entry the panel hides after twice the display wait.
        else
        {
            currentObjective++;
        }

        if (currentObjective >= Objectives.Length)
        {
            yield return new WaitForSeconds(WaitBeforeDisplay *2);
            Objective.SetActive(false);
        }

        yield return null;
    }
}
