/*
 * Spins a beater's two arms each frame while BeaterRunning is true. The arm colliders are enabled
 * only for as long as the loop runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Beater : MonoBehaviour
{
    public bool BeaterRunning;
    public Transform leftArm;
    public Transform rightArm;
    public Collider leftArmCollider;
    public Collider rightArmCollider;
    /// <summary>
    /// Euler angles, in degrees, that Transform.Rotate adds to each arm every frame. The spin rate
    /// therefore depends on frame rate.
    /// </summary>
    public Vector3 rtation;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void RunBeater()
    {
        BeaterRunning = true;
        StartCoroutine(RunningBeater());
    }

    public void StopBeater()
    {
        // Only clears the flag. The coroutine exits on its next frame and then turns the colliders
        // off.
        BeaterRunning = false;
    }

    IEnumerator RunningBeater()
    {
        leftArmCollider.enabled = true;
        rightArmCollider.enabled = true;
        while (BeaterRunning)
        {
            rightArm.Rotate(rtation);
            leftArm.Rotate(rtation);
            yield return null;
        }
        leftArmCollider.enabled = false;
        rightArmCollider.enabled = false;
    }
}
