using UnityEngine;
using UnityEngine.SceneManagement;
using StartApp;

/// <summary>
/// The splash screen's link to StartApp: it shows the splash ad and then opens the next scene.
/// </summary>
public class StartAppStandAloneWrapper : MonoBehaviour
{
    public string nextSceneName;

    public void ShowSplashAd()
    {
        StartAppWrapper.showSplash();
    }

    public void LoadNextScene()
    {
        SceneManager.LoadScene(nextSceneName);
    }
}
