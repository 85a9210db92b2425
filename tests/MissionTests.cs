/*
 * Drives the mission game end to end through a simulated host. Missions are registered and started
 * with MissionScene. Input and time are pushed with Host calls, and results are read from scene
 * objects, PlayerPrefs and counters. Shown and Back are the shared helpers. The tests cover
 * checkpoints, completion and failure rules, typed objectives, the level selection screen (paging,
 * unlocks, ads and purchases) and the main menu's back key.
 */
using System.Linq;
using Pelnovel.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class MissionTests
{
    /// <summary>
    /// Reads each object's own active flag in array order, ignoring whether its parents are active,
    /// so a whole row of checkpoints, locks or ticks can be compared in one assertion.
    /// </summary>
    static bool[] Shown(GameObject[] objects) => objects.Select(o => o.activeSelf).ToArray();

    /// <summary>
    /// Presses Escape, then runs 0.1 s of frames so scripts that poll the key in their update see
    /// it before the test asserts.
    /// </summary>
    static void Back()
    {
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.1f);
    }

    // The picked mission is played through its checkpoints, the clock running, to the complete dialog.
    [Fact]
    public void MissionPlaysThroughItsCheckpointsToComplete()
    {
        TestGame.Launch();
        PlayerPrefs.SetInt(GameConstants.LevelNoPref, 1);
        // The first lambda leaves mission 0 bare. The second makes mission 1 a 90 s countdown with
        // two checkpoints, the first of which waits 1 s before it completes.
        MissionScene s = MissionScene.Register(l => { }, l =>
        {
            l.LevelTimerType = TimerType.TimeBased;
            l.LevelTime = 90;
            MissionScene.AddCheckPoint(l, Reason.CheckPointCompleted).WaitBeforeCompletion = 1;
            MissionScene.AddCheckPoint(l, Reason.CheckPointCompleted);
        });
        // With play false the start stops at the objective dialog. This lets the test see the
        // start state before pressing Play itself: mission 0 hidden, player at the spawn point,
        // only the first checkpoint shown.
        s.Start(1, play: false);
        Assert.False(s.Levels.Missions[0].gameObject.activeSelf);
        Assert.Equal(s.Mission.PlayerSpawnPoint.position, s.Player.position);
        Assert.True(s.Gm.ObjectiveDLG.activeSelf);
        Assert.Equal(new[] { true, false }, Shown(s.Mission.LevelCheckPoint));

        Assert.True(Host.Click(s.Play));
        // 90 s less 20.5 s leaves 69.5 s, which the timer is expected to show as 1 : 10, so a part
        // second shows as a whole one.
        Host.Frame(20.5f);
        Assert.Equal("1 : 10", s.Timer.text);

        // Entering the first checkpoint does not advance it at once. Its 1 s WaitBeforeCompletion
        // must pass before the second checkpoint replaces it, and the mission is still not
        // complete then.
        s.MovePlayerTo(s.Cp(0));
        Assert.Equal(new[] { true, false }, Shown(s.Mission.LevelCheckPoint));
        Host.Run(1f);
        Assert.Equal(new[] { false, true }, Shown(s.Mission.LevelCheckPoint));
        Assert.Equal(0, s.Completed);

        // The last checkpoint has no wait, so the mission completes on entry. The complete dialog
        // follows about a second later, and the saved level number moves from 1 to 2.
        s.MovePlayerTo(s.Cp(1));
        Assert.Equal(1, s.Completed);
        Host.Run(1.1f);
        Assert.True(s.Gm.LevelCompleteDLG.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt(GameConstants.LevelNoPref));
        // No error may have been logged during the whole run.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Mission_EachTypeCompletesByItsOwnRule()
    {
        TestGame.Launch();
        // Missions 0 to 2 set both limits, so the other count reaching its target alone must not
        // complete them. Mission 3 needs one kill plus its only checkpoint.
        MissionScene s = MissionScene.Register(
            l => { l.MissionType = LevelMissionType.Kill; l.MaxKills = 2; l.MaxArrests = 5; },
            l => { l.MissionType = LevelMissionType.Capture; l.MaxArrests = 2; l.MaxKills = 5; },
            l => { l.MissionType = LevelMissionType.Kill_Capture; l.MaxKills = 1; l.MaxArrests = 1; },
            l => { l.MissionType = LevelMissionType.CheckPointBased; l.MaxKills = 1; MissionScene.AddCheckPoint(l, Reason.CheckPointCompleted); });

        // Each: the counts that do not complete it, then the one that does.
        foreach ((int mission, string steps) in new[] { (0, "akK"), (1, "kaA"), (2, "aK") })
        {
            // Before each step the mission must still be incomplete. Upper and lower case pick the
            // same action; the case only marks the step expected to complete it. For the kill
            // mission, 'akK' is one arrest, one kill, then the second kill that meets MaxKills 2.
            s.Start(mission);
            foreach (char c in steps)
            {
                Assert.Equal(0, s.Completed);
                if (char.ToLower(c) == 'k') s.Mission.IncKillCount(); else s.Mission.IncArrestCount();
            }
            // The 0 checked at each mission's first step shows that Start clears the count left by
            // the previous mission.
            Assert.Equal(1, s.Completed);
        }

        // A checkpoint mission needs its last checkpoint as well as its kills, in either order.
        s.Start(3);
        // The kill alone meets MaxKills 1, but the checkpoint is still open, so nothing completes
        // until the player enters it.
        s.Mission.IncKillCount();
        Assert.Equal(0, s.Completed);
        s.MovePlayerTo(s.Cp(0));
        Assert.Equal(1, s.Completed);
    }

    [Fact]
    public void CheckPoint_CompletesOnceOnlyAndOnlyForThePlayer()
    {
        TestGame.Launch();
        // Counts OnCheckPointComplete calls on the first checkpoint, which needs two kills.
        int raised = 0;
        MissionScene s = MissionScene.Register(l =>
        {
            MissionScene.AddCheckPoint(l, Reason.Kill, kills: 2).OnCheckPointComplete.AddListener(() => raised++);
            MissionScene.AddCheckPoint(l, Reason.CheckPointCompleted).WaitBeforeCompletion = 1;
            MissionScene.AddCheckPoint(l, Reason.Kill_Capture, kills: 1, arrests: 1);
            MissionScene.AddCheckPoint(l, Reason.CheckPointCompleted);
        });
        s.Start(0);
        Level_CheckPoint cp = s.Cp(0).GetComponent<Level_CheckPoint>();
        // One kill of two leaves the checkpoint active. The second completes it, and the third,
        // landing after completion, must not raise the event again, so raised stays 1.
        cp.KillInCheckPoint();
        Host.Frame();
        Assert.True(s.Cp(0).activeSelf);
        cp.KillInCheckPoint();
        cp.KillInCheckPoint();
        Host.Frame();
        Assert.Equal(1, raised);
        // Once the first checkpoint is done, only the next one is shown.
        Assert.Equal(new[] { false, true, false, false }, Shown(s.Mission.LevelCheckPoint));

        // A car drives in: nothing. The player walks in, out and in again within the delay.
        GameObject car = TestGame.Make("Car");
        // A collider on an object that is not the player, placed at the checkpoint, leaves it
        // InProgress.
        car.AddComponent<BoxCollider>().center = s.Cp(1).transform.position;
        Host.Run(0.1f);
        Assert.Equal(CheckPointStatus.InProgress, s.Cp(1).GetComponent<Level_CheckPoint>().Status);
        Object.Destroy(car);
        // The player goes in, out and back in, then 1 s passes; the checkpoint completes after its
        // wait and the third checkpoint shows next.
        s.MovePlayerTo(s.Cp(1));
        s.MovePlayerTo(s.Levels.gameObject);
        s.MovePlayerTo(s.Cp(1));
        Host.Run(1f);
        Assert.Equal(new[] { false, false, true, false }, Shown(s.Mission.LevelCheckPoint));

        // This checkpoint needs one kill and one arrest. The kill alone leaves it active; the
        // arrest completes it.
        Level_CheckPoint both = s.Cp(2).GetComponent<Level_CheckPoint>();
        both.KillInCheckPoint();
        Host.Frame();
        Assert.True(s.Cp(2).activeSelf);
        both.ArrestInCheckPoint();
        Host.Frame();
        Assert.Equal(new[] { false, false, false, true }, Shown(s.Mission.LevelCheckPoint));
    }

    [Fact]
    public void Mission_FailsOnDeathAndOnAFailedTask()
    {
        TestGame.Launch();
        // Mission 0 has a 5 s clock and three kills to make, so none of the three ways tested can
        // end it in success.
        MissionScene s = MissionScene.Register(l => (l.MaxKills, l.LevelTimerType, l.LevelTime) = (3, TimerType.TimeBased, 5));
        s.Start(0);
        // The player's death fails the mission at once. The fail dialog appears about a second
        // later, with game time stopped at timeScale 0.
        s.Levels.PlayerDead(s.Player.gameObject);
        Assert.Equal(1, s.Failed);
        Host.Run(1.1f);
        Assert.True(s.Gm.LevelFailDLG.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        s.Start(0);
        // A failed task fails the mission directly, with no kills or time involved. Failed reads 1
        // again after the restart, so each Start resets it.
        s.Mission.OnTaskFailed();
        Assert.Equal(1, s.Failed);

        s.Start(0);
        Host.Run(5.1f); // the clock runs out
        Assert.Equal(1, s.Failed);
    }

    /// <summary>
    /// Builds a LevelObjective with two objectives, a 1 s display delay and the parts it works
    /// with: panel, text with audio, and an Ok button. The panel starts hidden, and one frame runs
    /// so its start code has run before the test reads it.
    /// </summary>
    static LevelObjective Objectives(LevelObjective.D_On on, LevelObjective.D_Type type)
    {
        LevelObjective o = null;
        Host.Build(() =>
        {
            o = TestGame.Make("Objectives").AddComponent<LevelObjective>();
            o.DisplayOn = on;
            o.DisplayType = type;
            o.Objectives = new[] { "Go", "Run" };
            o.WaitBeforeDisplay = 1;
            o.Objective = TestGame.Make("Panel", o.transform);
            o.Objective.SetActive(false);
            o.ObjectiveText = TestGame.Make("Text", o.Objective.transform).AddComponent<Text>();
            o.ObjectiveText.gameObject.AddComponent<AudioSource>();
            TestGame.Make("Ok", o.Objective.transform).AddComponent<Button>();
        });
        Host.Frame();
        return o;
    }

    [Fact]
    public void Objectives_AreTypedInTurnAutomaticallyOrOnDemand()
    {
        TestGame.Launch();
        // OnStart with Auto: the panel shows on the first frame with one letter typed. The first
        // objective is complete by 0.5 s and the second has replaced it 1 s later. 2.5 s after
        // that the panel has closed by itself.
        LevelObjective auto = Objectives(LevelObjective.D_On.OnStart, LevelObjective.D_Type.Auto);
        Assert.True(auto.Objective.activeSelf);
        Assert.Equal("G", auto.ObjectiveText.text);
        Host.Run(0.5f);
        Assert.Equal("Go", auto.ObjectiveText.text);
        Host.Run(1f);
        Assert.Equal("Run", auto.ObjectiveText.text);
        Host.Run(2.5f);
        Assert.False(auto.Objective.activeSelf);

        TestGame.Launch();
        // OnEvent with Manual stays hidden until ShowCurrentObective is called. Each call types
        // the current objective, and the next call moves on to the following one.
        LevelObjective manual = Objectives(LevelObjective.D_On.OnEvent, LevelObjective.D_Type.Manual);
        Host.Run(1f);
        Assert.False(manual.Objective.activeSelf);
        manual.ShowCurrentObective();
        Host.Run(0.2f);
        Assert.Equal("Go", manual.ObjectiveText.text);
        // An ad hoc text types the same way. The Ok button is disabled while it types and enabled
        // once the text is complete. It does not move the objective list, since the following call
        // shows Run.
        manual.ShowObective("Hide");
        Button ok = manual.Objective.GetComponentInChildren<Button>();
        Assert.False(ok.enabled);
        Host.Run(0.2f);
        Assert.Equal("Hide", manual.ObjectiveText.text);
        Assert.True(ok.enabled);
        manual.ShowCurrentObective();
        Host.Run(0.2f);
        Assert.Equal("Run", manual.ObjectiveText.text);
    }

    // A returning player with two missions done pages to mission 2, reads its objective, plays it.
    [Fact]
    public void MissionSelectPlaysThePickedMission()
    {
        TestGame.Launch();
        // With two missions done, the test expects the last two of five locks shown and ticks on
        // the first two of six.
        PlayerPrefs.SetInt(GameConstants.LevelNoPref, 2);
        PlayerPrefs.SetInt("InstantLevel", 1);
        SelectScene m = SelectScene.Load();
        LevelSelectionScript s = m.Script;
        Assert.Equal(new[] { false, false, false, true, true }, Shown(s.lvl_locks));
        Assert.Equal(new[] { true, true, false, false, false, false }, Shown(s.lvl_completed));

        // Play opens the level selection and Forward pages on. The third level button lights the
        // third of five highlights and swaps the list for the objective panel, with that mission's
        // heading and text.
        Assert.True(Host.Click(m.MenuPlay));
        Assert.True(Host.Click(m.Forward));
        Assert.True(Host.Click(m.Levels[2]));
        Assert.Equal(new[] { false, false, true, false, false }, Shown(s.selectedAnim));
        Assert.True(s.objectivePanel.activeSelf && !s.levelSelection.activeSelf);
        Assert.Equal("Clear The Railway Barrier", s.objectiveHeading.text);
        Assert.Equal("1. Take down the terrorists guarding the railway barrier.", s.objectiveText.text);

        // Play on the objective panel shows the loading screen, and the next frame has the
        // shooting range scene active.
        Assert.True(Host.Click(m.Play));
        Assert.True(s.Loading.activeSelf);
        Host.Frame();
        Assert.Equal("shootingrange", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelSelect_PagingStopsAtBothEnds()
    {
        TestGame.Launch();
        PlayerPrefs.SetInt("InstantLevel", 1);
        SelectScene m = SelectScene.Load();
        GameObject[] pairs = m.Script.levelPairs;
        // There are three pages. Two Forward presses reach the last, a third is refused, and
        // Backward brings Forward back; the first page refuses Backward in the same way.
        Host.Click(m.MenuPlay);
        Assert.True(Host.Click(m.Forward) && Host.Click(m.Forward));
        Assert.Equal(new[] { false, false, true }, Shown(pairs));
        Assert.False(Host.Click(m.Forward));
        Assert.True(Host.Click(m.Backward) && m.Forward.gameObject.activeSelf);
        Assert.True(Host.Click(m.Backward));
        Assert.Equal(new[] { true, false, false }, Shown(pairs));
        Assert.False(Host.Click(m.Backward));
        Assert.True(Host.Click(m.Forward) && m.Backward.gameObject.activeSelf);
        Assert.Equal(new[] { false, true, false }, Shown(pairs));
    }

    [Fact]
    public void LevelSelect_PlayLoadsTheMissionsScene()
    {
        TestGame.Launch();
        // Without InstantLevel set, the menu's Play hides the main menu and loads the gameplay
        // scene, with no interstitial shown.
        SelectScene m = SelectScene.Load();
        Assert.True(Host.Click(m.MenuPlay));
        Assert.False(m.Script.MM.activeSelf);
        Host.Frame();
        Assert.Equal("gameplay", SceneManager.GetActiveScene().name);
        Assert.Equal(0, ConsoliAds.Instance.interstitialsShown);

        // On the next load, Play opens the level selection over the main menu and shows one
        // interstitial. Picking level 2 and pressing Play loads the shooting range.
        m = SelectScene.Load();
        Assert.True(Host.Click(m.MenuPlay));
        Assert.True(m.Script.levelSelection.activeSelf && m.Script.MM.activeSelf);
        Assert.Equal(1, ConsoliAds.Instance.interstitialsShown);
        Assert.True(Host.Click(m.Levels[1]) && Host.Click(m.Play));
        Host.Frame();
        Assert.Equal("shootingrange", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelSelect_UnlockVideoAddsOneUpToTheCap()
    {
        TestGame.Launch();
        // With three missions done, the video button follows whether a rewarded video is
        // available, rechecked from frame to frame.
        PlayerPrefs.SetInt(GameConstants.LevelNoPref, 3);
        PlayerPrefs.SetInt("InstantLevel", 1);
        ConsoliAds.Instance.rewardedVideoAvailable = false;
        SelectScene m = SelectScene.Load();
        Host.Click(m.MenuPlay);
        Host.Frame();
        Assert.False(m.Video.gameObject.activeSelf);
        ConsoliAds.Instance.rewardedVideoAvailable = true;
        Host.Frame();
        Assert.True(m.Video.gameObject.activeSelf);

        // Pressing with no video available shows the not available panel and leaves the count at
        // 3.
        ConsoliAds.Instance.rewardedVideoAvailable = false;
        Assert.True(Host.Click(m.Video));
        Host.Run(0.1f);
        Assert.True(m.Script.notAvalible.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt(GameConstants.LevelNoPref));

        // With a video, each press opens one more mission: 3 becomes 4 and the first four of six
        // ticks show. Two more presses bring the count to MAX_MISSIONS.
        ConsoliAds.Instance.rewardedVideoAvailable = true;
        Assert.True(Host.Click(m.Video));
        Host.Frame();
        Assert.False(m.Script.notAvalible.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt(GameConstants.LevelNoPref));
        Assert.Equal(new[] { true, true, true, true, false, false }, Shown(m.Script.lvl_completed));
        Host.Click(m.Video);
        Host.Frame();
        Host.Click(m.Video);
        Host.Frame();
        Assert.Equal(GameConstants.MAX_MISSIONS, PlayerPrefs.GetInt(GameConstants.LevelNoPref));

        // All open and the last mission finished: every tick, the final one too, and no video button.
        PlayerPrefs.SetInt("finalCompleted", GameConstants.MAX_MISSIONS);
        // With every mission open and finalCompleted at the cap, all ticks show and the video
        // button stays hidden.
        m = SelectScene.Load(videoShown: true);
        Host.Run(0.1f);
        Assert.All(m.Script.lvl_completed, t => Assert.True(t.activeSelf));
        Assert.False(m.Video.gameObject.activeSelf);
    }

    [Fact]
    public void LevelSelect_BackKeyNextFlagAndRefusedPurchases()
    {
        TestGame.Launch();
        SelectScene m = SelectScene.Load();
        LevelSelectionScript s = m.Script;
        // Purchase requests are recorded in order. The first RemoveAds asks for the given product
        // and Restore follows. With isQAInApp set, the same call asks for the test product
        // instead.
        s.RemoveAds("remove_ads");
        s.Restore();
        s.isQAInApp = true;
        s.RemoveAds("remove_ads");
        Assert.Equal(new[] { "buy:remove_ads", "restore", "buy:android.test.purchased" }, IAPPlugin.requests);

        // The first back shows the exit panel and one interstitial. A second back leaves the
        // interstitial count at 1, and QuitYesPress quits once.
        Back();
        Assert.True(s.exitPanel.activeSelf);
        Assert.Equal(1, ConsoliAds.Instance.interstitialsShown);
        Back();
        Assert.Equal(1, ConsoliAds.Instance.interstitialsShown);
        s.QuitYesPress();
        Assert.Equal(1, Host.QuitCount);

        // Back from a mission with Next: straight to the level selection, where the back key does nothing.
        LevelSelectionScript.next = true;
        s = SelectScene.Load().Script;
        // next is a static flag that loading consumes, so it reads false afterwards while the
        // level selection opens directly.
        Assert.False(LevelSelectionScript.next);
        Assert.True(s.levelSelection.activeSelf && !s.tapPanel.activeSelf && !s.MM.activeSelf);
        Back();
        Assert.False(s.exitPanel.activeSelf);
    }

    // The main menu's back key, exit panel, more apps and combo buttons.
    [Fact]
    public void MainMenuButtonsAndBackKey()
    {
        TestGame.Launch();
        MainMenuScript menu = null;
        Button yes = null, no = null;
        // The menu scene is built by hand: an audio source on the root, three panels under the
        // script, and Yes and No buttons wired to its exit handlers.
        Host.RegisterScene("Menu", () =>
        {
            GameObject root = TestGame.Make("Menu");
            root.AddComponent<AudioSource>();
            menu = TestGame.Make("MainMenu", root.transform).AddComponent<MainMenuScript>();
            menu.ExitBG = TestGame.Make("ExitBG", menu.transform);
            menu.LevelSelection = TestGame.Make("LevelSelection", menu.transform);
            menu.ComboTut = TestGame.Make("ComboTut", menu.transform);
            yes = TestGame.Make("Yes", menu.ExitBG.transform).AddComponent<Button>();
            no = TestGame.Make("No", menu.ExitBG.transform).AddComponent<Button>();
            yes.onClick.AddListener(menu.Yes_Exit_Button);
            no.onClick.AddListener(menu.No_Exit_Button);
        });
        Host.RegisterScene("ComboSelection", () => TestGame.Make("Combo"));
        Host.LoadScene("Menu");
        Host.Frame();
        // The root's audio source is the click sound; its play count is checked after the presses
        // below.
        AudioSource click = menu.transform.root.GetComponent<AudioSource>();
        Assert.False(menu.ExitBG.activeSelf || menu.LevelSelection.activeSelf);

        // Back does nothing while the combo tutorial shows. Once it is hidden, Back opens the exit
        // panel, No closes it, and Back then Yes quits. The No and Yes presses make two clicks.
        Back();
        Assert.False(menu.ExitBG.activeSelf);
        menu.ComboTut.SetActive(false);
        Back();
        Assert.True(menu.ExitBG.activeSelf);
        Assert.True(Host.Click(no));
        Assert.False(menu.ExitBG.activeSelf);
        Back();
        Assert.True(Host.Click(yes));
        Assert.Equal(1, Host.QuitCount);
        Assert.Equal(2, click.playCount);

        // MoreApps opens the MOREAPPS link and plays a third click. ComboSettingBtnPress loads
        // ComboSelection on the next frame.
        menu.MoreApps();
        Assert.Equal(new[] { GameConstants.MOREAPPS }, Host.OpenedUrls);
        Assert.Equal(3, click.playCount);
        menu.ComboSettingBtnPress();
        Host.Frame();
        Assert.Equal("ComboSelection", SceneManager.GetActiveScene().name);
    }
}
