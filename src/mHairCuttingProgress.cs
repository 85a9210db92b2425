/*
 * Tracks hair-cutting progress: each frame it copies the level manager's accuracy into progress
 * and eases the progress bar toward it. A check every 2 seconds enables the done button once
 * progress passes 75. Pressing done removes all hairs and raises onHairCut, and LevelIsCompleted
 * raises onLevelComplete after a delay. OnEnable finds the object tagged Brain before the other
 * members use brainManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class mHairCuttingProgress : MonoBehaviour {

	public UnityEvent onHairCut;
	public UnityEvent onLevelComplete;
	bool isSoapApplied;
	bool isFaceWashed;
	[SerializeField]float progress;
	public float levelCompleteDelay = 5f;

	GameObject raycastPoint;
	mTextureBrain brainManager;

	void Start () {

		// OnEnable has scheduled the check unless it was cancelled since.
		if (!IsInvoking("CheckProgress")) InvokeRepeating("CheckProgress",2f,2f);
		Invoke("DisableCustomerAnimator",5f);
	}
	
	public void DisableCustomerAnimator () {
		brainManager.customer.GetComponent<Animator>().enabled = false;
	}
	public void DoneButtonPress () 
	{
		if(brainManager.buttonSound){
			brainManager.buttonSound.Play();
		}
		isSoapApplied = true;
		RemoveAllHairs();

		onHairCut.Invoke();
	}

	public void LevelIsCompleted () {
		Invoke("LevelCompleted",levelCompleteDelay);
	}

	void LevelCompleted()
	{
		onLevelComplete.Invoke();
	}

	 void RemoveAllHairs () {

		if (Manager.manager && Manager.manager.currentLevelManager) {

			Manager.manager.currentLevelManager.RemoveAllHairs();
		}
	}
	 public void OnDisable() 
	{
		// Also cancels any pending animator-disable and level-complete calls.
		CancelInvoke();
	}
    public void OnEnable()
    {
		if(brainManager == null){
			brainManager = GameObject.FindGameObjectWithTag("Brain").GetComponent<mTextureBrain>();
		}
	    brainManager.materialOfHead.SetTexture("_Texture2",brainManager.textureOfCleanFace);
		// OnDisable cancelled the check; it runs again while enabled.
		InvokeRepeating("CheckProgress",2f,2f);
    }
	public void CheckProgress (){
		brainManager.bubbleFaceParticles.SetActive(false);
		// The test is strictly greater, so a progress of exactly 75 keeps the button disabled.
		if(progress>75f){
			brainManager.doneButtonCutting.interactable = true;
			brainManager.doneButtonCutting.GetComponent<TweenScale>().enabled = true;
		}else{
			brainManager.doneButtonCutting.interactable = false;
			brainManager.doneButtonCutting.GetComponent<TweenScale>().enabled = false;
		}
	}

	void Update () {
		IncrementProgressBar();
	}

	public void IncrementProgressBar () {
	 
		if(Manager.manager && Manager.manager.currentLevelManager){
			progress = Manager.manager.currentLevelManager.accuracyChecker.Accuracy;
		}
		
		// Accuracy is on a 0 to 100 scale; the bar moves 4% of the remaining gap each frame, e.g.
		// from 0 toward 0.8 it moves to 0.032.
		brainManager.progressBar.value = Mathf.Lerp(brainManager.progressBar.value, progress / 100f, 0.04f);

		brainManager.progressBarFiller.color = Color.yellow;
	}
}
