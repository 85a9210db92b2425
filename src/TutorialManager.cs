/*
 * Shows the controls tutorial only while its PlayerPrefs flag is unset: "IntroCutScene" guards the
 * intro path and "CombatCutScene" the combat path. The intro path pauses the game with
 * Time.timeScale 0 until tutComplete sets it back to 1. Start registers the static instance and
 * runs the intro check.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public UnityEngine.Events.UnityEvent onTutorialStart;

	public GameObject controlsTutorial;

	public static TutorialManager instance;


	// Use this for initialization
	void Start () {
	
		instance = this;
		showShootTut ();

	}

	public void showShootTut()
	{

		// The flag is saved before the tutorial appears, so it is not shown again even if this
		// session ends partway through it.
		if (PlayerPrefs.GetInt ("IntroCutScene") != 1)
		{
			PlayerPrefs.SetInt ("IntroCutScene", 1);
			PlayerPrefs.Save ();
			Time.timeScale = 0;

			onTutorialStart.Invoke ();

			startTutorial ();

		}

	}

	public void showCombatTut()
	{
		if (PlayerPrefs.GetInt ("CombatCutScene") != 1)
		{
			PlayerPrefs.SetInt ("CombatCutScene", 1);
			PlayerPrefs.Save ();
			startCombatTutorial();

		}
	}

	public void tutComplete()
	{
		Time.timeScale = 1;
	}

    public void startCombatTutorial()
    {
        
        controlsTutorial.SetActive(true);
    }


    public void startTutorial()
	{

		controlsTutorial.SetActive(true);

	}
}
