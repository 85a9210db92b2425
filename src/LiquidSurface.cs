/*
 * Keeps a liquid surface from turning about the y axis once its container is picked. Each frame it
 * sets its own y Euler angle back to the one SurfaceMesh had at Start. It does the same for
 * SurfaceMesh unless the lid reports overflow. The loop never ends, and each StartLevelSurface
 * call starts another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class LiquidSurface : MonoBehaviour
{
    public Lid lid;
    public Transform SurfaceMesh;
    Quaternion initRotation;
    Vector3 initEulerAngles;
    // Start is called before the first frame update
    void Start()
    {
        initRotation = SurfaceMesh.rotation;
        initEulerAngles = SurfaceMesh.eulerAngles;
    }
    public void StartLevelSurface()
    {
        StartCoroutine(LevelTheSurface());
    }
    IEnumerator LevelTheSurface()
    {
        while (true)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, initEulerAngles.y, transform.eulerAngles.z);
            if (!lid.OverFlow)
            {
                SurfaceMesh.eulerAngles = new Vector3(SurfaceMesh.eulerAngles.x, initEulerAngles.y, SurfaceMesh.eulerAngles.z);
            }
            yield return null;
        }
    }
}
