/*
 * Switches between a plain hands mode and a barber mode in which one hand holds a tool.
 * instruments is read in pairs: toolId gives the right-hand tool and toolId + 1 the left-hand one.
 * Entering barber mode points the DummyHands IK target at the tool's IKTarget, sets its hold pose,
 * enables the InstrumentController and shows the panel and the hand-switch button. Leaving hides
 * them and clears both targets. Start calls Shift once, so a component starting in hands mode
 * equips its tool at once.
 */
using UnityEngine;

public class ControllerConverter : MonoBehaviour
{
    public enum ControllerModes
    {
        HandsControlMode, BarberMode
    }

    public ControllerModes curControllerMode;
    public Instrument[] instruments;

    public Instrument curInstrument;
    public DummyHands dummyHandController;
    public InstrumentController instrumentController;

    public GameObject BarberControlPenal;
    public GameObject SwitchHandBtn;

    public int toolId;
    public bool leftHand;



    // Start is called before the first frame update
    void Start()
    {
        Shift();
    }

    public void Shift()
    {
        

        // Only one of the two branches below runs, chosen by leftHand.
        if (curControllerMode == ControllerModes.HandsControlMode)
        {
            if (!leftHand)
            {
                dummyHandController.RightTarget = instruments[toolId].IKTarget;
                instrumentController.gameObject.SetActive(true);
                dummyHandController.SetRightHandPose(instruments[toolId].HoldPoseIndex);
                curInstrument = instruments[toolId];
                ShiftToBarber();
            }
            if (leftHand)
            {
                dummyHandController.LeftTarget = instruments[toolId+1].IKTarget;
                instrumentController.gameObject.SetActive(true);
                dummyHandController.SetLeftHandPose(instruments[toolId+1].HoldPoseIndex);
                curInstrument = instruments[toolId+1];
                ShiftToBarber();
            }

        }

        else
        {
            // Relies on curInstrument having been set by an earlier Shift into barber mode.
            curInstrument.gameObject.SetActive(false);
            instrumentController.gameObject.SetActive(false);
            dummyHandController.LeftTarget = null;
            dummyHandController.RightTarget = null;
            BarberControlPenal.SetActive(false);
            SwitchHandBtn.SetActive(false);
            curControllerMode = ControllerModes.HandsControlMode;
        }

    }
    void ShiftToBarber()
    {
        curInstrument.gameObject.SetActive(true);
        BarberControlPenal.SetActive(true);
        SwitchHandBtn.SetActive(true);
        curControllerMode = ControllerModes.BarberMode;
    }

    /// <summary>
    /// An empty left target means the right hand holds the tool, so the tool moves to the left
    /// hand, and back again on the next call. The other target is cleared because DummyHands drives
    /// the right hand whenever RightTarget is set.
    /// </summary>
    public void SwitchHands()
    {
        if(dummyHandController.LeftTarget==null)
        {
            dummyHandController.LeftTarget = instruments[toolId + 1].IKTarget;
            dummyHandController.SetLeftHandPose(instruments[toolId + 1].HoldPoseIndex);
            curInstrument.gameObject.SetActive(false);
            dummyHandController.RightTarget = null;
            curInstrument = instruments[toolId + 1];
            ShiftToBarber();
        }
        else
        {
            dummyHandController.RightTarget = instruments[toolId].IKTarget;
            dummyHandController.SetRightHandPose(instruments[toolId].HoldPoseIndex);
            curInstrument.gameObject.SetActive(false);
            dummyHandController.LeftTarget = null; 
            curInstrument = instruments[toolId];
            ShiftToBarber();
        }
    }

}
