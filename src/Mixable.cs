using UnityEngine;
public abstract class MixingProcess : MonoBehaviour
{
    public Color newMatColor;
    public Material newMaterial;
    abstract public void MixingVisualEffect(float percentMixed);
}
public class Mixable : MixingProcess
{
    public bool MaterailAssigned;
    Vector2 materialOffset = Vector2.zero;
    // Start is called before the first frame update
    void Start()
    {
        newMatColor = newMaterial.GetColor("_Color");
    }

    /// <summary>
    /// The first call swaps in newMaterial. After that the texture jitters, and the colour's alpha
    /// rises from 0 to 1 with percentMixed, so the mixed look fades in.
    /// </summary>
    public override void MixingVisualEffect(float percentMixed)
    {
        if (!MaterailAssigned)
        {
            GetComponent<MeshRenderer>().material = newMaterial;
            MaterailAssigned = true;
        }
        materialOffset = new Vector2(materialOffset.x + Random.Range(0, 0.2f), materialOffset.y + Random.Range(0, 0.2f));
        GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", materialOffset);
        newMatColor.a = percentMixed;
        GetComponent<MeshRenderer>().material.SetColor("_Color", newMatColor);
    }
}
