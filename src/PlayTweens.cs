/*
 * Each time this object is enabled, every listed object's UITweener restarts from its beginning
 * and plays forward.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayTweens : MonoBehaviour
{
    public List<GameObject> tweeningObjects;

    private void OnEnable()
    {
        foreach (var item in tweeningObjects)
        {
            item.GetComponent<UITweener>().ResetToBeginning();
            item.GetComponent<UITweener>().PlayForward();
        }
    }
}
