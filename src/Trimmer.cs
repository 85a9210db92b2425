/*
 * A tool that follows one finger: PickedWorking starts Picked, which drags the trimmer under the
 * touch, snaps it onto surfaces with the working tag, and when the touch ends stops the sound,
 * disables its colliders and returns it to rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trimmer : Instrument {
    public float rotationSpeed;
    public float backReachTime;
    public Vector3 minRotation;
    public Vector3 maxRotation;
    public Vector3 DragPositionOffset;
    public Vector2 RaycastScreenOffset;
    public override void PickedWorking(Touch mainTouch, LayerMask mask) {
        StartCoroutine(Picked(mainTouch, mask));
    }

    public IEnumerator Picked(Touch mainTouch, LayerMask mask) {
        Using = true;
        mask = mask & ~(1 << LayerMask.NameToLayer("Camera2"));
        TriggeringCollidersState(true);
        int id = mainTouch.fingerId;
        if (Global.soundOn)
            source.Play();
        else
            source.Stop();
        while (mainTouch.phase != TouchPhase.Ended && mainTouch.phase != TouchPhase.Canceled) {
            // Colliders are active only while the finger is not moving down the screen.
            if (mainTouch.deltaPosition.y < 0)
                TriggeringCollidersState(false);
            else
                TriggeringCollidersState(true);
            // The z value serves as the distance from the camera for ScreenToWorldPoint, giving a
            // fallback position when the raycast finds no working surface.
            Vector3 posWRTtouch = new Vector3(mainTouch.position.x + DragPositionOffset.x, mainTouch.position.y + DragPositionOffset.y, transform.localPosition.z + DragPositionOffset.z);
            Vector3 pos = Camera.main.ScreenToWorldPoint(posWRTtouch);
            RaycastHit info;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(mainTouch.position + RaycastScreenOffset), out info, 50f, mask) &&
                info.collider.CompareTag(InstrumentWorkingTag)) {
                pos = info.point;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(info.normal), rotationSpeed);
            }
            Debug.DrawLine(Camera.main.transform.position, info.point, Color.red);
            transform.position = pos;
            yield return null;
            // Touch is a struct, so the loop fetches a fresh copy for the same finger each frame
            // to see its new phase.
            mainTouch = System.Array.Find(Input.touches, t => t.fingerId == id);
        }
        source.Stop();
        TriggeringCollidersState(false);
        Using = false;
        yield return StartCoroutine(ReachBack(backReachTime));
    }

    /// <summary>
    /// Clamps the x and z Euler angles and keeps y; for example (350, 40, 5) with limits 0 and 30
    /// gives (30, 40, 5).
    /// </summary>
    public Quaternion ClampRotation(Quaternion rot) {
        Vector3 rotation = rot.eulerAngles;
        rotation.x = Mathf.Clamp(rotation.x, minRotation.x, maxRotation.x);
        rotation.y = rot.eulerAngles.y;
        rotation.z = Mathf.Clamp(rotation.z, minRotation.z, maxRotation.z);
        rot = Quaternion.Euler(rotation);
        return rot;
    }
}
