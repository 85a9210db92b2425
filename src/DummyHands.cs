/*
 * Drives one hand of the Animator toward a target transform through IK, and picks held-pose
 * animations by index through integer Animator parameters.
 */
using UnityEngine;

public class DummyHands : MonoBehaviour
{
    public Transform RightTarget;
    public Transform LeftTarget;
    public Animator anim;
    public float rIKPosWeight = 1f, rIKRotWeight = 1f;
    public float lIKPosWeight = 1f, lIKRotWeight = 1f;

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Unity calls this during the Animator's IK pass. The right hand wins whenever RightTarget is
    /// set, and the left hand goes to its target only when there is no right target.
    /// </summary>
    void OnAnimatorIK(int layer)
    {
        if (RightTarget != null)
        {

            anim.SetIKPositionWeight(AvatarIKGoal.RightHand, rIKPosWeight);
            anim.SetIKRotationWeight(AvatarIKGoal.RightHand, rIKRotWeight);
            anim.SetIKPosition(AvatarIKGoal.RightHand, RightTarget.transform.position);
            anim.SetIKRotation(AvatarIKGoal.RightHand, RightTarget.transform.rotation);
        }

        else if (LeftTarget != null)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, lIKPosWeight);
            anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, lIKRotWeight);
            anim.SetIKPosition(AvatarIKGoal.LeftHand, LeftTarget.transform.position);
            anim.SetIKRotation(AvatarIKGoal.LeftHand, LeftTarget.transform.rotation);
        }
    }

    public void SetLeftHandPose(int index)
    {
        // The Animator controller must define an integer parameter with this name, and likewise
        // for the right hand.
        anim.SetInteger("LeftHoldIndex", index);
    }

    public void SetRightHandPose(int index)
    {
        anim.SetInteger("RightHoldIndex", index);
    }

}
