/*
 * Plays salon levels 0 to 4 through the SalonScene helpers and checks each job and the rules under
 * them. Play loads the level with a fixed random seed and presses Start. Strokes swipes across the
 * face and waits out the progress check, and Press fails the test if a button cannot be pressed.
 * Levels 0 to 3 are painted stations: face wash, pimple cream, avocado mask and makeup. Level 4 is
 * the hair cut. Check, Bar and Count drive the station and accuracy rules directly.
 */
using System.IO;
using System.Linq;
using BayatGames.SaveGamePro;
using GameAnalyticsSDK;
using Pelnovel.Managers;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static SalonScene;

// The salon's jobs, then the rules they rest on.
public class SalonTests
{
    // ---- the painted stations ----

    [Fact]
    public void FaceWash_SoapOnThenWashedOff_CompletesTheLevel()
    {
        TestGame.Launch();
        Play(0);
        mTextureBrain brain = Brain;
        mObjectiveSelection objectives = Find<mObjectiveSelection>();
        // Level 0 starts on the soap step with its controls up, and layer 2 of the head material
        // holds the dirty face.
        Assert.True(Find<mTextureSoapProgress>().enabled && brain.faceWashControls.activeSelf);
        OffOn(Find<mTextureSoapProgress>());
        Assert.Same(brain.textureOfDirtyFace, Layer(brain.materialOfHead, 2));

        // Apply puts the soap texture on layer 1, which the strokes then paint into the alpha
        // mask.
        Press("FaceWashControls", "Apply");
        Assert.Same(brain.textureOfSoapFace, Layer(brain.materialOfHead, 1));
        Vector2 finger = Hands.OnScreen(0.5f, 0.9f);
        // While the mouse is held, the bubbles and their sound are on, placed where the finger's
        // screen point meets depth 0.4. Letting go turns both off.
        Host.SetMouse(finger, true);
        Host.Frame();
        mTouchParticleSystem touch = Find<mTouchParticleSystem>();
        Assert.True(brain.bubblesSound.activeSelf && touch.bubbles.activeSelf);
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(finger.x, finger.y, 0.4f)), touch.bubbles.transform.position);
        Host.SetMouse(finger, false);
        Host.Frame();
        Assert.False(brain.bubblesSound.activeSelf || touch.bubbles.activeSelf);

        // Two strokes put the bar between 0.4 and 0.6 with Done still off. A third turns Done on,
        // starts the bubble particles and takes the bar past 0.6.
        Strokes(0.2f, 0.4f);
        Assert.False(On("FaceWashControls"));
        Assert.InRange(brain.progressBar.value, 0.4f, 0.6f);
        Strokes(0.6f);
        Assert.True(On("FaceWashControls") && brain.bubbleFaceParticles.activeSelf);
        Assert.True(brain.progressBar.value > 0.6f);

        // Done reveals the whole mask (HasAlphaPixels 100), swaps in the clean face and ticks the
        // first objective. Washing then starts with Done off again.
        Press("FaceWashControls", "Done");
        Assert.Equal(100f, Mask.HasAlphaPixels());
        Assert.Same(brain.textureOfCleanFace, Layer(brain.materialOfHead, 2));
        Assert.False(On("FaceWashControls"));
        Assert.True(objectives.tickMark1.activeSelf);

        // Three washing strokes wipe enough for Done. Pressing it hides the mask to 0 and ticks
        // the second objective, and the complete dialog follows about a second later.
        Strokes(0.2f, 0.5f, 0.8f);
        Assert.True(On("FaceWashControls"));
        Assert.True(brain.progressBar.value > 0.9f);
        Press("FaceWashControls", "Done");
        Assert.Equal(0f, Mask.HasAlphaPixels());
        Assert.True(objectives.tickMark2.activeSelf);
        Host.Run(1.1f);
        Assert.True(GameManager.instance.LevelCompleteDLG.activeSelf);
    }

    [Fact]
    public void PimpleCream_PaintedThenWashed_SoundFollowsTheStep()
    {
        TestGame.Launch();
        Play(1);
        mTextureBrain brain = Brain;
        // Level 1 starts on the pimple step, and the soap step and its controls stay off.
        Assert.True(Find<mTexturePimpleProgress>().enabled && brain.pimpleControls.activeSelf);
        OffOn(Find<mTexturePimpleProgress>());
        Assert.False(Find<mTextureSoapProgress>().enabled || brain.faceWashControls.activeSelf);

        // Apply sets the pimple face on layer 2 and the cream on layer 1. Holding the mouse plays
        // the apply sound, not the bubbles.
        Press("PimpleControls", "Apply");
        Assert.Same(brain.textureOfPimpleFace, Layer(brain.materialOfHead, 2));
        Assert.Same(brain.textureOfPimpleCream, Layer(brain.materialOfHead, 1));
        Host.SetMouse(Hands.OnScreen(0.5f, 0.9f), true);
        Host.Frame();
        Assert.True(brain.applyMaskSound.activeSelf);
        Assert.False(brain.bubblesSound.activeSelf);
        Host.SetMouse(Hands.OnScreen(0.5f, 0.9f), false);
        Host.Frame();
        Assert.False(brain.applyMaskSound.activeSelf);

        Strokes(0.2f, 0.4f, 0.6f);
        // Done after three strokes shows the after pimple face and a fully revealed mask. From
        // then on, a press plays the remove sound instead.
        Press("PimpleControls", "Done");
        Assert.Same(brain.textureOfAfterPimpleFace, Layer(brain.materialOfHead, 2));
        Assert.Equal(100f, Mask.HasAlphaPixels());
        Assert.False(On("PimpleControls"));
        Host.SetMouse(Hands.OnScreen(0.5f, 0.9f), true);
        Host.Frame();
        Assert.True(brain.removeMaskSound.activeSelf);
        Assert.False(brain.applyMaskSound.activeSelf);

        // Three washing strokes and Done clear the mask and complete the level.
        Strokes(0.2f, 0.5f, 0.8f);
        Press("PimpleControls", "Done");
        Assert.Equal(0f, Mask.HasAlphaPixels());
        Host.Run(1.1f);
        Assert.True(GameManager.instance.LevelCompleteDLG.activeSelf);
    }

    [Fact]
    public void AvocadoMask_PaintedCucumbersPlacedAndTakenOff_ThenWashed()
    {
        TestGame.Launch();
        Play(2);
        mTextureBrain brain = Brain;
        mTextureMaskProgress mask = Find<mTextureMaskProgress>();
        mScreenToWorldPlacing placing = Find<mScreenToWorldPlacing>();
        // Level 2 also needs the dragging manager active for the cucumber icons. The counters
        // below track each event the mask and placing scripts raise.
        Assert.True(mask.enabled && brain.avacadoMaskControls.activeSelf && brain.DraggingManager.activeInHierarchy);
        OffOn(mask);
        int maskApplied = 0, washed = 0, both = 0, tapLeft = 0, tapRight = 0;
        mask.onMaskApplied.AddListener(() => maskApplied++);
        mask.onFaceWashed.AddListener(() => washed++);
        placing.onPlacedOnBothEyes.AddListener(() => both++);
        placing.onTapLeftEye.AddListener(() => tapLeft++);
        placing.onTapRightEye.AddListener(() => tapRight++);

        // Apply, three strokes and Done raise onMaskApplied once, show the after mask texture on
        // layer 2 and reveal the whole mask.
        Press("AvocadoMaskControls", "Apply");
        Assert.Same(mask.textureOfMask, Layer(brain.materialOfHead, 1));
        Strokes(0.2f, 0.4f, 0.6f);
        Press("AvocadoMaskControls", "Done");
        Assert.Equal(1, maskApplied);
        Assert.Same(mask.textureOfAfterMask, Layer(brain.materialOfHead, 2));
        Assert.Equal(100f, Mask.HasAlphaPixels());

        // Dragging the left icon to the left eye hides it and creates the left cucumber slice,
        // while the right icon stays. With both eyes placed, onPlacedOnBothEyes is raised once.
        GameObject left = placing.iconUsedForDragging[0], right = placing.iconUsedForDragging[1];
        Hands.DragIcon(left, new Vector2(0.4f, 0.65f));
        Assert.False(left.activeSelf);
        Assert.True(GameObject.Find("left cucumber slice") && right.activeSelf);
        Assert.Equal(0, both);
        Hands.DragIcon(right, new Vector2(0.6f, 0.65f));
        Host.Run(0.5f);
        Assert.False(right.activeSelf);
        Assert.Equal(1, both);
        // After TakeOff, two taps on the left eye and one on the right raise each tap event once,
        // so a second tap on the same eye adds nothing.
        Press("Canvas", "TakeOff");
        Hands.Tap(new Vector2(0.4f, 0.65f));
        Hands.Tap(new Vector2(0.4f, 0.65f));
        Hands.Tap(new Vector2(0.6f, 0.65f));
        Assert.Equal(1, tapLeft);
        Assert.Equal(1, tapRight);

        // The wash then raises onFaceWashed once and clears the mask.
        Strokes(0.2f, 0.5f, 0.8f);
        Press("AvocadoMaskControls", "Done");
        Assert.Equal(1, washed);
        Assert.Equal(0f, Mask.HasAlphaPixels());
        Host.Run(1.1f);
        Assert.True(GameManager.instance.LevelCompleteDLG.activeSelf);
    }

    [Fact]
    public void Makeup_LipsAndEyesAtOnce_BlushPaintedUntilDone()
    {
        TestGame.Launch();
        Play(3);
        mTextureBrain brain = Brain;
        mTextureMakeupProgress makeup = Find<mTextureMakeupProgress>();
        mObjectiveSelection objectives = Find<mObjectiveSelection>();
        Assert.True(makeup.enabled && brain.makeUpControls.activeSelf);
        OffOn(makeup);

        // Lips and eyes take colours in either order without ending each other. The last choice,
        // silver, lands on layers 1 and 2 of each material: index 3 of the lip textures and index
        // 4 of the eye shade textures. Objectives 2 and 3 are ticked.
        Press("MakeupControls", "Lipstick red");
        Press("MakeupControls", "EyeShade purple");
        makeup.ApplyLipStick("silver");
        makeup.ApplyEyeShadeOn("silver");
        Assert.Same(makeup.textureOfLipsMakeup[3], Layer(brain.materialOfLips, 1));
        Assert.Same(makeup.textureOfLipsMakeup[3], Layer(brain.materialOfLips, 2));
        Assert.Same(makeup.textureOfEyeShadeMakeup[4], Layer(brain.materialOfEyeShades, 1));
        Assert.Same(makeup.textureOfEyeShadeMakeup[4], Layer(brain.materialOfEyeShades, 2));
        Assert.True(objectives.tickMark2.activeSelf && objectives.tickMark3.activeSelf);

        // A stroke before Blush paints the mask, and choosing Blush pink clears it again. The
        // cheek texture at index 5 goes on layer 1, the clean face on layer 2, and objective 1 is
        // ticked.
        Strokes(0.5f);
        Assert.True(Mask.HasAlphaPixels() > 0f);
        Press("MakeupControls", "Blush pink");
        Assert.Equal(0f, Mask.HasAlphaPixels());
        Assert.Same(makeup.textureOfCheeksMakeup[5], Layer(brain.materialOfHead, 1));
        Assert.Same(brain.textureOfCleanFace, Layer(brain.materialOfHead, 2));
        Assert.True(objectives.tickMark1.activeSelf);
        // Two blush strokes leave Done off; a third turns it on, and Done completes the level.
        Strokes(0.45f, 0.6f);
        Assert.False(On("MakeupControls"));
        Strokes(0.75f);
        Press("MakeupControls", "Done");
        Host.Run(1.1f);
        Assert.True(GameManager.instance.LevelCompleteDLG.activeSelf);

        // StartCuttingHairs moves to the hair cut, turning its progress and barber controls on and
        // makeup's off.
        brain.StartCuttingHairs();
        Assert.True(Find<mHairCuttingProgress>().enabled && brain.barberControls.activeSelf);
        Assert.False(makeup.enabled || brain.makeUpControls.activeSelf);
    }

    // ---- colour locks ----

    [Fact]
    public void ColourLock_VideoUnlocksAndSaves_NewStartLoads_NoVideoPanel()
    {
        TestGame.Launch();
        Play(3);
        mItemsLockHandler locks = Find<mItemsLockHandler>();
        // There are four lipstick lock buttons. Pressing the black one sets the reward type to
        // UnlockLipStick and opens the video panel.
        Assert.Equal(4, locks.lipstickLockButtons.Length);
        Press("LipstickLocks", "black");
        Assert.Equal(RewardType.UnlockLipStick, AdsManager.Instance.rewardType);
        Assert.True(locks.rewardedVideoPanel.activeSelf);
        // The watched video unlocks black lipstick only; green lipstick and black eye shade stay
        // locked. A design event is recorded, and the list saved under lipstickLockItems has its
        // first colour unlocked.
        Press("UnlockColourPanel", "WatchVideo");
        Host.Frame();
        Assert.False(Shown("LipstickLocks", "black") || locks.rewardedVideoPanel.activeSelf);
        Assert.True(Shown("LipstickLocks", "green") && Shown("EyeShadeLocks", "black"));
        Assert.Contains("RewardedVideo:Makeup_Gameplay_Screen:LipStick_black_VideoCompleted", GameAnalytics.designEvents);
        Assert.False(SaveGame.Load<LipstickLockItems>("lipstickLockItems", null).lockedColors[0].isLocked);

        // With no video, the eye shade lock stays, the not available panel shows and the video
        // panel closes.
        ConsoliAds.Instance.rewardedVideoAvailable = false;
        Press("EyeShadeLocks", "green");
        Press("UnlockColourPanel", "WatchVideo");
        Host.Run(0.1f);
        Assert.True(locks.rewardedVideoNotAvaliblePanel.activeSelf && Shown("EyeShadeLocks", "green"));
        Assert.False(locks.rewardedVideoPanel.activeSelf);

        // A new launch on the same data folder loads the saved unlock: black lipstick is open and
        // green still locked.
        Relaunch();
        Play(3);
        Assert.False(Shown("LipstickLocks", "black"));
        Assert.True(Shown("LipstickLocks", "green"));
    }

    // ---- the hair cut ----

    [Fact]
    public void HairCut_ToolEquipped_FastStrokesCut_AccuracyTurnsDoneOn_Completes()
    {
        TestGame.Launch();
        Play(4);
        ControllerConverter converter = Find<ControllerConverter>();
        // Instrument 0, the scissors, starts equipped on the right hand target. SwitchHands swaps
        // in instrument 1 on the left target, clears the right, sets LeftHoldIndex to 1 and hides
        // the scissors.
        Instrument scissor = converter.instruments[0], trimmer = converter.instruments[1];
        DummyHands hands = converter.dummyHandController;
        AccuracyCalculator accuracy = Manager.manager.currentLevelManager.accuracyChecker;
        mHairCuttingProgress cutting = Find<mHairCuttingProgress>();
        int completed = 0;
        cutting.onLevelComplete.AddListener(() => completed++);
        Assert.True(cutting.enabled && Brain.barberControls.activeSelf);
        OffOn(cutting);
        // Every removable piece starts with three children.
        Assert.All(accuracy.RemovingHairs, h => Assert.Equal(3, h.transform.childCount));

        Assert.Same(scissor, converter.curInstrument);
        Assert.Same(scissor.IKTarget, hands.RightTarget);
        Assert.True(scissor.gameObject.activeSelf && converter.BarberControlPenal.activeSelf);
        Press("BarberControls", "SwitchHands");
        Assert.Same(trimmer, converter.curInstrument);
        Assert.Same(trimmer.IKTarget, hands.LeftTarget);
        Assert.Null(hands.RightTarget);
        Assert.Equal(1, hands.anim.GetInteger("LeftHoldIndex"));
        Assert.False(scissor.gameObject.activeSelf);
        // Switching back restores the scissors. Shift then hides them with the controller and
        // panel, and a second Shift shows them again.
        Press("BarberControls", "SwitchHands");
        converter.Shift();
        Assert.False(scissor.gameObject.activeSelf || converter.instrumentController.gameObject.activeSelf || converter.BarberControlPenal.activeSelf);
        converter.Shift();
        Assert.True(scissor.gameObject.activeSelf && converter.instrumentController.gameObject.activeSelf);

        // A finger held still on a piece: the scissors sit on the head under it, not cutting.
        Vector3 rest = scissor.transform.localPosition;
        Finger(TouchPhase.Began, 0.3f, 0.78f, id: 1);
        Finger(TouchPhase.Stationary, 0.3f, 0.78f, id: 1);
        Host.Run(0.2f);
        Assert.True(scissor.Using);
        Assert.Equal(1, scissor.source.playCount); // its sound plays on, not restarted each frame
        // The finger is at x 0.3 of the screen, so the scissors' screen point must be 0.3 of the
        // width, checked to whole pixels.
        Assert.Equal(0.3f * Screen.width, Camera.main.WorldToScreenPoint(scissor.transform.position).x, 0);
        Assert.InRange(scissor.transform.position.z, 1.94f, 1.96f);
        Assert.False(scissor.TriggeringColliders[0].enabled);
        // After the finger lifts and touches are cleared, 1.5 s is enough for the scissors to stop
        // and return to the rest position recorded before.
        Finger(TouchPhase.Ended, 0.3f, 0.78f, id: 1);
        Host.SetTouches();
        Host.Run(1.5f);
        Assert.False(scissor.Using);
        Assert.Equal(rest, scissor.transform.localPosition);

        // A slow stroke moves them without cutting; fast ones cut the pieces they pass, each with a puff.
        Column(0.7f, 130);
        Assert.All(accuracy.RemovingHairs, h => Assert.True(h.activeSelf));
        Column(0.3f, 15);
        Assert.False(accuracy.RemovingHairs[0].activeSelf || accuracy.RemovingHairs[6].activeSelf);
        Assert.True(accuracy.RemovingHairs[1].activeSelf);
        Transform[] puffs = Object.FindObjectsOfType<Transform>().Where(t => t.name == "HairPuff(Clone)").ToArray();
        Assert.Equal(2, puffs.Length);
        Assert.Contains(puffs, p => p.position == accuracy.RemovingHairs[0].transform.position);
        // Four more fast columns, at x 0.38, 0.46, 0.54 and 0.62, cut further pieces.
        for (int column = 1; column < 5; column++)
        {
            Column(0.3f + 0.08f * column, 15);
        }
        Host.Run(2.5f);
        // After the 2.5 s check, accuracy is 10 × 100 / 12, about 83.33, the figure for 10 of 12
        // pieces. It holds 2 s later, and the bar sits between 0.75 and 0.84 with Done on.
        Assert.Equal(10 * 100f / 12, accuracy.Accuracy, 3);
        Host.Run(2f);
        Assert.Equal(10 * 100f / 12, accuracy.Accuracy, 3);
        Assert.True(On("BarberControls"));
        Assert.InRange(Brain.progressBar.value, 0.75f, 0.84f);

        // Done hides every piece. onLevelComplete fires between 1.9 s and 2.1 s later, and the
        // complete dialog one second after that.
        Press("BarberControls", "Done");
        Assert.All(accuracy.RemovingHairs, h => Assert.False(h.activeSelf));
        Host.Run(1.9f);
        Assert.Equal(0, completed);
        Host.Run(0.2f);
        Assert.Equal(1, completed);
        Host.Run(1f);
        Assert.True(GameManager.instance.LevelCompleteDLG.activeSelf);
    }

    [Fact]
    public void HairCut_TrimmerCutsStillNotDownward_BrushFoamsPieces()
    {
        TestGame.Launch();
        Play(4);
        AccuracyCalculator accuracy = Manager.manager.currentLevelManager.accuracyChecker;
        // With the trimmer equipped, a fast column that the scissors would cut leaves pieces 0 and
        // 6.
        Press("BarberControls", "SwitchHands");
        Host.Frame();

        Column(0.3f, 15);
        Assert.True(accuracy.RemovingHairs[0].activeSelf && accuracy.RemovingHairs[6].activeSelf);
        Host.Run(1.5f);
        // Held still at y 0.88, the trimmer removes piece 6. Moving down 0.1 of the screen onto
        // piece 0 does not remove it.
        Finger(TouchPhase.Began, 0.3f, 0.88f, id: 1);
        Finger(TouchPhase.Stationary, 0.3f, 0.88f, id: 1);
        Host.Run(0.1f);
        Assert.False(accuracy.RemovingHairs[6].activeSelf);
        Finger(TouchPhase.Moved, 0.3f, 0.78f, -0.1f, 1);
        Host.Run(0.1f);
        Assert.True(accuracy.RemovingHairs[0].activeSelf);
        Finger(TouchPhase.Ended, 0.3f, 0.78f, id: 1);
        Host.SetTouches();

        // The brush foams the pieces it touches; the scene's count reached ends the step, once.
        GameObject a = accuracy.RemovingHairs[4], b = accuracy.RemovingHairs[10];
        int foamed = 0;
        // The brush is a thin trigger, 0.05 wide and 0.3 tall, centred between pieces 4 and 10, so
        // it touches those two and not piece 5.
        Host.Build(() =>
        {
            FoamChecker checker = TestGame.Make("FoamChecker").AddComponent<FoamChecker>();
            checker.foamCountToComplete = 2;
            checker.onFoamCompleted.AddListener(() => foamed++);
            GameObject brush = TestGame.Make("Brush");
            brush.tag = "Brush";
            brush.transform.position = (a.transform.position + b.transform.position) / 2;
            BoxCollider box = brush.AddComponent<BoxCollider>();
            box.size = new Vector3(0.05f, 0.3f, 0.1f);
            box.isTrigger = true;
        });
        // Two foamed pieces meet foamCountToComplete 2, so the event fires once. The pieces stay
        // active with the foam material, and piece 5 has none.
        Host.Run(0.1f);
        Assert.Equal(1, foamed);
        Assert.Equal(2, FoamChecker.foam.foamCount);
        Assert.Equal("foam", a.GetComponent<MeshRenderer>().material.name);
        Assert.True(a.activeSelf && b.activeSelf);
        Assert.Null(accuracy.RemovingHairs[5].GetComponent<MeshRenderer>().material);
        Assert.Empty(Host.Errors);
    }

    // ---- booster, countdown, objectives, customer ----

    [Fact]
    public void Booster_OfferAfter15s_UseEnlargesBrushFor5s_VideoAddsOne()
    {
        TestGame.Launch();
        // With boostOffer true, FirstTimeBoost is left unset so the offer can come; the level
        // starts with one booster.
        Play(0, boostOffer: true);
        UpgradeBrushSize booster = Find<UpgradeBrushSize>();
        P3D_Painter painter = Find<P3D_Painter>();
        Image fill = booster.boosterUseButtonFilImage.GetComponent<Image>();
        int shown = 0, completed = 0;
        booster.getMoreBoosterEvents.RewardAdShown.AddListener(() => shown++);
        booster.getMoreBoosterEvents.RewardAdCompleted.AddListener(() => completed++);
        Assert.Equal("1", booster.boosterCountText.text);

        // The offer panel is not up at 14.5 s and is up by 15.5 s, with the game paused at
        // timeScale 0.
        Host.Run(14.5f, 0.25f);
        Assert.False(booster.firstTimeBoosterPanel.activeSelf);
        Host.Run(1f, 0.25f);
        Assert.True(booster.firstTimeBoosterPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // GetBooster resumes time, adds one booster, saves FirstTimeBoost and counts as a
        // completed reward.
        Press("FirstTimeBoosterPanel", "GetBooster");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("2", booster.boosterCountText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeBoost"));
        Assert.Equal(1, completed);

        Press("FaceWashControls", "Apply");
        // Using a booster takes the count from 2 to 1 and disables the button. One stroke at mid
        // height then paints 25 percent of the mask with the enlarged brush.
        Press("BoosterPanel", "UseBooster");
        Assert.Equal("1", booster.boosterCountText.text);
        Assert.False(booster.useBoosterButton.interactable);
        Hands.Swipe(new Vector2(0.02f, 0.5f), new Vector2(0.98f, 0.5f), 20, mouse: true);
        Assert.Equal(25f, Mask.HasAlphaPixels());
        // The fill is about half at 2 s. By 4.8 s the brush is back at 8 x 8, the button is usable
        // again and the fill is full.
        Host.Run(2f);
        Assert.InRange(fill.fillAmount, 0.4f, 0.6f);
        Host.Run(2.8f);
        Assert.Equal(new Vector2(8, 8), painter.Brush.Size);
        Assert.True(booster.useBoosterButton.interactable);
        Assert.Equal(1f, fill.fillAmount);

        // A booster video adds one and completes a second reward but is no revival: the clock
        // gains no time and revived stays false.
        mClockTimer clock = Find<mClockTimer>();
        float second = clock.second;
        Press("BoosterRewardPanel", "WatchVideo");
        Assert.Equal(1, shown);
        Host.Frame();
        Assert.Equal("2", booster.boosterCountText.text);
        Assert.Equal(2, completed);
        Assert.True(clock.second <= second && !GameManager.instance.revived); // it was no revival
    }

    [Fact]
    public void Countdown_LevelsTime_VideoAdds20sOnce_ThenTimeUpFails()
    {
        TestGame.Launch();
        // Hard difficulty is set after the scene loads and before Start is pressed.
        Play(0, loaded: () => AdsManager.Instance.difficultyType = DifficultyType.Hard);
        mClockTimer timer = Find<mClockTimer>();
        int timeUp = 0;
        timer.onTimeUp.AddListener(() => timeUp++);
        Host.Run(1.5f);
        Assert.Equal("1:28", timer.textTime.text);
        Host.Run(30f, 0.25f);
        Assert.Equal("0:57", timer.textTime.text);
        // While startGame is false for 5 s the clock is meant to hold. 57 s more runs it out: the
        // game over panel shows, onTimeUp has not fired, and the text stays frozen.
        GameConstants.startGame = false;
        Host.Run(5f, 0.25f);
        GameConstants.startGame = true;
        Host.Run(57f, 0.25f);
        Assert.True(timer.gameOverPanel.activeSelf);
        Assert.Equal(0, timeUp);
        string frozen = timer.textTime.text;
        Host.Run(2f, 0.25f);
        Assert.Equal(frozen, timer.textTime.text);

        // The video adds 20 s once. When those run out, onTimeUp fires, the timer and panel hide,
        // and the fail dialog follows.
        Press("TimeUpPanel", "WatchVideo");
        Host.Run(0.1f);
        Assert.False(timer.gameOverPanel.activeSelf);
        Assert.Equal("0:20", timer.textTime.text);
        Host.Run(21f, 0.25f);
        Assert.Equal(1, timeUp);
        Assert.False(timer.gameObject.activeSelf || timer.gameOverPanel.activeSelf);
        Host.Run(1.1f);
        Assert.True(GameManager.instance.LevelFailDLG.activeSelf);
    }

    [Fact]
    public void Objectives_LevelsTexts_TicksOff_SlidesBackAfter4s_Toggles()
    {
        TestGame.Launch();
        Play(3);
        mObjectiveSelection objectives = Find<mObjectiveSelection>();
        Transform panel = objectives.buttonToPress.transform;
        Assert.Equal(new[] { "Apply Blush On Cheeks.", "Apply Lipstick On Lips.", "Apply Eye Shade On Eyes." }, new[] { objectives.Obj1.text, objectives.Obj2.text, objectives.Obj3.text });
        Assert.False(objectives.tickMark1.activeSelf || objectives.tickMark2.activeSelf || objectives.tickMark3.activeSelf);
        // The panel stays in place at 3.5 s and has slid to x -300 by 4.6 s. Each ObjectiveButton
        // press then slides it in or out within 0.6 s.
        Host.Run(3.5f);
        Assert.Equal(Vector3.zero, panel.localPosition);
        Host.Run(1.1f);
        Assert.Equal(new Vector3(-300, 0, 0), panel.localPosition);

        Press("Canvas", "ObjectiveButton");
        Host.Run(0.6f);
        Assert.Equal(Vector3.zero, panel.localPosition);
        Press("Canvas", "ObjectiveButton");
        Host.Run(0.6f);
        Assert.Equal(new Vector3(-300, 0, 0), panel.localPosition);
    }

    [Fact]
    public void Customer_Blinks_ReactsToBodyDrag_LooksAround_Pain()
    {
        TestGame.Launch();
        Play(0);
        mExpressionsManager face = Brain.customer.GetComponent<mExpressionsManager>();
        mBehaviourManager behaviour = Brain.customer.GetComponent<mBehaviourManager>();
        SkinnedMeshRenderer body = face.skinnedMeshRenderer;

        // A drag on the body: a smile or a wink, a clip after a delay, over after 2 s; again next time.
        Hold(0.5f, 0.075f, 0.5f);
        Assert.True(body.GetBlendShapeWeight(0) + body.GetBlendShapeWeight(3) > 0f);
        Assert.Equal(0, behaviour.audioManager.playCount);
        Host.Run(1.2f);
        Assert.True(face.smileSetting.shouldSmile || face.winkSetting.shouldWink);
        Host.Run(0.5f);
        Assert.False(face.smileSetting.shouldSmile || face.winkSetting.shouldWink);
        Host.Run(2.5f);
        Assert.Equal(1, behaviour.audioManager.playCount);
        Hold(0.5f, 0.075f, 0.2f);
        Assert.True(face.smileSetting.shouldSmile || face.winkSetting.shouldWink);

        // Blinks on a timer: one blink ends, the next begins.
        Assert.True(Host.RunUntil(() => !face.blinkSetting.shouldBlink, 4f));
        Assert.True(Host.RunUntil(() => face.blinkSetting.shouldBlink, 4.1f));
        Host.Frame();
        Assert.True(body.GetBlendShapeWeight(1) > 0f);

        // After 7 s the customer looks around or is idle. Once StartShowingPain is called, a hold
        // higher on the face sets blend shape 2.
        Host.Run(7f);
        Assert.True(face.anim.GetBool("LookLeftRight") || face.anim.GetBool("idle"));
        behaviour.StartShowingPain();
        Hold(0.5f, 0.6f, 0.5f);
        Assert.True(body.GetBlendShapeWeight(2) > 0f);

        // WaveAndSmile sets the wave flag and smiling, and the smile weight rises over the next
        // 0.5 s. WinkWithAnimation sets Wink and fires the wave trigger.
        face.StopSmiling();
        face.WaveAndSmile();
        Assert.True(face.anim.GetBool("wave") && face.smileSetting.shouldSmile);
        float smile = body.GetBlendShapeWeight(0);
        Host.Run(0.5f);
        Assert.True(body.GetBlendShapeWeight(0) > smile);
        face.WinkWithAnimation();
        Assert.True(face.anim.GetBool("Wink") && face.anim.IsTriggerSet("wave") && face.winkSetting.shouldWink);
    }

    // ---- the small scenes ----

    [Fact]
    public void Screenshot_UiHidden_FileFlashedLoadedToSprite_DeletedOnDisable()
    {
        TestGame.Launch();
        mScreenShotManager shots = null;
        testScreenShot counter = null;
        GameObject canvas = null;
        // The manager is given the canvas to hide, a flash effect with its sound, and the Image
        // that receives the shot. testScreenShot's counter text sits on the same canvas.
        Host.Build(() =>
        {
            canvas = TestGame.Make("Canvas");
            shots = TestGame.Make("ScreenShots").AddComponent<mScreenShotManager>();
            shots.gameObject.AddComponent<AudioSource>();
            shots.flashSound = AudioClip.Create("flash", 4410, 1, 44100, false);
            shots.uICanvasObjToOff = canvas;
            shots.flashEffect = TestGame.Make("Flash");
            shots.flashEffect.SetActive(false);
            shots.LEScreenShot = TestGame.Make("Shot", canvas.transform).AddComponent<Image>();
            counter = TestGame.Make("Test").AddComponent<testScreenShot>();
            counter.t = TestGame.Make("Count", canvas.transform).AddComponent<Text>();
        });
        Host.Frame();
        string file = Path.Combine(Host.PersistentDataPath, "Level.png");
        AudioSource audio = shots.GetComponent<AudioSource>();

        // The canvas is off only for the capture frame, and the file exists on the next frame. The
        // flash sound follows about a second later, then the flash effect turns on and off.
        shots.TakeScreenShotNow();
        Assert.False(canvas.activeSelf);
        Host.Frame();
        Assert.True(canvas.activeSelf && File.Exists(file));
        Assert.Equal(0, audio.playCount);
        Host.Run(1f);
        Assert.Equal(1, audio.playCount);
        Assert.True(Host.RunUntil(() => shots.flashEffect.activeSelf, 0.5f));
        Assert.True(Host.RunUntil(() => !shots.flashEffect.activeSelf, 0.6f));
        // The sprite is loaded about a second after the flash at full screen size, and disabling
        // the object deletes Level.png.
        Assert.Null(shots.LEScreenShot.sprite);
        Host.Run(1.1f);
        Assert.Equal(Screen.width, shots.LEScreenShot.sprite.texture.width);
        Assert.Equal(Screen.height, shots.LEScreenShot.sprite.texture.height);
        shots.gameObject.SetActive(false);
        Assert.False(File.Exists(file));

        // Each call to s counts up the text, so two calls show 2.
        counter.s();
        counter.s();
        Assert.Equal("2", counter.t.text);
    }

    [Fact]
    public void Feedback_MailtoUrl_Escaped_SpacesAs20_ModelAndOs()
    {
        TestGame.Launch();
        // The device model is set so the body can be checked. The link must escape spaces as %20
        // rather than +, with no raw newline.
        Host.DeviceModel = "Pixel 7";
        mMailMessenger mail = null;
        Host.Build(() => mail = TestGame.Make("Feedback").AddComponent<mMailMessenger>());
        Host.Frame();
        mail.SendEmail();
        string url = Assert.Single(Host.OpenedUrls);
        Assert.StartsWith("mailto:feedback@studio.example?subject=", url);
        Assert.False(url.Contains(' ') || url.Contains('+') || url.Contains('\n'));
        // The query splits into subject and body. The body is unescaped and must hold the model
        // and operating system lines.
        string[] parts = url.Substring(url.IndexOf('?') + 1).Split('&');
        Assert.Equal("subject=FEEDBACK%2FSUGGESTION%20-%20Spa%20Salon%20Makeover", parts[0], ignoreCase: true);
        string body = System.Uri.UnescapeDataString(parts[1].Substring("body=".Length));
        Assert.Contains("Model: Pixel 7\n\nOS: " + SystemInfo.operatingSystem + "\n", body);
    }

    [Fact]
    public void QuizTimer_NeedlesBarAlert_RevivalAdds10s_ThenTimeUp()
    {
        TestGame.Launch();
        int timeUp = 0;
        // In a 10 s quiz, halfway through the minute needle is at 180 degrees, the hour needle at
        // 15 (a twelfth of that), and the bar at 0.5.
        QuizTimer quiz = Quiz(10f, () => timeUp++);
        TweenScale pulse = quiz.GetComponent<TweenScale>();
        Host.Run(5f);
        Assert.Equal(180f, quiz.minuteNeedle.transform.localEulerAngles.z, 0);
        Assert.Equal(15f, quiz.hourNeedle.transform.localEulerAngles.z, 0);
        Assert.Equal(0.5f, quiz.quizTimerOuterBar.fillAmount, 1);
        // The alert sound and the pulse start between 8.5 s and 9.5 s, and by 10.5 s the revive
        // panel is up.
        Host.Run(3.5f);
        Assert.False(quiz.audioSource.isPlaying || pulse.enabled);
        Host.Run(1f);
        Assert.True(quiz.audioSource.isPlaying && pulse.enabled);
        Assert.Same(quiz.clockAlertClip, quiz.audioSource.clip);
        Host.Run(1f);
        Assert.True(quiz.gameOverPanel.activeSelf);

        // The revival adds 10 s. There is no time up 9.5 s later; then timeUp fires once and the
        // clock object hides.
        quiz.ShowRewaredVideo();
        Host.Frame();
        Assert.False(quiz.gameOverPanel.activeSelf);
        Host.Run(9.5f);
        Assert.Equal(0, timeUp);
        Assert.True(quiz.gameObject.activeSelf);
        Host.Run(1f);
        Assert.Equal(1, timeUp);
        Assert.False(quiz.gameObject.activeSelf);
    }

    [Fact]
    public void Textures_UndoRestores_PaintTestClears_SlotOneCopied()
    {
        TestGame.Launch();
        // Five of 16 pixels are painted. After the texture is grown to 8 x 8 and filled, the undo
        // state restores both the 4 x 4 size and those pixels.
        Texture2D texture = Painted(4, 4, 5);
        Color32[] before = texture.GetPixels32();
        P3D_UndoState undo = new P3D_UndoState(texture);
        texture.Resize(8, 8);
        texture.SetPixels32(Painted(8, 8, 64).GetPixels32());
        undo.Perform();
        Assert.Equal(4, texture.width);
        Assert.Equal(before, texture.GetPixels32());

        paintTest paint = null;
        MeshRenderer main = null;
        SkinnedMeshRenderer copy = null;
        // Slot 0 carries the paint board, main uses slots 0 and 1, and the copy starts with slot 2
        // twice.
        Material[] slots = { new Material(Shader.Find("A")), new Material(Shader.Find("B")), new Material(Shader.Find("C")) };
        Host.Build(() =>
        {
            Camera camera = TestGame.Make("Main Camera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            camera.orthographic = true;
            camera.orthographicSize = 36;
            camera.transform.position = new Vector3(64, 36, -100);
            paint = TestGame.Make("Paint").AddComponent<paintTest>();
            paint.rt = Painted(128, 72, 128 * 72);
            paint.mat = slots[0];
            main = TestGame.Make("Main").AddComponent<MeshRenderer>();
            main.materials = new[] { slots[0], slots[1] };
            copy = TestGame.Make("Copy").AddComponent<SkinnedMeshRenderer>();
            copy.materials = new[] { slots[2], slots[2] };
            mTextureAssignment assignment = copy.gameObject.AddComponent<mTextureAssignment>();
            assignment.mainObject = main;
            assignment.objectToAssign = copy;
        });
        // The camera frames the 128 x 72 board at one unit a texel: the mouse is over texel (40, 30).
        Host.SetMouse(new Vector2(400, 300), false);
        Host.Frame();
        // paintTest sets its texture as the material's _FilTex and clears 400 texels round the
        // mouse. Texel (30, 39) is inside the cleared block and (50, 39) just past it.
        Assert.Same(paint.rt, slots[0].GetTexture("_FilTex"));
        Assert.Equal(20 * 20, paint.rt.GetPixels32().Count(p => p.a == 0));
        Assert.Equal(0, paint.rt.GetPixel(30, 39).a);
        Assert.Equal(1, paint.rt.GetPixel(50, 39).a);
        // A texel painted back inside the block is cleared again on the next frame.
        paint.rt.SetPixel(30, 30, Color.white);
        Host.Frame();
        Assert.Equal(0, paint.rt.GetPixel(30, 30).a);

        // The copy takes main's second material into its second slot and keeps its own first.
        // After both change, it copies again within 2.1 s, giving slot 1 and slot 2.
        Assert.Equal(new[] { slots[2], slots[1] }, copy.materials);
        main.materials = new[] { slots[0], slots[2] };
        copy.materials = new[] { slots[1], slots[0] };
        Host.Run(2.1f);
        Assert.Equal(new[] { slots[1], slots[2] }, copy.materials);
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void Rules_Stations_DoneOver30_Under80Washing_BarSteps()
    {
        // Done turns on above 30 painted pixels in 100 and, while washing, below 80; in between,
        // the bar settles on fixed steps.
        string[] panels = { "FaceWashControls", "PimpleControls", "AvocadoMaskControls", "MakeupControls" };
        for (int level = 0; level < 4; level++)
        {
            TestGame.Launch();
            Play(level);
            Manager manager = Manager.manager;
            // The station script for each level is found on the manager by index.
            MonoBehaviour station = new MonoBehaviour[] { manager.GetComponent<mTextureSoapProgress>(), manager.GetComponent<mTexturePimpleProgress>(), manager.GetComponent<mTextureMaskProgress>(), manager.GetComponent<mTextureMakeupProgress>() }[level];
            if (level < 3)
            {
                // Painting on levels 0 to 2 steps the bar: 4 painted give 0, 5 give 0.2, 10 give
                // 0.4, 20 give 0.6 and 30 give 1. The bar is full at 30 while Done still needs 31.
                foreach ((int painted, float bar) in new[] { (4, 0f), (5, 0.2f), (10, 0.4f), (20, 0.6f), (30, 1f) })
                {
                    Bar(station, painted, bar);
                }
            }
            Assert.False(Check(station, 30, panels[level]));
            Assert.True(Check(station, 31, panels[level]));
            // Makeup has no washing half, so its checks end here.
            if (level == 3)
            {
                continue;
            }
            Press(panels[level], "Done");
            // After Done, the washing steps run the other way: 90 painted give 0, 88 give 0.25, 81
            // give 0.55 and 80 give 1. Done is on only from 79.
            foreach ((int painted, float bar) in new[] { (90, 0f), (88, 0.25f), (81, 0.55f), (80, 1f) })
            {
                Bar(station, painted, bar);
            }
            Assert.False(Check(station, 80, panels[level]));
            Assert.True(Check(station, 79, panels[level]));
        }
    }

    // The station's 2 s check with this many of a 10 x 10 mask's pixels painted: whether Done is on.
    static bool Check(MonoBehaviour station, int painted, string panel = null)
    {
        // On a 10 x 10 mask the painted count is also the percent. Done counts as on only when its
        // button is interactable and its pulse tween is running.
        Brain.materialOfHead.SetTexture("_AlphaMask", Painted(10, 10, painted));
        station.SendMessage("CheckProgress");
        return panel != null && On(panel) && Panel(panel).Find("Done").GetComponent<TweenScale>().enabled;
    }

    static void Bar(MonoBehaviour station, int painted, float target)
    {
        // One check, then 200 IncrementProgressBar messages so the bar can move all the way to
        // where it settles, compared to two decimals.
        Check(station, painted);
        for (int i = 0; i < 200; i++)
        {
            station.SendMessage("IncrementProgressBar");
        }
        Assert.Equal(target, Brain.progressBar.value, 2);
    }

    [Fact]
    public void Rules_HasAlphaPixels_AnyAlpha_RevealHideSetAlphaOnly()
    {
        TestGame.Launch();
        Texture2D texture = Painted(10, 10, 0);
        Color32[] pixels = texture.GetPixels32();
        for (int i = 0; i < 25; i++)
        {
            // A quarter of the 100 pixels get colour and alpha, one of them with alpha 1, so the
            // result of 25 shows that any alpha above 0 counts.
            pixels[i * 4] = new Color32(200, 100, 50, (byte)(i == 0 ? 1 : 255));
        }
        texture.SetPixels32(pixels);
        Assert.Equal(25f, texture.HasAlphaPixels());
        // RevelTheTexture sets every alpha to 255 and HideTheTexture every alpha to 0, both
        // leaving the colour channels as they are.
        texture.RevelTheTexture();
        Assert.All(texture.GetPixels32(), p => Assert.Equal(255, p.a));
        Assert.Equal(new Color32(200, 100, 50, 255), texture.GetPixels32()[0]);
        texture.HideTheTexture();
        Assert.Equal(0f, texture.HasAlphaPixels());
        Assert.Equal(200, texture.GetPixels32()[0].r);
    }

    [Fact]
    public void Rules_Accuracy_Weighted_Under5ZeroesAll_NoStylingGrantsWeight()
    {
        TestGame.Launch();
        // Removed pieces carry 60 and styled pieces 40. Eight of 10 pieces off gives 48, and 2 of
        // 4 styling pieces still active with their renderer on give 20.
        AccuracyCalculator calc = new AccuracyCalculator { TotalRemovingHairWeightage = 60, TotalStylingHairWeightage = 40 };
        Host.Build(() =>
        {
            calc.RemovingHairs = Enumerable.Range(0, 10).Select(i => TestGame.Make("Hair " + i)).ToList();
            calc.StylingHaris = Enumerable.Range(0, 4).Select(i => TestGame.Make("Style " + i)).ToList();
            calc.StylingHaris.ForEach(h => h.AddComponent<MeshRenderer>());
        });
        calc.RemovingHairs.Take(8).ToList().ForEach(h => h.SetActive(false));
        calc.StylingHaris[2].GetComponent<MeshRenderer>().enabled = false;
        calc.StylingHaris[3].SetActive(false);
        Assert.Equal(48 + 20, Count(calc), 3);

        // With no styling piece left the total drops to 0, while an empty styling list grants its
        // full 40. Likewise, no pieces removed gives 0, and an empty removing list grants its full
        // 60.
        calc.StylingHaris.ForEach(h => h.SetActive(false));
        Assert.Equal(0f, Count(calc));
        calc.StylingHaris.Clear();
        Assert.Equal(48 + 40, Count(calc), 3);
        calc.RemovingHairs.ForEach(h => h.SetActive(true));
        Assert.Equal(0f, Count(calc));
        calc.RemovingHairs.Clear();
        Assert.Equal(60 + 40, Count(calc));
    }

    static float Count(AccuracyCalculator calc)
    {
        // The counters are reset and the coroutine is stepped to its end, skipping any waits it
        // yields.
        calc.RemovedHairCount = 0;
        calc.StylingHairCount = 0;
        System.Collections.IEnumerator run = calc.CountAccuracy();
        while (run.MoveNext())
        {
        }
        return calc.Accuracy;
    }

    [Fact]
    public void Rules_Clock_BorrowsAMinuteUnder1s_ShowsWholeSeconds()
    {
        TestGame.Launch();
        Play(0);
        mClockTimer timer = Find<mClockTimer>();
        // At 2 minutes 1.2 s, 0.3 s takes the seconds under 1, so a minute is borrowed. That
        // leaves 1 minute and between 59.5 and 59.95 seconds, shown as 1:59.
        timer.minutes = 2;
        timer.second = 1.2f;
        Host.Run(0.3f);
        Assert.Equal(1, timer.minutes);
        Assert.InRange(timer.second, 59.5f, 59.95f);
        Host.Frame();
        Assert.Equal("1:59", timer.textTime.text);
        // 10.5 less 0.1 shows as 10, because only whole seconds are shown.
        timer.second = 10.5f;
        Host.Run(0.1f);
        Assert.Equal("1:10", timer.textTime.text);
        Assert.False(timer.gameOverPanel.activeSelf);
    }

    [Fact]
    public void Rules_Booster_SeedsOnlyWhenUnsaved_NoStacking_Level4Blade()
    {
        TestGame.Launch();
        // A saved count of 0 is kept rather than seeded. The level starts with none, the block
        // button shows, and UseBoost does nothing.
        PlayerPrefs.SetInt("BoostCount", 0);
        Play(4);
        UpgradeBrushSize booster = Find<UpgradeBrushSize>();
        Assert.Equal("0", booster.boosterCountText.text);
        Assert.True(booster.boostBlockButton.activeSelf);
        booster.UseBoost();
        Assert.False(booster.isUsingBooster || booster.boosterBlade.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("BoostCount"));

        // Two videos give 2. Two UseBoost calls in a row use only one, and on level 4 the booster
        // blade replaces the default one with the brush at 8 x 8. All of this is undone after 5 s.
        booster.ShowRewaredVideo();
        Host.Frame();
        booster.ShowRewaredVideo();
        Host.Frame();
        Assert.Equal("2", booster.boosterCountText.text);
        booster.UseBoost();
        booster.UseBoost();
        Assert.Equal("1", booster.boosterCountText.text);
        Assert.True(booster.boosterBlade.activeSelf);
        Assert.False(booster.defaultBlade.activeSelf);
        Assert.Equal(new Vector2(8, 8), Find<P3D_Painter>().Brush.Size);
        Host.Run(5.1f);
        Assert.False(booster.boosterBlade.activeSelf || GameConstants.isUsingBoost);
        Assert.True(booster.defaultBlade.activeSelf);
    }

    [Fact]
    public void Rules_ColourLocks_EachKindSavedAndLoadedUnderItsKey()
    {
        TestGame.Launch();
        Play(3);
        // An eye shade colour and a blush colour are unlocked. After a relaunch only those two are
        // open; the other colours of each kind and the same names in other kinds stay locked.
        Press("EyeShadeLocks", "yellow");
        Press("UnlockColourPanel", "WatchVideo");
        Host.Frame();
        Press("BlushLocks", "teapink");
        Press("UnlockColourPanel", "WatchVideo");
        Host.Frame();
        Relaunch();
        Play(3);
        Assert.False(Shown("EyeShadeLocks", "yellow") || Shown("BlushLocks", "teapink"));
        Assert.True(Shown("LipstickLocks", "yellow") && Shown("LipstickLocks", "teapink") && Shown("BlushLocks", "yellow"));
        Assert.True(Shown("EyeShadeLocks", "teapink") && Shown("EyeShadeLocks", "black"));
    }

    [Fact]
    public void Rules_NoVideo_NoBooster_QuizAndCountdownTimeUp()
    {
        TestGame.Launch();
        Play(0);
        // With no video, a booster video adds nothing.
        ConsoliAds.Instance.rewardedVideoAvailable = false;
        UpgradeBrushSize booster = Find<UpgradeBrushSize>();
        booster.ShowRewaredVideo();
        Host.Run(0.1f);
        Assert.Equal("1", booster.boosterCountText.text);

        int quizUp = 0;
        // A 1 s quiz runs out with no revival panel while no video is available, raising timeUp
        // once.
        QuizTimer quiz = Quiz(1f, () => quizUp++);
        Host.Run(1.3f);
        Assert.Equal(1, quizUp);
        Assert.False(quiz.gameOverPanel.activeSelf);

        mClockTimer timer = Find<mClockTimer>();
        int timeUp = 0;
        timer.onTimeUp.AddListener(() => timeUp++);
        // With 0 minutes the clock ends once the seconds fall below 1, which 0.6 s from 1.5
        // reaches. onTimeUp fires once with no panel and does not fire again a second later.
        timer.minutes = 0;
        timer.second = 1.5f;
        Host.Run(0.6f);
        Assert.Equal(1, timeUp);
        Assert.False(timer.gameOverPanel.activeSelf);
        Host.Run(1f);
        Assert.Equal(1, timeUp);
    }
}
