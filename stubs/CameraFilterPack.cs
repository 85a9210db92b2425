// Stand-in for the Camera Filter Pack sniper-scope image effect: nothing is rendered; it only keeps its values.
using UnityEngine;

public class CameraFilterPack_Vision_SniperScore : MonoBehaviour
{
    public float Fade;
    public float _PosX = 0.5f;
    public float _PosY = 0.5f;
}
