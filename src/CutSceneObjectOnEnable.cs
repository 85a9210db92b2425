/*
 * Mirrors this object's enabled state onto every related object: enabling it turns them all on,
 * and disabling it turns them all off.
 */
using UnityEngine;

public class CutSceneObjectOnEnable : MonoBehaviour
{
    public GameObject[] relatedObjects;


    private void OnEnable()
    {
        for (int i = 0; i < relatedObjects.Length; i++)
        {
            relatedObjects[i].SetActive(true);
        }
    }
    private void OnDisable()
    {
        for (int i = 0; i < relatedObjects.Length; i++)
        {
            relatedObjects[i].SetActive(false);
        }
    }

}
