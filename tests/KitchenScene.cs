/*
 * Builds a kitchen scene for the chef tests: a player holding a camera and a chef with two hands
 * of hold points, two crosshairs with their buttons and labels, a dialogue and a warning label,
 * and a counter tagged as a drop surface. Build runs this and the test's own items inside one
 * Host.Build, so everything exists before anything wakes, then runs 0.1 s. Item adds pickable
 * items under a shared parent. Aim, Pick and Drop act as the player does: they turn the camera,
 * click a crosshair's pick button, and run frames until the chef's hand state changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

// The kitchen as its scene file holds it: a player with a camera and a chef with two hands, the
// screen's crosshairs and buttons, a counter, the dialogue and warning labels; tests add their items.
public class Kitchen
{
    public Camera Cam;
    public ChefController Chef;
    public Animator Anim;
    public Transform RightHand, LeftHand, Items;
    public CrossHair Right, Left;
    public Button PickBtn, LeftPickBtn, BrnrBtn;
    public Text AimText, DlgText, WarnText;

    public static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    public static int Layer(string name) => LayerMask.NameToLayer(name);

    /// <summary>
    /// Host.Run(0.1f) after the build runs 6 frames so the objects can start and settle before the
    /// test acts.
    /// </summary>
    public static Kitchen Build(Action<Kitchen> items = null)
    {
        Kitchen k = new Kitchen();
        Host.Build(() =>
        {
            k.Make();
            items?.Invoke(k);
        });
        Host.Run(0.1f);
        return k;
    }

    public static GameObject Obj(string name, Transform parent, Vector3 localPos)
    {
        GameObject go = TestGame.Make(name, parent);
        go.transform.localPosition = localPos;
        return go;
    }

    public static BoxCollider Box(GameObject go, float size, bool trigger = false, string tag = null)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        if (tag != null)
        {
            go.tag = tag;
        }
        return box;
    }

    public static MeshRenderer Mesh(GameObject go)
    {
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        r.material = new Material(Shader.Find("Standard"));
        return r;
    }

    void Make()
    {
        Transform player = TestGame.Make("Player").transform;
        GameObject cam = Obj("Main Camera", player, V(0, 1.6f, 0));
        cam.tag = "MainCamera";
        Cam = cam.AddComponent<Camera>();
        GameObject chef = Obj("Chef", player, Vector3.zero);
        Chef = chef.AddComponent<ChefController>();
        // Both bent ranges are set to 0.9 before the chef's first frame, since the build has not
        // woken anything yet.
        Chef.rightHandBentRange = 0.9f;
        Chef.leftHandBentRange = 0.9f;
        Anim = chef.AddComponent<Animator>();
        // Each hand's hold points are written straight into the chef's arrays through out, so the
        // chef and the test share the same transforms.
        RightHand = Chef.RightHandBone = Hand("RightHand", V(0.25f, 1.2f, 0.2f), out Chef.InhandObjects);
        LeftHand = Chef.LeftHandBone = Hand("LeftHand", V(-0.25f, 1.2f, 0.2f), out Chef.leftInhandObjects);

        Transform canvas = TestGame.Make("Canvas").transform;
        Right = MakeCrossHair("RightCrossHair", canvas, false, out PickBtn, out BrnrBtn);
        // The left crosshair gets no burner button of its own: its burner output is discarded.
        Left = MakeCrossHair("LeftCrossHair", canvas, true, out LeftPickBtn, out _);
        AimText = Right.curAimmingObj;
        Dialogue dlg = Obj("Dialogue", canvas, Vector3.zero).AddComponent<Dialogue>();
        DlgText = dlg.dlgTxt = Obj("DialogueText", canvas, Vector3.zero).AddComponent<Text>();
        WarningText warning = Obj("Warning", canvas, Vector3.zero).AddComponent<WarningText>();
        WarnText = warning.warningText = Obj("WarningLabel", canvas, Vector3.zero).AddComponent<Text>();
        // The warning label starts hidden.
        WarnText.gameObject.SetActive(false);

        GameObject counter = Obj("Counter", null, V(0, 0.9f, 0.6f));
        // Box first makes a 1 m cube; the size is then set to a flat 1.2 x 0.1 x 1.2 top at height
        // 0.9, 0.6 m in front of the player.
        Box(counter, 1, false, "Dropable").size = V(1.2f, 0.1f, 1.2f);
        Items = TestGame.Make("Items").transform;
    }

    Transform Hand(string name, Vector3 rest, out Transform[] holdPoints)
    {
        GameObject hand = Obj(name, Chef.transform, rest);
        // The hands sit on layer Camera2, which is not in the crosshairs' HittingMask, and carry a
        // trigger box tagged PickingHand.
        hand.layer = Layer("Camera2");
        Box(hand, 0.1f, true, "PickingHand");
        // Thirteen hold points per hand, each 0.05 m forward of the hand; an item's holdChildIndex
        // is set to one of these indexes.
        holdPoints = new Transform[13];
        for (int i = 0; i < holdPoints.Length; i++)
        {
            holdPoints[i] = Obj("Hold" + i, hand.transform, V(0, 0, 0.05f)).transform;
        }
        return hand.transform;
    }

    CrossHair MakeCrossHair(string name, Transform canvas, bool left, out Button pick, out Button burner)
    {
        GameObject go = Obj(name, canvas, Vector3.zero);
        Image image = go.AddComponent<Image>();
        CrossHair c = go.AddComponent<CrossHair>();
        c.leftCrosshair = left;
        c.crossHair = image;
        c.controller = Chef;
        // A bit mask of two layers, Default and Camera1.
        c.HittingMask = 1 << Layer("Default") | 1 << Layer("Camera1");
        c.NormalClr = Color.white;
        c.PickableClr = Color.green;
        c.DropableClr = Color.blue;
        pick = Btn(name + "Pick", canvas);
        pick.onClick.AddListener(left ? c.LeftPickBtnCall : c.PickBtnCall);
        c.PickBtn = pick;
        burner = Btn(name + "Burner", canvas);
        burner.onClick.AddListener(c.BrnrBtnCall);
        c.BrnrBtn = burner.gameObject;
        c.FridgeBtn = Btn(name + "Fridge", canvas).gameObject;
        c.LockBtn = Btn(name + "Lock", canvas).gameObject;
        c.curAimmingObj = Obj(name + "Text", canvas, Vector3.zero).AddComponent<Text>();
        return c;
    }

    static Button Btn(string name, Transform canvas)
    {
        GameObject go = Obj(name, canvas, Vector3.zero);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // Buttons start inactive, so Host.Click on them returns false until the crosshair code
        // activates them.
        go.SetActive(false);
        return b;
    }

    // A pickable item standing on the counter.
    public GameObject Item(string name, Vector3 pos, float size = 0.1f, int hold = 0)
    {
        GameObject go = Obj(name, Items, pos);
        Box(go, size, false, "Pickable");
        go.AddComponent<Pickable>().holdChildIndex = hold;
        return go;
    }

    // The player's part: turn the camera so the screen's centre falls on the point.
    public void Aim(Vector3 point)
    {
        // The rotation comes from the camera's world position, 1.6 m above the player, so the
        // screen centre lands on the point; the 0.05 s that follows is 3 frames.
        Cam.transform.rotation = Quaternion.LookRotation(point - Cam.transform.position);
        Host.Run(0.05f);
    }

    /// <summary>
    /// The chef counts as busy while either hand's weight is above 0.01 or the chef is moved off
    /// its local origin.
    /// </summary>
    public bool Busy => Chef.rightHandPWeight > 0.01f || Chef.leftHandPWeight > 0.01f || Chef.transform.localPosition != Vector3.zero;

    // Aims at the item, presses the hand's pick button and waits until it is held and the hand back.
    public void Pick(GameObject item, bool left = false)
    {
        Aim(item.transform.position);
        Assert.True(Host.Click(left ? LeftPickBtn : PickBtn));
        // The first wait (up to 5 s) is for the item to be held; the second (up to 8 s) is for the
        // hand to come back. One more frame follows so the next action starts after that frame.
        Assert.True(Host.RunUntil(() => left ? Chef.leftHandOccupied : Chef.rightHandOccupied, 5));
        Assert.True(Host.RunUntil(() => !Busy, 8));
        Host.Frame();
    }

    public void Drop(Vector3 point, bool left = false)
    {
        Aim(point);
        Assert.True(Host.Click(left ? LeftPickBtn : PickBtn));
        // Drop waits only until the hand is empty, not until the chef is idle again.
        Assert.True(Host.RunUntil(() => !(left ? Chef.leftHandOccupied : Chef.rightHandOccupied), 5));
    }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, was {actual}");
    }
}
