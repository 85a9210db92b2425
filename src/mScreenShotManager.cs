/*
 * Captures the screen to an image file with a canvas hidden, then reads the file back and shows it
 * as a sprite on LEScreenShot. TakeScreenShotNow starts TakeScreenshot, which removes any earlier
 * file, captures, restores the canvas, waits, plays the flash sound and then starts
 * LoadScreenShot. imageName is set in TakeScreenshot and read by LoadScreenShot and OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mScreenShotManager : MonoBehaviour {
	public Image LEScreenShot;
	private string imageName;

	public GameObject uICanvasObjToOff;

	public GameObject flashEffect;
	public AudioClip flashSound;

    void Start () { }

	public void TakeScreenShotNow () {
		StartCoroutine("TakeScreenshot");
	}

	public IEnumerator TakeScreenshot ()
    {
        imageName = "Level.png";

        // On Android and iOS a relative capture name is saved under persistentDataPath, so the old
        // file is looked for there; elsewhere the bare name is relative to the working directory.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (System.IO.File.Exists(Application.persistentDataPath + "/" + imageName)) {
	            System.IO.File.Delete(Application.persistentDataPath + "/" + imageName);
	        }
		} else {
			if (System.IO.File.Exists(imageName)) {
	            System.IO.File.Delete(imageName);
	        }
		}
        
        // The canvas is hidden so the UI is left out of the capture. It comes back only after the
        // end of the frame.
        uICanvasObjToOff.SetActive(false);
        ScreenCapture.CaptureScreenshot(imageName);
		yield return new WaitForEndOfFrame();

		uICanvasObjToOff.SetActive(true);
		yield return new WaitForSeconds(1f);
		
		if (flashSound != null) {
            GetComponent<AudioSource>().PlayOneShot(flashSound);
        }

		StartCoroutine("LoadScreenShot");
    }

	public IEnumerator LoadScreenShot () {
		// Ten frames pass before reading, since the capture file may not be written yet.
		// ReadAllBytes throws if it is still missing.
		for (int a = 0; a < 10; a++) {
			yield return null;
		}

        byte[] data = null;
        flashEffect.SetActive(true);
        yield return new WaitForSecondsRealtime(0.5f);
        flashEffect.SetActive(false);
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            data = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + imageName);
        }
        else
        {
            data = System.IO.File.ReadAllBytes(imageName);
        }

        // LoadImage resizes the texture to the decoded image, so the screen size here is only a
        // starting value.
        Texture2D screenshotTexture = new Texture2D(Screen.width, Screen.height);
        var loded = screenshotTexture.LoadImage(data);

        yield return new WaitUntil(() => loded);
        yield return new WaitForSeconds(1f);

        Sprite screenshotSprite = Sprite.Create(screenshotTexture, new Rect(0f, 0f, screenshotTexture.width, screenshotTexture.height), new Vector2(0.5f, 0.5f));
        LEScreenShot.sprite = screenshotSprite;
    }

    /// <summary>
    /// Only the persistent data path is checked, so on other platforms the file in the working
    /// directory stays.
    /// </summary>
    private void OnDisable()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + imageName)) {
            System.IO.File.Delete(Application.persistentDataPath + "/" + imageName);
        }
    }
}
