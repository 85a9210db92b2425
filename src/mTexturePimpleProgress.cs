/*
 * Runs the pimple-cream step with the same two-phase done flow as the mask and soap steps. Its
 * textures come from the shared mTextureBrain, and it uses the brain's doneButtonPimple.
 * ApplyCream puts the pimple face and the cream into the head material and sets the mSoundManager
 * flags. CheckProgress reads the head _AlphaMask every 2 seconds into progress, and Update eases
 * the progress bar toward a band target. DoneButtonPress either reveals the cream through
 * CleanTheFace or, on a later press, hides the masks and raises onFaceWashed.
 */
using UnityEngine;
using UnityEngine.UI;


public class mTexturePimpleProgress : MonoBehaviour {

    /// <summary>
    /// ApplyCream sets this and every done press clears it, so only the first press after
    /// ApplyCream takes the CleanTheFace path.
    /// </summary>
    public bool isApplyingSoap;

    public UnityEngine.Events.UnityEvent onSoapApplied;
    public UnityEngine.Events.UnityEvent onFaceWashed;

    private bool isSoapApplied;

    /// <summary>
    /// CheckProgress refreshes this every 2 seconds, and IncrementProgressBar reads it every frame.
    /// </summary>
    private float progress;
    private mTextureBrain brainManager;


    private void Start() {
        brainManager = GameObject.FindGameObjectWithTag("Brain").GetComponent<mTextureBrain>();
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
    /// The three mSoundManager flags are set together, leaving only isApplyingMask true while the
    /// cream is painted.
    /// </summary>
    public void ApplyCream() {
        mSoundManager.instance.isApplyingSoap = false;
        mSoundManager.instance.isApplyingMask = true;
        mSoundManager.instance.isCleaningMask = false;

        isApplyingSoap = true;
        // _Texture2 holds the pimple face and _Texture1 the cream, while the eyeshade material
        // gets the same texture in both slots.
        brainManager.materialOfHead.SetTexture("_Texture2", brainManager.textureOfPimpleFace);
        brainManager.materialOfEyeShades.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);

        brainManager.materialOfHead.SetTexture("_Texture1", brainManager.textureOfPimpleCream);
        brainManager.materialOfEyeShades.SetTexture("_Texture1", brainManager.textureOfEyeShadeAndLips);

    }

	public void WashFace()
	{
		
	}

    /// <summary>
    /// Plays the button sound itself, in addition to the one DoneButtonPress plays before it calls
    /// CleanTheFace.
    /// </summary>
    public void ApplySoapAll() {
        if (brainManager.buttonSound) {
            brainManager.buttonSound.Play();
        }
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
    /// Reveals the full mask and then swaps _Texture2 to the after-pimple face. It also resets the
    /// lips material, which this class's OnEnable leaves alone.
    /// </summary>
    public void CleanTheFace() {
        onSoapApplied.Invoke();
        Debug.Log("Invoked FUCKER");
        ApplySoapAll();
        brainManager.materialOfHead.SetTexture("_Texture2", brainManager.textureOfAfterPimpleFace);
        brainManager.materialOfEyeShades.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);
        brainManager.materialOfLips.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);
        // This turns the button off immediately, but the next CheckProgress turns it back on if
        // the reading is under 80.
        brainManager.doneButtonPimple.interactable = false;
    }

    public void OnDisable() {
        CancelInvoke();
    }

    public void OnEnable() {
        if (brainManager == null) {
            brainManager = GameObject.FindGameObjectWithTag("Brain").GetComponent<mTextureBrain>();
        }
        // Only the _Texture2 slots are reset, so _Texture1 keeps its earlier texture until
        // ApplyCream.
        brainManager.materialOfHead.SetTexture("_Texture2", brainManager.textureOfPimpleFace);
        brainManager.materialOfEyeShades.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);
        // OnDisable cancelled the check; it runs again while enabled.
        InvokeRepeating("CheckProgress", 2f, 2f);
    }

    /// <summary>
    /// Uses the same thresholds as the other steps: above 30 before the first press, and under 80
    /// after it.
    /// </summary>
    public void CheckProgress() {
        if (!isSoapApplied) {
            progress = GetTextureOfHead().HasAlphaPixels();

            if (progress > 30) {
                brainManager.doneButtonPimple.interactable = true;
                brainManager.doneButtonPimple.GetComponent<TweenScale>().enabled = true;
            } else {
                brainManager.doneButtonPimple.interactable = false;
                brainManager.doneButtonPimple.GetComponent<TweenScale>().enabled = false;
            }
        } else {
            progress = GetTextureOfHead().HasAlphaPixels();
            if (progress < 80) {
                brainManager.doneButtonPimple.interactable = true;
                brainManager.doneButtonPimple.GetComponent<TweenScale>().enabled = true;

            } else {
                brainManager.doneButtonPimple.interactable = false;
                brainManager.doneButtonPimple.GetComponent<TweenScale>().enabled = false;

            }
        }
    }

    private void Update() {
        IncrementProgressBar();
    }

    /// <summary>
    /// Uses the same bands and 4% per-frame easing as the mask and soap steps. The filler is cyan
    /// while painting and blue after the first press. With progress at 85 after the press, the
    /// target is 0.55.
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

            brainManager.progressBarFiller.color = Color.cyan;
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
            brainManager.progressBarFiller.color = Color.blue;
        }
    }

}
