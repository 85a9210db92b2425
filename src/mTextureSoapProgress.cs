/*
 * Runs the face-washing step. ApplySoap puts the dirty face and soap textures into the shared head
 * and eyeshade materials and sets the mSoundManager flags. A repeating CheckProgress reads the
 * head _AlphaMask through HasAlphaPixels and drives the brain's doneButton and bubble face
 * particles. Update eases the progress bar toward a band target every frame. DoneButtonPress first
 * reveals the soap and swaps in the clean face, and a later press hides the masks and raises
 * onFaceWashed. mTouchParticleSystem reads isApplyingSoap to decide whether to show bubbles under
 * the pointer.
 */
using UnityEngine;
using UnityEngine.UI;


public class mTextureSoapProgress : MonoBehaviour {

    /// <summary>
    /// Public because mTouchParticleSystem reads it. ApplySoap sets it and each done press clears
    /// it.
    /// </summary>
    public bool isApplyingSoap;

    public UnityEngine.Events.UnityEvent onSoapApplied;
    public UnityEngine.Events.UnityEvent onFaceWashed;

    private bool isSoapApplied;
    private bool isFaceWashed;

    private int tiers;
    private float progress;
    private GameObject raycastPoint;
    private mTextureBrain brainManager;


    /// <summary>
    /// Start does not look up brainManager here. It relies on OnEnable, which Unity calls before
    /// Start, having set it.
    /// </summary>
    private void Start () {
        // OnEnable has scheduled the check unless it was cancelled since.
        if (!IsInvoking("CheckProgress")) InvokeRepeating("CheckProgress", 2f, 2f);
    }


    public Texture2D GetTextureOfHead() {
        return brainManager.materialOfHead.GetTexture("_AlphaMask") as Texture2D;
    }

    public Texture2D GetTextureOfEyeShade() {
        return brainManager.materialOfEyeShades.GetTexture("_AlphaMask") as Texture2D;
    }

    /// <summary>
    /// The sound flags are set first, leaving only isApplyingSoap true before any painting starts.
    /// </summary>
    public void ApplySoap() {
        mSoundManager.instance.isApplyingSoap = true;
        mSoundManager.instance.isApplyingMask = false;
        mSoundManager.instance.isCleaningMask = false;
        if (brainManager.buttonSound) {
            brainManager.buttonSound.Play();
        }
        isApplyingSoap = true;
        // _Texture2 gets the dirty face and _Texture1 the soap layer. The eyeshade material
        // likewise pairs its plain texture with a soapy one.
        brainManager.materialOfHead.SetTexture("_Texture2", brainManager.textureOfDirtyFace);
        brainManager.materialOfEyeShades.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);

        brainManager.materialOfHead.SetTexture("_Texture1", brainManager.textureOfSoapFace);
        brainManager.materialOfEyeShades.SetTexture("_Texture1", brainManager.textureOfSoapEyeShadeAndLips);

    }

	public void WashFace()
	{
		
	}

    public void ApplySoapAll() {
        GetTextureOfHead().RevelTheTexture();
        GetTextureOfEyeShade().RevelTheTexture();
        GetTextureOfHead().Apply();
        GetTextureOfEyeShade().Apply();
    }

    public void RemoveSoapAll() {
        GetTextureOfHead().HideTheTexture();
        GetTextureOfEyeShade().HideTheTexture();
        GetTextureOfHead().Apply();
        GetTextureOfEyeShade().Apply();
    }

    public void DoneButtonPress() {
        if (brainManager.buttonSound) {
            brainManager.buttonSound.Play();
        }

        isSoapApplied = true;
        if (isApplyingSoap) {
            CleanTheFace();
        } else {
            RemoveSoapAll();
            onFaceWashed.Invoke();
        }
        isApplyingSoap = false;
    }

    /// <summary>
    /// Raises onSoapApplied before the reveal and leaves the clean face in _Texture2. doneButton is
    /// switched off until the next CheckProgress, which turns it back on while the reading is under
    /// 80.
    /// </summary>
    public void CleanTheFace() {
        onSoapApplied.Invoke();
        ApplySoapAll();
        brainManager.materialOfHead.SetTexture("_Texture2", brainManager.textureOfCleanFace);
        brainManager.materialOfEyeShades.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);
        brainManager.doneButton.interactable = false;
    }

    public void OnDisable() {
        CancelInvoke();
    }

    public void OnEnable() {
        if (brainManager == null) {
            brainManager = GameObject.FindGameObjectWithTag("Brain").GetComponent<mTextureBrain>();
        }
        // Resets _Texture2 of all three materials, so a re-enabled step starts again from the
        // dirty face.
        brainManager.materialOfHead.SetTexture("_Texture2", brainManager.textureOfDirtyFace);
        brainManager.materialOfEyeShades.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);
        brainManager.materialOfLips.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);
        // OnDisable cancelled the check; it runs again while enabled.
        InvokeRepeating("CheckProgress", 2f, 2f);
    }

    /// <summary>
    /// Before the first press, the bubble face particles follow the button: on above 30 and off
    /// otherwise. After the first press they are set off on every check.
    /// </summary>
    public void CheckProgress() {
        if (!isSoapApplied) {
            progress = GetTextureOfHead().HasAlphaPixels();

            if (progress > 30) {
                brainManager.doneButton.interactable = true;
                brainManager.bubbleFaceParticles.SetActive(true);
                brainManager.doneButton.GetComponent<TweenScale>().enabled = true;
            } else {
                brainManager.doneButton.interactable = false;
                brainManager.doneButton.GetComponent<TweenScale>().enabled = false;
                brainManager.bubbleFaceParticles.SetActive(false);

            }
        } else {
            progress = GetTextureOfHead().HasAlphaPixels();
            brainManager.bubbleFaceParticles.SetActive(false);
            if (progress < 80) {
                brainManager.doneButton.interactable = true;
                brainManager.doneButton.GetComponent<TweenScale>().enabled = true;

            } else {
                brainManager.doneButton.interactable = false;
                brainManager.doneButton.GetComponent<TweenScale>().enabled = false;

            }
        }
    }

    private void Update() {
        IncrementProgressBar();
    }

    /// <summary>
    /// Uses the same bands as the other steps. The filler is gray while soaping and yellow after
    /// the first press. For example, in the second phase progress 89 gives a target of 0.25, and
    /// each frame closes 4% of the gap.
    /// </summary>
    public void IncrementProgressBar() {
        if (!isSoapApplied) {
            if (progress >= 5f && progress < 10f) {
                brainManager.progressBar.value = Mathf.Lerp(brainManager.progressBar.value, 0.2f, 0.04f);
            } else if (progress >= 10f && progress < 20f) {
                brainManager.progressBar.value = Mathf.Lerp(brainManager.progressBar.value, 0.4f, 0.04f);
            } else if (progress >= 20f && progress < 30f) {
                brainManager.progressBar.value = Mathf.Lerp(brainManager.progressBar.value, 0.6f, 0.04f);
            } else if (progress >= 30f) {
                brainManager.progressBar.value = Mathf.Lerp(brainManager.progressBar.value, 1f, 0.04f);
            }

            brainManager.progressBarFiller.color = Color.gray;
        } else {
            if (progress <= 80f) {
                brainManager.progressBar.value = Mathf.Lerp(brainManager.progressBar.value, 1f, 0.04f);
            } else if (progress > 80f && progress < 88f) {
                brainManager.progressBar.value = Mathf.Lerp(brainManager.progressBar.value, 0.55f, 0.04f);
            } else if (progress >= 88f && progress < 90f) {
                brainManager.progressBar.value = Mathf.Lerp(brainManager.progressBar.value, 0.25f, 0.04f);
            } else if (progress >= 90f) {
                brainManager.progressBar.value = Mathf.Lerp(brainManager.progressBar.value, 0f, 0.04f);
            }
            brainManager.progressBarFiller.color = Color.yellow;
        }
    }

}
