/*
 * Moves an item into a chef's hand when the hand touches it, and returns it to the world when
 * dropped. Picking needs RightGoingToPick or LeftGoingToPick to be set already. Contact with a
 * PickingHand then marks the item picked, fires OnPicked, moves it to layer Camera2 and parents it
 * to the hand. It then eases the item's local position and rotation toward the in-hand transform
 * chosen by holdChildIndex. DropMe undoes this and adds a Rigidbody that is removed again after a
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class Pickable : MonoBehaviour
{
    public int holdAnimationIndex, holdChildIndex;
    public bool RightGoingToPick;
    public bool LeftGoingToPick;
    public bool Picked;
    public UnityEvent OnPicked;
    public UnityEvent OnDropped;
    [Header("Internal Use")]
    public Transform orgParent;
    // Start is called before the first frame update
    void Start()
    {
        // The parent is captured once at Start, and every drop returns the item to it.
        orgParent = this.transform.parent;
    }
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("PickingHand") && !Picked)
        {
            // A touch with neither flag set does nothing.
            if (RightGoingToPick || LeftGoingToPick)
            {
                ChefController PickingHandPlayer = collider.GetComponentInParent<ChefController>();
                Picked = true;
                if (OnPicked != null)
                {
                    OnPicked.Invoke();
                }
                GeneralMethods.ChangeLayer(this.gameObject, "Camera2",true);
                this.transform.parent = collider.transform;
                // If both flags are set, the right hand wins.
                if (RightGoingToPick)
                {
                    StartCoroutine(MoveToInHandPosition(PickingHandPlayer.InhandObjects[holdChildIndex]));
                    StartCoroutine(MoveToInHandRotation(PickingHandPlayer.InhandObjects[holdChildIndex]));
                }
                else
                {
                    StartCoroutine(MoveToInHandPosition(PickingHandPlayer.leftInhandObjects[holdChildIndex]));
                    StartCoroutine(MoveToInHandRotation(PickingHandPlayer.leftInhandObjects[holdChildIndex]));
                }
                this.gameObject.tag = "Picked";
                if (GetComponent<Rigidbody>())
                {
                    // Without its Rigidbody the item follows the hand it is parented to.
                    Destroy(GetComponent<Rigidbody>());

                }
            }
        }
    }
    IEnumerator MoveToInHandPosition(Transform InHandTransform)
    {
        float speed = 0.5f;
        // The loop checks world positions but steps in local space at 0.5 units per second, and
        // ends within 0.01.
        while (Vector3.Distance(transform.position, InHandTransform.position) > 0.01f)
        {

            transform.localPosition = Vector3.MoveTowards(transform.localPosition, InHandTransform.localPosition, speed * Time.deltaTime);
            yield return null;
        }
        // Both easing coroutines set this, so whichever finishes first marks the hand occupied.
        if (RightGoingToPick)
        {
            InHandTransform.GetComponentInParent<ChefController>().rightHandOccupied = true;

        }
        else if (LeftGoingToPick)
        {
            InHandTransform.GetComponentInParent<ChefController>().leftHandOccupied = true;

        }
    }
    IEnumerator MoveToInHandRotation(Transform InHandTransform)
    {
        float speed = 4f;
        while (Quaternion.Angle(transform.localRotation, InHandTransform.localRotation) > 0.01f)
        {
            // Each frame closes a fixed share of the remaining angle. At 50 fps that is 4 × 0.02 =
            // 8%, so the turn slows as it nears the target.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, InHandTransform.localRotation, speed * Time.deltaTime);
            yield return null;
        }
        if (RightGoingToPick)
        {
            InHandTransform.GetComponentInParent<ChefController>().rightHandOccupied = true;

        }
        else if (LeftGoingToPick)
        {
            InHandTransform.GetComponentInParent<ChefController>().leftHandOccupied = true;

        }
    }
    public void DropMe()
    {
        // The item stops moving to the hand, so the new Rigidbody alone moves it.
        StopAllCoroutines();
        this.transform.parent = orgParent;
        GeneralMethods.ChangeLayer(this.gameObject, "Default", true);
        RightGoingToPick = false;
        LeftGoingToPick = false;
        Picked = false;
        if (OnDropped != null)
        {
            OnDropped.Invoke();
        }
        this.gameObject.tag = "Pickable";
        // The Rigidbody lasts five seconds. The item then stays where it landed, with continuous
        // collision detection only in this overload.
        Destroy(this.gameObject.AddComponent<Rigidbody>(), 5);
        this.gameObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;


    }
    public void DropMe(float destroyTime)
    {
        StopAllCoroutines();
        this.transform.parent = orgParent;
        GeneralMethods.ChangeLayer(this.gameObject, "Default", true);
        RightGoingToPick = false;
        LeftGoingToPick = false;
        Picked = false;
        if (OnDropped != null)
        {
            OnDropped.Invoke();
        }
        this.gameObject.tag = "Pickable";
        // Same steps as DropMe, but with a chosen Rigidbody lifetime and default collision
        // detection.
        Destroy(this.gameObject.AddComponent<Rigidbody>(), destroyTime);


    }
}
