/*
 * Carrier is the shared base for held containers that pour, with IK targets and a Pour switch.
 * LiquidCarrier animates a liquid stream and drains the container. After a pick, it waits until
 * the surface touches the lid and a pour is requested. It then scrolls the stream texture in,
 * keeps it scrolling while pouring, and scrolls it out. Every frame of those phases lowers
 * liquidAmount and moves the surface toward BasePosition in proportion to what is left. Running
 * empty stops the pour, and a warning appears if the receiving LiquidGrow is not full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public abstract class Carrier : MonoBehaviour
{
    public bool pouring;
    public Transform RightIkTarget;
    public Transform LeftIkTarget;
    public float IKElevation;
    public float zOffset;
    abstract public void Pour(bool status);
}
public class LiquidCarrier : Carrier
{
    /// <summary>
    /// LiquidGrow's own trigger check grows only when this value matches its LiquidInd.
    /// </summary>
    public int LiquidInd;
    public float liquidAmount;
    public Lid lid;
    public LiquidSurface surface;
    public MeshRenderer streamMesh;
    public GameObject streamParticles;
    public Vector3 BasePosition;
    public float streamStartSpeed;
    public float streamEndSpeed;
    public float StreamMiddleSpeed;
    public float middleThresholdValue;
    public float startDropAmnt;
    public float endDropAmnt;
    public float middleDropAmnt;
    [Header("Level Specified")]
    public LiquidGrow LiquidWastageChecker;
    Material streamMaterial;
    public Vector2 textureOffset;
    float initAmount;
    Vector3 initSurfacePosition;
    Vector3 curSurfacePosition;
    AudioSource source;
    Coroutine positionCheck;
    // Start is called before the first frame update
    void Start()
    {
        // Reading .material gives this renderer its own material instance, so offset changes
        // affect only this stream.
        streamMaterial = streamMesh.material;
        textureOffset = streamMaterial.GetTextureOffset("_MainTex");
        // initAmount marks the full level. liquidAmount / initAmount is the fraction used to place
        // the surface.
        initAmount = liquidAmount;
        initSurfacePosition = surface.transform.localPosition;
        if (GetComponent<AudioSource>())
        {
            source = GetComponent<AudioSource>();
        }
    }
    public void OnTriggerStay(Collider collider)
    {
        // This grows any LiquidGrow it touches while pouring, without the LiquidInd match that
        // LiquidGrow checks itself.
        if (collider.GetComponent<LiquidGrow>() && pouring)
        {
            collider.GetComponent<LiquidGrow>().GrowLiquid();
        }
    }
    public void OnContainerPicked()
    {
        surface.StartLevelSurface();
        // A new pick replaces a check that is still waiting.
        if (positionCheck != null)
        {
            StopCoroutine(positionCheck);
        }
        positionCheck = StartCoroutine(LiquidPouringPositionCheck());
    }
    /// <summary>
    /// Pouring waits until the liquid reaches the lid and then until a pour is requested; a new pick
    /// replaces a check still waiting from an earlier one.
    /// </summary>
    IEnumerator LiquidPouringPositionCheck()
    {
        yield return new WaitUntil(() => lid.OverFlow);
        yield return new WaitUntil(() => pouring);
        // The check ends here. Once a pour stops, the stream animates again only after another
        // OnContainerPicked.
        StartCoroutine(PouringProcess());
    }
    public override void Pour(bool status)
    {
        // Pour only sets the flag, particles and sound. The stream texture and the draining come
        // from PouringProcess.
        pouring = status;
        if (streamParticles)
        {
            streamParticles.SetActive(status);
        }
        if (status)
        {
            if (source != null)
            {
                source.Play();
            }


        }
        else
        {
            if (source != null)
            {
                source.Stop();
            }
        }
    }
    IEnumerator PouringProcess()
    {
        // Waits for the stream's start effect to finish before the steady phase.
        yield return StartCoroutine(PouringEffectStart());

        while (pouring)
        {

            textureOffset.y += Time.deltaTime * StreamMiddleSpeed;
            streamMaterial.SetTextureOffset("_MainTex", textureOffset);
            // Once the amount is at or below zero, OnLiquidAmountZero stops the pour and 0 is
            // subtracted. The amount can end slightly negative: with 0.05 left and a step of 0.1
            // it becomes −0.05. Lerp clamps its fraction, so the surface then sits at
            // BasePosition.
            liquidAmount -= liquidAmount > 0 ? middleDropAmnt * Time.deltaTime : OnLiquidAmountZero();
            // For example, initAmount 10 and liquidAmount 4 give 0.4, so the surface sits 40% of
            // the way from BasePosition to its start position.
            curSurfacePosition = Vector3.Lerp(BasePosition, initSurfacePosition, liquidAmount / initAmount);
            surface.transform.localPosition = curSurfacePosition;
            surface.SurfaceMesh.localPosition = curSurfacePosition;
            yield return null;
        }
        StartCoroutine(PouringEndEffect());

    }
    IEnumerator PouringEffectStart()
    {
        float lerpSpeed = 0;
        // x rises from 0 to middleThresholdValue over streamStartSpeed seconds. With
        // streamStartSpeed 0.5, x is half the threshold after 0.25 s. Lerp clamps, so x reaches
        // the threshold and the loop ends, unless pouring stops first.
        while (textureOffset.x < middleThresholdValue && pouring)
        {
            textureOffset = Vector2.Lerp(Vector2.zero, new Vector2(middleThresholdValue, textureOffset.y), lerpSpeed / streamStartSpeed);
            streamMaterial.SetTextureOffset("_MainTex", textureOffset);
            lerpSpeed += Time.deltaTime;
            liquidAmount -= liquidAmount > 0 ? startDropAmnt * Time.deltaTime : OnLiquidAmountZero();
            curSurfacePosition = Vector3.Lerp(BasePosition, initSurfacePosition, liquidAmount / initAmount);
            surface.transform.localPosition = curSurfacePosition;
            surface.SurfaceMesh.localPosition = curSurfacePosition;
            yield return null;
        }
    }
    IEnumerator PouringEndEffect()
    {

        float lerpSpeed = 0;
        // Each frame lerps from the current offset toward (1, 0), so the motion eases. Once
        // lerpSpeed reaches streamEndSpeed the fraction is 1, x becomes 1 and the loop ends.
        while (textureOffset.x < 1)
        {
            textureOffset = Vector2.Lerp(new Vector2(textureOffset.x, textureOffset.y), new Vector2(1, 0), lerpSpeed / streamEndSpeed);
            streamMaterial.SetTextureOffset("_MainTex", textureOffset);
            lerpSpeed += Time.deltaTime;
            // The pour has stopped already, so an empty container takes nothing more away.
            liquidAmount -= liquidAmount > 0 ? endDropAmnt * Time.deltaTime : 0;
            curSurfacePosition = Vector3.Lerp(BasePosition, initSurfacePosition, liquidAmount / initAmount);
            surface.transform.localPosition = curSurfacePosition;
            surface.SurfaceMesh.localPosition = curSurfacePosition;
            yield return null;

        }

        // Resetting to zero makes the next start effect begin from the same point.
        textureOffset = new Vector2(0, 0);
        streamMaterial.SetTextureOffset("_MainTex", textureOffset);
    }
    float OnLiquidAmountZero()
    {
        // This runs inside the subtraction expression and returns 0, so the amount stops falling
        // and the pour loop ends at its next check.
        pouring = false;
        if (streamParticles)
        {
            streamParticles.SetActive(pouring);
        }
        if (source != null)
        {
            source.Stop();
        }
        // The warning appears unless the checked LiquidGrow is exactly full.
        if (LiquidWastageChecker.filledAmount != 1)
        {
            WarningText.warning.ShowWarning("Oop! You Wasted All Milk.", 3.0f);

        }
        return 0;
    }
}
