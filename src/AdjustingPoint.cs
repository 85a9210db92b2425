/*
 * Snaps an accepted pickable object onto this point's position and rotation and then raises
 * OnAdjustment. OnTriggerEnter checks the entering collider against adjustingObjects. On a match
 * it removes the object's Rigidbody, hides the point's mesh and schedules SetPositionNRotation
 * after delay seconds. That method starts two coroutines that move and turn curObj toward this
 * transform. The hidden renderer blocks any later match, so the point takes at most one object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class AdjustingPoint : MonoBehaviour
{
    public AdjustMe[] adjustingObjects;
    public float delay;
    public UnityEvent OnAdjustment;
    public bool adjusted;

    [Header("Internal Use")]
    public MeshRenderer renderer;
    public AdjustMe curObj;
    public float speed = 0.1f;
    public float duration = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponentInChildren<MeshRenderer>();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Pickable") && collider.GetComponentInParent<AdjustMe>())
        {
            
            AdjustMe entering = collider.GetComponentInParent<AdjustMe>();
            for (int i = 0; i < adjustingObjects.Length; i++)
            {
                if(entering == adjustingObjects[i] && renderer.enabled)
                {
                    curObj = entering;
                    // Removing the Rigidbody stops physics from moving the object while the
                    // coroutines place it.
                    Destroy(curObj.GetComponent<Rigidbody>());
                    renderer.enabled = false;
                    // Invoke looks the method up by its name string, so renaming
                    // SetPositionNRotation needs this string changed too.
                    Invoke("SetPositionNRotation" , delay);

                    break;
                }
            }
        }



    }

    void SetPositionNRotation()
    {

        StartCoroutine(MoveToPointPosition(curObj.transform));
        StartCoroutine(MoveToPointRotation(curObj.transform));

        // This fires as soon as the moves start, not when they finish.
        if (OnAdjustment != null)
        {
            OnAdjustment.Invoke();
        }

        adjusted = true;
    }

    IEnumerator MoveToPointPosition(Transform AdjustingObj)
    {
        float time = 0;
        Vector3 iniPos = AdjustingObj.position;
        while (Vector3.Distance(transform.position, AdjustingObj.position) != 0)
        {
            // The step is always measured from iniPos. With duration 0.1, after 0.05 s the object
            // sits 0.5 units from its start along the line. MoveTowards returns the exact target
            // once it is within reach, which ends the loop.
            AdjustingObj.position = Vector3.MoveTowards(iniPos, transform.position, (time / duration));
           
            time += Time.deltaTime;
            
            yield return null;
        }
    }
    IEnumerator MoveToPointRotation(Transform AdjustingObj)
    {
        float speed = 4;
        float time = 0;
        while (Quaternion.Angle(transform.rotation, AdjustingObj.rotation) > .01f)
        {
            // Once time reaches duration, t clamps to 1 and the rotation lands on the target.
            AdjustingObj.rotation = Quaternion.Slerp(AdjustingObj.rotation, transform.rotation, (time / duration));
            time += Time.deltaTime;
            yield return null;

        }
    }
}
