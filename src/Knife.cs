using UnityEngine;
/// <summary>
/// A knife marker with no behaviour of its own.
/// </summary>
public class Knife : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

}
