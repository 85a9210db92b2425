/*
 * Toggles a burner knob when the player's picking hand touches it while goingToTurn is set. The
 * touch flips State, marks the player's burner as grabbed and fires the on or off event at once.
 * It then rotates the knob to its target at 90 degrees per second. Only when the turn finishes
 * does the fire appear or disappear to match State, and only then are Processing and goingToTurn
 * cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HearthBurner : MonoBehaviour
{
    public bool State;
    public bool goingToTurn;
    public Transform IkPos;
    public Transform leftIkPos;
    public GameObject Fire;
    public UnityEvent OnBurnerON;
    public UnityEvent OnBurnerOff;
    [Header("Internal")]
    public bool Processing;
    // Start is called before the first frame update
    void Start()
    {

    }
    private void OnTriggerEnter(Collider collider)
    {
        // Processing blocks a second toggle while the knob is still turning.
        if (collider.CompareTag("PickingHand") && !Processing && goingToTurn)
        {
            Processing = true;
            ChefController player = collider.GetComponentInParent<ChefController>();
            player.brunerGrabed = true;
            if (State)// turn off
            {
                State = false;

                StartCoroutine(BurnerTurn(new Vector3(0, -180, 0), 90.0f));
                if (OnBurnerOff != null)
                {
                    OnBurnerOff.Invoke();
                }
            }
            else
            {
                State = true;
                StartCoroutine(BurnerTurn(new Vector3(90, -180, 0), 90.0f));
                if (OnBurnerON != null)
                {
                    OnBurnerON.Invoke();
                }
            }
        }
    }
    IEnumerator BurnerTurn(Vector3 targetRotation, float speed)
    {
        Quaternion _targetRotation = Quaternion.Euler(targetRotation);
        // RotateTowards never overshoots, so the loop ends once the knob is within 0.1 degree of
        // the target.
        while (!GeneralMethods.CompareRotation(transform.localRotation, _targetRotation, 0.1f))
        {
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, _targetRotation, speed * Time.deltaTime);

            yield return null;
        }
        Fire.SetActive(State);
        goingToTurn = false;
        Processing = false;
    }

}
