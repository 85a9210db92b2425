/*
 * Drives the face-mask step. ApplyMask puts the mask textures into the head and eyeshade materials
 * of the shared mTextureBrain, and the player paints them in through each material's _AlphaMask. A
 * repeating CheckProgress stores HasAlphaPixels from the head mask in progress, and Update turns
 * that into an eased progress bar. DoneButtonPress works in two phases. The first press after
 * ApplyMask reveals the whole mask and switches to the after-mask textures, and a later press
 * hides the masks and raises onFaceWashed. isSoapApplied, set on the first press, changes
 * CheckProgress and the bar from filling to emptying.
 */
using UnityEngine;
using UnityEngine.UI;


public class mTextureMaskProgress : MonoBehaviour {

    /// <summary>
    /// ApplyMask sets this and each DoneButtonPress clears it, so only the first press after
    /// ApplyMask takes the CleanTheFace path.
    /// </summary>
    [HideInInspector]
    public bool isApplyingMask;

    public UnityEngine.Events.UnityEvent onMaskApplied;
    public UnityEngine.Events.UnityEvent onFaceWashed;

    public Texture textureBeforeApplyingMask;
    public Texture textureOfMask;
    public Texture textureOfCheeksMask;
    public Texture textureOfAfterMask;
    public Texture textureOfBeforeApplyingCheeks;
    public Texture textureOfAfterCheeksMask;

    public Button doneButton;
    public bool shouldPaintlips;
    public bool shouldPaintFace = true;
    public bool shouldPaintEyeshades = true;
    /// <summary>
    /// Set on any done press and never cleared in this class, so re-enabling the component keeps
    /// the second-phase thresholds.
    /// </summary>
    private bool isSoapApplied;
    /// <summary>
    /// CheckProgress updates this every 2 seconds, but IncrementProgressBar reads it every frame,
    /// so the bar keeps easing toward the same target between checks.
    /// </summary>
    private float progress;
    private mTextureBrain brainManager;


    private void Start () {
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
    /// For the head, _Texture1 takes the mask and _Texture2 the face before the mask. Either
    /// shouldPaint flag can leave its material out.
    /// </summary>
    public void ApplyMask() {
        if (brainManager.buttonSound) {
            brainManager.buttonSound.Play();
        }
        isApplyingMask = true;

        if (shouldPaintFace) {
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfMask);
            brainManager.materialOfHead.SetTexture("_Texture2", textureBeforeApplyingMask);
        }
        if (shouldPaintEyeshades) {
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfCheeksMask);
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfBeforeApplyingCheeks);
        }
    }

	public void WashFace()
	{
		
	}
    /// <summary>
    /// RevelTheTexture and HideTheTexture change the mask pixels in memory. Apply must follow for
    /// each texture so the change is uploaded, which is done here for both head and eyeshade.
    /// </summary>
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

    /// <summary>
    /// After ApplyMask, the first press calls CleanTheFace, and the next press finds isApplyingMask
    /// false and washes the face instead.
    /// </summary>
    public void DoneButtonPress() {
        if (brainManager.buttonSound) {
            brainManager.buttonSound.Play();
        }

        isSoapApplied = true;
        if (isApplyingMask) {
            CleanTheFace();
        } else {
            RemoveSoapAll();
            onFaceWashed.Invoke();
        }
        isApplyingMask = false;
    }

    public void CleanTheFace() {
        onMaskApplied.Invoke();
        ApplySoapAll();
        // Only _Texture2 is replaced, so the head's _Texture1 keeps the mask texture that
        // ApplyMask set.
        brainManager.materialOfHead.SetTexture("_Texture2", textureOfAfterMask);
        brainManager.materialOfEyeShades.SetTexture("_Texture2", brainManager.textureOfCleanEyeShades);
        doneButton.interactable = false;
    }

    public void OnDisable() {
        CancelInvoke();
    }

    public void OnEnable() {
        if (brainManager == null) {
            brainManager = GameObject.FindGameObjectWithTag("Brain").GetComponent<mTextureBrain>();
        }
        // Only the _Texture2 slots are reset here, so each _Texture1 keeps its earlier texture
        // until ApplyMask runs.
        brainManager.materialOfHead.SetTexture("_Texture2", textureBeforeApplyingMask);
        brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfBeforeApplyingCheeks);
        brainManager.materialOfLips.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);
        // OnDisable cancelled the check; it runs again while enabled.
        InvokeRepeating("CheckProgress", 2f, 2f);
    }

    /// <summary>
    /// Before the first done press the button turns on above 30. After it, the button stays on
    /// while the value is under 80, so 60 keeps it on and 85 turns it off.
    /// </summary>
    public void CheckProgress() {
        if (!isSoapApplied) {
            progress = GetTextureOfHead().HasAlphaPixels();

            if (progress > 30) {
                doneButton.interactable = true;
                doneButton.GetComponent<TweenScale>().enabled = true;
            } else {
                doneButton.interactable = false;
                doneButton.GetComponent<TweenScale>().enabled = false;
            }
        } else {
            progress = GetTextureOfHead().HasAlphaPixels();

            if (progress < 80) {
                doneButton.interactable = true;
                doneButton.GetComponent<TweenScale>().enabled = true;

            } else {
                doneButton.interactable = false;
                doneButton.GetComponent<TweenScale>().enabled = false;

            }
        }
    }

    private void Update() {
        IncrementProgressBar();
    }

    /// <summary>
    /// Each frame moves the bar 4% of the remaining gap toward its band target, so from 0 toward 1
    /// it reads 0.04, then 0.0784. In the first phase a value below 5 leaves the bar as it is. In
    /// the second phase, values past 80 give lower targets, so the bar empties as the reading
    /// climbs.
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
            brainManager.progressBarFiller.color = Color.blue;
        }
    }

}
