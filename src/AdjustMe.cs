/*
 * Marker component: AdjustingPoint only accepts pickable objects that carry it on themselves or a
 * parent.
 */
using UnityEngine;

public class AdjustMe : MonoBehaviour
{
}
