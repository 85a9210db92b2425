using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Makes scene objects in code the way the scene files hold them. The art the scenes point at is not
/// here: each texture and clip is a blank placeholder of the right kind.
/// </summary>
public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Obj<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text label = Obj<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    public static Button Button(string name, Transform parent, params UnityAction[] onClick)
    {
        Button button = Obj<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        foreach (UnityAction action in onClick)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    // A done button: off until its step's progress turns it on, pulsing while on.
    public static Button DoneButton(string name, Transform parent, params UnityAction[] onClick)
    {
        Button button = Button(name, parent, onClick);
        button.interactable = false;
        TweenScale pulse = button.gameObject.AddComponent<TweenScale>();
        pulse.to = new Vector3(1.1f, 1.1f, 1f);
        pulse.style = UITweener.Style.PingPong;
        pulse.enabled = false;
        return button;
    }

    public static T Tween<T>(GameObject go, Vector3 from, Vector3 to, float duration = 0.5f) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        if (tween is TweenPosition position)
        {
            position.from = from;
            position.to = to;
        }
        else if (tween is TweenScale scale)
        {
            scale.from = from;
            scale.to = to;
        }
        tween.duration = duration;
        tween.enabled = false;
        return tween;
    }

    public static Texture2D Art(string name)
    {
        return new Texture2D(2, 2) { name = name };
    }

    public static Texture[] Art(string name, int count)
    {
        Texture[] textures = new Texture[count];
        for (int i = 0; i < count; i++)
        {
            textures[i] = Art(name + " " + i);
        }
        return textures;
    }

    public static AudioClip Clip(string name, float seconds = 1f)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static AudioSource Sound(GameObject go, string clipName, float seconds = 1f)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Clip(clipName, seconds);
        return source;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // The world point seen at a place on the screen (fractions of its width and height) at a depth.
    public static Vector3 AtScreen(Camera camera, float x, float y, float depth)
    {
        return camera.ScreenToWorldPoint(new Vector3(x * Screen.width, y * Screen.height, depth));
    }
}
