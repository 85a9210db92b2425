/*
 * Pours powder by releasing a prepared pile. Pour(true) shows the pile and, after a frame, makes
 * its Rigidbody non-kinematic, enables its Ingredient, unparents it and moves it to layer Camera1.
 * It also hides DummySurface if one is set. Pour(false) only cancels a release that is still
 * waiting. Both fire OnPour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PowderCarrier : Carrier
{
    public Transform pile;
    public GameObject DummySurface;
    public float delay;
    public UnityEvent OnPour;

    // Start is called before the first frame update
    void Start()
    {

    }
    public override void Pour(bool status)
    {
        if (status)
        {
            pile.gameObject.SetActive(true);
            StartCoroutine(PowderSurfaceOff());
        }
        else
        {
            StopAllCoroutines();
        }
        if (OnPour != null)
        {
            OnPour.Invoke();
        }

    }

    IEnumerator PowderSurfaceOff()
    {
        // WaitForSeconds(0) still waits for the next frame, so Pour(false) in the same frame
        // cancels the release.
        yield return new WaitForSeconds(0);
        pile.GetComponent<Rigidbody>().isKinematic = false;
        pile.GetComponent<Ingredient>().enabled = true;
        pile.parent = null;
        if (DummySurface != null)
        {
            DummySurface.SetActive(false);
        }
        GeneralMethods.ChangeLayer(pile.gameObject, "Camera1", true);
    }

}
