/*
 * Pauses the game, fills two circle images around the crosshairs and then shows arrows and text;
 * Tap resumes time, restores the crosshair order and hides the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

    public Image leftCircle, rightCircle;
    public GameObject lArrow, rArrow,Text;
    public Transform lCrossHair, rCrossHair;
	// Use this for initialization
	IEnumerator Start () {
        Time.timeScale = 0;
        lCrossHair.SetAsLastSibling();
        rCrossHair.SetAsLastSibling();
        leftCircle.gameObject.SetActive(true);
        rightCircle.gameObject.SetActive(true);
        StartCoroutine(fillIMage(rightCircle, .1f));
        yield return StartCoroutine(fillIMage(leftCircle, .1f));
        lArrow.SetActive(true);
        rArrow.SetActive(true);
        Text.SetActive(true);
    }

    IEnumerator fillIMage(Image img,float speed)
    {
        // Advances by a fixed amount per frame rather than by time, so it still runs while
        // timeScale is zero; at 0.1 a circle fills from empty in about ten frames.
        while (img.fillAmount < 1)
        {
            img.fillAmount += speed;
            yield return null;
        }
    }

    public void Tap()
    {
        Time.timeScale = 1;
        lCrossHair.SetSiblingIndex(1);
        rCrossHair.SetSiblingIndex(1);
        leftCircle.gameObject.SetActive(false);
        rightCircle.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }
}
