using UnityEngine;

public class Ingredient : MonoBehaviour
{
    /// <summary>
    /// This hides Object.name; setting it does not rename the GameObject.
    /// </summary>
    public string name;
    public void EnableMe()
    {
        this.enabled = true;
    }
    public void DisableMe()
    {
        this.enabled = false;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

}
