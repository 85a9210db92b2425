using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

using DG.Tweening;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class ChefController : MonoBehaviour
{
    //Objects Picking System for Right Hand
    [Header("Right Hand Objects Picking")]
    public float rightHandPWeight;
    public float rightHandRWeight;
    public float rightHandRange;
    public float rightHandBentRange;
    public Transform RightHandBone;
    public Transform[] InhandObjects;
    public bool rightHandOccupied;
    //---------------END---------------

    //Objects Picking System for Left Hand
    [Header("Left Hand Objects Picking")]
    public float leftHandPWeight;
    public float leftHandRWeight;
    public float leftHandRange;
    public float leftHandBentRange;
    public Transform LeftHandBone;
    public Transform[] leftInhandObjects;
    public bool leftHandOccupied;
    //---------------END---------------

    //Hearth Interaction
    [Header("Hearth Interaction")]
    public bool brunerGrabed;
    //---------------END---------------

    //Screen object for using in inspector only
    [Header("For In Use")]
    [Tooltip("Auto Get On Runtime")]
    public Pickable curPicked;

    public Pickable leftCurPicked;

    [Tooltip("Auto Get When Picking Any Object With Righ Hand")]
    public Transform rightTarget;
    public Vector3 rPos;

    [Tooltip("Auto Get When Picking Any Object With Left Hand")]
    public Transform leftTarget;
    public Vector3 lPos;

    [Tooltip("Auto Get On Runtime")]
    public Camera mainCam;
    [Tooltip("Auto Get On Runtime")]
    public Animator animator;
    //---------------END---------------

    public Coroutine rightHandPLerp;
    public Coroutine leftHandPLerp;
    public Coroutine rightHandRLerp;
    public Coroutine leftHandRLerp;


    //Hearth interaction
    public Transform rightStickTarget;
    public Transform leftStickTarget;
    //------------------END------------------

    #region Class site methods

    private void Start()
    {
        animator = GetComponent<Animator>();
        mainCam = Camera.main;
    }

    #region For Right Hand Methods

    public void Pick(RaycastHit hit)
    {
        StartCoroutine(RightHandPicking(hit));
    }

    public void LeftPick(RaycastHit hit)
    {
        StartCoroutine(LeftHandPicking(hit));
    }

    IEnumerator RightHandPicking(RaycastHit hit)
    {
        //check if target can be picked or not
        if (hit.collider.CompareTag("Pickable"))
        {
            //if yes then get ref of "Pickable" Componenet
            curPicked = hit.collider.GetComponentInParent<Pickable>();

            //getting the target hand
            animator.SetBool("Grab", true);
            animator.SetInteger("HoldIndex", curPicked.holdAnimationIndex);

            rightTarget = curPicked.transform;
            rPos = rightTarget.position;

            //now we set Right hand is going to pick so client sites will be skipped during in dropping animations
            curPicked.RightGoingToPick = true;

            //Start Picking
            if (rightHandPLerp != null) StopCoroutine(rightHandPLerp);
            rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 1.5f, 0.01f));
            StartCoroutine(LeanForward(false, rightTarget, 0));

            //wait until successfully result
            yield return new WaitUntil(() => rightHandOccupied);
            if (rightHandPLerp != null) StopCoroutine(rightHandPLerp);
            rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 1.5f, 0.01f));
        }
        else
        {
            //dont pick incase recursion
            //picking particular object is restricted on other hand as wee need to drop from current hold item before approaching
            if (rightHandOccupied)
            {
                rPos = hit.point + Vector3.up * 0.2f;

                //Start drop Process
                if (rightHandPLerp != null) StopCoroutine(rightHandPLerp);
                yield return rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 4, 0.05f));

                //back to default from manipulated values
                animator.SetBool("Grab", false);

                //inform pickable script
                if (curPicked != null)
                    curPicked.DropMe();
                curPicked = null;

                //resetting reset hands
                yield return rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 5, 0.01f));
                rightHandOccupied = false;
            }
        }
    }

    #endregion

    #region For Left hand mathods

    IEnumerator LeftHandPicking(RaycastHit hit)
    {
        //check if target can be picked or not
        if (hit.collider.CompareTag("Pickable"))
        {
            //if yes then get ref of "Pickable" Componenet
            leftCurPicked = hit.collider.GetComponentInParent<Pickable>();

            //getting the target hand
            animator.SetBool("L_Grab", true);
            animator.SetInteger("L_HoldIndex", leftCurPicked.holdAnimationIndex);

            leftTarget = leftCurPicked.transform;
            lPos = leftTarget.position;

            //now we set Left hand is going to pick so client sites will be skipped during in dropping animations
            leftCurPicked.LeftGoingToPick = true;

            //Start Picking
            if (leftHandPLerp != null) StopCoroutine(leftHandPLerp);
            leftHandPLerp = StartCoroutine(leftLerpValue(1, 1.5f, 0.01f));
            StartCoroutine(LeanForward(true, leftTarget,0));


            //wait until successfully result
            yield return new WaitUntil(() => leftHandOccupied);
            if (leftHandPLerp != null) StopCoroutine(leftHandPLerp);
            leftHandPLerp = StartCoroutine(leftLerpValue(0, 1.5f, 0.01f));
        }
        else
        {
            //dont pick incase recursion
            //picking particular object is restricted on other hand as wee need to drop from current hold item before approaching
            if (leftHandOccupied)
            {
                lPos = hit.point + Vector3.up * 0.2f;

                //Start drop Process
                if (leftHandPLerp != null) StopCoroutine(leftHandPLerp);
                yield return leftHandPLerp = StartCoroutine(leftLerpValue(1, 4, 0.05f));

                //back to default from manipulated values
                animator.SetBool("L_Grab", false);

                if (leftCurPicked != null)
                    leftCurPicked.DropMe();
                leftCurPicked = null;

                //resetting reset hands
                yield return leftHandPLerp = StartCoroutine(leftLerpValue(0, 5, 0.01f));
                leftHandOccupied = false;
            }
        }
    }

    #endregion
    
    #region Hearth Interaction
    
    public void Hearth(RaycastHit hit, bool leftHand)
    {
        //check which hand is in use for item ref
        if(leftHand)
            StartCoroutine(TurnOnHearthLeft(hit));
        else
            StartCoroutine(TurnOnHearthRight(hit));
    }

    IEnumerator TurnOnHearth(RaycastHit hit)
    {
        //Access the camera culling
        Camera.main.cullingMask = 9;

        rightTarget = hit.collider.transform;
        rPos = rightTarget.position;

        hit.collider.GetComponent<HearthBurner>().goingToTurn = true;

        //Start Picking
        if (rightHandPLerp != null) StopCoroutine(rightHandPLerp);
        rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 1f, 0.01f));
        StartCoroutine(LeanForward(false, rightTarget, 0));

        //waiting to grab the burner and toggle the status
        yield return new WaitUntil(() => brunerGrabed);

        //grab action for animator
        animator.SetBool("Burner", true);

        //exit the Hearth state
        yield return new WaitForSeconds(1);

        //reset the part
        animator.SetBool("Burner", false);
        brunerGrabed = false;

        if (rightHandPLerp != null) StopCoroutine(rightHandPLerp);
        rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 1f, 0.01f));
    }

    IEnumerator TurnOnHearthLeft(RaycastHit hit)
    {
        leftStickTarget = hit.collider.GetComponent<HearthBurner>().leftIkPos;
        hit.collider.GetComponent<HearthBurner>().goingToTurn = true;

        //Start Picking
        if (leftHandPLerp != null) StopCoroutine(leftHandPLerp);
        leftHandPLerp = StartCoroutine(leftLerpValue(1, 2f, 0.1f));

        if (leftHandRLerp != null) StopCoroutine(leftHandRLerp);
        leftHandRLerp = StartCoroutine(LerpLeftRWeight(1, 2f, 0.1f));

        StartCoroutine(LeanForward(true, leftStickTarget,1));

        //waiting to grab the burner and toggle the status
        yield return new WaitUntil(() => brunerGrabed);

        //grab action for animator
        animator.SetBool("L_Burner", true);

        //exit the Hearth state
        yield return new WaitForSeconds(1);

        //reset the part
        animator.SetBool("L_Burner", false);
        brunerGrabed = false;

        if (leftHandPLerp != null) StopCoroutine(leftHandPLerp);
        leftHandPLerp = StartCoroutine(leftLerpValue(0, 2f, 0.1f));

        if (leftHandRLerp != null) StopCoroutine(leftHandRLerp);
        leftHandRLerp = StartCoroutine(LerpLeftRWeight(0, 3f, 0.1f));

        //wait for 1 sec and make sheak some removes
        yield return new WaitForSeconds(1);

        leftStickTarget = null;
    }

    IEnumerator TurnOnHearthRight(RaycastHit hit)
    {
        HearthBurner burner = hit.collider.GetComponent<HearthBurner>();
        rightStickTarget = burner.IkPos;
        burner.goingToTurn = true;

        //Start Picking
        if (rightHandPLerp != null) StopCoroutine(rightHandPLerp);
        rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 2f, 0.1f));

        if (rightHandRLerp != null) StopCoroutine(rightHandRLerp);
        rightHandRLerp = StartCoroutine(LerpRightRWeight(1, 2f, 0.1f));

        StartCoroutine(LeanForward(false, rightStickTarget, 1));

        //waiting to grab the burner and toggle the status
        yield return new WaitUntil(() => brunerGrabed);

        //grab action for animator
        animator.SetBool("Burner", true);

        //exit the Hearth state
        yield return new WaitForSeconds(1);

        //reset the part
        animator.SetBool("Burner", false);
        brunerGrabed = false;

        if (rightHandPLerp != null) StopCoroutine(rightHandPLerp);
        rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 2f, 0.1f));

        if (rightHandRLerp != null) StopCoroutine(rightHandRLerp);
        rightHandRLerp = StartCoroutine(LerpRightRWeight(0, 3f, 0.1f));

        //wait for 1 sec and make sheak some removes
        yield return new WaitForSeconds(1);

        rightStickTarget = null;
    }

    #endregion
    #endregion

    #region Inverse kinematics implementation

    private void OnAnimatorIK(int layer)
    {
        //Position setup
        //after the process the position will be zero again

        if (leftStickTarget == null && rightStickTarget == null)
        {
            if (rightTarget != null)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPWeight);
                animator.SetIKPosition(AvatarIKGoal.RightHand, rPos);
            }

            if (leftTarget != null)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPWeight);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, lPos);
            }
        }

        //Position setup for hearth Goingin for putting something there

        //left
        if (leftStickTarget != null)
        {
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHandRWeight);

            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPWeight);
            animator.SetIKPosition(AvatarIKGoal.LeftHand, leftStickTarget.position);
            animator.SetIKRotation(AvatarIKGoal.LeftHand, leftStickTarget.rotation);
        }

        //right
        if (rightStickTarget != null)
        {
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, rightHandRWeight);

            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPWeight);
            animator.SetIKPosition(AvatarIKGoal.RightHand, rightStickTarget.position);
            animator.SetIKRotation(AvatarIKGoal.RightHand, rightStickTarget.rotation);
        }
    }

    public IEnumerator LerpRightHandPositionWeight(float target, float speed,float sharpThreshold)
    {
        float prev = rightHandPWeight;
        while (Mathf.Abs(rightHandPWeight - target) > sharpThreshold)
        {
            rightHandPWeight = Mathf.Lerp(rightHandPWeight, target, speed * Time.deltaTime);
            yield return null;
            if (prev == rightHandPWeight)
            {
                break;
            }
        }
    }

    public IEnumerator LerpRightRWeight(float target, float speed, float sharpThreshold)
    {
        float prev = rightHandRWeight;
        while (Mathf.Abs(rightHandRWeight - target) > sharpThreshold)
        {
            rightHandRWeight = Mathf.Lerp(rightHandRWeight, target, speed * Time.deltaTime);
            yield return null;
            if(prev == rightHandRWeight)
            {
                break;
            }
        }
    }

    public IEnumerator LerpLeftRWeight(float target, float speed, float sharpThreshold)
    {
        float prev = leftHandRWeight;
        while (Mathf.Abs(leftHandRWeight - target) > sharpThreshold)
        {
            leftHandRWeight = Mathf.Lerp(leftHandRWeight, target, speed * Time.deltaTime);
            yield return null;
            if(prev == leftHandRWeight)
            {
                break;
            }
        }
    }

    public IEnumerator leftLerpValue(float target, float speed, float sharpThreshold)
    {
        float prev = leftHandPWeight;
        while (Mathf.Abs(leftHandPWeight - target) > sharpThreshold)
        {
            leftHandPWeight = Mathf.Lerp(leftHandPWeight, target, speed * Time.deltaTime);
            yield return null;
            if(prev == leftHandPWeight)
            {
                break;
            }
        }
    }

    #endregion

    #region For Leanning Forward

    public IEnumerator LeanForward(bool leftHand, Transform targetPosition,float middleDilay)
    {
        Vector3 prevPosition = transform.localPosition;

        if(leftHand)
        {
            if (Vector3.Distance(Camera.main.transform.position, targetPosition.position) < leftHandBentRange)
                yield break;
            if (leftHandOccupied)
                yield break;

            Vector3 leftManTaget = transform.parent.InverseTransformPoint(targetPosition.position);
            leftManTaget = new Vector3(leftManTaget.x, leftManTaget.y - 0.7f, leftManTaget.z);
            yield return StartCoroutine(LeftLerpPosition(leftManTaget, 2f, 0.25f));
        }
        else
        {
            if(Vector3.Distance(Camera.main.transform.position,targetPosition.position) < rightHandBentRange)
                yield break;
            if(rightHandOccupied)
                yield break;

            Vector3 manipulatedTarget = transform.parent.InverseTransformPoint(targetPosition.position);
            manipulatedTarget = new Vector3(manipulatedTarget.x,manipulatedTarget.y - 0.7f,manipulatedTarget.z);
            yield return StartCoroutine(RightLerpPosition(manipulatedTarget, 2f, 0.25f));
        }

        yield return new WaitForSeconds(middleDilay);

        if(leftHand)
        {
            yield return StartCoroutine(LeftLerpPosition(prevPosition, 3f, 0.1f));
        }
        else
        {
            yield return StartCoroutine(RightLerpPosition(prevPosition, 3f, 0.1f));
        }

        transform.localPosition = prevPosition;
    }

    public IEnumerator RightLerpPosition(Vector3 targetPosition,float multiplier, float thresh)
    {
        while (!GeneralMethods.ComparePosition(transform.localPosition, targetPosition, thresh))
        {
            //tranform the position towards target
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, multiplier * Time.deltaTime * (rightHandPWeight > 0.1 ? rightHandPWeight : 0.1f));
            yield return null;
        }
    }

    public IEnumerator LeftLerpPosition(Vector3 targetPosition,float multiplier,float thresh)
    {
        while (!GeneralMethods.ComparePosition(transform.localPosition,targetPosition,thresh))
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition,
                targetPosition, multiplier * Time.deltaTime * (leftHandPWeight > 0.1 ? leftHandPWeight : 0.1f));

            yield return null;
        }
    }

    #endregion
}
