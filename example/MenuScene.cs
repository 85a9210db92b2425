/*
 * Builds the Menu scene in code. It adds a camera carrying the zoom filter, the ads wrapper
 * pointed at the gameplay scene, and a level-selection component that is handed every panel,
 * button and tween target it drives. All buttons call straight into that component. The per-level
 * arrays are sized by Levels, which GameplayScene also uses for its missions and timers.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The Menu scene as its scene file holds it: the main menu, the level selection with its locks, the
/// exit, offer and setting panels, and the ads wrapper that lives on across scenes.
/// </summary>
public static class MenuScene
{
    public const string Name = "Menu";
    /// <summary>
    /// Sizes every per-level array here and in GameplayScene, and must not exceed GameplayScene's
    /// five objectives.
    /// </summary>
    public const int Levels = 5;

    public static void Build()
    {
        Camera camera = Obj<Camera>("Main Camera");
        camera.tag = "MainCamera";
        // The filter is added to the main camera and handed to the menu as cinematicZoom.
        CameraFilterPack_Vision_SniperScore zoom = camera.gameObject.AddComponent<CameraFilterPack_Vision_SniperScore>();

        Obj<AdsManager>("AdsManager").gamePlaySceneName = GameplayScene.Name;

        mLevelSelectionScreen menu = Obj<mLevelSelectionScreen>("MenuManager");
        menu.cinematicZoom = zoom;
        menu.mainMenuCam = Obj("MainMenuCam");
        menu.activitySelectionCam = Obj("ActivitySelectionCam", null, false);

        Transform canvas = Obj("Canvas").transform;

        GameObject mainMenu = Obj("MainMenu", canvas);
        menu.MainMenu = mainMenu;
        Button play = Button("Play", mainMenu.transform, menu.PlayButtonPress);
        // Play slides in from x -600 to 0.
        menu.mainMenuTweenElements = new[] { Tween<TweenPosition>(play.gameObject, new Vector3(-600, 0, 0), Vector3.zero).gameObject };
        Button("RemoveAds", mainMenu.transform, () => menu.RemoveAds("remove_ads"));
        Button("Restore", mainMenu.transform, menu.Restore);
        Button("MoreApps", mainMenu.transform, menu.MoreApps);
        Button("RateUs", mainMenu.transform, menu.RateUs);
        Button("Facebook", mainMenu.transform, menu.Facebook);
        Button("GooglePlus", mainMenu.transform, menu.GooglePlus);
        Button("Youtube", mainMenu.transform, menu.Youtube);
        Button("Settings", mainMenu.transform, menu.ShowSettingPanel);

        GameObject selection = Obj("LevelSelection", canvas, false);
        menu.levelSelection = selection;
        // The level strip slides in from x 600 to 0.
        menu.selectionScreenTweenElements = new[] { Tween<TweenPosition>(Obj("LevelsStrip", selection.transform), new Vector3(600, 0, 0), Vector3.zero).gameObject };
        menu.levelLocked = new GameObject[Levels];
        menu.levelOpen = new GameObject[Levels];
        menu.lockPanelTweenElements = new GameObject[Levels];
        menu.selectedLevelsZoomInPos = new ZoomIn2dPos[Levels];
        // For each level i this builds a button, a Lock child, the lock's scale tween and a zoom
        // point at x = 0.2 + 0.15i. That gives 0.20, 0.35, 0.50, 0.65 and 0.80, all at y 0.5.
        for (int i = 0; i < Levels; i++)
        {
            // A copy is needed because the for variable is shared by all iterations. Without it,
            // every button would pass 5, the value i has after the loop.
            int level = i;
            Button levelButton = Button("Level " + i, selection.transform, () => menu.PlayBtnPressed(level));
            menu.levelOpen[i] = levelButton.gameObject;
            menu.levelLocked[i] = Obj("Lock", levelButton.transform, false);
            menu.lockPanelTweenElements[i] = Tween<TweenScale>(menu.levelLocked[i], Vector3.zero, Vector3.one).gameObject;
            menu.selectedLevelsZoomInPos[i] = new ZoomIn2dPos { posX = 0.2f + 0.15f * i, posY = 0.5f };
        }
        menu.levelUnlockButton = Button("UnlockLevel", selection.transform, menu.ShowRewardeVideoToGetReward).gameObject;
        Button("Back", selection.transform, menu.BackButtonPress);
        // The difficulty is passed as a plain string: "Easy", "Medium" or "Hard".
        Button("Easy", selection.transform, () => menu.SetDifficultyLevel("Easy"));
        Button("Medium", selection.transform, () => menu.SetDifficultyLevel("Medium"));
        Button("Hard", selection.transform, () => menu.SetDifficultyLevel("Hard"));

        menu.objectivePanel = Obj("Objective", canvas, false);

        menu.settingPanel = Obj("Settings", canvas, false);
        menu.settingPanelTweenElements = new[] { Tween<TweenScale>(Obj("SettingsBox", menu.settingPanel.transform), Vector3.zero, Vector3.one).gameObject };
        Button("Close", menu.settingPanel.transform, menu.HideSettingPanel);

        menu.offerPanel = Obj("Offer", canvas, false);
        menu.offerPanelTweenElements = new[] { Tween<TweenScale>(Obj("OfferBox", menu.offerPanel.transform), Vector3.zero, Vector3.one).gameObject };
        Button("GetOffer", menu.offerPanel.transform, menu.GetOffer);
        Button("NoThanks", menu.offerPanel.transform, menu.HideOneTimeOfferPanel);

        menu.exitPanel = Obj("Exit", canvas, false);
        // The exit box slides up from y -400 to 0.
        menu.exitPanelTweenElements = new[] { Tween<TweenPosition>(Obj("ExitBox", menu.exitPanel.transform), new Vector3(0, -400, 0), Vector3.zero).gameObject };
        Button("Yes", menu.exitPanel.transform, menu.QuitYesPress);
        Button("No", menu.exitPanel.transform, menu.QuitNoPress);

        menu.videoNotAvalible = Obj("VideoNotAvailable", canvas, false);
        menu.levelLockedDialogue = Obj("LevelLocked", canvas, false);
        menu.rewardVideoEffectImage = Obj("RewardEffect", canvas, false);
        // The reward effect tweens upward from 0 to y 300.
        Tween<TweenPosition>(menu.rewardVideoEffectImage, Vector3.zero, new Vector3(0, 300, 0));
        menu.Loading = Obj("Loading", canvas, false);
        menu.LoadingForLGDevice = Obj("LoadingLG", canvas, false);
    }
}
