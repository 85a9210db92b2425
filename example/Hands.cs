using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// The player's hands on the screen: mouse strokes, finger swipes, drags of UI icons, taps and button
/// presses. Places are fractions of the screen's width and height.
/// </summary>
public static class Hands
{
    public static Vector2 OnScreen(float x, float y)
    {
        return new Vector2(x * Screen.width, y * Screen.height);
    }

    // A stroke with the mouse, or a finger, from one place to another over the frames.
    public static void Swipe(Vector2 from, Vector2 to, int frames, bool mouse = false)
    {
        Vector2 last = OnScreen(from.x, from.y);
        for (int i = 0; i <= frames; i++)
        {
            Vector2 at = OnScreen(Mathf.Lerp(from.x, to.x, (float)i / frames), Mathf.Lerp(from.y, to.y, (float)i / frames));
            if (mouse)
            {
                Host.SetMouse(at, true);
            }
            else
            {
                Host.SetTouches(new Touch { fingerId = 0, position = at, deltaPosition = at - last, phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
            }
            last = at;
            Host.Frame();
        }
        if (mouse)
        {
            Host.SetMouse(last, false);
        }
        else
        {
            Host.SetTouches(new Touch { fingerId = 0, position = last, phase = TouchPhase.Ended });
            Host.Frame();
            Host.SetTouches();
        }
        Host.Frame();
    }

    // Drags a UI icon with the mouse and holds it over its place until it is taken.
    public static void DragIcon(GameObject icon, Vector2 target)
    {
        DragMe drag = icon.GetComponent<DragMe>();
        PointerEventData pointer = new PointerEventData(null) { position = icon.transform.position };
        Host.SetMouse(pointer.position, true);
        drag.OnBeginDrag(pointer);
        for (int i = 1; i <= 30 && icon.activeSelf; i++)
        {
            pointer.position = Vector2.Lerp(icon.transform.position, OnScreen(target.x, target.y), i / 20f);
            Host.SetMouse(pointer.position, true);
            drag.OnDrag(pointer);
            Host.Frame();
        }
        drag.OnEndDrag(pointer);
        Host.SetMouse(pointer.position, false);
        Host.Frame();
    }

    public static void Tap(Vector2 at)
    {
        Host.SetMouse(OnScreen(at.x, at.y), true);
        Host.Frame();
        Host.SetMouse(OnScreen(at.x, at.y), false);
        Host.Frame();
    }

    public static void Press(string button)
    {
        GameObject found = GameObject.Find(button);
        Press(found == null ? null : found.transform.parent, button);
    }

    public static void Press(Transform panel, string button)
    {
        Transform found = panel == null ? null : panel.Find(button);
        bool pressed = found != null && Host.Click(found.GetComponent<Button>());
        Console.WriteLine("  (press " + button + (pressed ? ")" : ": not there to press)"));
    }
}
