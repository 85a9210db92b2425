using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class testScreenShot : MonoBehaviour {
    public Text t;
    int i = 0;
	// Use this for initialization
	void Start () {
	}

    public void s()
    {
        StartCoroutine(Take());
    }
    /// <summary>
    /// Shows in t how many times s has been called. The wait afterwards delays nothing else.
    /// </summary>
    IEnumerator Take ()
    {
        i++;
        t.text = i.ToString();
        yield return new WaitForSeconds(1);
    }
	
}
