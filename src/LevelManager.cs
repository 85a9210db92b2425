using System.Collections;
using UnityEngine;

/// <summary>
/// The hair-cut level's manager. It keeps the accuracy current while the hair is cut and removes the
/// hair left when the cut is done.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public AccuracyCalculator accuracyChecker;

    void Start()
    {
        StartCoroutine(KeepAccuracyCurrent());
    }

    /// <summary>
    /// Each count takes a second, so the accuracy is renewed about once a second.
    /// </summary>
    IEnumerator KeepAccuracyCurrent()
    {
        while (true)
        {
            yield return StartCoroutine(CountAccuracy());
        }
    }

    /// <summary>
    /// The calculator adds to its counts, so they are cleared before each run.
    /// </summary>
    IEnumerator CountAccuracy()
    {
        accuracyChecker.RemovedHairCount = 0;
        accuracyChecker.StylingHairCount = 0;
        yield return StartCoroutine(accuracyChecker.CountAccuracy());
    }

    public void RemoveAllHairs()
    {
        for (int i = 0; i < accuracyChecker.RemovingHairs.Count; i++)
        {
            if (accuracyChecker.RemovingHairs[i].activeSelf)
            {
                accuracyChecker.RemovingHairs[i].SetActive(false);
            }
        }
        StartCoroutine(CountAccuracy());
    }
}
