/*
 * Moves the chef's hands to spread an ingredient held in either hand. SpreadIngredients tries the
 * left hand first. It sets that hand's IK target and blends the hand weight up on the
 * ChefController. Only after that blend finishes does it start the ingredient's dropping and the
 * target's Animator. EndSpreading stops any blend still running and stops the ingredient. It then
 * disables both target animators, blends both hands back to zero and clears both targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class IngredientSpread : MonoBehaviour
{
    public Transform LeftIkPos;
    public Transform RightIkPos;
    public IngredientToSpread ingToSprd;
    public ChefController myController;
    Coroutine one;
    Coroutine two;
    Coroutine three;
    Coroutine four;
    bool spreading;
    // Start is called before the first frame update
    void Start()
    {
        myController = GetComponent<ChefController>();
    }

    public void SpreadIngredients()
    {
        StartCoroutine(SpreadProcessing());
    }
    IEnumerator SpreadProcessing()
    {
        if (myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<IngredientToSpread>())
        {
            ingToSprd = myController.leftCurPicked.GetComponent<IngredientToSpread>();
            myController.leftStickTarget = LeftIkPos;
            // The blend runs on myController, so it must also be stopped through myController.
            one = myController.StartCoroutine(myController.leftLerpValue(1, 3, 0.01f));
            spreading = true;
            // Yielding a Coroutine waits until that blend has finished.
            yield return one;
            ingToSprd.Spread(true);
            LeftIkPos.GetComponent<Animator>().enabled = true;
        }
        else if (myController.curPicked != null && myController.curPicked.GetComponent<IngredientToSpread>())
        {
            ingToSprd = myController.curPicked.GetComponent<IngredientToSpread>();
            myController.rightStickTarget = RightIkPos;
            three = myController.StartCoroutine(myController.LerpRightHandPositionWeight(1, 3, 0.01f));
            // spreading is set before the blend ends, so an early EndSpreading still stops the
            // blend.
            spreading = true;
            yield return three;
            ingToSprd.Spread(true);
            RightIkPos.GetComponent<Animator>().enabled = true;
        }
        else
        {
            // Neither hand holds something with IngredientToSpread, so only a warning appears.
            WarningText.warning.ShowWarning("Pick Up Any Ingredient First.", 2.0f);
        }
    }
    public void EndSpreading()
    {
        if (!spreading) { return; }
        if (ingToSprd != null)
        {
            if (one != null)
            {
                myController.StopCoroutine(one);
            }
            if (three != null)
            {
                myController.StopCoroutine(three);
            }
            spreading = false;
            ingToSprd.Spread(false);
            RightIkPos.GetComponent<Animator>().enabled = false;
            LeftIkPos.GetComponent<Animator>().enabled = false;
            // Both hands blend back to zero, whichever hand did the spreading.
            myController.StartCoroutine(myController.LerpRightHandPositionWeight(0, 3, 0.01f));
            myController.StartCoroutine(myController.leftLerpValue(0, 3, 0.01f));
            myController.leftStickTarget = null;
            myController.rightStickTarget = null;
        }
    }
}
