using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The warning label of the kitchen. It shows a message and hides it again after the given seconds.
/// </summary>
public class WarningText : MonoBehaviour
{
    public static WarningText warning;

    public Text warningText;

    void Awake()
    {
        warning = this;
    }

    /// <summary>
    /// A new warning replaces the one showing and restarts the wait, which runs on scaled time.
    /// </summary>
    public void ShowWarning(string message, float seconds)
    {
        warningText.text = message;
        warningText.gameObject.SetActive(true);
        CancelInvoke("HideWarning");
        Invoke("HideWarning", seconds);
    }

    void HideWarning()
    {
        warningText.gameObject.SetActive(false);
    }
}
