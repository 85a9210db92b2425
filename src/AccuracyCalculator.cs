/*
 * Scores a hair-cutting result as a percentage. It uses either how many mesh triangles of the
 * hairs to remove have gone, or a weighted mix of removed hairs and still-visible styling hairs.
 * Both scores are coroutines that wait one second before computing. The triangle score needs
 * AssignTotalTrisCount to record the starting total first.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class AccuracyCalculator
{
    [Header("Accuracy Info")]
    public float TotalRemovingHairWeightage;
    public float TotalStylingHairWeightage;
    public float Accuracy;
    public List<GameObject> RemovingHairs;
    public List<GameObject> StylingHaris;
    public int RemovedHairCount;
    public int StylingHairCount;

    public int totalTrisCount;
    public int currentTrisCount;

    public void AssignTotalTrisCount()
    {
        totalTrisCount = CalculateTrisCount();
    }
    /// <summary>
    /// Sums the triangle index arrays of every hair to remove, counting three indices per triangle;
    /// that factor cancels out in the ratio CountAccuracyTriangles takes.
    /// </summary>
    int CalculateTrisCount()
    {
        int count = 0;
        for(int i = 0; i < RemovingHairs.Count; i++)
        {
            count += RemovingHairs[i].GetComponent<MeshFilter>().mesh.triangles.Length;
        }
        return count;
    }
    public System.Collections.IEnumerator CountAccuracyTriangles()
    {
       
        yield return new WaitForSeconds(1);
        currentTrisCount = CalculateTrisCount();
        // For example, a total of 3000 with 1800 left gives 1200 cut and an accuracy of 40.
        int cutHairsCount = totalTrisCount - currentTrisCount;
        Accuracy = (((float)cutHairsCount / totalTrisCount) * 100);
    }
    public System.Collections.IEnumerator CountAccuracy()
    {
        CalculateRemovedHairCount();
        CalculateStylingHairCount();
        yield return new WaitForSeconds(1);
        // For example, 8 of 10 hairs removed with a weightage of 60 gives 48. With no hairs to
        // remove, the full removing weightage is granted.
        float removedHairAgregate = TotalRemovingHairWeightage;
        if (RemovingHairs.Count > 0)
        {
            removedHairAgregate = (float)RemovedHairCount / RemovingHairs.Count * TotalRemovingHairWeightage;
        }
        float stylingHairAgregate = TotalStylingHairWeightage;
        if (StylingHaris.Count > 0)
        {
            stylingHairAgregate = (float)StylingHairCount / StylingHaris.Count * TotalStylingHairWeightage;
        }
        // A part scoring under 5 while it has hairs zeroes both parts: with a removing weightage
        // of 40, removing 1 of 10 hairs gives 4, so the whole accuracy is 0.
        if(removedHairAgregate<5 && RemovingHairs.Count>0)
        {
            removedHairAgregate = 0;
            stylingHairAgregate = 0;
        }
        if (stylingHairAgregate < 5 && StylingHaris.Count > 0)
        {
            removedHairAgregate = 0;
            stylingHairAgregate = 0;
        }
        Accuracy = removedHairAgregate + stylingHairAgregate;
    }


    public void CalculateRemovedHairCount()
    {
        for (int i = 0; i < RemovingHairs.Count; i++)
        {
            // A hair counts as removed once it is inactive, and the count adds onto
            // RemovedHairCount's current value.
            if (!RemovingHairs[i].activeSelf)
            {
                RemovedHairCount += 1;
            }
        }
    }
    public void CalculateStylingHairCount()
    {
        for (int i = 0; i < StylingHaris.Count; i++)
        {
            // Styling hairs count only while both active and rendered, so each needs a
            // MeshRenderer.
            if (StylingHaris[i].activeSelf && StylingHaris[i].GetComponent<MeshRenderer>().enabled)
            {
                StylingHairCount += 1;
            }
        }
    }



}
