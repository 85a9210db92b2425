using System.Linq.Expressions;
using System.IO.IsolatedStorage;
using UnityEngine;

/// <summary>
/// Base for chef tools. Fields one to four each hold the running weight coroutine for one IK
/// channel. A new request stops the old one so two lerps never drive the same weight. The
/// coroutines run on myController, so they must also be stopped there.
/// </summary>
public class Chef : MonoBehaviour
{
    public ChefController myController;
    public Animator anim;
    Coroutine one;
    Coroutine two;
    Coroutine three;
    Coroutine four;

    public void RightHandPositionIK(float targetValue, float speed)
    {
        if (one != null)
        {
            myController.StopCoroutine(one);
        }
        one = (myController.StartCoroutine(myController.LerpRightHandPositionWeight(targetValue, speed, 0.01f)));
    }
    public void LeftHandPositionIK(float targetValue, float speed)
    {
        if (two != null)
        {
            myController.StopCoroutine(two);
        }
        two = myController.StartCoroutine(myController.leftLerpValue(targetValue, speed, 0.01f));
    }
    public void RightHandRotationIK(float targetValue, float speed)
    {
        if (three != null)
        {
            myController.StopCoroutine(three);
        }
        three = myController.StartCoroutine(myController.LerpRightRWeight(targetValue, speed, 0.01f));
    }
    public void LeftHandRotationIK(float targetValue, float speed)
    {
        if (four != null)
        {
            myController.StopCoroutine(four);
        }
        four = myController.StartCoroutine(myController.LerpLeftRWeight(targetValue, speed, 0.01f));
    }

    public void RightHandPositionIK(Transform rightPTarget, float targetValue, float speed)
    {
        if (one != null)
        {
            myController.StopCoroutine(one);
        }
        // The target is assigned before the weight starts easing, so the hand blends toward the
        // new target.
        myController.rightStickTarget = rightPTarget;
        one = (myController.StartCoroutine(myController.LerpRightHandPositionWeight(targetValue, speed, 0.01f)));
    }
    public void LeftHandPositionIK(Transform leftPTarget,float targetValue, float speed)
    {
        if (two != null)
        {
            myController.StopCoroutine(two);
        }
        myController.leftStickTarget = leftPTarget;
        two = myController.StartCoroutine(myController.leftLerpValue(targetValue, speed, 0.01f));
    }
    public void RightHandRotationIK(Transform rightRTarget, float targetValue, float speed)
    {
        if (three != null)
        {
            myController.StopCoroutine(three);
        }
        three = myController.StartCoroutine(myController.LerpRightRWeight(targetValue, speed, 0.01f));
    }
    public void LeftHandRotationIK(Transform leftRTarget, float targetValue, float speed)
    {
        if (four != null)
        {
            myController.StopCoroutine(four);
        }
        four = myController.StartCoroutine(myController.LerpLeftRWeight(targetValue, speed, 0.01f));
    }
}
