/*
 * Moves a scissors instrument with a finger until it lifts, then returns it. PickedWorking starts
 * the Picked coroutine, which places the scissors under the touch each frame and snaps them onto
 * the tagged surface a raycast hits. It also plays the blade animations and sound, and turns the
 * cutting trigger colliders on only during a fast downward swipe. When the touch ends, it clears
 * Global.cut, stops the animation and sound, and waits for ReachBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scissor : Instrument{
    public float rotationSpeed;
    public float raycastLength = 50f;
    public float backReachTime;



    public Vector3 minRotation;
    public Vector3 maxRotation;
    public Vector3 DragPositionOffset;
    public Vector2 RaycastScreenOffest;
    public AudioClip clip;

    public Animation[] scissorAnimations;
    public Animator dummyHandAnim;
    public override void PickedWorking(Touch mainTouch, LayerMask mask)
    {
        StartCoroutine(Picked(mainTouch, mask));
    }


    public IEnumerator Picked(Touch mainTouch, LayerMask mask)
    {

        Using = true;
        // Clears the Camera2 layer bit so the raycast below ignores that layer.
        mask &= ~(1 << LayerMask.NameToLayer("Camera2"));
        TriggeringCollidersState(true);

        int id = mainTouch.fingerId;

        while (mainTouch.phase != TouchPhase.Ended && mainTouch.phase != TouchPhase.Canceled)
        {
            Global.cut = true;
            if(mainTouch.deltaPosition.y < 0)
            {
                // Speed of the touch in pixels per second
                if (mainTouch.deltaPosition.magnitude / mainTouch.deltaTime > 110)
                {
                    // For example, a move of 3 pixels down over 0.016 seconds is about 187 pixels
                    // per second, fast enough to cut.
                    TriggeringCollidersState(true);
                }
                else
                {
                    TriggeringCollidersState(false);
                }
            }
            else
            {
                TriggeringCollidersState(false);
            }

            // The touch gives x and y in pixels, while z is the distance from the camera that
            // ScreenToWorldPoint uses.
            Vector3 posWRTtouch = new Vector3(mainTouch.position.x + DragPositionOffset.x, mainTouch.position.y + DragPositionOffset.y, transform.localPosition.z + DragPositionOffset.z);
            Vector3 pos = Camera.main.ScreenToWorldPoint(posWRTtouch);
            RaycastHit info;
            
            if (Physics.Raycast(Camera.main.ScreenPointToRay(mainTouch.position+RaycastScreenOffest), out info, raycastLength, mask) && info.collider.CompareTag(InstrumentWorkingTag))
            {
                pos = info.point;
            }
            else
            {
                source.Stop();
            }

            PlayScissorAnimation();
            transform.position = pos;
            yield return null;
            // Touch is a struct copied at the call, so the same finger is fetched again by
            // fingerId each frame to read its new position and phase.
            mainTouch = System.Array.Find(Input.touches, t => t.fingerId == id);
          
        }
       
        Global.cut = false;
        StopScissorAnimation();
        
        source.Stop();
        TriggeringCollidersState(false);
        Using = false;
        yield return StartCoroutine(ReachBack(backReachTime));
        
    }
    public Quaternion ClampRotation(Quaternion rot)
    {
        Vector3 angles = rot.eulerAngles;
        // eulerAngles returns values from 0 to 360, so the limits must use that range: with limits
        // of 0 to 30, an x of 350 becomes 30. The z angle is taken from the current transform.
        angles.x = Mathf.Clamp(angles.x, minRotation.x, maxRotation.x);
        angles.y = angles.y;
        angles.z = transform.eulerAngles.z;
        rot = Quaternion.Euler(angles);
        return rot;
    }
    /// <summary>
    /// This needs at least two entries in scissorAnimations. It is called every frame of the drag,
    /// so the sound is started only when it is not playing already.
    /// </summary>
    public void PlayScissorAnimation()
    {
        scissorAnimations[0].Play();
        scissorAnimations[1].Play();
        if (Global.soundOn)
        {
            if (!source.isPlaying)
            {
                source.Play();
            }
        }
        else
        {
            source.Stop();
        }
    }
    public void StopScissorAnimation()
    {
        scissorAnimations[0].Stop();
        scissorAnimations[1].Stop();
    }
}
