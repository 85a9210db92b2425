/*
 * Switches sound objects held by the mTextureBrain on the object tagged Brain, driven by mouse
 * press and release. Which one sounds depends on the public mode flags. Start stores this
 * component as the static instance, which WashingFace writes to.
 */
using UnityEngine;

public class mSoundManager : MonoBehaviour {

	public static mSoundManager instance;
	public bool isApplyingSoap;
    public bool isApplyingMask;
    public bool isCleaningMask;

	mTextureBrain brainManager;
    
	void Start () {
		instance = this;
		brainManager = GameObject.FindGameObjectWithTag("Brain").GetComponent<mTextureBrain>();
	}

	public void WashingFace () {
		// This writes through instance, which is this component once Start has run. It selects the
		// cleaning sound for later presses.
		instance.isApplyingSoap = false;
        instance.isApplyingMask = false;
        instance.isCleaningMask = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Flags are checked in the order soap, mask, cleaning, so soap wins if several are set. A
		// press leaves exactly one sound active, and a release turns all three off.
		if (Input.GetMouseButtonDown(0) && isApplyingSoap) {
			brainManager.bubblesSound.SetActive(true);
            brainManager.applyMaskSound.SetActive(false);
            brainManager.removeMaskSound.SetActive(false);
        } else if (Input.GetMouseButtonDown(0) && isApplyingMask) {
            brainManager.bubblesSound.SetActive(false);
            brainManager.applyMaskSound.SetActive(true);
            brainManager.removeMaskSound.SetActive(false);
        } else if (Input.GetMouseButtonDown(0) && isCleaningMask) {
            brainManager.bubblesSound.SetActive(false);
            brainManager.applyMaskSound.SetActive(false);
            brainManager.removeMaskSound.SetActive(true);
        } else if (Input.GetMouseButtonUp(0)) {
            brainManager.bubblesSound.SetActive(false);
            brainManager.applyMaskSound.SetActive(false);
            brainManager.removeMaskSound.SetActive(false);
        }
    }
}
