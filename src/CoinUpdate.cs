using UnityEngine;
using UnityEngine.UI;

public class CoinUpdate : MonoBehaviour
{
    Text txt;
    // Start is called before the first frame update
    void Start()
    {
        txt = GetComponent<Text>();

    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame so coin changes appear without notification. Needs a Text on this
        // object.
        txt.text = Global.Coin.ToString();
    }
}
