using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills this object's Image from empty to full over fillTime, e.g. to show how long a booster lasts.
/// </summary>
public class FilImage : MonoBehaviour
{
    public float fillTime = 5f;

    public void StartFilling()
    {
        StopAllCoroutines();
        StartCoroutine(Filling());
    }

    IEnumerator Filling()
    {
        Image image = GetComponent<Image>();
        float time = 0;
        while (time < fillTime)
        {
            image.fillAmount = time / fillTime;
            yield return null;
            time += Time.deltaTime;
        }
        image.fillAmount = 1;
    }
}
