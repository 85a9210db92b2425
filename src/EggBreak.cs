/*
 * Cracks held eggs in two stages: BreakEgg fires an animator trigger for each hand holding an
 * unbroken egg, then the hand-specific methods move that hand's IK target to the crosshair hit and
 * spawn yolk. Each breaking coroutine keeps waiting until Replace marks the egg broken or the egg
 * is released, and the yolk methods call Replace, ending that wait. The left-hand branch runs only
 * when the right hand holds no egg.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.Events;
using EzySlice;

public class EggBreak : Chef
{
    public GameObject YolkPrefab;
    public Transform EggBreakingPosition;

    public CrossHair leftCrossHair;
    public CrossHair rightCrossHair; 

    void Start()
    {
        
    }

    /// <summary>
    /// An egg is a held Pickable carrying EggBrokenShellReplace; an egg already marked broken gets
    /// no trigger, so repeated calls don't replay its animation.
    /// </summary>
    public void BreakEgg()
    {
        //incase right hand is using
        if(myController.curPicked != null && myController.curPicked.GetComponent<EggBrokenShellReplace>())
        {
            //incase prev done's act
            if(!myController.curPicked.GetComponent<EggBrokenShellReplace>().broken)
            {
                //now trigger the animation
                anim.SetTrigger("R_BreakEgg");
            }

            // When both hands hold eggs, both triggers fire so they crack together.
            if(myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<EggBrokenShellReplace>() && !myController.leftCurPicked.GetComponent<EggBrokenShellReplace>().broken)
            {
                anim.SetTrigger("L_BreakEgg");
            }
        }
        else if(myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<EggBrokenShellReplace>())
        {
            //incase prev done's act
            if (!myController.leftCurPicked.GetComponent<EggBrokenShellReplace>().broken)
            {
                //now trigger the animation
                anim.SetTrigger("L_BreakEgg");
            }

            if(myController.curPicked != null && myController.curPicked.GetComponent<EggBrokenShellReplace>() && !myController.curPicked.GetComponent<EggBrokenShellReplace>().broken)
            {
                anim.SetTrigger("R_BreakEgg");
            }
        }
    }

    public void RightHandEggBreaking()
    {
        StartCoroutine(RightHandEggBreakingProcess());
    }

    IEnumerator RightHandEggBreakingProcess()
    {
        // The target sits 0.1 above the point the right crosshair last hit, so the hand stops just
        // above the surface, e.g. a hit at y 1.0 gives y 1.1.
        myController.rPos = rightCrossHair.getHit().point + Vector3.up * 0.1f;
        this.RightHandPositionIK(1f, 3f);

        // Waits until Replace sets broken, or the egg is dropped first, then releases the IK weight.
        yield return new WaitUntil(() => myController.curPicked == null || myController.curPicked.GetComponent<EggBrokenShellReplace>().broken);

        this.RightHandPositionIK(0f, 3f);
    }

    public void LeftHandEggBreaking()
    {
        StartCoroutine(LeftHandEggBreakingProcess());
    }

    IEnumerator LeftHandEggBreakingProcess()
    {
        // Mirrors the right hand, but reads the left crosshair and writes lPos.
        myController.lPos = leftCrossHair.getHit().point + Vector3.up * 0.1f;
        this.LeftHandPositionIK(1f, 3f);

        yield return new WaitUntil(() => myController.leftCurPicked == null || myController.leftCurPicked.GetComponent<EggBrokenShellReplace>().broken);

        this.LeftHandPositionIK(0f, 3f);
    }

    #region Double Breake Update

    public void GenerateYolkFromRightHand()
    {
        // The yolk is spawned unparented at the egg's position; curPicked must not be null here.
        GameObject Yolk = Instantiate(YolkPrefab, myController.curPicked.transform.position, Quaternion.identity, null);

        myController.curPicked.GetComponent<EggBrokenShellReplace>().Replace();
    }

    public void GenerateYolkFromLeftHand()
    {
        GameObject Yolk = Instantiate(YolkPrefab, myController.leftCurPicked.transform.position, Quaternion.identity, null);

        myController.leftCurPicked.GetComponent<EggBrokenShellReplace>().Replace();
    }
    #endregion
}
