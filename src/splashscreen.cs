/*
 * Plays an intro movie, waits one second, then loads the gameplay scene on the first run and the
 * main menu on later runs, using the Shown key in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class splashscreen : MonoBehaviour {
	public string mainMenuSceneName; // SET THIS TO THE SCENE NAME OF YOUR MAIN MENU
	public string gamePlaySceneName;
	public string videoName;
	public Image loadingFillBar;
	public GameObject Loading;
	public bool resetKeys;
	public float time = 1.0f;

	void Start(){
		Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
		StartCoroutine(SplashRoutine (1));
		// The reset happens before the one-second wait ends, so the check in LoadLevel then finds
		// no key.
		if (Application.platform == RuntimePlatform.OSXEditor && resetKeys)
			if (PlayerPrefs.HasKey ("Shown")) 
				PlayerPrefs.DeleteKey ("Shown");
	}

	IEnumerator SplashRoutine(float wait){
		yield return new WaitForSeconds (wait);
		LoadLevel ();
	}

	void LoadLevel(){
		StopAllCoroutines ();
		if (PlayerPrefs.HasKey ("Shown"))
			SceneManager.LoadSceneAsync (mainMenuSceneName);
		else {
			PlayerPrefs.SetString ("Shown", "Set");
			Loading.SetActive (true);
			SceneManager.LoadSceneAsync (gamePlaySceneName);
		}
	}

	/// <summary>
	/// Waits half a second, then mirrors the async load's progress into the fill bar each frame, if
	/// one is set.
	/// </summary>
	IEnumerator LoadLevel(string levelName) {
		yield return new WaitForSeconds (.5f);
		AsyncOperation async = SceneManager.LoadSceneAsync (levelName);
		while (!async.isDone) {
			if (loadingFillBar) {
				loadingFillBar.fillAmount = async.progress;
			}
			yield return null;
		}
	}
}
