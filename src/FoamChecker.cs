using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Counts the hair pieces the brush has turned to foam and reports the end of the step once the scene's
/// count is reached.
/// </summary>
public class FoamChecker : MonoBehaviour
{
    public static FoamChecker foam;

    public int foamCountToComplete;
    public int foamCount;

    public UnityEvent onFoamCompleted;

    void Awake()
    {
        foam = this;
    }

    /// <summary>
    /// The event fires once, on the piece that reaches the count.
    /// </summary>
    public void IncFoamCount()
    {
        foamCount++;
        if (foamCount == foamCountToComplete)
        {
            onFoamCompleted.Invoke();
        }
    }
}
