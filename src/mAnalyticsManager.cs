using UnityEngine;

/// <summary>
/// Sends the game's design events to GameAnalytics. As with AdsManager.ShowStat, only Android and iOS
/// builds send them, and every event is logged.
/// </summary>
public class mAnalyticsManager : MonoBehaviour
{
    public static mAnalyticsManager instance;

    void Awake()
    {
        instance = this;
    }

    public void FireGameDesignEvent(string eventID)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventID);
        }
        Debug.Log(eventID);
    }
}
