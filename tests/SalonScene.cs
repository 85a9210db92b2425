using Pelnovel.Managers;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>
/// The Gameplay scene of example/ at a salon level, started as the player starts it, the player's
/// strokes and presses on it, and the quiz clock's small scene.
/// </summary>
public static class SalonScene
{
    // Loads the level and presses Start on its objective dialog. The first-time booster offer is
    // taken already unless asked for; the customer's random timings are fixed per level.
    public static void Play(int level, bool boostOffer = false, System.Action loaded = null)
    {
        GameConstants.LEVELNO = level;
        Random.InitState(level);
        if (!boostOffer)
        {
            PlayerPrefs.SetInt("FirstTimeBoost", 1);
        }
        Host.RegisterScene(GameplayScene.Name, GameplayScene.Build);
        Host.LoadScene(GameplayScene.Name);
        loaded?.Invoke();
        Host.Frame();
        Press("ObjectiveDialog", "Start");
        Host.Frame();
    }

    // A new launch on the same data folder, as the next start of the app on the phone.
    public static void Relaunch()
    {
        string saves = Host.PersistentDataPath;
        TestGame.Launch();
        Host.PersistentDataPath = saves;
    }

    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    public static mTextureBrain Brain
    {
        get { return Find<mTextureBrain>(); }
    }

    public static Texture2D Mask
    {
        get { return (Texture2D)Brain.materialOfHead.GetTexture("_AlphaMask"); }
    }

    public static Texture Layer(Material material, int layer)
    {
        return material.GetTexture("_Texture" + layer);
    }

    public static Transform Panel(string name)
    {
        return GameObject.Find(name).transform;
    }

    public static bool Shown(string panel, string child)
    {
        return Panel(panel).Find(child).gameObject.activeSelf;
    }

    // A press on a shown, interactable button; anything else fails the test.
    public static void Press(string panel, string button)
    {
        Transform found = Panel(panel).Find(button);
        Assert.True(found != null && Host.Click(found.GetComponent<Button>()), button + " could not be pressed");
    }

    // Turned off and on again, as a step's object is in passing.
    public static void OffOn(Behaviour step)
    {
        step.enabled = false;
        step.enabled = true;
    }

    public static bool On(string panel)
    {
        return Panel(panel).Find("Done").GetComponent<Button>().interactable;
    }

    // Mouse strokes right across the face at these heights, then time for the 2 s progress check.
    public static void Strokes(params float[] heights)
    {
        foreach (float y in heights)
        {
            Hands.Swipe(new Vector2(0.02f, y), new Vector2(0.98f, y), 20, mouse: true);
        }
        Host.Run(2.5f);
    }

    // The mouse held at a place for the seconds, then let go.
    public static void Hold(float x, float y, float seconds)
    {
        Host.SetMouse(Hands.OnScreen(x, y), true);
        Host.Run(seconds);
        Host.SetMouse(Hands.OnScreen(x, y), false);
        Host.Frame();
    }

    // A finger down a column of hair, from above the head to below the pieces.
    public static void Column(float x, int frames)
    {
        Hands.Swipe(new Vector2(x, 0.97f), new Vector2(x, 0.68f), frames);
    }

    // One frame of a finger at a place on the screen, moved by dy of the screen's height since the last.
    public static void Finger(TouchPhase phase, float x, float y, float dy = 0f, int id = 0)
    {
        Host.SetTouches(new Touch { fingerId = id, position = Hands.OnScreen(x, y), deltaPosition = new Vector2(0f, dy * Screen.height), phase = phase });
        Host.Frame();
    }

    // The quiz clock as its scene holds it: bar, needles, alert sound and pulse, revival panel.
    public static QuizTimer Quiz(float seconds, UnityEngine.Events.UnityAction timeUp)
    {
        QuizTimer quiz = null;
        Host.Build(() =>
        {
            GameObject clock = TestGame.Make("Clock");
            clock.AddComponent<TweenScale>().enabled = false;
            quiz = clock.AddComponent<QuizTimer>();
            quiz.quizTime = seconds;
            quiz.audioSource = clock.AddComponent<AudioSource>();
            quiz.clockAlertClip = AudioClip.Create("tick", 44100, 1, 44100, false);
            quiz.quizTimerOuterBar = TestGame.Make("Bar", clock.transform).AddComponent<Image>();
            quiz.quizTimerOuterBar.fillAmount = 0f;
            quiz.hourNeedle = TestGame.Make("Hour", clock.transform).AddComponent<AutoMoveAndRotate>();
            quiz.minuteNeedle = TestGame.Make("Minute", clock.transform).AddComponent<AutoMoveAndRotate>();
            quiz.gameOverPanel = TestGame.Make("Revive", clock.transform);
            quiz.gameOverPanel.SetActive(false);
            quiz.timeUp.AddListener(timeUp);
        });
        return quiz;
    }

    // A texture with the first n pixels painted (alpha 1), the rest clear.
    public static Texture2D Painted(int width, int height, int n)
    {
        Texture2D texture = new Texture2D(width, height);
        Color32[] pixels = texture.GetPixels32();
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i].a = (byte)(i < n ? 255 : 0);
        }
        texture.SetPixels32(pixels);
        return texture;
    }
}
