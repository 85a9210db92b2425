/*
 * Drives one level of the salon game from the command line. Main checks the level number, resets
 * the host and registers the menu and gameplay scenes. A Player then opens the menu, unlocks and
 * presses the level, plays that level's station with swipes, taps and button presses, and waits
 * for the level complete dialog. StartGameplay fills the gm, brain, objectives and timer fields
 * that the station routines and Finish read, so it must run before them. Time passes only through
 * frames the host runs, and each step prints what the screen shows through Say.
 */
using System;
using System.Linq;
using Pelnovel.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// The player's part: opens the menu, picks level N (0 to 4) and plays its salon station with mouse
/// strokes, touches and the screen's buttons until the level completes, printing what the screen shows.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // With no argument, level 0 is played; an argument of 3, for example, reaches the Makeup
        // case in Play.
        int level = args.Length > 0 ? int.Parse(args[0]) : 0;
        // A level outside the menu's range prints the usage and exits with 2, kept apart from 1,
        // which means a run that failed.
        if (level < 0 || level >= MenuScene.Levels)
        {
            Console.WriteLine("usage: dotnet run --project example -- N   (N the level, 0 to 4)");
            return 2;
        }
        // The host is reset before both scene builders are registered, because OpenMenu and the
        // menu's level button load the scenes by these names.
        Host.Reset();
        Host.Echo = false;
        Host.RegisterScene(MenuScene.Name, MenuScene.Build);
        Host.RegisterScene(GameplayScene.Name, GameplayScene.Build);
        Console.WriteLine("Save folder: " + Host.PersistentDataPath);

        Player player = new Player();
        bool completed = player.Play(level);
        Console.WriteLine(completed ? "Level " + level + " completed." : "Level " + level + " did not complete.");
        // Exits with 0 only when the dialog showed and the host recorded no errors; any other
        // outcome gives 1.
        return completed && Host.Errors.Count == 0 ? 0 : 1;
    }
}

/// <summary>
/// Plays one level through the screens, keeping the gameplay scene's components in fields between
/// steps.
/// </summary>
public class Player
{
    public bool Play(int level)
    {
        OpenMenu(level);
        StartGameplay();
        // A level with no case goes straight to Finish without playing a station.
        switch (level)
        {
            case 0:
                Wash("FaceWashControls");
                break;
            case 1:
                Wash("PimpleControls");
                break;
            case 2:
                MaskWithCucumbers();
                break;
            case 3:
                Makeup();
                break;
            case 4:
                HairCut();
                break;
        }
        return Finish();
    }

    // ---- the menu ----

    void OpenMenu(int level)
    {
        Host.LoadScene(MenuScene.Name);
        // A frame runs after the load before the selection screen is looked up.
        Host.Frame();
        mLevelSelectionScreen menu = UnityEngine.Object.FindObjectOfType<mLevelSelectionScreen>();
        Say("Menu", "main menu shown, banner " + (ConsoliAds.Instance.bannerShowing ? "showing" : "hidden") + ", " + Locks(menu));

        Hands.Press("Play");
        Host.Run(0.5f);
        Say("Menu", "level selection " + Shown(menu.levelSelection) + ", interstitials shown " + ConsoliAds.Instance.interstitialsShown);

        // Each press unlocks through a rewarded video; the loop stops once the chosen level's lock
        // object is inactive, so an open level skips it.
        while (menu.levelLocked[level].activeSelf)
        {
            Hands.Press("UnlockLevel");
            Host.Run(0.2f);
            Say("Menu", "watched a video to unlock a level: " + Locks(menu) + ", save " + GameConstants.LevelNoPref + " = " + PlayerPrefs.GetInt(GameConstants.LevelNoPref));
        }

        Hands.Press("Level " + level);
        Host.Run(1f);
        Say("Menu", "level " + level + " pressed: loading " + Shown(menu.Loading) + ", zoom fade " + menu.cinematicZoom.Fade.ToString("0.00"));
        // Waits, for at most 5 seconds, until the gameplay scene becomes the active one, then runs
        // one more frame.
        Host.RunUntil(() => SceneManager.GetActiveScene().name == GameplayScene.Name, 5f);
        Host.Frame();
    }

    static string Locks(mLevelSelectionScreen menu)
    {
        // Lists the indexes whose lock object is active; for example, locks 2, 3 and 4 showing
        // give "locked levels 2 3 4".
        int[] locked = Enumerable.Range(0, menu.levelLocked.Length).Where(i => menu.levelLocked[i].activeSelf).ToArray();
        return locked.Length == 0 ? "all levels open" : "locked levels " + string.Join(" ", locked);
    }

    // ---- the gameplay scene ----

    GameManager gm;
    mTextureBrain brain;
    mObjectiveSelection objectives;
    mClockTimer timer;

    void StartGameplay()
    {
        gm = GameManager.instance;
        brain = UnityEngine.Object.FindObjectOfType<mTextureBrain>();
        objectives = UnityEngine.Object.FindObjectOfType<mObjectiveSelection>();
        timer = UnityEngine.Object.FindObjectOfType<mClockTimer>();
        Say("Gameplay", "scene " + SceneManager.GetActiveScene().name + " loaded, level " + GameConstants.LEVELNO + ", time scale " + Time.timeScale);
        Say("Gameplay", "objective dialog " + Shown(gm.ObjectiveDLG) + ": \"" + gm.ObjectiveText.text + "\"");
        // Only labels that are active in the hierarchy and hold text are listed, so unused
        // objective slots are left out.
        string[] lines = new[] { objectives.Obj1, objectives.Obj2, objectives.Obj3, objectives.Obj4 }
            .Where(t => t.gameObject.activeInHierarchy && t.text.Length > 0).Select(t => "\"" + t.text + "\"").ToArray();
        Say("Gameplay", "objectives: " + string.Join(", ", lines));

        Hands.Press("Start");
        // Player.Run is used instead of Host.Run so that a booster offer appearing during the wait
        // is answered.
        Run(1f);
        Say("Gameplay", "game started, objective dialog " + Shown(gm.ObjectiveDLG) + ", time scale " + Time.timeScale + ", timer " + timer.textTime.text);
    }

    // Soap or cream on, Done, then washed off and Done again.
    void Wash(string controls)
    {
        // Level 0 passes "FaceWashControls" and level 1 passes "PimpleControls"; each panel must
        // hold Apply and Done children.
        Transform panel = GameObject.Find(controls).transform;
        Button done = panel.Find("Done").GetComponent<Button>();
        Hands.Press(panel, "Apply");
        PaintUntil(() => done.interactable, 0.2f, 0.95f, "applying");
        Hands.Press(panel, "Done");
        Run(0.1f);
        // Done's state is printed right after the press; the second PaintUntil then waits for Done
        // to turn on again before the final press.
        Say("Gameplay", "Done pressed: the whole face covered, tick 1 " + Shown(objectives.tickMark1) + ", Done " + OnOff(done));
        PaintUntil(() => done.interactable, 0.2f, 0.95f, "washing");
        Hands.Press(panel, "Done");
    }

    void MaskWithCucumbers()
    {
        Transform panel = GameObject.Find("AvocadoMaskControls").transform;
        Button done = panel.Find("Done").GetComponent<Button>();
        Hands.Press(panel, "Apply");
        PaintUntil(() => done.interactable, 0.2f, 0.95f, "applying the mask");
        Hands.Press(panel, "Done");
        Run(0.1f);
        Say("Gameplay", "Done pressed: the mask covers the face, tick 1 " + Shown(objectives.tickMark1));

        mScreenToWorldPlacing placing = UnityEngine.Object.FindObjectOfType<mScreenToWorldPlacing>();
        // Icons 0 and 1 are dragged to screen points at 40% and 60% of the width and 65% of the
        // height, one for each eye.
        Hands.DragIcon(placing.iconUsedForDragging[0], new Vector2(0.4f, 0.65f));
        Hands.DragIcon(placing.iconUsedForDragging[1], new Vector2(0.6f, 0.65f));
        Say("Gameplay", "cucumbers on both eyes: left " + Shown(GameObject.Find("left cucumber slice")) + ", right " + Shown(GameObject.Find("right cucumber slice")) + ", take-off button " + Shown(GameObject.Find("TakeOff")));
        Hands.Press("TakeOff");
        // After TakeOff, the same two eye points are tapped to lift each slice.
        Hands.Tap(new Vector2(0.4f, 0.65f));
        Hands.Tap(new Vector2(0.6f, 0.65f));
        // Counts every Transform whose name ends in "cucumber slice", so a slice still in the
        // scene shows up in the count.
        Say("Gameplay", "cucumbers taken off: slices showing " + UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name.EndsWith("cucumber slice")));

        PaintUntil(() => done.interactable, 0.2f, 0.95f, "washing the mask off");
        Hands.Press(panel, "Done");
    }

    void Makeup()
    {
        Transform panel = GameObject.Find("MakeupControls").transform;
        Button done = panel.Find("Done").GetComponent<Button>();
        Hands.Press(panel, "Lipstick red");
        Hands.Press(panel, "EyeShade purple");
        Say("Gameplay", "lips " + brain.materialOfLips.GetTexture("_Texture1").name + ", eye shade " + brain.materialOfEyeShades.GetTexture("_Texture1").name
            + ", ticks " + Shown(objectives.tickMark2) + "/" + Shown(objectives.tickMark3));

        Transform lipstickLocks = panel.Find("LipstickLocks");
        Say("Gameplay", "colour black is locked: " + Shown(lipstickLocks.Find("black").gameObject) + "; the player unlocks it with a video");
        // Pressing the locked black colour opens the unlock panel, whose WatchVideo button plays a
        // rewarded video.
        Hands.Press(lipstickLocks, "black");
        Hands.Press(GameObject.Find("UnlockColourPanel").transform, "WatchVideo");
        // The wait lets the video's completion event, raised on a later frame, clear the lock
        // before it is checked.
        Run(0.2f);
        Say("Gameplay", "after the video the black lipstick lock is " + Shown(lipstickLocks.Find("black").gameObject));

        Hands.Press(panel, "Blush pink");
        Say("Gameplay", "blush " + brain.materialOfHead.GetTexture("_Texture1").name + " chosen, tick 1 " + Shown(objectives.tickMark1));
        // The blush band runs only from 0.45 to 0.7 of the height; PaintUntil strokes rows at
        // 0.45, 0.55 and 0.65.
        PaintUntil(() => done.interactable, 0.45f, 0.7f, "painting the blush");
        Hands.Press(panel, "Done");
    }

    void HairCut()
    {
        Run(0.5f);
        Transform barber = GameObject.Find("BarberControls").transform;
        ControllerConverter converter = UnityEngine.Object.FindObjectOfType<ControllerConverter>();
        Button done = barber.Find("Done").GetComponent<Button>();
        Say("Gameplay", "barber panel " + Shown(converter.BarberControlPenal) + ", tool in hand: " + converter.curInstrument.name);
        LevelManager hair = Manager.manager.currentLevelManager;
        // At most six columns are cut, stopping early once Done turns on; x runs 0.30, 0.38, …
        // 0.70 across the hair.
        for (int column = 0; column < 6 && !done.interactable; column++)
        {
            float x = 0.3f + 0.08f * column;
            Hands.Swipe(new Vector2(x, 0.97f), new Vector2(x, 0.68f), 15);
            // The accuracy is recounted about once a second, so a wait of over 2 s lets the count
            // and bar catch up with the cut.
            Run(2.2f);
            int left = hair.accuracyChecker.RemovingHairs.Count(h => h.activeSelf);
            Say("Gameplay", "scissors down column " + (column + 1) + ": hair pieces left " + left + ", accuracy " + hair.accuracyChecker.Accuracy.ToString("0")
                + ", bar " + brain.progressBar.value.ToString("0.00") + ", Done " + OnOff(done));
        }
        Hands.Press(barber, "Done");
        Run(0.1f);
        Say("Gameplay", "Done pressed: hair pieces left " + hair.accuracyChecker.RemovingHairs.Count(h => h.activeSelf));
    }

    bool Finish()
    {
        // Waits up to 100 steps of 0.1 s, about 10 s, for the dialog to appear.
        for (int i = 0; i < 100 && !gm.LevelCompleteDLG.activeSelf; i++)
        {
            Run(0.1f);
        }
        // Whether the dialog showed is taken before the extra wait, and that value is returned.
        bool shown = gm.LevelCompleteDLG.activeSelf;
        Say("Gameplay", "level complete dialog " + Shown(gm.LevelCompleteDLG) + ", Next " + Shown(gm.NextButton) + ", Home " + Shown(gm.HomeButton));
        Run(0.2f);
        Say("Gameplay", "interstitials shown " + ConsoliAds.Instance.interstitialsShown + ", save " + GameConstants.LevelNoPref + " = " + PlayerPrefs.GetInt(GameConstants.LevelNoPref)
            + " (the highest level unlocked)");
        return shown;
    }

    // ---- the player's hands ----

    // Runs frames as the player waits, answering the booster offer that stops the game after 15 s.
    void Run(float seconds)
    {
        // Counts time in host frame steps; the extra frame after taking an offer is not counted
        // against seconds.
        for (float t = 0f; t < seconds; t += Host.FrameTime)
        {
            Host.Frame();
            GameObject offer = GameObject.Find("FirstTimeBoosterPanel");
            if (offer != null)
            {
                Say("Gameplay", "first-time booster offer shown, time scale " + Time.timeScale + ": the player takes it");
                Hands.Press(offer.transform, "GetBooster");
                Host.Frame();
                Say("Gameplay", "boosters " + GameObject.Find("Count").GetComponent<Text>().text + ", time scale " + Time.timeScale);
            }
        }
    }

    // Strokes across the face, row by row, until the condition holds; the progress is checked every 2 s.
    void PaintUntil(Func<bool> condition, float bottom, float top, string what)
    {
        // Up to four passes over the face. Each pass strokes rows 0.1 apart from bottom to top,
        // and the condition is checked before every stroke.
        for (int pass = 0; pass < 4 && !condition(); pass++)
        {
            // The 1e-3 margin absorbs float drift so a top that lands on a step is still stroked.
            // For 0.2 to 0.95, the rows are 0.2 through 0.9, which makes eight.
            for (float y = bottom; y <= top + 1e-3f && !condition(); y += 0.1f)
            {
                Hands.Swipe(new Vector2(0.05f, y), new Vector2(0.95f, y), 20, mouse: true);
                Run(0.5f);
                // HasAlphaPixels turns the mask into the share of its pixels with non-zero alpha,
                // from 0 to 100.
                Texture2D mask = (Texture2D)brain.materialOfHead.GetTexture("_AlphaMask");
                Say("Gameplay", what + ": stroke at " + y.ToString("0.00") + ", timer " + timer.textTime.text + ", bar " + brain.progressBar.value.ToString("0.00")
                    + ", mask " + mask.HasAlphaPixels().ToString("0") + "% painted");
                // Each stroke takes 2.1 s in all: 0.5 s before the progress line is printed and
                // 1.6 s after it.
                Run(1.6f);
                if (condition())
                {
                    Say("Gameplay", what + ": Done turns on");
                }
            }
        }
    }

    static string Shown(GameObject go)
    {
        // A null object, such as a GameObject.Find that found nothing, counts as hidden.
        return go != null && go.activeInHierarchy ? "shown" : "hidden";
    }

    static string OnOff(Button button)
    {
        return button.interactable ? "on" : "off";
    }

    static void Say(string screen, string what)
    {
        // Every line is stamped with the screen's name and Time.time to one decimal.
        Console.WriteLine("[" + screen + " " + Time.time.ToString("0.0") + "s] " + what);
    }
}
