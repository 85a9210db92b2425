/*
 * Counts presses: each call to s starts a coroutine that increments pressCount and writes the
 * total into t.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class testScreenShot : MonoBehaviour {
    public Text t;
    int pressCount = 0;
	// Use this for initialization
	void Start () {
	}

    public void s()
    {
        StartCoroutine(Take());
    }
    IEnumerator Take ()
    {
        pressCount++;
        t.text = pressCount.ToString();
        yield return new WaitForSeconds(1);
    }
	
}
