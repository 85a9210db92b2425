/*
 * Builds the gameplay and mission-select scenes for mission tests. MissionScene.Register stores
 * one setup action per mission and registers Build for the gameplay scene; each load resets the
 * Completed and Failed counters, makes a GameManager whose dialogs are filled by reflection on
 * field names, then for each setup makes a Level wired to the GameManager and the counters before
 * running that setup. Start sets GameConstants.LEVELNO before loading, and Mission reads the same
 * value to pick its level. SelectScene.Load registers Build for Menu, plus empty gameplay and
 * shootingrange scenes, and fills a LevelSelectionScript with panels, buttons, locks and ticks.
 */
using System;
using System.Linq;
using Pelnovel.Managers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

// The "gameplay" scene: a GameManager with its dialogs, GameLevels with one mission per setup, each
// mission's callbacks wired to the GameManager, and a Player-tagged player with a box collider.
public sealed class MissionScene
{
    /// <summary>
    /// One action per mission; the action at index i sets up Missions[i].
    /// </summary>
    Action<Level>[] m_Setups;
    public GameManager Gm;
    public GameLevels Levels;
    public Transform Player;
    public Button Play;
    public Text Timer;
    public int Completed, Failed;

    /// <summary>
    /// Indexes by the global LEVELNO, so it holds only while that number is below the number of
    /// setups.
    /// </summary>
    public Level Mission => Levels.Missions[GameConstants.LEVELNO];

    public GameObject Cp(int i) => Mission.LevelCheckPoint[i];

    public static MissionScene Register(params Action<Level>[] missions)
    {
        MissionScene scene = new MissionScene { m_Setups = missions };
        Host.RegisterScene("gameplay", scene.Build);
        return scene;
    }

    // Loads the picked mission as the menu's Play does (the objective dialog comes up), and presses Play.
    public void Start(int levelNo, bool play = true)
    {
        GameConstants.LEVELNO = levelNo;
        SceneManager.LoadScene("gameplay");
        Host.Frame();
        // With play false the click is skipped and the objective dialog stays up; otherwise Click
        // must report success.
        Assert.True(!play || Host.Click(Play));
    }

    public void MovePlayerTo(GameObject place)
    {
        Player.position = place.transform.position;
        // 0.1 s of simulated time gives physics steps to notice the player inside a trigger.
        Host.Run(0.1f);
    }

    void Build()
    {
        Completed = Failed = 0;
        Transform ui = TestGame.Make("Canvas").transform;
        Gm = TestGame.Make("GameManager").AddComponent<GameManager>();
        Gm.gameObject.AddComponent<AudioSource>();
        foreach (string f in "ObjectiveDLG PauseDLG LevelCompleteDLG LevelFailDLG RateUSDLG Loading NextButton HomeButton".Split())
        {
            // Each name must match a public GameManager field: GetField returns null for an
            // unknown name and SetValue then throws.
            typeof(GameManager).GetField(f).SetValue(Gm, TestGame.Make(f, ui));
        }
        Gm.WaitBeforeLC = Gm.WaitBeforeLF = 1f;
        Play = TestGame.Make("Play", Gm.ObjectiveDLG.transform).AddComponent<Button>();
        Play.onClick.AddListener(Gm.StartGame);
        Text timer = TestGame.Make("Timer", ui).AddComponent<Text>();
        Timer = TestGame.Make("Value", timer.transform).AddComponent<Text>();
        Player = TestGame.Make("Player").transform;
        Player.tag = "Player";
        // Starts away from the checkpoints at x 10, 20 and onward; the player's collider is what
        // the trigger boxes meet.
        Player.position = new Vector3(0, 0, 50);
        Player.gameObject.AddComponent<BoxCollider>();

        Levels = TestGame.Make("Levels").AddComponent<GameLevels>();
        Levels.Missions = new Level[m_Setups.Length];
        for (int i = 0; i < m_Setups.Length; i++)
        {
            Level level = Levels.Missions[i] = TestGame.Make("Mission" + i, Levels.transform).AddComponent<Level>();
            level.Player = Player;
            level.PlayerSpawnPoint = TestGame.Make("Spawn", level.transform).transform;
            // Each mission gets its own spawn point, at x equal to its index and 5 units back.
            level.PlayerSpawnPoint.position = new Vector3(i, 0, -5);
            level.TimerTxt = timer;
            level.onLevelStart.AddListener(Gm.BeforeStartGame);
            level.LevelCompleteCallBack.AddListener(Gm.LevelCompleted);
            level.LevelCompleteCallBack.AddListener(() => Completed++);
            level.LevelFailCallBack.AddListener(Gm.LevelFailed);
            level.LevelFailCallBack.AddListener(() => Failed++);
            // The setup runs last, so it sees a fully wired level and can add checkpoints or
            // change fields.
            m_Setups[i](level);
        }
    }

    // A checkpoint of the mission: a trigger box, one every 10 units along x.
    public static Level_CheckPoint AddCheckPoint(Level level, Reason on, int kills = 0, int arrests = 0)
    {
        GameObject go = TestGame.Make("CheckPoint", level.transform);
        // Uses the count before appending: the first checkpoint goes to x 10, the second to x 20.
        go.transform.position = new Vector3(10 * (level.LevelCheckPoint.Length + 1), 0, 0);
        go.AddComponent<BoxCollider>().isTrigger = true;
        Level_CheckPoint cp = go.AddComponent<Level_CheckPoint>();
        cp.CompleteOn = on;
        cp.KillsToComplete = kills;
        cp.ArrestToComplete = arrests;
        // LevelCheckPoint must not be null before the first call, since its Length is read above.
        level.LevelCheckPoint = level.LevelCheckPoint.Append(go).ToArray();
        return cp;
    }
}

// The "Menu" scene's mission select: the main menu, the level selection with its pairs of missions
// (0-1, 2-3, 4), locks, ticks (the sixth is the final one), the objective panel with Play, the exit panel.
public sealed class SelectScene
{
    bool m_VideoShown;
    public LevelSelectionScript Script;
    public Button MenuPlay, Forward, Backward, Video, Play;
    public Button[] Levels;

    public static SelectScene Load(bool videoShown = false)
    {
        SelectScene scene = new SelectScene { m_VideoShown = videoShown };
        Host.RegisterScene("Menu", scene.Build);
        Host.RegisterScene("gameplay", () => TestGame.Make("Gameplay"));
        Host.RegisterScene("shootingrange", () => TestGame.Make("Range"));
        Host.LoadScene("Menu");
        Host.Frame();
        return scene;
    }

    static GameObject Panel(string name, Transform parent, bool on)
    {
        GameObject go = TestGame.Make(name, parent);
        go.SetActive(on);
        return go;
    }

    static Button AddButton(Transform parent, UnityAction action, bool on = true)
    {
        Button b = Panel("Button", parent, on).AddComponent<Button>();
        b.onClick.AddListener(action);
        return b;
    }

    void Build()
    {
        Transform root = TestGame.Make("MenuCanvas").transform;
        LevelSelectionScript s = Script = root.gameObject.AddComponent<LevelSelectionScript>();
        string[] panels = "tapPanel MM Loading levelSelection exitPanel objectivePanel lockedPanel notAvalible".Split();
        for (int i = 0; i < panels.Length; i++)
        {
            // Panels are made in this order and only the first three (tapPanel, MM, Loading) start
            // active.
            typeof(LevelSelectionScript).GetField(panels[i]).SetValue(s, Panel(panels[i], root, i < 3));
        }
        s.objectiveText = TestGame.Make("Text", s.objectivePanel.transform).AddComponent<Text>();
        s.objectiveHeading = TestGame.Make("Heading", s.objectivePanel.transform).AddComponent<Text>();
        Play = AddButton(s.objectivePanel.transform, s.PlayBtnPressed);
        // Main menu Play passes levelSelection as the panel to open.
        MenuPlay = AddButton(s.MM.transform, () => s.MainMenuPlayPress(s.levelSelection));
        Transform sel = s.levelSelection.transform;
        s.forwardButton = (Forward = AddButton(sel, s.ForwardButtonPress)).gameObject;
        s.backwardButton = (Backward = AddButton(sel, s.BackwardButtonPress, false)).gameObject;
        s.rewardedVideoButton = (Video = AddButton(sel, s.ShowRewaredVideo, m_VideoShown)).gameObject;
        // Three pair panels, only the first shown; level i goes into pair i / 2, giving 0-1, 2-3
        // and 4.
        s.levelPairs = Enumerable.Range(0, 3).Select(p => Panel("Pair", sel, p == 0)).ToArray();
        // i is the Select lambda's own parameter, so each button's listener keeps its own level
        // number.
        Levels = Enumerable.Range(0, 5).Select(i => AddButton(s.levelPairs[i / 2].transform, () => s.PressLevel(i))).ToArray();
        s.lvl_Buttons = Levels.Select(b => b.gameObject).ToArray();
        s.lvl_locks = Levels.Select(b => Panel("Lock", b.transform, false)).ToArray();
        s.selectedAnim = Levels.Select(b => Panel("Selected", b.transform, false)).ToArray();
        // Six ticks for five level buttons, placed directly on the selection panel rather than
        // under the buttons.
        s.lvl_completed = Enumerable.Range(0, 6).Select(i => Panel("Tick", sel, false)).ToArray();
    }
}
