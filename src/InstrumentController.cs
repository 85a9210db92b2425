using UnityEngine;

/// <summary>
/// Hands the player's touches to the tool the ControllerConverter has equipped. ControllerConverter
/// shows this object while a tool is held and hides it again.
/// </summary>
public class InstrumentController : MonoBehaviour
{
    public ControllerConverter converter;
    public LayerMask mask;

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            // Only a new touch starts a stroke, and a tool already working keeps its own touch.
            if (touch.phase == TouchPhase.Began && converter.curInstrument != null && !converter.curInstrument.Using)
            {
                converter.curInstrument.PickedWorking(touch, mask);
            }
        }
    }
}
