/*
 * Lets the player pick lipstick, eyeshade and blush colours by name and puts the matching textures
 * into the shared head, eyeshade and lips materials of the mTextureBrain object tagged "Brain".
 * OnEnable resets all three materials to their plain textures and starts a repeating
 * CheckProgress. CheckProgress reads the head material's _AlphaMask texture and turns the done
 * button and its TweenScale on once HasAlphaPixels reports more than 30. Blush is the only step
 * tied to that check, because only ApplyBlushOn touches the head material. It first clears the
 * head mask through RemoveAllMakeupFromFace, so each new blush colour starts over. OnDisable
 * cancels the repeating check.
 */
using UnityEngine;
using UnityEngine.UI;


public class mTextureMakeupProgress : MonoBehaviour {

    [HideInInspector]
    public bool isApplyingMask;

    /// <summary>
    /// Each of these three events fires on every call to its apply method, before the colour is
    /// chosen, so it also fires for a colour name that no case matches.
    /// </summary>
    public UnityEngine.Events.UnityEvent onBlushApplied;
    public UnityEngine.Events.UnityEvent onLipstickApplied;
    public UnityEngine.Events.UnityEvent onEyeShadeApplied;

    /// <summary>
    /// ApplyLipStick indexes this array by colour name: maroon 0, darkpink 1, peach 2, red 3,
    /// purple 4, pink 5, black 6, green 7, yellow 8, teapink 9. With fewer than ten entries, a late
    /// name throws IndexOutOfRangeException.
    /// </summary>
    [Header("Lips")]
    public Texture[] textureOfLipsMakeup;

    /// <summary>
    /// ApplyBlushOn uses the same ten-name order as the lips array.
    /// </summary>
    [Header("Cheeks")]
    public Texture[] textureOfCheeksMakeup;

    /// <summary>
    /// ApplyEyeShadeOn uses the same ten-name order as the lips array.
    /// </summary>
    [Header("Eyeshade")]
    public Texture[] textureOfEyeShadeMakeup;

    public Button doneButton;
    public bool shouldPaintlips;
    public bool shouldPaintCheeks = true;
    public bool shouldPaintFace = true;
    public bool shouldPaintEyeshades = true;
    /// <summary>
    /// Unity calls OnEnable before Start, so for a component that starts enabled this is first set
    /// in OnEnable, and Start looks it up again.
    /// </summary>
    private mTextureBrain brainManager;

    private void Start () {
        // FindGameObjectWithTag returns null when no active object carries the tag, and the
        // chained GetComponent call then throws.
        brainManager = GameObject.FindGameObjectWithTag("Brain").GetComponent<mTextureBrain>();

        // Calls CheckProgress by name every 2 seconds after a 2 second delay; renaming that method
        // silently stops the calls, since the string is not checked at compile time. OnEnable has
        // scheduled it unless it was cancelled since.
        if (!IsInvoking("CheckProgress")) InvokeRepeating("CheckProgress", 2f, 2f);
    }


    /// <summary>
    /// The as cast gives null if the _AlphaMask slot holds a Texture that is not a Texture2D, and
    /// callers use the result without a check.
    /// </summary>
    public Texture2D GetTextureOfHead() {
        return brainManager.materialOfHead.GetTexture("_AlphaMask") as Texture2D;
    }

    public Texture2D GetTextureOfEyeShade() {
        return brainManager.materialOfEyeShades.GetTexture("_AlphaMask") as Texture2D;
    }

    public Texture2D GetTextureOfLips() {
        return brainManager.materialOfLips.GetTexture("_AlphaMask") as Texture2D;
    }

    /// <summary>
    /// Stops the repeating progress check while disabled; OnEnable schedules it again.
    /// </summary>
    public void OnDisable() {
        CancelInvoke();
    }

    /// <summary>
    /// Puts both slots of every material back to its base texture, so makeup from an earlier visit
    /// is gone each time this component is enabled.
    /// </summary>
    public void OnEnable() {
        if (brainManager == null) {
            brainManager = GameObject.FindGameObjectWithTag("Brain").GetComponent<mTextureBrain>();
        }

        // Both head slots get the clean face here. ApplyBlushOn later replaces only _Texture1, so
        // _Texture2 stays the clean face while blush is applied.
        brainManager.materialOfHead.SetTexture("_Texture1", brainManager.textureOfCleanFace);
        brainManager.materialOfHead.SetTexture("_Texture2", brainManager.textureOfCleanFace);

        brainManager.materialOfEyeShades.SetTexture("_Texture1", brainManager.textureOfEyeShadeAndLips);
        brainManager.materialOfEyeShades.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);

        brainManager.materialOfLips.SetTexture("_Texture1", brainManager.textureOfEyeShadeAndLips);
        brainManager.materialOfLips.SetTexture("_Texture2", brainManager.textureOfEyeShadeAndLips);
        // OnDisable cancelled the check; it runs again while enabled.
        InvokeRepeating("CheckProgress", 2f, 2f);
    }

    /// <summary>
    /// The colour name comes from the caller, for example a UI button, so "red" sets both lips
    /// slots to textureOfLipsMakeup[3]. The sound and the event run before the switch, and an
    /// unknown name leaves the material as it was.
    /// </summary>
    public void ApplyLipStick(string colorName) {
        if (brainManager.buttonSound) {
            brainManager.buttonSound.Play();
        }
        onLipstickApplied.Invoke();
        switch (colorName) {
        case "maroon":
            // Every case gives _Texture2 and _Texture1 the same texture, so both slots of the lips
            // material hold the chosen colour.
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[0]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[0]);
            break;
        case "darkpink":
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[1]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[1]);
            break;
        case "peach":
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[2]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[2]);

            break;
        case "red":
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[3]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[3]);

            break;
        case "purple":
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[4]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[4]);

            break;
        case "pink":
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[5]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[5]);

            break;
        case "black":
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[6]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[6]);

            break;
        case "green":
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[7]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[7]);

            break;
        case "yellow":
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[8]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[8]);

            break;
        case "teapink":
            brainManager.materialOfLips.SetTexture("_Texture2", textureOfLipsMakeup[9]);
            brainManager.materialOfLips.SetTexture("_Texture1", textureOfLipsMakeup[9]);

            break;
        default:

            break;
        }

    }
    /// <summary>
    /// Works like ApplyLipStick, but on the eyeshade material with textureOfEyeShadeMakeup and the
    /// same name-to-index order. It does not touch the head mask, so it has no effect on
    /// CheckProgress.
    /// </summary>
    public void ApplyEyeShadeOn(string colorName) {

        if (brainManager.buttonSound) {
            brainManager.buttonSound.Play();
        }
        onEyeShadeApplied.Invoke();

        switch (colorName) {
        case "maroon":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[0]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[0]);


            break;
        case "darkpink":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[1]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[1]);

            break;
        case "peach":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[2]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[2]);

            break;
        case "red":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[3]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[3]);

            break;
        case "purple":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[4]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[4]);

            break;
        case "pink":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[5]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[5]);

            break;
        case "black":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[6]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[6]);

            break;
        case "green":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[7]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[7]);

            break;
        case "yellow":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[8]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[8]);

            break;
        case "teapink":
            brainManager.materialOfEyeShades.SetTexture("_Texture2", textureOfEyeShadeMakeup[9]);
            brainManager.materialOfEyeShades.SetTexture("_Texture1", textureOfEyeShadeMakeup[9]);

            break;
        default:

            break;
        }

    }
    /// <summary>
    /// Unlike the other two apply methods, this clears the head mask first and sets only _Texture1.
    /// For example, "peach" sets the head's _Texture1 to textureOfCheeksMakeup[2], while _Texture2
    /// keeps what OnEnable set.
    /// </summary>
    public void ApplyBlushOn(string colorName) {
        if (brainManager.buttonSound) {
            brainManager.buttonSound.Play();
        }
        // The head mask is reset through HideTheTexture before the event fires, so listeners and
        // the next CheckProgress both see the reset mask.
        RemoveAllMakeupFromFace();
        onBlushApplied.Invoke();

        switch (colorName) {
        case "maroon":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[0]);

            break;
        case "darkpink":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[1]);

            break;
        case "peach":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[2]);

            break;
        case "red":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[3]);

            break;
        case "purple":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[4]);

            break;
        case "pink":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[5]);

            break;
        case "black":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[6]);

            break;
        case "green":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[7]);

            break;
        case "yellow":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[8]);

            break;
        case "teapink":
            brainManager.materialOfHead.SetTexture("_Texture1", textureOfCheeksMakeup[9]);

            break;
        default:

            break;
        }


    }

    /// <summary>
    /// Blush is painted through the head mask, so more than 30 of it painted turns the done button on.
    /// </summary>
    public void CheckProgress() {
        // Interactable and the TweenScale are switched together, so the button only animates while
        // it can be pressed. A missing TweenScale on doneButton makes GetComponent return null and
        // this line throw.
        if (GetTextureOfHead().HasAlphaPixels() > 30) {
            doneButton.interactable = true;
            doneButton.GetComponent<TweenScale>().enabled = true;
        } else {
            doneButton.interactable = false;
            doneButton.GetComponent<TweenScale>().enabled = false;
        }
    }

    /// <summary>
    /// HideTheTexture changes the mask's pixels in memory, and Texture2D.Apply uploads them so the
    /// change reaches the rendered material.
    /// </summary>
    public void RemoveAllMakeupFromFace() {

        GetTextureOfHead().HideTheTexture();
        GetTextureOfHead().Apply();
    }



}
