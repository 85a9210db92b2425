/*
 * Sets OverFlow while a LiquidSurface-tagged collider is inside the lid's trigger, and clears it
 * when that collider leaves.
 */
using UnityEngine;
public class Lid : MonoBehaviour
{
    public bool OverFlow;
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("LiquidSurface"))
        {
            OverFlow = true;
        }

    }
    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("LiquidSurface"))
        {
            OverFlow = false;
        }
    }
}
