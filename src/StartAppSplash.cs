/*
 * Shows the splash sprite and waits 5 seconds. It then shows a splash ad unless the ad purchase is
 * recorded. Ten seconds later it always loads the next scene.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class StartAppSplash : MonoBehaviour
{
    [Header("Splash Background Settings")]
    public Image SplashUI;
    public Sprite BG_Splash;
    public StartAppStandAloneWrapper startAppWrapper;
    void Start()
    {
        SplashUI.sprite = BG_Splash;       
        StartCoroutine(SplashCoroutine());
    }

    private IEnumerator SplashCoroutine()
    {
        yield return new WaitForSeconds(5f);  
        if (!InAppConsoli.Instance.isAdPurchased())
        {
            startAppWrapper.ShowSplashAd();
        }
        yield return new WaitForSeconds(10f);
        startAppWrapper.LoadNextScene();
    }
}
