/*
 * Grows a liquid fill object while a matching stream pours into it. Each grow step advances
 * percent by frame time over growTimePerUnit and scales between consecutive entries of scale. When
 * one pair is finished it moves on to the next. Each step also jitters the texture on its own
 * material copy and records filledAmount. The stream's LiquidCarrier is remembered on trigger
 * entry, and growth needs a matching LiquidInd and an active pour.
 */
using UnityEngine;
public class LiquidGrow : MonoBehaviour
{
    public int LiquidInd;
    [Range(0, 1)]
    public float filledAmount;
    public float growTimePerUnit;
    public Vector3[] scale;
    Material newMaterial;
    int scalingElement;
    LiquidCarrier fallingLiquid;
    float percent;
    Vector2 materialOffset = Vector2.zero;
    // Start is called before the first frame update
    void Start()
    {
        if (newMaterial == null)
        {
            // The copy means texture offset changes affect only this object.
            newMaterial = new Material(GetComponentInChildren<MeshRenderer>().material);
        }
        GetComponentInChildren<MeshRenderer>().material = newMaterial;
        filledAmount = 0;
    }
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("LiquidStream"))
        {
            fallingLiquid = collider.GetComponentInParent<LiquidCarrier>();
        }
    }
    private void OnTriggerStay(Collider collider)
    {
        if (collider.CompareTag("LiquidStream") && fallingLiquid != null && LiquidInd == fallingLiquid.LiquidInd && fallingLiquid.pouring)
        {
            GrowLiquid();
        }
    }
    public void GrowLiquid()
    {
        // percent is clamped to exactly 1, so the move to the next pair happens on the step after
        // a pair completes. With 4 scales the element goes 0, 1, 2 and stops at 2, after which
        // percent stays 1 and the size stops changing.
        if (percent == 1 && scalingElement + 1 < scale.Length - 1)
        {
            percent = 0;
            scalingElement++;
        }
        percent += Time.deltaTime / growTimePerUnit;
        percent = Mathf.Clamp01(percent);

        materialOffset = new Vector2(materialOffset.x + Random.Range(0, 0.2f), materialOffset.y + Random.Range(0, 0.2f));
        newMaterial.SetTextureOffset("_MainTex", materialOffset);
        // scale needs at least two entries for element + 1 to exist.
        transform.localScale = Vector3.Lerp(scale[scalingElement], scale[scalingElement + 1], percent);
        // For example, with 4 scales, element 0 and percent 1 gives 2/4 = 0.5, as does element 1
        // and percent 0 at the next step.
        filledAmount = (scalingElement + 1 + percent) / scale.Length;
    }

}
