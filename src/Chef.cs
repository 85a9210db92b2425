/*
 * Gives tool scripts a base whose methods ramp the chef's hand IK weights toward a target value at
 * a given speed. Each ramp runs as a coroutine on the ChefController in myController. Subclasses
 * such as BeaterController call these with values like 1 to engage a hand and 0 to release it. The
 * overloads that take a Transform and set position also point the controller's stick target at it
 * first. Both myController and anim must be assigned before any call.
 */
using System.Linq.Expressions;
using System.IO.IsolatedStorage;
using UnityEngine;

/// <summary>
/// Base for chef tools. The four Lerp fields each hold the running weight coroutine for one IK
/// channel. A new request stops the old one so two lerps never drive the same weight. The
/// coroutines run on myController, so they must also be stopped there.
/// </summary>
public class Chef : MonoBehaviour
{
    public ChefController myController;
    public Animator anim;
    Coroutine rightHandPLerp;
    Coroutine leftHandPLerp;
    Coroutine rightHandRLerp;
    Coroutine leftHandRLerp;

    /// <summary>
    /// Cancels the stored ramp for this channel, if any. It then starts LerpRightHandPositionWeight
    /// and keeps its handle so the next request can cancel it. For example, a call with 0 during a
    /// rise to 1 stops the rise and lowers the weight from wherever it had reached.
    /// </summary>
    public void RightHandPositionIK(float targetValue, float speed)
    {
        if (rightHandPLerp != null)
        {
            myController.StopCoroutine(rightHandPLerp);
        }
        rightHandPLerp = (myController.StartCoroutine(myController.LerpRightHandPositionWeight(targetValue, speed, 0.01f)));
    }
    /// <summary>
    /// Same pattern for the left hand's position weight, driven by leftLerpValue.
    /// </summary>
    public void LeftHandPositionIK(float targetValue, float speed)
    {
        if (leftHandPLerp != null)
        {
            myController.StopCoroutine(leftHandPLerp);
        }
        leftHandPLerp = myController.StartCoroutine(myController.leftLerpValue(targetValue, speed, 0.01f));
    }
    /// <summary>
    /// Same pattern for the right hand's rotation weight, driven by LerpRightRWeight.
    /// </summary>
    public void RightHandRotationIK(float targetValue, float speed)
    {
        if (rightHandRLerp != null)
        {
            myController.StopCoroutine(rightHandRLerp);
        }
        rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(targetValue, speed, 0.01f));
    }
    /// <summary>
    /// Same pattern for the left hand's rotation weight, driven by LerpLeftRWeight.
    /// </summary>
    public void LeftHandRotationIK(float targetValue, float speed)
    {
        if (leftHandRLerp != null)
        {
            myController.StopCoroutine(leftHandRLerp);
        }
        leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(targetValue, speed, 0.01f));
    }

    /// <summary>
    /// Like the two-argument version, but first sets rightStickTarget, so the rising weight pulls
    /// the hand toward rightPTarget.
    /// </summary>
    public void RightHandPositionIK(Transform rightPTarget, float targetValue, float speed)
    {
        if (rightHandPLerp != null)
        {
            myController.StopCoroutine(rightHandPLerp);
        }
        // The target is set before the new ramp starts, so the ramp works on the new target.
        myController.rightStickTarget = rightPTarget;
        rightHandPLerp = (myController.StartCoroutine(myController.LerpRightHandPositionWeight(targetValue, speed, 0.01f)));
    }
    public void LeftHandPositionIK(Transform leftPTarget,float targetValue, float speed)
    {
        if (leftHandPLerp != null)
        {
            myController.StopCoroutine(leftHandPLerp);
        }
        // Left-hand counterpart: the left position weight ramps toward leftPTarget.
        myController.leftStickTarget = leftPTarget;
        leftHandPLerp = myController.StartCoroutine(myController.leftLerpValue(targetValue, speed, 0.01f));
    }
    /// <summary>
    /// Starts the same rotation ramp as the two-argument RightHandRotationIK, cancelling any
    /// running one first.
    /// </summary>
    public void RightHandRotationIK(Transform rightRTarget, float targetValue, float speed)
    {
        if (rightHandRLerp != null)
        {
            myController.StopCoroutine(rightHandRLerp);
        }
        rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(targetValue, speed, 0.01f));
    }
    /// <summary>
    /// Starts the same rotation ramp as the two-argument LeftHandRotationIK, cancelling any running
    /// one first.
    /// </summary>
    public void LeftHandRotationIK(Transform leftRTarget, float targetValue, float speed)
    {
        if (leftHandRLerp != null)
        {
            myController.StopCoroutine(leftHandRLerp);
        }
        leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(targetValue, speed, 0.01f));
    }
}
