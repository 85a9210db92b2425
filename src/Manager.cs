using UnityEngine;

/// <summary>
/// Sits on the object tagged "Manager" beside the salon's progress components and names the level's
/// own manager.
/// </summary>
public class Manager : MonoBehaviour
{
    public static Manager manager;

    public LevelManager currentLevelManager;

    void Awake()
    {
        manager = this;
    }
}
