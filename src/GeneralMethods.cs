/*
 * Static helpers for tolerance checks and layer changes. The three compare methods return true
 * when the gap is at or under the threshold; the gap is the angle in degrees, the distance, or the
 * absolute difference. ChangeLayer sets one named layer on an object and, when asked, on every
 * descendant.
 */
using UnityEngine;
public class GeneralMethods
{

    public static bool CompareRotation(Quaternion a, Quaternion b, float threshold)
    {
        return Quaternion.Angle(a, b) <= threshold;
    }
    public static bool ComparePosition(Vector3 a, Vector3 b, float threshold)
    {
        return Vector3.Distance(a, b) <= threshold;
    }
    public static bool SharpApproximation(float a, float b, float threshold)
    {
        return Mathf.Abs(a - b) > threshold ? false : true;
    }
    public static void ChangeLayer(GameObject obj, string layer,bool ApplyOnChildren)
    {
        int LayerTobChanged = LayerMask.NameToLayer(layer);
        obj.layer = LayerTobChanged;
        if(ApplyOnChildren)
        {
            for(int i = 0; i < obj.transform.childCount; i++)
            {
                Transform child = obj.transform.GetChild(i);
                // A child with children of its own recurses, and a leaf is set directly, so the
                // whole subtree changes.
                if(child.childCount > 0)
                {
                    ChangeLayer(child.gameObject, layer, true);
                }
                else
                {
                    child.gameObject.layer = LayerTobChanged;
                }
            }
        }
    }
}
