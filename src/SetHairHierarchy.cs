/*
 * Reparents hair transforms at startup, moving the first children of hairs[1], hairs[2] and
 * hairs[3] under the children of hairs[0].
 */
using UnityEngine;

public class SetHairHierarchy : MonoBehaviour {
    public Transform[] hairs;
    public int deductiveCounter;
    public int length = 2000;
	// Use this for initialization
	 void Start () {
        SetHairs();
    }

    void SetHierarchy()
    {
        for (int i=0;i<length;i++)
        {
            for(int j=1;j<4;j++)
            {
                int childIndex = i + j * length- deductiveCounter;
                deductiveCounter++;
                transform.GetChild(childIndex).parent = transform.GetChild(i);
                
            }
        }
    }

    void SetHairs()
    {
        for(int i=0;i<length;i++)
        {
            // Reparenting removes the child from its group, so GetChild(0) yields the next one; at
            // i = 0 each group's first child goes under hairs[0]'s child 0.
            hairs[1].GetChild(0).parent = hairs[0].GetChild(i);
            hairs[2].GetChild(0).parent = hairs[0].GetChild(i);
            hairs[3].GetChild(0).parent = hairs[0].GetChild(i);
        }
    }
}
