/*
 * Builds the Gameplay scene in code and wires its objects to each other through fields and event
 * listeners. Build first makes the shared pieces: the game manager with its dialogs, the brain
 * with its face materials, one object holding a disabled progress component per station, and a
 * painter drawing into the head's mask. It then passes these to helpers that add the controls,
 * customer, objectives, timer, booster, colour locks and missions. Later helpers read fields that
 * earlier ones set, so the call order in Build matters. Level flow runs through events: mission
 * start, station events, then GameManager.LevelCompleted, or LevelFailed when time runs out.
 */
using System.Collections.Generic;
using Pelnovel.Managers;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The Gameplay scene as its scene file holds it. One scene serves the five salon levels: GameLevels
/// turns on the mission of GameConstants.LEVELNO, whose onLevelStart starts its station on the brain;
/// each station's end event completes the level through GameManager.
/// </summary>
public static class GameplayScene
{
    /// <summary>
    /// MenuScene uses this name too, and each scene hands it to its AdsManager as
    /// gamePlaySceneName.
    /// </summary>
    public const string Name = "Gameplay";
    /// <summary>
    /// Side in texels of each face material's alpha mask, so every mask is 64 by 64.
    /// </summary>
    public const int MaskSize = 64;
    /// <summary>
    /// This order sets how many makeup textures are asked for per product (ten) and which colour
    /// buttons are built. The last four entries are the colours that BuildColourLocks locks.
    /// </summary>
    public static readonly string[] Colours = { "maroon", "darkpink", "peach", "red", "purple", "pink", "black", "green", "yellow", "teapink" };

    /// <summary>
    /// The steps depend on each other. The painter's target comes from the brain's head material,
    /// BuildColourLocks needs the makeup panel made in BuildStationControls, and BuildMissions
    /// needs the booster and the barber panel.
    /// </summary>
    public static void Build()
    {
        Camera camera = Obj<Camera>("Main Camera");
        camera.tag = "MainCamera";

        // As in MenuScene, the ads wrapper is told which scene is the gameplay scene.
        Obj<AdsManager>("AdsManager").gamePlaySceneName = Name;
        Obj<mAnalyticsManager>("AnalyticsManager");
        Transform canvas = Obj("Canvas").transform;

        GameManager gm = BuildGameManager(canvas);
        mTextureBrain brain = BuildBrain(canvas);
        GameObject manager = BuildManager(brain, gm, canvas);
        Obj<mSoundManager>("SoundManager");
        P3D_Painter painter = Obj<P3D_Painter>("Painter");
        // The painter draws into the head material's alpha mask. The cast holds because
        // FaceMaterial always stores a Texture2D under that name.
        painter.TargetTexture = (Texture2D)brain.materialOfHead.GetTexture("_AlphaMask");
        // 8 by 8 matches the booster's defaultBrushSize; boosting doubles it to 16 by 16.
        painter.Brush.Size = new Vector2(8, 8);

        BuildStationControls(brain, manager, painter, gm, canvas);
        BuildCustomer(brain, camera);
        BuildObjectives(manager, canvas);
        BuildTimer(gm, canvas);
        UpgradeBrushSize booster = BuildBooster(painter, canvas);
        BuildColourLocks(brain.makeUpControls.transform, canvas);

        mTouchParticleSystem touch = Obj<mTouchParticleSystem>("TouchParticles");
        touch.bubbles = Obj("Bubbles", touch.transform, false);
        touch.boosteParticles = Obj("BoostParticles", touch.transform, false);
        // The touch particles are tied to the soap progress component, whichever station the level
        // uses.
        touch.progressManager = manager.GetComponent<mTextureSoapProgress>();

        // Missions come last because their start listeners call into the brain, and the hair cut
        // needs the booster and the barber controls built above.
        BuildMissions(brain, manager, booster, camera, gm, canvas);

        // The scene starts the level's flow once it is loaded: the objective dialog, time stopped.
        Obj<mActionOnEnable>("StartGame").onEnableEvent.AddListener(gm.BeforeStartGame);
    }

    /// <summary>
    /// Builds the game manager with its looping music, click sound and every dialog it shows:
    /// objective, pause, level complete, level fail and rate-us. Each dialog button calls straight
    /// into GameManager.
    /// </summary>
    static GameManager BuildGameManager(Transform canvas)
    {
        GameManager gm = Obj<GameManager>("GameManager");
        Sound(gm.gameObject, "gameplay music", 60f).loop = true;
        gm.WaitBeforeLC = 1f;
        gm.WaitBeforeLF = 1f;
        gm.ButtonClickAudioSource = Sound(Obj("ButtonPress", gm.transform), "click", 0.1f);

        // The dialogs are all made with the false flag, and GameManager decides when each one
        // appears.
        gm.ObjectiveDLG = Obj("ObjectiveDialog", canvas, false);
        gm.ObjectiveText = Label("ObjectiveText", gm.ObjectiveDLG.transform);
        Sound(gm.ObjectiveText.gameObject, "typing", 0.05f);
        // Start on the objective dialog calls StartGame, which follows the dialog that
        // BeforeStartGame brings up.
        Button("Start", gm.ObjectiveDLG.transform, gm.StartGame);

        gm.PauseDLG = Obj("PauseDialog", canvas, false);
        Button("Resume", gm.PauseDLG.transform, gm.Resume);
        Button("Restart", gm.PauseDLG.transform, gm.Restart);
        Button("Home", gm.PauseDLG.transform, gm.Home);
        Button("Pause", canvas, gm.Pause);
        Button("RemoveAds", canvas, () => gm.RemoveAds("remove_ads"));

        gm.LevelCompleteDLG = Obj("LevelCompleteDialog", canvas, false);
        gm.NextButton = Button("Next", gm.LevelCompleteDLG.transform, gm.Next).gameObject;
        gm.HomeButton = Button("Home", gm.LevelCompleteDLG.transform, gm.Home).gameObject;
        // Next and Home share the complete dialog; Home starts off, so Next is the one visible at
        // first.
        gm.HomeButton.SetActive(false);

        gm.LevelFailDLG = Obj("LevelFailDialog", canvas, false);
        // A revived player plays on: the game starts again, so the clock runs and the level can end.
        gm.onRevive.AddListener(gm.StartGame);
        // Revive plays a rewarded video. NoThanks and Restart are the other ways out of the fail
        // dialog.
        Button("Revive", gm.LevelFailDLG.transform, gm.ShowRewaredVideo);
        Button("NoThanks", gm.LevelFailDLG.transform, gm.DontRevive);
        Button("Restart", gm.LevelFailDLG.transform, gm.Restart);

        gm.RateUSDLG = Obj("RateUsDialog", canvas, false);
        Button("Rate", gm.RateUSDLG.transform, gm.RateUs);
        Button("Later", gm.RateUSDLG.transform, gm.RateUsLater);
        gm.Loading = Obj("Loading", canvas, false);
        gm.FadePanel = Obj<Image>("Fade", canvas, false);
        return gm;
    }

    /// <summary>
    /// Each call makes a new material on the two-layer mask shader with its own blank MaskSize
    /// mask. Head, EyeShades and Lips therefore never share a mask texture.
    /// </summary>
    static Material FaceMaterial(string name)
    {
        Material material = new Material(Shader.Find("Salon/TwoLayersThroughMask")) { name = name };
        material.SetTexture("_AlphaMask", new Texture2D(MaskSize, MaskSize) { name = name + " mask" });
        return material;
    }

    /// <summary>
    /// Builds the brain: three face materials, the face textures it switches between, the station
    /// sounds on child objects, and the progress bar on the canvas.
    /// </summary>
    static mTextureBrain BuildBrain(Transform canvas)
    {
        mTextureBrain brain = Obj<mTextureBrain>("Brain");
        brain.tag = "Brain";
        brain.materialOfHead = FaceMaterial("Head");
        brain.materialOfEyeShades = FaceMaterial("EyeShades");
        brain.materialOfLips = FaceMaterial("Lips");
        brain.textureOfCleanFace = Art("clean face");
        brain.textureOfDirtyFace = Art("dirty face");
        brain.textureOfEyeShadeAndLips = Art("eye shade and lips");
        brain.textureOfSoapEyeShadeAndLips = Art("soap eye shade and lips");
        brain.textureOfSoapFace = Art("soap face");
        brain.textureOfPimpleFace = Art("pimple face");
        brain.textureOfAfterPimpleFace = Art("after pimple face");
        brain.textureOfPimpleCream = Art("pimple cream");
        brain.textureOfCleanEyeShades = Art("clean eye shades");

        brain.bubblesSound = Obj("BubblesSound", brain.transform, false);
        // The bubbles, apply-mask and remove-mask sounds loop; the button sound is a short
        // one-shot source.
        Sound(brain.bubblesSound, "bubbles", 2f).loop = true;
        brain.applyMaskSound = Obj("ApplyMaskSound", brain.transform, false);
        Sound(brain.applyMaskSound, "apply mask", 2f).loop = true;
        brain.removeMaskSound = Obj("RemoveMaskSound", brain.transform, false);
        Sound(brain.removeMaskSound, "remove mask", 2f).loop = true;
        brain.buttonSound = Sound(Obj("ButtonSound", brain.transform), "button", 0.1f);
        brain.bubbleFaceParticles = Obj("FaceBubbles", brain.transform, false);

        brain.progressBar = Obj<Slider>("ProgressBar", canvas);
        // The bar starts at 0, and its Fill image is handed to the brain as a separate field.
        brain.progressBar.value = 0f;
        brain.progressBarFiller = Obj<Image>("Fill", brain.progressBar.transform);
        return brain;
    }

    /// <summary>
    /// Creates the one object that holds a progress component for each station. Other helpers fetch
    /// these back with GetComponent, so there must be exactly one of each type here.
    /// </summary>
    static GameObject BuildManager(mTextureBrain brain, GameManager gm, Transform canvas)
    {
        GameObject manager = Obj("Manager");
        manager.tag = "Manager";
        manager.AddComponent<Manager>();
        // The brain turns on the one station the level needs.
        manager.AddComponent<mTextureSoapProgress>().enabled = false;
        manager.AddComponent<mTexturePimpleProgress>().enabled = false;
        mTextureMaskProgress mask = manager.AddComponent<mTextureMaskProgress>();
        mask.enabled = false;
        mask.textureBeforeApplyingMask = Art("before mask");
        mask.textureOfMask = Art("avocado mask");
        mask.textureOfCheeksMask = Art("cheeks mask");
        mask.textureOfAfterMask = Art("after mask");
        mask.textureOfBeforeApplyingCheeks = Art("before cheeks");
        mask.textureOfAfterCheeksMask = Art("after cheeks mask");
        mTextureMakeupProgress makeup = manager.AddComponent<mTextureMakeupProgress>();
        makeup.enabled = false;
        // Art is asked for Colours.Length (ten) textures per product, matching the colour names
        // the makeup buttons pass.
        makeup.textureOfLipsMakeup = Art("lipstick", Colours.Length);
        makeup.textureOfCheeksMakeup = Art("blush", Colours.Length);
        makeup.textureOfEyeShadeMakeup = Art("eye shade", Colours.Length);
        mHairCuttingProgress hair = manager.AddComponent<mHairCuttingProgress>();
        hair.enabled = false;
        // The hair station finishes the level on its own. Its onLevelComplete, with a 2 second
        // delay set on it, is what reaches GameManager.LevelCompleted.
        hair.levelCompleteDelay = 2f;
        hair.onLevelComplete.AddListener(gm.LevelCompleted);
        return manager;
    }

    /// <summary>
    /// Builds one control panel per station under the canvas and links each station's finish to
    /// GameManager.LevelCompleted. Soap, pimple and mask all use the apply-then-wash layout from
    /// WashControls.
    /// </summary>
    static void BuildStationControls(mTextureBrain brain, GameObject manager, P3D_Painter painter, GameManager gm, Transform canvas)
    {
        mTextureSoapProgress soap = manager.GetComponent<mTextureSoapProgress>();
        mTexturePimpleProgress pimple = manager.GetComponent<mTexturePimpleProgress>();
        mTextureMaskProgress mask = manager.GetComponent<mTextureMaskProgress>();
        mTextureMakeupProgress makeup = manager.GetComponent<mTextureMakeupProgress>();
        mHairCuttingProgress hair = manager.GetComponent<mHairCuttingProgress>();
        brain.faceWashControls = Obj("FaceWashControls", canvas, false);
        // The soap and pimple Done buttons are stored on the brain, while the mask's Done button
        // goes on the mask component.
        brain.doneButton = WashControls(brain.faceWashControls.transform, soap.ApplySoap, soap.DoneButtonPress, painter);
        // onFaceWashed ends the level here, and BuildObjectives also uses it to tick the second
        // objective.
        soap.onFaceWashed.AddListener(gm.LevelCompleted);

        brain.pimpleControls = Obj("PimpleControls", canvas, false);
        brain.doneButtonPimple = WashControls(brain.pimpleControls.transform, pimple.ApplyCream, pimple.DoneButtonPress, painter);
        pimple.onFaceWashed.AddListener(gm.LevelCompleted);

        brain.avacadoMaskControls = Obj("AvocadoMaskControls", canvas, false);
        mask.doneButton = WashControls(brain.avacadoMaskControls.transform, mask.ApplyMask, mask.DoneButtonPress, painter);
        mask.onFaceWashed.AddListener(gm.LevelCompleted);

        brain.makeUpControls = Obj("MakeupControls", canvas, false);
        // Each of the ten colours gets a lipstick, eye shade and blush button, 30 in all.
        foreach (string colour in Colours)
        {
            // The lambdas capture c, so each button passes its own colour name, for example
            // "peach".
            string c = colour;
            Button("Lipstick " + c, brain.makeUpControls.transform, () => makeup.ApplyLipStick(c));
            Button("EyeShade " + c, brain.makeUpControls.transform, () => makeup.ApplyEyeShadeOn(c));
            // Only blush also resets the brush to opaque white. Lipstick and eye shade leave the
            // brush colour as it was.
            Button("Blush " + c, brain.makeUpControls.transform, () => makeup.ApplyBlushOn(c), () => painter.Brush.Color = Color.white);
        }
        // Makeup has no finished event to listen to; its Done button calls LevelCompleted
        // directly.
        makeup.doneButton = DoneButton("Done", brain.makeUpControls.transform, gm.LevelCompleted);

        brain.barberControls = Obj("BarberControls", canvas, false);
        brain.doneButtonCutting = DoneButton("Done", brain.barberControls.transform, hair.DoneButtonPress);
        // The hair station's cut event calls back into the same component to finish the level.
        hair.onHairCut.AddListener(hair.LevelIsCompleted);
    }

    // A step painted on and washed off: Apply paints the step's layer on, its first Done switches the
    // brush to washing. Returns the Done button.
    static Button WashControls(Transform panel, UnityEngine.Events.UnityAction apply, UnityEngine.Events.UnityAction done, P3D_Painter painter)
    {
        // Apply sets the brush to (1, 1, 1, 1). Done sets (1, 1, 1, 0), the same white with zero
        // alpha, and also starts the washing sound through the sound manager's instance.
        Button("Apply", panel, apply, () => painter.Brush.Color = Color.white);
        return DoneButton("Done", panel, done, () => mSoundManager.instance.WashingFace(), () => painter.Brush.Color = new Color(1f, 1f, 1f, 0f));
    }

    /// <summary>
    /// Builds the customer: one Animator shared with the expression manager, a voice source with a
    /// one-clip array per mood, and two boxes tagged face and MidBody.
    /// </summary>
    static void BuildCustomer(mTextureBrain brain, Camera camera)
    {
        GameObject customer = Obj("Customer");
        brain.customer = customer;
        Animator animator = customer.AddComponent<Animator>();
        mExpressionsManager expressions = customer.AddComponent<mExpressionsManager>();
        expressions.anim = animator;
        expressions.skinnedMeshRenderer = Obj<SkinnedMeshRenderer>("Body", customer.transform);
        mBehaviourManager behaviour = customer.AddComponent<mBehaviourManager>();
        behaviour.audioManager = Sound(customer, "voice", 1f);
        behaviour.naughtySound = new[] { Clip("giggle") };
        behaviour.enjoySound = new[] { Clip("enjoy") };
        behaviour.painSound = new[] { Clip("ouch") };

        // The face fills the view but for the body at the bottom of the screen.
        GameObject face = Obj("Face", customer.transform);
        face.tag = "face";
        // The box is centred at screen fraction (0.5, 0.575) at depth 2 and measures 4.2 by 1.9.
        // The tools' InstrumentWorkingTag names this face tag.
        face.transform.position = AtScreen(camera, 0.5f, 0.575f, 2f);
        Box(face, new Vector3(4.2f, 1.9f, 0.1f));
        GameObject body = Obj("MidBody", customer.transform);
        body.tag = "MidBody";
        // The body is a thin strip 0.35 tall, centred 7.5% up the screen.
        body.transform.position = AtScreen(camera, 0.5f, 0.075f, 2f);
        Box(body, new Vector3(4.2f, 0.35f, 0.1f));
    }

    /// <summary>
    /// Builds the objective panel, which slides from x -300 to 0. It holds three labels with tick
    /// marks, a fourth haircut label, and a button that toggles the panel.
    /// </summary>
    static void BuildObjectives(GameObject manager, Transform canvas)
    {
        mObjectiveSelection objectives = Obj<mObjectiveSelection>("Objectives", canvas);
        objectives.buttonToPress = Obj("ObjectivePanel", objectives.transform);
        Tween<TweenPosition>(objectives.buttonToPress, new Vector3(-300, 0, 0), Vector3.zero);
        objectives.Obj1 = Label("Objective1", objectives.buttonToPress.transform);
        objectives.Obj2 = Label("Objective2", objectives.buttonToPress.transform);
        objectives.Obj3 = Label("Objective3", objectives.buttonToPress.transform);
        // Only the fourth label gets fixed text here, and it has no tick mark; no listener below
        // ticks a haircut step.
        objectives.Obj4 = Label("Objective4", objectives.buttonToPress.transform, "Give Her A New Haircut.", false);
        objectives.tickMark1 = Obj("Tick1", objectives.Obj1.transform);
        objectives.tickMark2 = Obj("Tick2", objectives.Obj2.transform);
        objectives.tickMark3 = Obj("Tick3", objectives.Obj3.transform);
        Button("ObjectiveButton", canvas, () => objectives.ObjectivePress(objectives.buttonToPress));

        // Each step's own event ticks its objective off.
        mTextureSoapProgress soap = manager.GetComponent<mTextureSoapProgress>();
        mTexturePimpleProgress pimple = manager.GetComponent<mTexturePimpleProgress>();
        mTextureMaskProgress mask = manager.GetComponent<mTextureMaskProgress>();
        mTextureMakeupProgress makeup = manager.GetComponent<mTextureMakeupProgress>();
        // Listeners are added on all four stations, so whichever station fires ticks the matching
        // mark. The pimple cream reports through onSoapApplied.
        soap.onSoapApplied.AddListener(() => objectives.tickMark1.SetActive(true));
        soap.onFaceWashed.AddListener(() => objectives.tickMark2.SetActive(true));
        pimple.onSoapApplied.AddListener(() => objectives.tickMark1.SetActive(true));
        pimple.onFaceWashed.AddListener(() => objectives.tickMark2.SetActive(true));
        mask.onMaskApplied.AddListener(() => objectives.tickMark1.SetActive(true));
        mask.onFaceWashed.AddListener(() => objectives.tickMark2.SetActive(true));
        // Makeup is the only station that uses all three ticks: blush first, lipstick second, eye
        // shade third.
        makeup.onBlushApplied.AddListener(() => objectives.tickMark1.SetActive(true));
        makeup.onLipstickApplied.AddListener(() => objectives.tickMark2.SetActive(true));
        makeup.onEyeShadeApplied.AddListener(() => objectives.tickMark3.SetActive(true));
    }

    /// <summary>
    /// Sets a countdown for every level, adds a time-up panel offering a video or NoThanks, and
    /// makes onTimeUp call GameManager.LevelFailed.
    /// </summary>
    static void BuildTimer(GameManager gm, Transform canvas)
    {
        mClockTimer timer = Obj<mClockTimer>("Timer", canvas);
        timer.textTime = Label("TimeText", timer.transform);
        // One entry per level (MenuScene.Levels, five), each with the same three limits: 3:00,
        // 2:00 and 1:30, that is 180, 120 and 90 seconds.
        timer.levelTimer = new LevelTimer[MenuScene.Levels];
        for (int i = 0; i < timer.levelTimer.Length; i++)
        {
            timer.levelTimer[i] = new LevelTimer
            {
                difficulty = new[]
                {
                    new DifficultyTimer { minutes = 3, seconds = 0 },
                    new DifficultyTimer { minutes = 2, seconds = 0 },
                    new DifficultyTimer { minutes = 1, seconds = 30 }
                }
            };
        }
        timer.gameOverPanel = Obj("TimeUpPanel", canvas, false);
        Button("WatchVideo", timer.gameOverPanel.transform, timer.ShowRewaredVideo);
        Button("NoThanks", timer.gameOverPanel.transform, timer.RejectRewardForRevival);
        timer.onTimeUp.AddListener(gm.LevelFailed);
    }

    /// <summary>
    /// Builds the brush booster. It holds the painter, a default size of 8 by 8 and a boosted size
    /// of 16 by 16, plus its use, count, reward and first-time panels.
    /// </summary>
    static UpgradeBrushSize BuildBooster(P3D_Painter painter, Transform canvas)
    {
        UpgradeBrushSize booster = Obj<UpgradeBrushSize>("Booster", canvas);
        booster.painter = painter;
        booster.defaultBrushSize = new Vector2(8, 8);
        booster.boostedBrushSize = new Vector2(16, 16);
        booster.boosterPanel = Obj("BoosterPanel", booster.transform, false);
        booster.boosterCountText = Label("Count", Obj("CountBadge", booster.boosterPanel.transform, false).transform);
        booster.useBoosterButton = Button("UseBooster", booster.boosterPanel.transform, booster.UseBoost);
        booster.boosterUseButtonFilImage = Obj<FilImage>("Fill", booster.useBoosterButton.transform);
        // The fill object gets both the FilImage component and an Image to draw it.
        booster.boosterUseButtonFilImage.gameObject.AddComponent<Image>();
        booster.boostBlockButton = Button("GetMoreBoosters", booster.boosterPanel.transform, booster.ShowBoosterRewardPanel).gameObject;
        // The reward panel is tweened from zero scale up to full scale.
        booster.boostRewardPanel = Tween<TweenScale>(Obj("BoosterRewardPanel", booster.transform), Vector3.zero, Vector3.one);
        Button("WatchVideo", booster.boostRewardPanel.transform, booster.ShowRewaredVideo);
        Button("Close", booster.boostRewardPanel.transform, booster.HideBoosterRewardPanel);
        booster.firstTimeBoosterPanel = Obj("FirstTimeBoosterPanel", canvas, false);
        Button("GetBooster", booster.firstTimeBoosterPanel.transform, booster.GetBooster);
        // UseNow on the first-time panel calls the same UseBoost as the main use button.
        Button("UseNow", booster.firstTimeBoosterPanel.transform, booster.UseBoost);
        return booster;
    }

    // Some colours are locked until a rewarded video: a lock button over each, named by its colour.
    static void BuildColourLocks(Transform makeupControls, Transform canvas)
    {
        // The lock roots sit under the makeup panel. Four colours across three products make
        // twelve lock buttons, each named by its colour under its product's root.
        mItemsLockHandler locks = Obj<mItemsLockHandler>("ColourLocks", makeupControls);
        string[] locked = { "black", "green", "yellow", "teapink" };
        locks.lipstickLockRoot = Obj("LipstickLocks", makeupControls);
        locks.eyeShadeLockRoot = Obj("EyeShadeLocks", makeupControls);
        locks.blushOnLockRoot = Obj("BlushLocks", makeupControls);
        // Each product gets its own array from LockItems, so the three lists are separate objects
        // with the same colours.
        locks.lipstickLockItems = new LipstickLockItems { lockedColors = LockItems(locked) };
        locks.eyeShadeLockItems = new EyeShadeLockItems { lockedColors = LockItems(locked) };
        locks.blushOnLockItems = new BlushOnLockItems { lockedColors = LockItems(locked) };
        foreach (string colour in locked)
        {
            LockButton(locks, locks.lipstickLockRoot.transform, colour, "LipStick");
            LockButton(locks, locks.eyeShadeLockRoot.transform, colour, "EyeShade");
            LockButton(locks, locks.blushOnLockRoot.transform, colour, "BlushOn");
        }
        locks.rewardedVideoPanel = Obj("UnlockColourPanel", canvas, false);
        Button("WatchVideo", locks.rewardedVideoPanel.transform, locks.ShowRewaredVideo);
        locks.rewardedVideoNotAvaliblePanel = Obj("VideoNotAvailable", canvas, false);
    }

    /// <summary>
    /// Turns colour names into LockedItem entries in the same order; an empty input gives an empty
    /// array.
    /// </summary>
    static LockedItem[] LockItems(string[] colours)
    {
        List<LockedItem> items = new List<LockedItem>();
        foreach (string colour in colours)
        {
            items.Add(new LockedItem { lockedColors = colour });
        }
        return items.ToArray();
    }

    static void LockButton(mItemsLockHandler locks, Transform root, string colour, string rewardType)
    {
        // The variable is set to null first so the second listener can refer to it. The lambda
        // reads button when clicked, after the assignment below has run.
        Button button = null;
        // The third listener joins the product and colour, for example "LipStick" and "black" give
        // "LipStick_black".
        button = Button(colour, root, () => locks.SetRewardType(rewardType), () => locks.SetlockButtonRef(button),
            () => locks.SetCurrentToolToUnlockName(rewardType + "_" + colour));
    }

    /// <summary>
    /// Indexed by mission, 0 to 4, in the same order as the brain start calls in BuildMissions.
    /// MenuScene.Levels must not exceed these five entries, or Objectives[i] throws.
    /// </summary>
    static readonly string[] Objectives =
    {
        "Wash her face: soap it, then rinse it clean.",
        "Treat her pimples: cream them, then rinse it clean.",
        "Give her an avocado mask, then rinse it clean.",
        "Make her up: blush, lipstick and eye shade.",
        "Give her a new haircut."
    };

    /// <summary>
    /// Builds one mission per level under the Levels object. Each mission sets the objective text
    /// on start and then starts its station on the brain. Mission 2 also gets the cucumber placing,
    /// and mission 4 the hair cut.
    /// </summary>
    static void BuildMissions(mTextureBrain brain, GameObject manager, UpgradeBrushSize booster, Camera camera, GameManager gm, Transform canvas)
    {
        GameLevels levels = Obj<GameLevels>("Levels");
        levels.Missions = new Level[MenuScene.Levels];
        for (int i = 0; i < levels.Missions.Length; i++)
        {
            // mission is declared inside the loop, so each start listener captures its own
            // mission.
            Level mission = Obj<Level>("Mission " + i, levels.transform);
            mission.ObjectiveString = Objectives[i];
            // This listener is added before the station start calls below, so on the same event
            // the objective text is set first.
            mission.onLevelStart.AddListener(() => gm.SetObjectiveString(mission.ObjectiveString));
            levels.Missions[i] = mission;
        }
        levels.Missions[0].onLevelStart.AddListener(brain.StartWashingFace);
        levels.Missions[1].onLevelStart.AddListener(brain.StartRemovingPimple);
        levels.Missions[2].onLevelStart.AddListener(brain.StartApplyingAvacadoMask);
        levels.Missions[3].onLevelStart.AddListener(brain.StartApplyingMakeup);
        levels.Missions[4].onLevelStart.AddListener(brain.StartCuttingHairs);

        // The brain's dragging manager is the cucumber placing object that lives under the
        // avocado-mask mission.
        brain.DraggingManager = BuildCucumbers(levels.Missions[2].transform, camera, canvas);
        BuildHairCut(levels.Missions[4].transform, brain, manager, booster, camera);
    }

    /// <summary>
    /// Builds the cucumber drag: two draggable icons in a tray, one spot per eye with a slice shown
    /// on arrival and hidden on tap, and a TakeOff button once both eyes are covered.
    /// </summary>
    static GameObject BuildCucumbers(Transform mission, Camera camera, Transform canvas)
    {
        mScreenToWorldPlacing placing = Obj<mScreenToWorldPlacing>("CucumberPlacing", mission);
        Transform tray = Obj("CucumberTray", canvas).transform;
        placing.iconUsedForDragging = new[] { Obj<DragMe>("Cucumber 1", tray).gameObject, Obj<DragMe>("Cucumber 2", tray).gameObject };
        // The icons are placed by canvas position, 100 pixels apart at the same height.
        placing.iconUsedForDragging[0].transform.position = new Vector3(100, 100, 0);
        placing.iconUsedForDragging[1].transform.position = new Vector3(200, 100, 0);
        GameObject takeOff = Button("TakeOff", canvas, placing.TakeOffItems).gameObject;
        takeOff.SetActive(false);

        foreach (string eye in new[] { "left", "right" })
        {
            GameObject spot = Obj(eye + "Cucumber", placing.transform);
            // The left spot is at 0.4 across and the right at 0.6, both 0.65 up at depth 1.9,
            // slightly nearer than the face at 2.
            spot.transform.position = AtScreen(camera, eye == "left" ? 0.4f : 0.6f, 0.65f, 1.9f);
            Box(spot, new Vector3(0.25f, 0.2f, 0.05f));
            // slice is declared inside the loop, so each eye's listeners switch only their own
            // slice.
            GameObject slice = Obj(eye + " cucumber slice", spot.transform, false);
            if (eye == "left")
            {
                placing.onReachedPointLeftEye.AddListener(() => slice.SetActive(true));
                placing.onTapLeftEye.AddListener(() => slice.SetActive(false));
            }
            else
            {
                placing.onReachedPointRightEye.AddListener(() => slice.SetActive(true));
                placing.onTapRightEye.AddListener(() => slice.SetActive(false));
            }
        }
        // TakeOff stays hidden until the placing reports both eyes covered.
        placing.onPlacedOnBothEyes.AddListener(() => takeOff.SetActive(true));
        return placing.gameObject;
    }

    /// <summary>
    /// Builds the hair cut: a 6 by 2 grid of cuttable pieces, a pool for hair puffs, three strand
    /// layers, and the converter that switches between dummy hands and the scissor and trimmer.
    /// </summary>
    static void BuildHairCut(Transform mission, mTextureBrain brain, GameObject manager, UpgradeBrushSize booster, Camera camera)
    {
        const int columns = 6, rows = 2;
        LevelManager levelManager = Obj<LevelManager>("HairCutManager", mission);
        manager.GetComponent<Manager>().currentLevelManager = levelManager;
        // The twelve pieces added to RemovingHairs below are what the accuracy checker weighs
        // against this 100.
        levelManager.accuracyChecker.TotalRemovingHairWeightage = 100f;

        ObjectPooling puffs = Obj<ObjectPooling>("HairPuffPool", mission);
        puffs.prefab = UnityStandIn.Host.Prefab("HairPuff");
        puffs.poolSize = 8;

        // The hair over the top of the head: each root piece gets a strand from each layer at Start.
        SetHairHierarchy hierarchy = Obj<SetHairHierarchy>("Hair", mission);
        // length is 12 (columns × rows). hairs[0] holds the root pieces, and hairs[1] to hairs[3]
        // get 12 strands each, 36 in all.
        hierarchy.length = columns * rows;
        hierarchy.hairs = new Transform[4];
        hierarchy.hairs[0] = Obj("HairPieces", hierarchy.transform).transform;
        for (int layer = 1; layer < 4; layer++)
        {
            hierarchy.hairs[layer] = Obj("HairLayer " + layer, hierarchy.transform).transform;
            for (int i = 0; i < hierarchy.length; i++)
            {
                Obj("Strand " + layer + "." + i, hierarchy.hairs[layer]);
            }
        }
        Material foam = new Material(Shader.Find("Salon/Foam")) { name = "foam" };
        int hairLayer = LayerMask.NameToLayer("Camera1");
        for (int r = 0; r < rows; r++)
        {
            for (int c = 0; c < columns; c++)
            {
                GameObject piece = Obj("Hair " + r + "." + c, hierarchy.hairs[0]);
                // Each piece goes on the Camera1 layer, which the instrument controller's mask
                // leaves out further down.
                piece.layer = hairLayer;
                // Pieces are placed by screen fraction. x = 0.3 + 0.08c runs from 0.30 to 0.70
                // over six columns, and y = 0.78 + 0.1r gives 0.78 and 0.88.
                piece.transform.position = AtScreen(camera, 0.3f + 0.08f * c, 0.78f + 0.1f * r, 1.95f);
                Box(piece, new Vector3(0.18f, 0.15f, 0.12f));
                piece.AddComponent<MeshFilter>();
                piece.AddComponent<MeshRenderer>();
                Triggerr1 trigger = piece.AddComponent<Triggerr1>();
                // These tags match the blade tags that Tool sets on each tool's Edge child, so the
                // pieces respond to those two edges.
                trigger.HairTags = new List<string> { "Scissor", "Trimmer" };
                trigger.HairParticlePool = puffs;
                trigger.generateParticles = true;
                trigger.foamMaterial = foam;
                levelManager.accuracyChecker.RemovingHairs.Add(piece);
            }
        }

        ControllerConverter converter = Obj<ControllerConverter>("ControllerConverter", mission);
        converter.BarberControlPenal = Obj("BarberPanel", brain.barberControls.transform, false);
        converter.SwitchHandBtn = Button("SwitchHands", brain.barberControls.transform, converter.SwitchHands).gameObject;
        // The switch-hands button starts hidden inside the barber controls.
        converter.SwitchHandBtn.SetActive(false);
        converter.dummyHandController = Obj<DummyHands>("DummyHands", mission);
        converter.dummyHandController.anim = converter.dummyHandController.gameObject.AddComponent<Animator>();
        converter.instrumentController = Obj<InstrumentController>("InstrumentController", mission, false);
        // The controller is made with the false flag and gets a link back to its converter.
        converter.instrumentController.converter = converter;
        // Tools snap onto the head; the hair's own layer is left out so the ray reaches it.
        converter.instrumentController.mask = ~(1 << hairLayer);

        Transform tools = Obj("Tools", mission).transform;
        // The tools sit at 0.85 across and 0.3 up, at depth 1.5.
        tools.position = AtScreen(camera, 0.85f, 0.3f, 1.5f);
        Scissor scissor = Obj<Scissor>("Scissor", tools, false);
        scissor.scissorAnimations = new[] { Obj<Animation>("LeftBlade", scissor.transform), Obj<Animation>("RightBlade", scissor.transform) };
        // Hold pose 0 goes to the scissor and 1 to the trimmer, the same order as the instruments
        // array below.
        Tool(scissor, "Scissor", 0);
        scissor.raycastLength = 50f;
        scissor.DragPositionOffset = new Vector3(0, 0, 1.9f);
        Trimmer trimmer = Obj<Trimmer>("Trimmer", tools, false);
        Tool(trimmer, "Trimmer", 1);
        trimmer.rotationSpeed = 5f;
        trimmer.DragPositionOffset = new Vector3(0, 0, 1.9f);
        converter.instruments = new Instrument[] { scissor, trimmer };

        // The booster switches between these two scissor blades; the default blade starts on and
        // the boosted blade starts off.
        booster.defaultBlade = Obj("DefaultBlade", scissor.transform);
        booster.boosterBlade = Obj("BoosterBlade", scissor.transform, false);
    }

    /// <summary>
    /// Fits an instrument: a sound named from its tag (Scissor gives "scissor sound"), the face as
    /// its working tag, a Grip child as its IK target, and an Edge child tagged with the tool name
    /// whose box is its only triggering collider.
    /// </summary>
    static void Tool(Instrument tool, string tag, int holdPose)
    {
        Sound(tool.gameObject, tag.ToLower() + " sound", 0.5f);
        tool.InstrumentWorkingTag = "face";
        tool.IKTarget = Obj(tag + "Grip", tool.transform).transform;
        tool.HoldPoseIndex = holdPose;
        GameObject blade = Obj(tag + "Edge", tool.transform);
        blade.tag = tag;
        tool.TriggeringColliders = new Collider[] { Box(blade, new Vector3(0.15f, 0.15f, 0.3f), true) };
    }
}
