/*
 * Drops a copy of obj at its own position every delay seconds while spreading is true.
 * Spread(true) starts the loop, and Spread(false) lets it end when it next wakes. Each copy loses
 * its Rigidbody after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class IngredientToSpread : MonoBehaviour
{
    public GameObject obj;
    public float delay;
    public bool spreading;
    public bool spreadedOnce;
    // Start is called before the first frame update
    void Start()
    {

    }
    public void Spread(bool status)
    {
        this.spreading = status;
        if (this.spreading)
        {
            StartCoroutine(SpreadingProcess());
        }
    }
    IEnumerator SpreadingProcess()
    {
        while (spreading)
        {
            Drop();
            spreadedOnce = true;
            // A delay of zero drops one copy per frame.
            yield return new WaitForSeconds(delay);
        }

    }
    public void Drop()
    {
        GameObject spr = Instantiate(obj, this.transform.position, Quaternion.identity);
        Destroy(spr.GetComponent<Rigidbody>(), 2);
    }

}
