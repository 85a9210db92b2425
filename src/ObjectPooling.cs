using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of copies of one prefab, made at Start. Each copy is shown where it is asked for and hidden
/// again when its life ends; the oldest copy is reused once all are out.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
    public GameObject prefab;
    public int poolSize = 10;

    private List<GameObject> pool = new List<GameObject>();
    private List<float> hideTimes = new List<float>();
    private int nextIndex;

    void Start()
    {
        for (int i = 0; i < poolSize; i++)
        {
            GameObject item = Instantiate(prefab, transform);
            item.SetActive(false);
            pool.Add(item);
            hideTimes.Add(0f);
        }
    }

    public void GenerateNext(Vector3 position, Quaternion rotation, Transform parent, float life)
    {
        GameObject item = pool[nextIndex];
        hideTimes[nextIndex] = Time.time + life;
        nextIndex = (nextIndex + 1) % pool.Count;

        // Turned off first so a reused copy starts over.
        item.SetActive(false);
        item.transform.SetParent(parent);
        item.transform.position = position;
        item.transform.rotation = rotation;
        item.SetActive(true);
    }

    void Update()
    {
        for (int i = 0; i < pool.Count; i++)
        {
            if (pool[i].activeSelf && Time.time >= hideTimes[i])
            {
                pool[i].SetActive(false);
            }
        }
    }
}
