using System;
using System.IO;
using System.Linq;
using Pelnovel.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

// Menus and level flow: the level menu and the gameplay flow on the example's scenes.
public class FlowTests
{
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Interstitials the ad stub has shown since launch; the tests compare it before and after an
    /// action, so only the difference matters.
    /// </summary>
    static int Ads => ConsoliAds.Instance.interstitialsShown;
    /// <summary>
    /// Saved progress is the highest unlocked level index: 0 unlocks only level 0, and with 5
    /// levels it can reach 5.
    /// </summary>
    static int Progress => PlayerPrefs.GetInt(GameConstants.LevelNoPref);

    /// <summary>
    /// Indexes of the lock overlays that are active, so a saved progress of 2 gives { 3, 4 }.
    /// </summary>
    static int[] Locked(mLevelSelectionScreen menu) =>
        Enumerable.Range(0, menu.levelLocked.Length).Where(i => menu.levelLocked[i].activeSelf).ToArray();

    static mLevelSelectionScreen Menu()
    {
        // Registers both scenes so that Play and Home can later switch between them by name.
        Host.RegisterScene(MenuScene.Name, MenuScene.Build);
        Host.RegisterScene(GameplayScene.Name, GameplayScene.Build);
        Host.LoadScene(MenuScene.Name);
        // One frame runs before the lookup so the menu's objects have run a frame before the test
        // reads their state.
        Host.Frame();
        return UnityEngine.Object.FindObjectOfType<mLevelSelectionScreen>();
    }

    // The gameplay scene of a level, loaded as Next and Restart load it.
    static GameManager Gameplay(int level)
    {
        Host.RegisterScene(MenuScene.Name, MenuScene.Build);
        Host.RegisterScene(GameplayScene.Name, GameplayScene.Build);
        // Set before the load so the new scene reads the level number, as Next and Restart leave
        // it set.
        GameConstants.LEVELNO = level;
        Host.LoadScene(GameplayScene.Name);
        Host.Frame();
        return GameManager.instance;
    }

    // From the menu: Play, the level's button, the load 2 s later.
    static void PlayLevel(int level)
    {
        Hands.Press("Play");
        Hands.Press("Level " + level);
        // Host.Run(2.1f) is 126 frames of 1/60 s, just past the 2 s delay before the load.
        Host.Run(2.1f);
        Assert.Equal(GameplayScene.Name, Scene);
    }

    static void Back()
    {
        // Host.PressKey puts the key down in the next frame and up in the one after, so two frames
        // finish one press.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Host.Frame();
    }

    /// <summary>
    /// Captures everything written to Console during the action; the finally block restores the old
    /// writer even if the action throws, so a failed assert cannot swallow the output of later
    /// tests.
    /// </summary>
    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    // ---- Level menu ----

    [Fact]
    public void LevelMenu_LocksLinksUnlockVideoOfferAndTheLevelPick()
    {
        TestGame.Launch();
        // An LG-H870 device model is expected to show the LG-specific loading object, which the
        // next test expects hidden.
        Host.DeviceModel = "LG-H870";
        mLevelSelectionScreen menu = Menu();
        Assert.True(ConsoliAds.Instance.bannerShowing);
        Assert.True(menu.LoadingForLGDevice.activeSelf);
        // Fresh progress is 0, so level 0 is open and levels 1 to 4 are locked.
        Assert.Equal(new[] { 1, 2, 3, 4 }, Locked(menu));

        foreach (string button in new[] { "MoreApps", "RateUs", "Facebook", "GooglePlus", "Youtube", "RemoveAds", "Restore" })
        {
            Hands.Press(button);
        }
        // The five link buttons open their URLs in press order, while RemoveAds and Restore only
        // send store requests; RemoveAds stays in the scene because nothing was bought.
        Assert.Equal(new[] { GameConstants.MOREAPPS, GameConstants.RATEUS, GameConstants.FACEBOOK, GameConstants.GOOGLEPLUS, GameConstants.YOUTUBE }, Host.OpenedUrls);
        Assert.Equal(new[] { "buy:remove_ads", "restore" }, IAPPlugin.requests);
        Assert.NotNull(GameObject.Find("RemoveAds"));

        Hands.Press("Play");
        // 0.6 s is 36 frames, enough for the tweens to finish: the main menu elements slide to x =
        // -600 and the selection elements reach the origin.
        Host.Run(0.6f);
        Assert.True(menu.levelSelection.activeSelf);
        Assert.Equal(1, Ads);
        Assert.Equal(new Vector3(-600, 0, 0), menu.mainMenuTweenElements[0].transform.localPosition);
        Assert.Equal(Vector3.zero, menu.selectionScreenTweenElements[0].transform.localPosition);
        Assert.Equal(Vector3.one, menu.levelLocked[4].transform.localScale);

        Hands.Press("Hard");
        Assert.Equal(DifficultyType.Hard, AdsManager.Instance.difficultyType);
        Hands.Press("Medium");
        Assert.Equal(DifficultyType.Medium, AdsManager.Instance.difficultyType);

        // A rewarded video unlocks one level: progress goes from 0 to 1 and level 1's lock goes.
        Hands.Press("UnlockLevel");
        Host.Run(0.1f);
        Assert.Equal(1, ConsoliAds.Instance.rewardedVideosShown);
        Assert.Equal(1, Progress);
        Assert.Equal(new[] { 2, 3, 4 }, Locked(menu));

        // The first Back returns from level selection to the main menu; the second one, on the
        // main menu, opens the offer panel, which GetOffer then closes.
        Back();
        Host.Run(0.6f);
        Assert.False(menu.levelSelection.activeSelf);
        Assert.True(menu.mainMenuCam.activeSelf);
        Assert.False(menu.activitySelectionCam.activeSelf);
        Assert.Equal(Vector3.zero, menu.mainMenuTweenElements[0].transform.localPosition);

        Back();
        Hands.Press("GetOffer");
        Host.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("BoostCount"));
        Assert.False(menu.offerPanel.activeSelf);
        Assert.True(menu.rewardVideoEffectImage.activeSelf);

        Hands.Press("Play");
        Hands.Press("Level 1");
        Assert.Equal(1, GameConstants.LEVELNO);
        Assert.True(menu.Loading.activeSelf);
        Assert.Equal(menu.selectedLevelsZoomInPos[1].posX, menu.cinematicZoom._PosX);
        Assert.Equal(menu.selectedLevelsZoomInPos[1].posY, menu.cinematicZoom._PosY);
        // 1.95 s (117 frames) is still short of the 2 s load, with the fade almost full; 0.1 s
        // more (6 frames) crosses it.
        Host.Run(1.95f);
        Assert.Equal(MenuScene.Name, Scene);
        Assert.True(menu.cinematicZoom.Fade > 0.99f);
        Host.Run(0.1f);
        Assert.Equal(GameplayScene.Name, Scene);

        // Back from gameplay: one menu interstitial, then none on later returns.
        int ads = Ads;
        Hands.Press("Pause");
        Hands.Press("Home");
        Host.Run(0.1f);
        Assert.Equal(MenuScene.Name, Scene);
        Assert.Equal(ads + 1, Ads);
        PlayLevel(0);
        Hands.Press("Pause");
        Hands.Press("Home");
        Host.Run(0.1f);
        Assert.Equal(ads + 2, Ads); // the Play press's own only
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MenuLocks_FollowSavedProgress_UnlockButtonGoesAtMax_VideoCapped()
    {
        TestGame.Launch();
        // Saved progress 2 before the menu loads, so only levels 3 and 4 start locked.
        PlayerPrefs.SetInt(GameConstants.LevelNoPref, 2);
        mLevelSelectionScreen menu = Menu();
        Assert.Equal(new[] { 3, 4 }, Locked(menu));
        Assert.False(menu.LoadingForLGDevice.activeSelf);

        Hands.Press("Play");
        Hands.Press("UnlockLevel");
        Host.Run(0.1f);
        Hands.Press("UnlockLevel");
        Host.Run(0.1f);
        Assert.Equal(4, Progress);
        Assert.Empty(Locked(menu));
        // At progress 4 every level is open, yet the unlock button still shows until one more
        // unlock makes it 5.
        Assert.True(menu.levelUnlockButton.activeSelf);

        Hands.Press("UnlockLevel");
        Host.Run(0.1f);
        Assert.Equal(5, Progress);
        Assert.False(menu.levelUnlockButton.activeSelf);
        // Called directly because the button is hidden: a further reward must leave progress at 5.
        menu.ShowRewardeVideoToGetReward();
        Host.Run(0.1f);
        Assert.Equal(5, Progress);

        // Loading the menu again checks that the hidden button and the open levels come from saved
        // progress, not from the earlier menu object.
        menu = Menu();
        Assert.False(menu.levelUnlockButton.activeSelf);
        Assert.Empty(Locked(menu));
    }

    [Fact]
    public void MenuBackKey_OfferThenExitPanel_ExitCloses_NoThanksAndYesQuit()
    {
        TestGame.Launch();
        mLevelSelectionScreen menu = Menu();
        // On the main menu the first Back opens the offer panel, without an ad.
        Back();
        Assert.True(menu.offerPanel.activeSelf);
        Assert.Equal(0, Ads);

        // Back on the offer panel closes it and opens the exit panel, whose tween needs the 0.6 s,
        // and shows one interstitial.
        Back();
        Host.Run(0.6f);
        Assert.False(menu.offerPanel.activeSelf);
        Assert.True(menu.exitPanel.activeSelf);
        Assert.Equal(Vector3.zero, menu.exitPanelTweenElements[0].transform.localPosition);
        Assert.Equal(1, Ads);

        Back();
        Assert.False(menu.exitPanel.activeSelf);
        Assert.False(menu.offerPanel.activeSelf);

        // The same sequence again by buttons: NoThanks on the offer opens the exit panel with a
        // second ad, and No closes it.
        Back();
        Assert.True(menu.offerPanel.activeSelf);
        Hands.Press("NoThanks");
        Assert.True(menu.exitPanel.activeSelf);
        Assert.Equal(2, Ads);
        Hands.Press("No");
        Assert.False(menu.exitPanel.activeSelf);
        Back(); // the offer again
        Back(); // the exit panel
        Hands.Press("Yes");
        Assert.Equal(1, Host.QuitCount);
    }

    [Fact]
    public void AdsPurchased_NoBannerNoInterstitials_RemoveAdsHidden()
    {
        TestGame.Launch();
        // Set before the menu loads, so the menu and gameplay scenes start with ads marked as
        // bought.
        InAppConsoli.Instance.adPurchased = true;
        Menu();
        Assert.False(ConsoliAds.Instance.bannerShowing);
        Assert.Null(GameObject.Find("RemoveAds"));
        PlayLevel(0);
        Assert.Null(GameObject.Find("RemoveAds"));
        Hands.Press("Pause");
        Hands.Press("Home");
        Host.Run(0.1f);
        Assert.Equal(MenuScene.Name, Scene);
        // Zero interstitials even though PlayLevel pressed Play and Home returned from gameplay,
        // both of which show one otherwise.
        Assert.Equal(0, Ads);
        Assert.Empty(Host.Errors);
    }

    // ---- Gameplay flow ----

    [Fact]
    public void Gameplay_ObjectivePauseRestartCompleteNext()
    {
        TestGame.Launch();
        Menu();
        // The captured output holds the log line for the rewarded video request that the gameplay
        // scene makes as it loads.
        string printed = Printed(() => PlayLevel(0));
        GameManager gm = GameManager.instance;
        string objective = gm.ObjectiveText.text;
        Assert.Contains("rewarded video requested (placement 6)", printed);
        Assert.True(gm.ObjectiveDLG.activeSelf);
        // The objective dialog opens with time stopped; Start closes it and sets the time scale
        // back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.StartsWith("Wash her face", objective);

        Hands.Press("Start");
        Assert.False(gm.ObjectiveDLG.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameConstants.isGameStarted);

        AudioSource music = gm.GetComponent<AudioSource>();
        Hands.Press("Pause");
        Assert.True(gm.PauseDLG.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Pause mutes the music on the manager's object but not the button-click source, so button
        // sounds still play while paused.
        Assert.True(music.mute);
        Assert.False(gm.ButtonClickAudioSource.mute);
        Hands.Press("Resume");
        Assert.False(gm.PauseDLG.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(music.mute);
        Assert.True(music.isPlaying);

        // Restart of the demo mission: its ad, the scene anew, the demo key; objectives are typed from then on.
        int ads = Ads;
        // Set by the test so the restart takes the demo mission's path.
        GameConstants.DemoMissionPlaying = true;
        Hands.Press("Pause");
        Hands.Press("Restart");
        Assert.True(gm.Loading.activeSelf);
        Assert.Equal(ads + 1, Ads);
        Host.Frame();
        // One frame after Restart, a new GameManager replaces the old one, so the test switches to
        // it.
        Assert.NotSame(gm, GameManager.instance);
        gm = GameManager.instance;
        Assert.True(PlayerPrefs.HasKey(GameConstants.DemoPref));
        // Straight after the restart the objective shows only 1 to 3 characters, and the full text
        // after 2 s, because it is typed out.
        Assert.InRange(gm.ObjectiveText.text.Length, 1, 3);
        Host.Run(2f);
        Assert.Equal(objective, gm.ObjectiveText.text);

        Hands.Press("Start");
        // Called twice, yet only one dialog and one ad follow: ads + 2 counts the restart's ad and
        // this one.
        gm.LevelCompleted();
        gm.LevelCompleted();
        // The complete dialog must still be hidden after 0.9 s (54 frames) and shown after 0.2 s
        // more (66 frames in all), so it waits between the two.
        Host.Run(0.9f);
        Assert.False(gm.LevelCompleteDLG.activeSelf);
        Host.Run(0.2f);
        Assert.True(gm.LevelCompleteDLG.activeSelf);
        Assert.True(gm.NextButton.activeSelf);
        Assert.False(gm.HomeButton.activeSelf);
        Assert.Equal(ads + 2, Ads);
        Assert.Equal(1, Progress);

        Hands.Press("Next");
        Host.Frame();
        // Next loads level 1, and its new manager opens the objective dialog again.
        Assert.Equal(1, GameConstants.LEVELNO);
        Assert.NotSame(gm, GameManager.instance);
        Assert.True(GameManager.instance.ObjectiveDLG.activeSelf);
        Hands.Press("RemoveAds");
        // The list holds only this request, so the launch starts it empty.
        Assert.Equal(new[] { "buy:remove_ads" }, IAPPlugin.requests);
        Assert.NotNull(GameObject.Find("RemoveAds"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelFail_OnceAfterItsWait_NoThanksShowsItAgain_VideoRevives()
    {
        TestGame.Launch();
        GameManager gm = Gameplay(0);
        Hands.Press("Start");
        // LevelFailReciever(0) followed by LevelFailed is expected to give one fail dialog, after
        // the same 0.9 to 1.1 s wait as a completion, with time still running until it shows.
        gm.LevelFailReciever(0);
        gm.LevelFailed();
        Host.Run(0.9f);
        Assert.False(gm.LevelFailDLG.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Host.Run(0.2f);
        Assert.True(gm.LevelFailDLG.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, Ads);
        Assert.True(gm.GetComponent<AudioSource>().mute);
        Assert.False(gm.ButtonClickAudioSource.mute);

        // NoThanks leaves the fail dialog open and shows a second interstitial.
        Hands.Press("NoThanks");
        Host.Frame();
        Assert.True(gm.LevelFailDLG.activeSelf);
        Assert.Equal(2, Ads);

        // Revive closes the dialog through one rewarded video: time runs again, revived is set and
        // the music plays unmuted.
        Hands.Press("Revive");
        Host.Frame();
        Assert.False(gm.LevelFailDLG.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gm.revived);
        Assert.True(!gm.GetComponent<AudioSource>().mute && gm.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, ConsoliAds.Instance.rewardedVideosShown);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelCompleted_UnlocksNextOnlyFromTheHighest_LastShowsHome()
    {
        TestGame.Launch();
        // First launch: no saved progress, level 0 played straight from the splash.
        Gameplay(0).LevelCompleted();
        // Progress rises only when the completed level equals the saved progress: 0 then 1 raise
        // it to 2, while replaying 0 or completing 3 (above the saved 2) leave it at 2.
        Assert.Equal(1, Progress);
        Gameplay(1).LevelCompleted();
        Assert.Equal(2, Progress);
        Gameplay(0).LevelCompleted();
        Assert.Equal(2, Progress);
        Gameplay(3).LevelCompleted();
        Assert.Equal(2, Progress);

        // Progress is forced to 4 so that completing the last level raises it to 5 and stores
        // MAX_MISSIONS under finalCompleted.
        PlayerPrefs.SetInt(GameConstants.LevelNoPref, 4);
        GameManager gm = Gameplay(4);
        gm.LevelCompleted();
        Assert.Equal(5, Progress);
        Assert.Equal(GameConstants.MAX_MISSIONS, PlayerPrefs.GetInt("finalCompleted"));
        Host.Run(1.1f);
        // On the last level the complete dialog offers Home instead of Next.
        Assert.True(gm.HomeButton.activeSelf);
        Assert.False(gm.NextButton.activeSelf);
        Hands.Press("Home");
        Host.Frame();
        Assert.Equal(MenuScene.Name, Scene);
    }

    [Fact]
    public void RateUs_EveryThirdCompletion_AfterAnotherWait_UntilRated()
    {
        TestGame.Launch();
        // Nine completions of level 0: the rate dialog is expected one second after the complete
        // dialog on the third and the sixth, and not on the ninth, since Rate was pressed on the
        // sixth.
        for (int completion = 1; completion <= 9; completion++)
        {
            GameManager gm = Gameplay(0);
            gm.LevelCompleted();
            Host.Run(1.1f);
            Assert.True(gm.LevelCompleteDLG.activeSelf);
            Assert.False(gm.RateUSDLG.activeSelf);
            Host.Run(1f);
            Assert.Equal(completion == 3 || completion == 6, gm.RateUSDLG.activeSelf);
            if (completion == 3)
            {
                // Later closes the dialog without opening a URL, and the dialog comes back three
                // completions on.
                Hands.Press("Later");
                Assert.Empty(Host.OpenedUrls);
            }
            if (completion == 6)
            {
                Hands.Press("Rate");
                Assert.Equal(new[] { GameConstants.RATEUS }, Host.OpenedUrls);
            }
            Assert.False(gm.RateUSDLG.activeSelf);
        }
    }

    [Fact]
    public void Fade_InRisesWithFixedSteps_StallsWithTimeStopped_OutStopsAt40Percent()
    {
        TestGame.Launch();
        GameManager gm = Gameplay(0);
        Hands.Press("Start");
        // Fading in from alpha near 0: after 0.5 s alpha is about half (0.47 to 0.57), within a
        // tolerance for its fixed steps.
        gm.Fade(0.5f, FadeType.In);
        Assert.True(gm.FadePanel.gameObject.activeSelf);
        Assert.InRange(gm.FadePanel.color.a, 0f, 0.05f);
        Host.Run(0.5f);
        Assert.InRange(gm.FadePanel.color.a, 0.47f, 0.57f);
        float alpha = gm.FadePanel.color.a;
        // With the time scale at 0 the alpha must not move during 30 frames, so the fade's steps
        // follow scaled time.
        Time.timeScale = 0;
        Host.Run(0.5f);
        Assert.Equal(alpha, gm.FadePanel.color.a);
        Time.timeScale = 1;
        Host.Run(0.6f);
        Assert.InRange(gm.FadePanel.color.a, 0.99f, 1.03f);

        // Fade with only a duration starts at alpha 1 at once; the test name calls this an out
        // fade.
        gm.Fade(1f);
        Assert.Equal(1f, gm.FadePanel.color.a);
        Host.Run(1.1f);
        // After 1.1 s alpha is 0.43 to 0.47, and 0.2 s later the panel is off with alpha 0.38 to
        // 0.40, so the out fade ends near 40 percent rather than at 0.
        Assert.InRange(gm.FadePanel.color.a, 0.43f, 0.47f);
        Assert.True(gm.FadePanel.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(gm.FadePanel.gameObject.activeSelf);
        Assert.InRange(gm.FadePanel.color.a, 0.38f, 0.4f);
    }
}
