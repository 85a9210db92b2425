/*
 * Lets the chef run or stop a Beater held in either hand. For each hand whose picked object has a
 * Beater, it starts or stops the beater. It aims that hand's position IK at the crosshair's hit
 * point and sets the animator's BeaterRunning flag. The two hands are checked independently, so
 * one or both may act.
 */
using UnityEngine;

public class BeaterController : Chef
{
    public CrossHair leftCrossHair;
    public CrossHair rightCrossHair;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void RunBeater(bool status)
    {
        if (status)
        {
            // curPicked is the right-hand object, and its IK target is rPos.
            if (myController.curPicked != null && myController.curPicked.GetComponent<Beater>())
            {
                myController.curPicked.GetComponent<Beater>().RunBeater();

                // The hit point is read once, at start, so the hand stays on that spot while the
                // beater runs.
                myController.rPos = rightCrossHair.getHit().point;

                // Ramps the right hand's position weight to 1 at speed 3. Stopping drops it to 0
                // at the faster speed 5.
                RightHandPositionIK(1, 3);
                anim.SetBool("BeaterRunning", true);
            }

            if (myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<Beater>())
            {
                myController.leftCurPicked.GetComponent<Beater>().RunBeater();

                myController.lPos = leftCrossHair.getHit().point;

                LeftHandPositionIK(1, 3);
                anim.SetBool("BeaterRunning", true);
            }
        }
        else
        {
            if (myController.curPicked != null && myController.curPicked.GetComponent<Beater>())
            {
                myController.curPicked.GetComponent<Beater>().StopBeater();
                RightHandPositionIK(0, 5);
                anim.SetBool("BeaterRunning", false);
            }

            if (myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<Beater>())
            {
                myController.leftCurPicked.GetComponent<Beater>().StopBeater();
                LeftHandPositionIK(0, 5);
                // Whichever hand stops last leaves the animator flag false; a hand without a
                // Beater changes nothing.
                anim.SetBool("BeaterRunning", false);
            }
        }
    }
}
