/*
 * Checks menu-side components by building each scene in code and stepping simulated time. Every
 * fact first calls TestGame.Launch, registers scenes as builder lambdas with Host.RegisterScene,
 * loads one, and advances the clock with Host.Frame, Run or RunUntil before asserting. Ad, stat
 * and link calls are observed through counters and lists: ConsoliAds.Instance, StartAppWrapper,
 * GameAnalytics.designEvents and Host.OpenedUrls. Facts that check something carried across
 * launches save Host.PersistentDataPath before relaunching and set it back afterwards. Shared
 * helpers build the scenes (menu with ads, splash screens, tutorial, cameras) and feed in input
 * (the back key, pinch touches).
 */
using System.IO;
using System.Linq;
using BayatGames.SaveGamePro;
using BayatGames.SaveGamePro.Examples;
using GameAnalyticsSDK;
using Pelnovel.Managers;
using StartApp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityStandIn;
using Xunit;

// Menus, level flow and ads: the ads wrapper, the splash, coins, tutorials, text links, on-enable helpers,
// cameras and the saved-game row.
public class MenuTests
{
    /// <summary>
    /// Expected as the first URL opened, from OpenRateUsLink in the ads test; the second expected
    /// URL is whatever the network's MoreFunURL returns.
    /// </summary>
    const string RateUsUrl = "https://play.google.com/store/apps/details?id=com.example.schoolsim";

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static void Back()
    {
        // Two frames follow the key press so the press is seen in an Update before the caller
        // asserts on back-ad or quit counts.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Host.Frame();
    }

    // The menu scene as it holds the ads wrapper; loaded at launch.
    static AdsManager MenuWithAds()
    {
        // The builder runs when MainMenu loads, so each load of this scene creates another
        // AdsManager.
        Host.RegisterScene("MainMenu", () => TestGame.Make("AdsManager").AddComponent<AdsManager>());
        Host.LoadScene("MainMenu");
        Host.Frame();
        // Returns the static Instance rather than the component just added, so the caller gets
        // whichever copy holds the singleton.
        return AdsManager.Instance;
    }

    // ---- AdsManager ----

    [Fact]
    public void AdsManager_OneInstanceAcrossScenes_ShowsAdsStatsAndLinks()
    {
        TestGame.Launch();
        AdsManager ads = MenuWithAds();
        // Gameplay also builds an AdsManager, so going there and back creates two more copies; the
        // asserts below expect exactly one left, the original.
        Host.RegisterScene("Gameplay", () => TestGame.Make("AdsManager").AddComponent<AdsManager>());
        SceneManager.LoadScene("Gameplay");
        // Each load gets 0.1 simulated seconds so the switch completes before the next load or the
        // asserts.
        Host.Run(0.1f);
        SceneManager.LoadScene("MainMenu");
        Host.Run(0.1f);
        Assert.Equal("MainMenu", Scene());
        // Unity's bool conversion of an Object is false once it is destroyed, so this checks that
        // the first manager survived both scene changes.
        Assert.True(ads);
        Assert.Same(ads, Object.FindObjectsOfType<AdsManager>().Single());
        Assert.Same(ads, AdsManager.Instance);

        ConsoliAds network = ConsoliAds.Instance;
        // Each call below should move exactly one observable: one rewarded video, one
        // interstitial, the banner flag, one design event, and two opened URLs in call order.
        ads.ShowRewardedVideo(1);
        ads.ShowAdd(2);
        ads.ShowBanner(0);
        ads.ShowStat("UI_Navigation:Play");
        ads.OpenRateUsLink();
        ads.OpenMoreAppsLink();
        Assert.Equal(1, network.rewardedVideosShown);
        Assert.Equal(1, network.interstitialsShown);
        Assert.True(network.bannerShowing);
        ads.HideBanner();
        Assert.False(network.bannerShowing);
        Assert.Equal(new[] { "UI_Navigation:Play" }, GameAnalytics.designEvents);
        Assert.Equal(new[] { RateUsUrl, network.MoreFunURL() }, Host.OpenedUrls);
        Assert.True(ads.RewardedVideoAvaible(1));
        // RewardedVideoAvaible follows the network flag on a phone, so clearing
        // rewardedVideoAvailable turns its answer to false.
        network.rewardedVideoAvailable = false;
        Assert.False(ads.RewardedVideoAvaible(1));
    }

    [Fact]
    public void Ads_RemoveAdsPref_StopsShowAddAndBanner_ButNotShowAdd1()
    {
        TestGame.Launch();
        AdsManager ads = MenuWithAds();
        // With the RemoveAds pref at 1, ShowAdd and ShowBanner are expected to do nothing, while
        // ShowAdd1 still shows an interstitial and takes the count from 0 to 1.
        PlayerPrefs.SetInt("RemoveAds", 1);
        ads.ShowAdd(0);
        ads.ShowBanner(0);
        Assert.Equal(0, ConsoliAds.Instance.interstitialsShown);
        Assert.False(ConsoliAds.Instance.bannerShowing);
        ads.ShowAdd1(0);
        Assert.Equal(1, ConsoliAds.Instance.interstitialsShown);
    }

    [Fact]
    public void Ads_OffPhone_ShowNothing_AndVideosCountAsAvailable_iPhoneIsAPhone()
    {
        TestGame.Launch();
        // Set before the menu loads; the platform is switched later in the test to show that the
        // same manager answers according to the platform at call time.
        Host.Platform = RuntimePlatform.WindowsEditor;
        AdsManager ads = MenuWithAds();
        // Even with the network reporting no video, off a phone RewardedVideoAvaible is expected
        // to answer true, while no ad is shown and no stat is sent.
        ConsoliAds.Instance.rewardedVideoAvailable = false;
        Assert.True(ads.RewardedVideoAvaible(2));
        ads.ShowRewardedVideo(2);
        ads.ShowAdd(0);
        ads.ShowAdd1(0);
        ads.ShowStat("UI_Navigation:Play");
        Assert.Equal(0, ConsoliAds.Instance.rewardedVideosShown + ConsoliAds.Instance.interstitialsShown);
        Assert.Empty(GameAnalytics.designEvents);

        // On IPhonePlayer everything goes through again: availability follows the network flag
        // (false), and one interstitial and one design event get out.
        Host.Platform = RuntimePlatform.IPhonePlayer;
        Assert.False(ads.RewardedVideoAvaible(2));
        ads.ShowAdd(0);
        ads.ShowStat("UI_Navigation:Play");
        Assert.Equal(1, ConsoliAds.Instance.interstitialsShown);
        Assert.Single(GameAnalytics.designEvents);
    }

    [Fact]
    public void Ads_QuitByTheBackKey_SendsThePlayTimeStat()
    {
        TestGame.Launch();
        // Without a back ad, Escape quits instead of showing an ad, and that is the path that
        // sends the play-time stat.
        StartAppWrapper.backAdAvailable = false;
        Host.RegisterScene("MainMenu", () =>
        {
            TestGame.Make("AdsManager").AddComponent<AdsManager>();
            TestGame.Make("StartAppBack").AddComponent<StartAppBackPlugin>();
        });
        Host.LoadScene("MainMenu");
        // Three seconds pass so Time.time is well above zero before the quit.
        Host.Run(3f);
        Back();
        Assert.Equal(1, Host.QuitCount);
        // The expected text is built from Time.time as read after Back, and the event must be the
        // only design event sent.
        Assert.Equal("UI_Navigation:Game_Quit:Time_Duration:" + Time.time, GameAnalytics.designEvents.Single());
    }

    // ---- Splash ----

    static GameObject LaunchSplash()
    {
        // Set by the builder when Splash loads, so the caller gets the Loading object of that
        // load.
        GameObject loading = null;
        Host.RegisterScene("Splash", () =>
        {
            GameObject canvas = TestGame.Make("Canvas");
            loading = TestGame.Make("Loading", canvas.transform);
            Image bar = TestGame.Make("Fill", loading.transform).AddComponent<Image>();
            // Loading starts hidden, and the test takes its activation as the sign that the splash
            // began loading the next scene.
            loading.SetActive(false);
            splashscreen splash = TestGame.Make("Splash").AddComponent<splashscreen>();
            splash.mainMenuSceneName = "MainMenu";
            splash.gamePlaySceneName = "Gameplay";
            splash.videoName = "intro.mp4";
            splash.Loading = loading;
            splash.loadingFillBar = bar;
        });
        // The target scenes are just one named object each, enough for Scene() to tell where the
        // splash went.
        Host.RegisterScene("MainMenu", () => TestGame.Make("Menu"));
        Host.RegisterScene("Gameplay", () => TestGame.Make("Level"));
        Host.LoadScene("Splash");
        return loading;
    }

    [Fact]
    public void Splash_FirstLaunchOpensGameplayWithLoading_LaterLaunchesTheMenu()
    {
        TestGame.Launch();
        // Kept so the second launch reuses the first one's data path and so finds the Shown flag
        // it left.
        string data = Host.PersistentDataPath;
        GameObject loading = LaunchSplash();
        // First launch: Loading stays off up to 0.95 s and must come on within the next 0.2 s.
        Host.Run(0.95f);
        Assert.False(loading.activeSelf);
        Assert.True(Host.RunUntil(() => loading.activeSelf, 0.2f));
        // The Shown key exists by the time Loading appears, and the second launch takes the menu
        // branch.
        Assert.True(PlayerPrefs.HasKey("Shown"));
        // Gameplay is active one frame later, between 1 and 1.07 s of game time.
        Host.Frame();
        Assert.Equal("Gameplay", Scene());
        Assert.InRange(Time.time, 1f, 1.07f);

        TestGame.Launch();
        Host.PersistentDataPath = data;
        loading = LaunchSplash();
        // Second launch: runs up to 2 s until the scene changes or Loading appears, and expects
        // MainMenu in the same 1 to 1.07 s window.
        Host.RunUntil(() => Scene() != "Splash" || loading.activeSelf, 2f);
        Assert.Equal("MainMenu", Scene());
        Assert.InRange(Time.time, 1f, 1.07f);
    }

    static StartAppSplash LaunchStartAppSplash()
    {
        StartAppSplash splash = null;
        Host.RegisterScene("StartAppSplash", () =>
        {
            Image background = TestGame.Make("Background", TestGame.Make("Canvas").transform).AddComponent<Image>();
            StartAppStandAloneWrapper wrapper = TestGame.Make("StartApp").AddComponent<StartAppStandAloneWrapper>();
            // The wrapper, not the splash, holds the name of the scene to go to next.
            wrapper.nextSceneName = "MainMenu";
            splash = TestGame.Make("Splash").AddComponent<StartAppSplash>();
            splash.SplashUI = background;
            // A 4x4 sprite over a blank texture; the test only checks by reference that it is the
            // one put on the background.
            splash.BG_Splash = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            splash.startAppWrapper = wrapper;
        });
        Host.RegisterScene("MainMenu", () => TestGame.Make("Menu"));
        Host.LoadScene("StartAppSplash");
        return splash;
    }

    [Fact]
    public void StartAppSplash_AdAfter5s_NextScene10sLater()
    {
        TestGame.Launch();
        StartAppSplash splash = LaunchStartAppSplash();
        // Timeline checked: at 4.9 s the background shows BG_Splash and no splash ad has run; by
        // 5.1 s one has; at 14.9 s the scene is unchanged; by 15.1 s MainMenu is loaded.
        Host.Run(4.9f);
        Assert.Same(splash.BG_Splash, splash.SplashUI.sprite);
        Assert.Equal(0, StartAppWrapper.splashAdsShown);
        Host.Run(0.2f);
        Assert.Equal(1, StartAppWrapper.splashAdsShown);
        Host.Run(9.8f);
        Assert.Equal("StartAppSplash", Scene());
        Host.Run(0.2f);
        Assert.Equal("MainMenu", Scene());
    }

    [Fact]
    public void StartAppSplash_AdsPurchased_SkipsTheAd_StillMovesOn()
    {
        TestGame.Launch();
        // With ads bought, 15.2 s of running shows no splash ad but still reaches MainMenu on the
        // same schedule.
        InAppConsoli.Instance.adPurchased = true;
        LaunchStartAppSplash();
        Host.Run(15.2f);
        Assert.Equal(0, StartAppWrapper.splashAdsShown);
        Assert.Equal("MainMenu", Scene());
    }

    [Fact]
    public void BackKey_StartAppBackAdTakesIt_ElseTheAppQuits()
    {
        TestGame.Launch();
        Host.RegisterScene("MainMenu", () => TestGame.Make("StartAppBack").AddComponent<StartAppBackPlugin>());
        Host.LoadScene("MainMenu");
        Host.Frame();
        // One frame after load the back plugin is expected to have an ad ready.
        Assert.True(StartAppWrapper.adLoaded);
        Back();
        Assert.Equal(1, StartAppWrapper.backAdsShown);
        Assert.Equal(0, Host.QuitCount);
        // Once no back ad is available, Escape quits instead, taking QuitCount from 0 to 1.
        StartAppWrapper.backAdAvailable = false;
        Back();
        Assert.Equal(1, Host.QuitCount);
    }

    // ---- Coins ----

    [Fact]
    public void CoinText_ShowsTheSavedCashEveryFrame()
    {
        TestGame.Launch();
        // The saved cash pref of 40 is the value shown first.
        PlayerPrefs.SetInt("gamecash", 40);
        Text coins = null;
        Host.Build(() =>
        {
            coins = TestGame.Make("Coins", TestGame.Make("Canvas").transform).AddComponent<Text>();
            coins.gameObject.AddComponent<CoinUpdate>();
        });
        Host.Frame();
        Assert.Equal("40", coins.text);
        // Adding 60 to GameConstants.GAME_CASH shows as 100 after one frame, with no event raised,
        // so the text is refreshed from the value each frame.
        GameConstants.GAME_CASH += 60;
        Host.Frame();
        Assert.Equal("100", coins.text);
    }

    // ---- Tutorials ----

    sealed class TutorialScene
    {
        public TutorialManager manager;
        public Tutorial tutorial;
        public Button tap;
        public int starts;
        public float scaleAtStart = -1f;
    }

    static TutorialScene LaunchTutorial()
    {
        TutorialScene s = new TutorialScene();
        Host.RegisterScene("Gameplay", () =>
        {
            // Canvas children are made in this order, so the crosshairs start at sibling indices 1
            // and 2; the shoot test expects 3 and 4 while the tutorial runs, then right at 1 and
            // left at 2 after the tap.
            Transform canvas = TestGame.Make("Canvas").transform;
            TestGame.Make("Background", canvas);
            Transform left = TestGame.Make("LeftCrossHair", canvas).transform;
            Transform right = TestGame.Make("RightCrossHair", canvas).transform;
            TestGame.Make("Buttons", canvas);
            GameObject panel = TestGame.Make("ControlsTutorial", canvas);
            s.tutorial = panel.AddComponent<Tutorial>();
            s.tutorial.lCrossHair = left;
            s.tutorial.rCrossHair = right;
            s.tutorial.leftCircle = TestGame.Make("LeftCircle", panel.transform).AddComponent<Image>();
            s.tutorial.rightCircle = TestGame.Make("RightCircle", panel.transform).AddComponent<Image>();
            // Circles start empty and hidden, and arrows and text hidden, so the asserts can see
            // the tutorial turn each one on.
            foreach (Image circle in new[] { s.tutorial.leftCircle, s.tutorial.rightCircle })
            {
                circle.fillAmount = 0f;
                circle.gameObject.SetActive(false);
            }
            s.tutorial.lArrow = TestGame.Make("LeftArrow", panel.transform);
            s.tutorial.rArrow = TestGame.Make("RightArrow", panel.transform);
            s.tutorial.Text = TestGame.Make("Text", panel.transform);
            foreach (GameObject go in new[] { s.tutorial.lArrow, s.tutorial.rArrow, s.tutorial.Text })
            {
                go.SetActive(false);
            }
            s.manager = TestGame.Make("TutorialManager").AddComponent<TutorialManager>();
            s.manager.controlsTutorial = panel;
            s.manager.onTutorialStart.AddListener(() => { s.starts++; s.scaleAtStart = Time.timeScale; });
            s.tap = TestGame.Make("Tap", panel.transform).AddComponent<Button>();
            // The tap is sent through a real button on the panel that is wired to Tutorial.Tap.
            s.tap.onClick.AddListener(s.tutorial.Tap);
            // The panel starts inactive; the manager, given it as controlsTutorial, is expected to
            // open it on a first launch.
            panel.SetActive(false);
        });
        Host.LoadScene("Gameplay");
        // One frame after the load lets the manager's start-up run before the caller inspects it.
        Host.Frame();
        return s;
    }

    [Fact]
    public void ShootTutorial_StopsTime_FillsCircles_ShowsArrows_TapRestores()
    {
        TestGame.Launch();
        TutorialScene s = LaunchTutorial();
        Tutorial t = s.tutorial;
        Assert.Equal(1, s.starts);
        Assert.True(t.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { 3, 4 }, new[] { t.lCrossHair.GetSiblingIndex(), t.rCrossHair.GetSiblingIndex() });
        Assert.True(t.leftCircle.gameObject.activeSelf && t.rightCircle.gameObject.activeSelf);
        // Captured to show that the scene clock stands still while the tutorial holds the time
        // scale at 0.
        float frozen = Time.time;
        // Five frames in, the circles are expected to be part filled (0.3 to 0.8) even though the
        // time scale is 0, so the fill does not depend on scaled time.
        Host.Run(5 * Host.FrameTime);
        Assert.InRange(t.leftCircle.fillAmount, 0.3f, 0.8f);
        Assert.False(t.lArrow.activeSelf || t.rArrow.activeSelf || t.Text.activeSelf);
        // Within 0.5 s more the arrows and text appear, and by then both circles are full.
        Assert.True(Host.RunUntil(() => t.lArrow.activeSelf, 0.5f));
        Assert.True(t.rArrow.activeSelf && t.Text.activeSelf);
        Assert.Equal(1f, t.leftCircle.fillAmount);
        Assert.Equal(1f, t.rightCircle.fillAmount);
        Assert.Equal(frozen, Time.time);

        // The tap undoes everything: time scale back to 1, panel and circles hidden, crosshairs
        // reordered, and the clock moves again on the next frame.
        Assert.True(Host.Click(s.tap));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(t.gameObject.activeSelf);
        Assert.False(t.leftCircle.gameObject.activeSelf || t.rightCircle.gameObject.activeSelf);
        Assert.Equal(1, t.rCrossHair.GetSiblingIndex());
        Assert.Equal(2, t.lCrossHair.GetSiblingIndex());
        Host.Frame();
        Assert.True(Time.time > frozen);
    }

    [Fact]
    public void TutorialManager_ShootTutorialOnceEver_CombatOnceWithTheTutorialStoppingTime()
    {
        TestGame.Launch();
        // Kept so the relaunch sees what the first run stored about the finished tutorial.
        string data = Host.PersistentDataPath;
        TutorialScene s = LaunchTutorial();
        Assert.Equal(1, s.starts);
        // The start event already sees the time scale at 0, so the freeze happens before listeners
        // run.
        Assert.Equal(0f, s.scaleAtStart);
        s.manager.tutComplete();
        Assert.Equal(1f, Time.timeScale);

        TestGame.Launch();
        Host.PersistentDataPath = data;
        s = LaunchTutorial();
        // On the second launch the new manager is the static instance, the shoot tutorial does not
        // start and time runs normally.
        Assert.Same(s.manager, TutorialManager.instance);
        Assert.Equal(0, s.starts);
        Assert.False(s.manager.controlsTutorial.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // showCombatTut opens the panel at once, but the time scale only drops to 0 after a frame.
        TutorialManager.instance.showCombatTut();
        Assert.True(s.manager.controlsTutorial.activeSelf);
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        Host.Run(0.5f);
        // After the tap ends the combat tutorial, a second call leaves the panel closed, so the
        // combat tutorial shows once.
        Host.Click(s.tap);
        TutorialManager.instance.showCombatTut();
        Assert.False(s.manager.controlsTutorial.activeSelf);
    }

    // ---- Text links ----

    [Fact]
    public void TextLink_OpensItsUrl_UnknownNameOpensNothing()
    {
        TestGame.Launch();
        TextPic text = null;
        Host.Build(() =>
        {
            text = TestGame.Make("Credits", TestGame.Make("Canvas").transform).AddComponent<TextPic>();
            // The text has three links, but only studio and privacy get entries; help has none.
            text.text = "Made by <a href=studio>us</a>. Read the <a href=privacy>policy</a> or <a href=help>help</a>.";
            HrefManager links = text.gameObject.AddComponent<HrefManager>();
            links.hyperLinkDetails.Add(new HyperLinkDetails { hyperlinkName = "studio", hyperlinkURL = "https://example.com/studio" });
            links.hyperLinkDetails.Add(new HyperLinkDetails { hyperlinkName = "privacy", hyperlinkURL = "https://example.com/privacy" });
        });
        Host.Frame();
        Assert.True(text.ClickHref("privacy"));
        Assert.Equal(new[] { "https://example.com/privacy" }, Host.OpenedUrls);
        // An unregistered name still gets a true result from ClickHref, yet opens nothing, leaving
        // one URL.
        Assert.True(text.ClickHref("help"));
        Assert.Single(Host.OpenedUrls);
        // A panel closed and opened again still opens its links.
        text.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        Assert.True(text.ClickHref("studio"));
        Assert.Equal("https://example.com/studio", Host.OpenedUrls[1]);
        // Nothing in the whole sequence, including the unknown name and the disable-enable cycle,
        // may log an error.
        Assert.Empty(Host.Errors);
    }

    // ---- On-enable helpers ----

    [Fact]
    public void PanelEnable_ReplaysTweens_RaisesEvent_MirrorsObjects()
    {
        TestGame.Launch();
        GameObject panel = null, window = null, related = null;
        int raised = 0;
        Host.Build(() =>
        {
            Transform canvas = TestGame.Make("Canvas").transform;
            panel = TestGame.Make("PausePanel", canvas);
            window = TestGame.Make("Window", panel.transform);
            // The tween starts disabled, so the window scale changes only when PlayTweens replays
            // it.
            TweenScale pop = window.AddComponent<TweenScale>();
            pop.from = Vector3.zero;
            pop.to = Vector3.one;
            pop.duration = 0.5f;
            pop.enabled = false;
            related = TestGame.Make("Blur", canvas);
            related.SetActive(false);
            // Three helpers on the same panel, each acting on enable: replay the window tween,
            // raise the event, and mirror the active state onto Blur.
            panel.AddComponent<PlayTweens>().tweeningObjects.Add(window);
            panel.AddComponent<mActionOnEnable>().onEnableEvent.AddListener(() => raised++);
            panel.AddComponent<CutSceneObjectOnEnable>().relatedObjects = new[] { related };
            // Built inactive so the first enable in the test is the one observed; after one frame
            // nothing has fired.
            panel.SetActive(false);
        });
        Host.Frame();
        Assert.Equal(0, raised);
        Assert.False(related.activeSelf);

        panel.SetActive(true);
        Assert.Equal(1, raised);
        Assert.True(related.activeSelf);
        // Enabling snaps the window to the tween's from value at once; 0.25 s into the 0.5 s tween
        // it is about half (0.4 to 0.6), and full size by 0.75 s.
        Assert.Equal(Vector3.zero, window.transform.localScale);
        Host.Run(0.25f);
        Assert.InRange(window.transform.localScale.x, 0.4f, 0.6f);
        Host.Run(0.5f);
        Assert.Equal(Vector3.one, window.transform.localScale);

        // Disabling also hides Blur, and a second enable raises the event again and restarts the
        // tween from zero.
        panel.SetActive(false);
        Assert.False(related.activeSelf);
        panel.SetActive(true);
        Assert.Equal(2, raised);
        Assert.True(related.activeSelf);
        Assert.Equal(Vector3.zero, window.transform.localScale);
        Host.Run(0.6f);
        Assert.Equal(Vector3.one, window.transform.localScale);
    }

    // ---- Cameras ----

    static Touch Finger(int id, Vector2 position, Vector2 delta, TouchPhase phase = TouchPhase.Moved)
    {
        // Phase defaults to Moved, which is what the pinch frames use.
        return new Touch { fingerId = id, position = position, deltaPosition = delta, phase = phase };
    }

    // One frame of two fingers on a line, `from` pixels apart before and `to` now; then they lift.
    static void Pinch(float from, float to)
    {
        // Worked example: Pinch(200, 190) gives half 95 and move -5, so the fingers sit at x 305
        // and 495 with deltas +5 and -5; taking the deltas off puts them at 300 and 500, 200 apart
        // before and 190 now.
        float half = to / 2f, move = (to - from) / 2f;
        Host.SetTouches(Finger(0, new Vector2(400 - half, 300), new Vector2(-move, 0)),
            Finger(1, new Vector2(400 + half, 300), new Vector2(move, 0)));
        Host.Frame();
        // Clearing the touches afterwards makes each call a single-frame gesture.
        Host.SetTouches();
    }

    static Camera MainCamera(Vector3 position)
    {
        GameObject go = TestGame.Make("Main Camera");
        // The tag is what lets Camera.main find this camera.
        go.tag = "MainCamera";
        go.transform.position = position;
        return go.AddComponent<Camera>();
    }

    [Fact]
    public void PinchZoom_FieldOfViewStaysIn30To50()
    {
        TestGame.Launch();
        Camera cam = null;
        Host.Build(() =>
        {
            cam = MainCamera(new Vector3(0, 5, -10));
            cam.fieldOfView = 40f;
            cam.gameObject.AddComponent<CameraHandler>();
        });
        Host.Frame();
        // Worked numbers: narrowing by 10 pixels takes the field of view from 40 to 45, 0.5 degree
        // per pixel; narrowing by 40 would add 20 but clamps at 50; spreading by 100 would take
        // off 50 but clamps at 30.
        Pinch(200f, 190f);
        Assert.Equal(45f, cam.fieldOfView, 3);
        Pinch(200f, 160f);
        Assert.Equal(50f, cam.fieldOfView);
        Pinch(100f, 200f);
        Assert.Equal(30f, cam.fieldOfView);
        // With no touches the field of view stays where the last pinch left it.
        Host.Run(0.2f);
        Assert.Equal(30f, cam.fieldOfView);
    }

    [Fact]
    public void PinchZoom_Orthographic_FloorOf01_NoUpperLimit()
    {
        TestGame.Launch();
        Camera cam = null;
        Host.Build(() =>
        {
            cam = MainCamera(new Vector3(0, 0, -10));
            cam.orthographic = true;
            cam.orthographicSize = 5f;
            cam.gameObject.AddComponent<CameraHandler>();
        });
        Host.Frame();
        // At the same 0.5 per pixel, spreading by 20 would take size 5 to -5 and clamps at 0.1;
        // narrowing by 200 then adds 100, giving 100.1 with no cap, while the field of view stays
        // at the default 60.
        Pinch(100f, 120f);
        Assert.Equal(0.1f, cam.orthographicSize, 4);
        Pinch(300f, 100f);
        Assert.Equal(100.1f, cam.orthographicSize, 3);
        Assert.Equal(60f, cam.fieldOfView);
    }

    [Fact]
    public void CameraMovement_MakesItsTarget_OrbitsByDrag_ZoomsByPinch()
    {
        TestGame.Launch();
        Camera cam = null;
        // The target already exists right after Build, at (0,0,-5), 5 units in front of a camera
        // at (0,0,-10) that looks along +z.
        Host.Build(() => MainCamera(new Vector3(0, 0, -10)).gameObject.AddComponent<CameraMovement>());
        cam = Camera.main;
        Transform target = GameObject.Find("Cam Target").transform;
        Assert.Equal(new Vector3(0, 0, -5), target.position);
        Host.Frame();
        // Still only one target after a frame, so it is not created again.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Cam Target");
        Assert.Equal(5f, Vector3.Distance(cam.transform.position, target.position), 3);

        // A touch begins at x 300 and moves 1 pixel right per frame for 9 frames; after 3 s of
        // settling the camera should sit at yaw 30, still 5 units out and facing the target.
        Host.SetTouches(Finger(0, new Vector2(300, 300), Vector2.zero, TouchPhase.Began));
        Host.Frame();
        for (int i = 0; i < 9; i++)
        {
            Host.SetTouches(Finger(0, new Vector2(301 + i, 300), new Vector2(1, 0)));
            Host.Frame();
        }
        Host.SetTouches();
        Host.Run(3f);
        Assert.Equal(30f, cam.transform.eulerAngles.y, 0);
        Assert.Equal(0f, Vector3.Distance(cam.transform.position + cam.transform.forward * 5f, target.position), 2);

        // Thirty pinches that each spread the fingers by 50 pixels; the distance must stay in 0.6
        // to 8 and the camera must keep facing the target.
        for (int i = 0; i < 30; i++)
        {
            Pinch(100f, 150f);
        }
        float near = Vector3.Distance(cam.transform.position, target.position);
        Assert.InRange(near, 0.6f, 8f);
        Assert.Equal(0f, Vector3.Distance(cam.transform.position + cam.transform.forward * near, target.position), 2);
        // Two hundred pinches that each narrow by 300 pixels push the distance to its limit of 20.
        for (int i = 0; i < 200; i++)
        {
            Pinch(400f, 100f);
        }
        Assert.Equal(20f, Vector3.Distance(cam.transform.position, target.position), 1);
    }

    [Fact]
    public void GunCam_MouseDragTurnsAroundTheVehicle_UntilTheDragEnds()
    {
        TestGame.Launch();
        GunCamScript gun = null;
        Host.Build(() =>
        {
            Transform vehicle = TestGame.Make("Vehicle").transform;
            vehicle.position = new Vector3(5, 0, 5);
            // The camera starts 10 units behind the vehicle along z and 2 units above it.
            gun = MainCamera(new Vector3(5, 2, -5)).gameObject.AddComponent<GunCamScript>();
            gun.vehicleRoot = vehicle;
        });
        Transform cam = gun.transform;
        Vector2 mouse = new Vector2(100, 300);
        System.Action drag = () =>
        {
            for (int i = 0; i < 10; i++)
            {
                mouse.x += 20f;
                Host.SetMouse(mouse, true);
                Host.Frame();
            }
        };
        // The mouse is pressed at (100,300) one frame before OnDragging, then each drag moves it
        // 20 pixels right per frame over 10 frames, 200 pixels in all.
        Host.SetMouse(mouse, true);
        Host.Frame();
        gun.OnDragging();
        drag();
        // Expected: the level offset from the vehicle has swung 30 to 42 degrees from straight
        // back toward negative x, kept its length of 10 and height of 2, and the camera's rotation
        // angle equals that turn.
        Vector3 offset = cam.position - new Vector3(5, 0, 5);
        float turned = Vector3.Angle(Vector3.back, new Vector3(offset.x, 0, offset.z));
        Assert.InRange(turned, 30f, 42f);
        Assert.True(offset.x < 0f);
        Assert.Equal(10f, new Vector3(offset.x, 0, offset.z).magnitude, 3);
        Assert.Equal(2f, cam.position.y, 3);
        Assert.Equal(turned, Quaternion.Angle(Quaternion.identity, cam.rotation), 1);

        // After OnDraggingEnd the same drag must leave the camera where it is.
        gun.OnDraggingEnd();
        Vector3 still = cam.position;
        drag();
        Assert.Equal(still, cam.position);
    }

    // ---- Saved-game row ----

    [Fact]
    public void SavedGameRow_ShowsFileNameAndDate_DeleteRemovesFileAndRow()
    {
        TestGame.Launch();
        // Two saves so the test can show that deleting removes only the row's own file.
        SaveGame.Save("slot1.json", new[] { 3, 1 });
        SaveGame.Save("slot2.json", new[] { 4 });
        FileInfo file = new FileInfo(Path.Combine(Application.persistentDataPath, "slot1.json"));
        ListItem row = null;
        Button delete = null;
        Host.Build(() =>
        {
            Transform list = TestGame.Make("Files", TestGame.Make("Canvas").transform).transform;
            row = TestGame.Make("ListItem", list).AddComponent<ListItem>();
            row.nameText = TestGame.Make("Name", row.transform).AddComponent<Text>();
            row.dateText = TestGame.Make("Date", row.transform).AddComponent<Text>();
            delete = TestGame.Make("Delete", row.transform).AddComponent<Button>();
            delete.onClick.AddListener(row.Delete);
            row.file = file;
        });
        Host.Frame();
        Assert.Equal("slot1.json", row.nameText.text);
        // The date is expected in DateTime's default ToString form, which depends on the current
        // culture.
        Assert.Equal(File.GetLastWriteTime(file.FullName).ToString(), row.dateText.text);

        Assert.True(Host.Click(delete));
        Host.Frame();
        Assert.False(SaveGame.Exists("slot1.json"));
        Assert.True(SaveGame.Exists("slot2.json"));
        // Unity's == treats a destroyed component as null, so this checks that the row object is
        // gone while its list remains.
        Assert.True(row == null);
        Assert.Null(GameObject.Find("ListItem"));
        Assert.NotNull(GameObject.Find("Files"));
    }
}
