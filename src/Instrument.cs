/*
 * Base behaviour for a handheld tool: subclasses implement PickedWorking to follow a touch,
 * TriggeringCollidersState switches the working colliders, and ReachBack returns the tool to the
 * local pose recorded in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Instrument : MonoBehaviour {
    public bool Using;

    public int shiftControllerIndex;
    public string InstrumentWorkingTag;
    public Collider[] TriggeringColliders;
    public Transform IKTarget;
    public int HoldPoseIndex;
    public AudioSource source;
    private Vector3 startPosition;
    private Quaternion startRotation;
    private void Start() {
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
        source = GetComponent<AudioSource>();
    }
    public abstract void PickedWorking(Touch mainTouch, LayerMask mask);
    public void TriggeringCollidersState(bool state) {
        
        for (int i = 0; i < TriggeringColliders.Length; i++) {
            TriggeringColliders[i].enabled= state;
        }
    }
    /// <summary>
    /// Steps toward the rest pose each frame until position and rotation match exactly, then waits
    /// two more seconds; the step grows with elapsed time, so after 0.5 s the position moves up to
    /// 0.5 units per frame and the rotation covers half the remaining angle.
    /// </summary>
    public IEnumerator ReachBack(float backReachTime) {
        float lerp = 0;
        while ((Vector3.Distance(transform.localPosition,startPosition) != 0 ||
            Quaternion.Angle(transform.localRotation,startRotation) != 0)
            ) {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, startPosition, lerp / 1f);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, startRotation, lerp / 1f);
            lerp += Time.deltaTime;
            yield return null;
        }
        yield return new WaitForSeconds(2f);
    }
}
