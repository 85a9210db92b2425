/*
 * Drives the kitchen's jobs end to end, the way a player would reach them. Each test launches the
 * game and builds a scene through Kitchen's Build, passing a setup callback that adds items and
 * components. It then steers the scene with Aim, Pick, Drop, button clicks and timed Host runs,
 * and asserts on UI, tags, layers, transforms and events. The helper builders (Burner, Bowl,
 * Carrot, Glass, Milk, OnChef) are shared with KitchenRules, which pins the numeric rules behind
 * the same jobs. Objects are captured into locals from inside the setup callback, so those locals
 * hold values only after Build returns.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Kitchen;

// The kitchen's jobs, each driven from its start as the player would.
public class KitchenTests
{
    [Fact]
    public void PickWithTheHandAndDropOnTheCounter()
    {
        TestGame.Launch();
        // These locals are filled inside the Build callback, so they stay null until Build has
        // returned; most tests below follow the same pattern.
        GameObject cup = null, handle = null;
        Kitchen k = Build(s =>
        {
            cup = s.Item("Cup", V(0, 1.0f, 0.8f));
            // The handle sits two levels under the cup (cup, then Side, then Handle). The layer
            // assertions after pick and drop therefore show that the layer change reaches nested
            // children, not just the cup.
            handle = Obj("Handle", Obj("Side", cup.transform, Vector3.zero).transform, V(0.05f, 0, 0));
            // Tagging the truffle Locked makes aiming at it show LockBtn and a price label instead
            // of the pick button.
            s.Item("Truffle", V(-0.3f, 1.0f, 0.8f)).tag = "Locked";
        });
        Pickable pickable = cup.GetComponent<Pickable>();
        int picked = 0, dropped = 0;
        pickable.OnPicked.AddListener(() => picked++);
        pickable.OnDropped.AddListener(() => dropped++);

        // Aiming at bare counter with an empty hand offers no pick button and labels the aim with
        // the hand's name.
        k.Aim(V(0.3f, 0.95f, 0.9f));
        Assert.False(k.PickBtn.gameObject.activeSelf);
        Assert.Equal("Right Hand", k.AimText.text);
        k.Aim(V(-0.3f, 1.0f, 0.8f));
        Assert.True(k.Right.LockBtn.activeSelf);
        Assert.Equal("Price : Truffle", k.AimText.text);
        // On a pickable item, LockBtn is hidden, the pick button shows, the crosshair turns green
        // and the label is the item's name.
        k.Aim(cup.transform.position);
        Assert.False(k.Right.LockBtn.activeSelf);
        Assert.True(k.PickBtn.gameObject.activeSelf);
        Assert.Equal(Color.green, k.Right.crossHair.color);
        Assert.Equal("Cup", k.AimText.text);

        // Click returns true once the button has taken the click. The Grab animator bool is set at
        // once, well before the hand arrives.
        Assert.True(Host.Click(k.PickBtn));
        Assert.True(k.Anim.GetBool("Grab"));
        // Half a second in, the right hand's IK weight is above 0.3 and the chef has moved more
        // than 0.05 forward along z, leaning toward the cup at z 0.8.
        Host.Run(0.5f);
        Assert.True(k.Chef.rightHandPWeight > 0.3f);
        Assert.True(k.Chef.transform.localPosition.z > 0.05f, "the chef leans toward the far cup");
        // Once rightHandOccupied is set, the cup is parented to RightHand, OnPicked has fired
        // exactly once, the tag reads Picked and the nested handle is on the Camera2 layer.
        Assert.True(Host.RunUntil(() => k.Chef.rightHandOccupied, 5));
        Assert.Same(k.RightHand, cup.transform.parent);
        Assert.Equal(1, picked);
        Assert.Equal("Picked", cup.tag);
        Assert.Equal(Layer("Camera2"), handle.layer);
        // Busy clears within 8 s; after that the chef's first in-hand slot tracks the cup to
        // within 0.011.
        Assert.True(Host.RunUntil(() => !k.Busy, 8));
        Near(k.Chef.InhandObjects[0].position, cup.transform.position, 0.011f);

        // With the hand full, the crosshair on the counter offers the drop.
        Vector3 spot = V(-0.2f, 0.95f, 0.5f);
        k.Aim(spot);
        Assert.True(k.PickBtn.gameObject.activeSelf);
        // A drop target is told apart from a pick target by a blue crosshair and the Dropable
        // label, instead of green and the item's name.
        Assert.Equal(Color.blue, k.Right.crossHair.color);
        Assert.Equal("Dropable", k.AimText.text);
        Assert.True(Host.Click(k.PickBtn));
        // Dropping undoes each effect of the pick: the parent goes back to Items, Grab clears,
        // OnDropped fires once, the tag returns to Pickable and the handle goes back to layer 0.
        // The cup's Rigidbody is also left on continuous collision detection.
        Assert.True(Host.RunUntil(() => !k.Chef.rightHandOccupied, 5));
        Assert.Same(k.Items, cup.transform.parent);
        Assert.False(k.Anim.GetBool("Grab"));
        Assert.Equal(1, dropped);
        Assert.Equal("Pickable", cup.tag);
        Assert.Equal(0, handle.layer);
        Assert.Equal(CollisionDetectionMode.Continuous, cup.GetComponent<Rigidbody>().collisionDetectionMode);
        // Let go over the counter, it falls and rests on top.
        Near(spot + Vector3.up * 0.05f, cup.transform.position, 0.05f);
        // The aim point was at y 0.95, so a resting height of 1.0 puts the cup 0.05 above where
        // the crosshair met the counter.
        Assert.Equal(1f, cup.transform.position.y, 4);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Builds a knob yawed to -180 with a 0.1 box. Its two IK targets share one grip child, and the
    /// Fire object sits 0.2 ahead and starts inactive, so tests can watch it light.
    /// </summary>
    internal static HearthBurner Burner(Kitchen s, Vector3 pos)
    {
        GameObject knob = Obj("Knob", null, pos);
        knob.transform.localEulerAngles = V(0, -180, 0);
        Box(knob, 0.1f);
        HearthBurner b = knob.AddComponent<HearthBurner>();
        b.IkPos = b.leftIkPos = Obj("KnobGrip", knob.transform, Vector3.zero).transform;
        b.Fire = Obj("Fire", null, pos + Vector3.forward * 0.2f);
        b.Fire.SetActive(false);
        return b;
    }

    [Fact]
    public void BurnerButtonTurnsTheKnobThenTheFireFollows()
    {
        TestGame.Launch();
        HearthBurner burner = null;
        GameObject[] others = null;
        Kitchen k = Build(s =>
        {
            burner = Burner(s, V(-0.1f, 1.0f, 0.6f));
            // The pot and the locked truffle are the two targets the aim is swept onto from the
            // knob.
            others = new[] { s.Item("Pot", V(0.2f, 1.0f, 0.6f)), s.Item("Truffle", V(-0.3f, 1.0f, 0.8f)) };
            others[1].tag = "Locked";
        });
        int on = 0;
        burner.OnBurnerON.AddListener(() => on++);

        // Swept from the knob onto a pot or a locked item, the burner button goes.
        foreach (GameObject other in others)
        {
            // Each pass aims at the knob again, so the button is showing before every sweep.
            // Without this, the second pass would start with it already hidden and prove nothing.
            k.Aim(burner.transform.position);
            Assert.True(k.BrnrBtn.gameObject.activeSelf);
            k.Aim(other.transform.position);
            Assert.False(k.BrnrBtn.gameObject.activeSelf);
        }
        k.Aim(burner.transform.position);
        // The knob offers only BrnrBtn; the pick button stays hidden on it.
        Assert.False(k.PickBtn.gameObject.activeSelf);
        Assert.True(Host.Click(k.BrnrBtn));
        // State turns true, OnBurnerON fires once and brunerGrabed is set. The fire stays off
        // until the knob has finished turning.
        Assert.True(Host.RunUntil(() => burner.State, 3));
        Assert.Equal(1, on);
        Assert.True(k.Chef.brunerGrabed);
        Assert.False(burner.Fire.activeSelf);
        // Worked timing: the knob turns from yaw -180 toward a 90 degree pitch. At 0.5 s it is 40
        // to 50 degrees along, about half of 90. The fire lights 0.95 to 1.05 s after the start,
        // with the knob within 0.1 degree of its end.
        float started = Time.time;
        Host.Run(0.5f);
        Assert.True(k.Anim.GetBool("Burner"));
        Assert.InRange(Quaternion.Angle(Quaternion.Euler(0, -180, 0), burner.transform.localRotation), 40f, 50f);
        Assert.True(Host.RunUntil(() => burner.Fire.activeSelf, 1));
        Assert.InRange(Time.time - started, 0.95f, 1.05f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(90, -180, 0), burner.transform.localRotation) <= 0.1f);
        Assert.False(burner.goingToTurn);
        // The chef then lets go of the knob (rightStickTarget becomes null) and the Burner bool
        // clears. OnBurnerON is still counted only once.
        Assert.True(Host.RunUntil(() => k.Chef.rightStickTarget == null, 3));
        Assert.False(k.Anim.GetBool("Burner"));
        Assert.Equal(1, on);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// A Dropable-tagged 0.15 box at (0, 1, 0.45); the egg and beater tests aim at this same point.
    /// </summary>
    static GameObject Bowl(Kitchen s) => Box(Obj("Bowl", s.Items, V(0, 1.0f, 0.45f)), 0.15f, false, "Dropable").gameObject;

    /// <summary>
    /// Adds a Chef-derived component to the chef's object and wires its myController and anim to
    /// the kitchen's chef and animator, so EggBreak and BeaterController drive the same rig.
    /// </summary>
    static T OnChef<T>(Kitchen s) where T : Chef
    {
        T c = s.Chef.gameObject.AddComponent<T>();
        c.myController = s.Chef;
        c.anim = s.Anim;
        return c;
    }

    [Fact]
    public void EggsBreakFromBothHandsIntoTheBowl()
    {
        TestGame.Launch();
        GameObject[] eggs = new GameObject[2];
        EggBreak breaker = null;
        Kitchen k = Build(s =>
        {
            for (int i = 0; i < 2; i++)
            {
                eggs[i] = s.Item("Egg" + i, V(i == 0 ? 0.1f : -0.1f, 1.0f, 0.6f), 0.06f);
                Mesh(eggs[i]);
                // Each egg gets a Shells child, which is hidden next. Child 0 is later asserted to
                // be shown once the egg breaks.
                eggs[i].AddComponent<EggBrokenShellReplace>().shells = Obj("Shells", eggs[i].transform, Vector3.zero);
                eggs[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            Bowl(s);
            breaker = OnChef<EggBreak>(s);
            breaker.YolkPrefab = Host.Prefab("Yolk");
            breaker.rightCrossHair = s.Right;
            breaker.leftCrossHair = s.Left;
        });
        // The right egg is dropped after its break event has started and is then picked again; the
        // left egg goes through the same steps. This shows a drop in mid-break frees the hand and
        // leaves the egg pickable.
        k.Pick(eggs[0]);
        breaker.RightHandEggBreaking(); // dropped before it breaks: the hand is let go
        k.Drop(V(0, 1.0f, 0.45f));
        k.Pick(eggs[0]);
        k.Pick(eggs[1], left: true);
        breaker.LeftHandEggBreaking();
        k.Drop(V(0, 1.0f, 0.45f), left: true);
        k.Pick(eggs[1], left: true);
        // Aiming at the bowl sets the crosshair hit points the hands will hover over.
        k.Aim(V(0, 1.0f, 0.45f));

        // With an egg in each hand, BreakEgg sets both the R_BreakEgg and L_BreakEgg triggers in
        // one call.
        breaker.BreakEgg();
        Assert.True(k.Anim.IsTriggerSet("R_BreakEgg"));
        Assert.True(k.Anim.IsTriggerSet("L_BreakEgg"));
        // The break animation's events: the hands go over the bowl, then the yolks drop.
        breaker.RightHandEggBreaking();
        breaker.LeftHandEggBreaking();
        Host.Run(1.5f);
        // After 1.5 s each hand is within 0.02 of a point 0.1 above its own crosshair's hit point.
        Near(k.Right.getHit().point + Vector3.up * 0.1f, k.RightHand.position, 0.02f);
        Near(k.Left.getHit().point + Vector3.up * 0.1f, k.LeftHand.position, 0.02f);
        // The egg positions are taken just before the yolks are generated, and each yolk is
        // expected within 1 mm of its egg.
        Vector3[] at = eggs.Select(e => e.transform.position).ToArray();
        breaker.GenerateYolkFromRightHand();
        breaker.GenerateYolkFromLeftHand();
        Transform[] yolks = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Yolk(Clone)").ToArray();
        Assert.Equal(2, yolks.Length);
        Near(at[0], yolks[0].position, 0.001f);
        Near(at[1], yolks[1].position, 0.001f);
        // A broken egg sets broken, turns off its MeshRenderer and shows its shell child.
        foreach (GameObject egg in eggs)
        {
            Assert.True(egg.GetComponent<EggBrokenShellReplace>().broken);
            Assert.False(egg.GetComponent<MeshRenderer>().enabled);
            Assert.True(egg.transform.GetChild(0).gameObject.activeSelf);
        }
        Host.Run(2f);
        // Two seconds later both hand IK weights are below 0.02, so the hands have gone back.
        Assert.True(k.Chef.rightHandPWeight < 0.02f && k.Chef.leftHandPWeight < 0.02f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BeaterSpinsInTheHeldHandUntilStopped()
    {
        TestGame.Launch();
        Beater beater = null;
        BeaterController control = null;
        Kitchen k = Build(s =>
        {
            beater = s.Item("Beater", V(0.1f, 1.0f, 0.6f), 0.08f, 1).AddComponent<Beater>();
            // rtation is 30 degrees about z; the spin check below expects exactly this much per
            // frame.
            beater.rtation = V(0, 0, 30);
            beater.leftArm = Obj("LeftArm", beater.transform, V(-0.02f, -0.05f, 0)).transform;
            beater.rightArm = Obj("RightArm", beater.transform, V(0.02f, -0.05f, 0)).transform;
            (beater.leftArmCollider = Box(beater.leftArm.gameObject, 0.02f)).enabled = false;
            (beater.rightArmCollider = Box(beater.rightArm.gameObject, 0.02f)).enabled = false;
            Bowl(s);
            control = OnChef<BeaterController>(s);
            control.rightCrossHair = s.Right;
            control.leftCrossHair = s.Left;
        });
        k.Pick(beater.gameObject);
        k.Aim(V(0, 1.0f, 0.45f));

        // RunBeater(true) enables both arm colliders and sets BeaterRunning at once.
        control.RunBeater(true);
        Assert.True(beater.leftArmCollider.enabled && beater.rightArmCollider.enabled);
        Assert.True(k.Anim.GetBool("BeaterRunning"));
        Host.Run(1.5f);
        // Unlike the eggs, the held beater puts the hand right on the crosshair hit point, with no
        // 0.1 lift.
        Near(k.Right.getHit().point, k.RightHand.position, 0.02f);
        Quaternion before = beater.rightArm.localRotation;
        // Worked number: one Host.Frame turns the right arm by rtation's 30 degrees (checked
        // within 0.1), and the left arm ends on the same local rotation.
        Host.Frame();
        Assert.InRange(Quaternion.Angle(before, beater.rightArm.localRotation), 29.9f, 30.1f);
        Assert.Equal(beater.rightArm.localRotation, beater.leftArm.localRotation);

        control.RunBeater(false);
        Assert.False(k.Anim.GetBool("BeaterRunning"));
        // One frame is let pass after stopping before the rotation is sampled. Over the next 0.5 s
        // it must not change, and both colliders are off.
        Host.Frame();
        before = beater.rightArm.localRotation;
        Host.Run(0.5f);
        Assert.Equal(before, beater.rightArm.localRotation);
        Assert.False(beater.leftArmCollider.enabled || beater.rightArmCollider.enabled);
        Host.Run(1.5f);
        Assert.True(k.Chef.rightHandPWeight < 0.02f);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Builds a carrot whose length is its z scale. sliceZScale 0.2 is the piece size the slice
    /// count divides by, and slices spawn from the Tip child at local z -0.1. The held-slice
    /// objects sit under each hand and start hidden.
    /// </summary>
    internal static FruitInfo Carrot(Kitchen s, float length)
    {
        GameObject carrot = Obj("Carrot", s.Items, V(0.1f, 1.0f, 0.7f));
        carrot.transform.localScale = V(1, 1, length);
        FruitInfo fruit = carrot.AddComponent<FruitInfo>();
        fruit.sliceZScale = 0.2f;
        fruit.ingredientName = "Carrot Slices";
        fruit.sliceTrans = Obj("Tip", carrot.transform, V(0, 0, -0.1f)).transform;
        fruit.Slice = Host.Prefab("Slice");
        fruit.Slice.AddComponent<Rigidbody>();
        Box(fruit.Slice, 0.04f).size = V(0.04f, 0.04f, 0.015f); // thinner than the cut step along the carrot
        (fruit.ChoppedObjectInPlayerRightHand = Obj("HeldSlices", s.RightHand, Vector3.zero)).SetActive(false);
        (fruit.ChoppedObjectInPlayerLeftHand = Obj("HeldSlices", s.LeftHand, Vector3.zero)).SetActive(false);
        return fruit;
    }

    [Fact]
    public void SlicedCarrotBecomesAPickableBunch()
    {
        TestGame.Launch();
        FruitInfo fruit = null;
        Kitchen k = Build(s => fruit = Carrot(s, 1));
        // The plate's 0.02 thick box at y 0.96 puts its top at 0.97; it is the drop target further
        // down.
        GameObject plate = Obj("Plate", null, V(-0.3f, 0.96f, 0.5f));
        Box(plate, 1, false, "Dropable").size = V(0.3f, 0.02f, 0.3f);
        fruit.SliceCounter();
        // Worked number: length 1 over piece 0.2 gives 5 pieces; the last piece stays uncut, so 4
        // slices are counted.
        Assert.Equal(4, fruit.NumOfSlices);
        for (int i = 0; i < 4; i++)
        {
            fruit.GenerateSlice(); // the knife's stroke
            // 1.3 s after each stroke lets the slice fall and settle before the next cut.
            Host.Run(1.3f);
        }
        Assert.Equal(0, fruit.NumOfSlices);
        // After four cuts the carrot's z scale is 0.2, exactly the one piece left over.
        Assert.InRange(fruit.transform.localScale.z, 0.199f, 0.201f);
        GameObject bunch = fruit.ChoppedPieces;
        Assert.Equal("Chopped Carrot", bunch.name);
        Assert.Equal(4, bunch.transform.childCount);
        // Each slice fell from the tip and settled on the counter before it lost its Rigidbody.
        Assert.All(bunch.GetComponentsInChildren<BoxCollider>(), slice => Assert.Equal(0.97f, slice.transform.position.y, 4));
        Assert.Null(bunch.GetComponentInChildren<Rigidbody>());
        // The bunch gets its Pickable only after a stroke past the last cut, and even then only
        // 0.3 s later.
        fruit.GenerateSlice(); // a stroke after the last cut
        Assert.Null(bunch.GetComponent<Pickable>());
        Host.Run(0.3f);
        Pickable pickable = bunch.GetComponent<Pickable>();
        // The finished bunch holds with these animation and child indices. It is tagged Pickable,
        // has exactly one trigger box, and carries a disabled Ingredient named from
        // ingredientName.
        Assert.Equal((2, 12), (pickable.holdAnimationIndex, pickable.holdChildIndex));
        Assert.Equal("Pickable", bunch.tag);
        Assert.Equal(1, bunch.GetComponents<BoxCollider>().Count(c => c.isTrigger));
        Ingredient ingredient = bunch.GetComponent<Ingredient>();
        Assert.False(ingredient.enabled);
        Assert.Equal("Carrot Slices", ingredient.name);
        // The dialogue is still typing at this point and completes after 1.5 s more.
        Assert.Equal("Pla", k.DlgText.text);
        Host.Run(1.5f);
        Assert.Equal("Place Chopped Carrot In Plate", k.DlgText.text);

        // Picking shows the right hand's held slices, leaves the left one hidden and shrinks the
        // bunch to 0.1 scale. The Ingredient stays disabled while it is held.
        k.Pick(bunch);
        Assert.True(fruit.ChoppedObjectInPlayerRightHand.activeSelf);
        Assert.False(fruit.ChoppedObjectInPlayerLeftHand.activeSelf);
        Assert.Equal(V(0.1f, 0.1f, 0.1f), bunch.transform.localScale);
        Assert.False(ingredient.enabled);
        // Dropping enables the Ingredient. Within 0.25 s the held slices are hidden and the bunch
        // is back to unit scale.
        k.Drop(V(-0.3f, 0.97f, 0.5f));
        Assert.True(ingredient.enabled);
        Host.Run(0.25f);
        Assert.False(fruit.ChoppedObjectInPlayerRightHand.activeSelf);
        Assert.Equal(Vector3.one, bunch.transform.localScale);
        Host.Run(0.5f);
        // Grown back inside the plate, the bunch is pushed up onto it, not let through.
        Assert.Equal(1.07f, bunch.transform.position.y, 3); // its 0.2 m box on the plate's top at 0.97
        // The extra stroke did not add a second Pickable.
        Assert.Single(bunch.GetComponents<Pickable>());
        Assert.Empty(Host.Errors);
    }

    internal static LiquidGrow Glass(Kitchen s, float growTime)
    {
        // Starts the glass at scale[0] (y 0.2) with three fill steps; the caller sets
        // growTimePerUnit.
        GameObject g = Obj("GlassMilk", s.Items, V(0.25f, 1.0f, 0.25f));
        Box(g, 0.06f);
        Mesh(Obj("Mesh", g.transform, Vector3.zero));
        LiquidGrow grow = g.AddComponent<LiquidGrow>();
        grow.scale = new[] { V(1, 0.2f, 1), V(1, 0.6f, 1), V(1, 1, 1) };
        g.transform.localScale = grow.scale[0];
        grow.growTimePerUnit = growTime;
        return grow;
    }

    // A full carton: its liquid's surface touches the lid.
    internal static LiquidCarrier Milk(Kitchen s, LiquidGrow glass, float amount)
    {
        GameObject milk = s.Item("Milk", V(0.1f, 1.05f, 0.6f), 0.08f, 1);
        milk.GetComponent<BoxCollider>().size = V(0.08f, 0.2f, 0.08f);
        LiquidCarrier c = milk.AddComponent<LiquidCarrier>();
        milk.GetComponent<Pickable>().OnPicked.AddListener(c.OnContainerPicked);
        c.lid = Obj("Lid", milk.transform, V(0, 0.09f, 0)).AddComponent<Lid>();
        Box(c.lid.gameObject, 0.02f, true);
        // The surface box tops out at 0.078 + 0.005 = 0.083, which reaches past the lid box's
        // bottom at 0.09 - 0.01 = 0.08. The pour test asserts lid.OverFlow from this overlap.
        GameObject surface = Obj("Surface", milk.transform, V(0, 0.078f, 0));
        Box(surface, 0.07f, false, "LiquidSurface").size = V(0.07f, 0.01f, 0.07f);
        c.surface = surface.AddComponent<LiquidSurface>();
        c.surface.lid = c.lid;
        c.surface.SurfaceMesh = Obj("SurfaceMesh", milk.transform, V(0, 0.078f, 0)).transform;
        // The stream is a 0.3 tall trigger under the carton. The same object serves as
        // streamParticles and stays inactive until a pour starts.
        GameObject stream = Obj("Stream", milk.transform, V(0, -0.2f, 0));
        Box(stream, 0.02f, true, "LiquidStream").size = V(0.02f, 0.3f, 0.02f);
        c.streamMesh = Mesh(stream);
        (c.streamParticles = stream).SetActive(false);
        // BasePosition is where the surface sits when empty. The rules test shows the surface
        // lerps from here to 0.078 by liquidAmount.
        c.BasePosition = V(0, -0.09f, 0);
        c.liquidAmount = amount;
        c.streamStartSpeed = c.streamEndSpeed = 0.5f;
        c.StreamMiddleSpeed = 1;
        c.middleThresholdValue = 0.5f;
        // Drop amounts and stream speeds for the start, middle and end phases; the middle phase
        // sets in at threshold 0.5.
        c.startDropAmnt = c.endDropAmnt = 0.2f;
        c.middleDropAmnt = 0.4f;
        // The glass serves as the wastage checker, which lets a carton that runs dry tell whether
        // the glass was filled (see the warning theory).
        c.LiquidWastageChecker = glass;
        return c;
    }

    [Fact]
    public void PouringMilkPowderAndMixing()
    {
        TestGame.Launch();
        LiquidCarrier milk = null;
        LiquidGrow glass = null;
        PowderCarrier flour = null;
        Mixable batter = null;
        Kitchen k = Build(s =>
        {
            milk = Milk(s, glass = Glass(s, 0.5f), 1);
            // The flour pile starts inactive with a kinematic Rigidbody and a disabled Ingredient;
            // pouring is expected to free all three.
            flour = Obj("Flour", s.Items, V(-0.1f, 1.05f, 0.6f)).AddComponent<PowderCarrier>();
            GameObject pile = Obj("Pile", flour.transform, V(0, 0.05f, 0));
            pile.AddComponent<Rigidbody>().isKinematic = true;
            Box(pile, 0.05f);
            pile.AddComponent<Ingredient>().enabled = false;
            Obj("Grain", pile.transform, Vector3.zero);
            pile.SetActive(false);
            flour.pile = pile.transform;
            flour.DummySurface = Obj("FlourTop", flour.transform, Vector3.zero);
            batter = Obj("Batter", s.Items, V(0, 1.0f, 0.45f)).AddComponent<Mixable>();
            Mesh(batter.gameObject);
            batter.newMaterial = new Material(Shader.Find("Standard")) { color = new Color(1, 0.9f, 0.6f, 1) };
        });
        // The stream material is captured once, and the offset assertions below read it.
        Material stream = milk.streamMesh.material;
        k.Pick(milk.gameObject);
        k.Drop(V(0.1f, 0.95f, 0.6f)); // put down and picked again: one pour all the same
        Host.Run(1f);
        k.Pick(milk.gameObject);
        Vector3 full = milk.surface.transform.localPosition;
        Assert.True(milk.lid.OverFlow);

        // Worked offsets: x is 0.1 to 0.4 after 0.25 s and holds at 0.5 by 0.75 s while y scrolls
        // past 0.1. After stopping, x runs 0.55 to 0.99 within 0.2 s, then both reset to zero.
        milk.Pour(true);
        Assert.True(milk.streamParticles.activeSelf);
        Host.Run(0.25f);
        Assert.InRange(stream.GetTextureOffset("_MainTex").x, 0.1f, 0.4f);
        Host.Run(0.5f);
        Vector2 offset = stream.GetTextureOffset("_MainTex");
        Assert.Equal(0.5f, offset.x);
        Assert.True(offset.y > 0.1f);
        // After 0.75 s of pouring about 0.2 is gone. The surface has sunk more than 0.02 with its
        // mesh following, and the glass has grown past y 0.4 with filledAmount over 0.3.
        Assert.InRange(milk.liquidAmount, 0.78f, 0.82f);
        Assert.True(milk.surface.transform.localPosition.y < full.y - 0.02f);
        Assert.Equal(milk.surface.transform.localPosition, milk.surface.SurfaceMesh.localPosition);
        Assert.True(glass.transform.localScale.y > 0.4f && glass.filledAmount > 0.3f);

        milk.Pour(false);
        Assert.False(milk.streamParticles.activeSelf);
        Host.Run(0.2f);
        Assert.InRange(stream.GetTextureOffset("_MainTex").x, 0.55f, 0.99f);
        Host.Run(0.5f);
        Assert.Equal(Vector2.zero, stream.GetTextureOffset("_MainTex"));
        // Once stopped, neither the carton's amount nor the glass scale changes over the next half
        // second.
        float left = milk.liquidAmount;
        Vector3 grown = glass.transform.localScale;
        Host.Run(0.5f);
        Assert.Equal(left, milk.liquidAmount);
        Assert.Equal(grown, glass.transform.localScale);

        int poured = 0;
        flour.OnPour.AddListener(() => poured++);
        // Pour(true) shows the pile and fires OnPour at once. After one frame the pile is
        // detached, non-kinematic and an enabled ingredient, the dummy top is hidden and the grain
        // is on the Camera1 layer.
        flour.Pour(true);
        Assert.True(flour.pile.gameObject.activeSelf);
        Assert.Equal(1, poured);
        Host.Frame();
        Assert.Null(flour.pile.parent);
        Assert.False(flour.pile.GetComponent<Rigidbody>().isKinematic);
        Assert.True(flour.pile.GetComponent<Ingredient>().enabled);
        Assert.False(flour.DummySurface.activeSelf);
        Assert.Equal(Layer("Camera1"), flour.pile.GetChild(0).gameObject.layer);
        Host.Run(0.5f);
        // Worked number: 0.975 is the counter top at 0.95 plus half of the pile's 0.05 box.
        Assert.Equal(0.975f, flour.pile.position.y, 4); // fallen out onto the counter

        // MixingVisualEffect swaps in newMaterial and sets its alpha to the argument while keeping
        // its RGB, so 0.75 gives (1, 0.9, 0.6, 0.75).
        batter.MixingVisualEffect(0.25f);
        MeshRenderer look = batter.GetComponent<MeshRenderer>();
        Assert.Same(batter.newMaterial, look.material);
        Assert.Equal(0.25f, look.material.color.a, 3);
        batter.MixingVisualEffect(0.75f);
        Assert.Equal(new Color(1, 0.9f, 0.6f, 0.75f), look.material.color);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Counts every transform whose name matches exactly; it is used to count spawned clones by
    /// name.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    [Fact]
    public void SpreadingDropsTheHeldSauceUntilEnded()
    {
        TestGame.Launch();
        IngredientSpread spread = null;
        IngredientToSpread sauce = null;
        Kitchen k = Build(s =>
        {
            sauce = s.Item("Sauce", V(0.1f, 1.0f, 0.6f)).AddComponent<IngredientToSpread>();
            sauce.obj = Host.Prefab("SauceDrop");
            sauce.obj.AddComponent<Rigidbody>();
            Box(sauce.obj, 0.02f);
            // delay is the spacing between spawned drops, which fixes the drop count below.
            sauce.delay = 0.25f;
            spread = s.Chef.gameObject.AddComponent<IngredientSpread>();
            spread.RightIkPos = Obj("RightSpreadPoint", null, V(0, 1.1f, 0.45f)).transform;
            spread.LeftIkPos = Obj("LeftSpreadPoint", null, V(-0.05f, 1.1f, 0.45f)).transform;
            // The spread points carry disabled Animators; spreading enables the right-hand one and
            // ending disables it again.
            spread.RightIkPos.gameObject.AddComponent<Animator>().enabled = false;
            spread.LeftIkPos.gameObject.AddComponent<Animator>().enabled = false;
        });
        // With nothing held, the warning shows at once. It is still up at 1.9 s and gone by 2.05
        // s, so it lasts about two seconds.
        spread.SpreadIngredients();
        Assert.True(k.WarnText.gameObject.activeSelf);
        Assert.Equal("Pick Up Any Ingredient First.", k.WarnText.text);
        Host.Run(1.9f);
        Assert.True(k.WarnText.gameObject.activeSelf);
        Host.Run(0.15f);
        Assert.False(k.WarnText.gameObject.activeSelf);

        k.Pick(sauce.gameObject);
        // With the sauce held, the right hand's target is set at once, but no drop spawns until
        // spreading actually begins.
        spread.SpreadIngredients();
        Assert.Same(spread.RightIkPos, k.Chef.rightStickTarget);
        Assert.Equal(0, Count("SauceDrop(Clone)"));
        Assert.True(Host.RunUntil(() => sauce.spreading, 3));
        Assert.Equal(1, Count("SauceDrop(Clone)"));
        Assert.True(spread.RightIkPos.GetComponent<Animator>().enabled);
        Near(spread.RightIkPos.position, k.RightHand.position, 0.01f);
        // Worked count: one drop at the start, then with delay 0.25 the next 0.9 s adds drops at
        // 0.25, 0.5 and 0.75, for 4 in all.
        Host.Run(0.9f);
        Assert.Equal(4, Count("SauceDrop(Clone)"));
        // The drops fall out of the held sauce and settle on the counter under it.
        GameObject drop = GameObject.Find("SauceDrop(Clone)");
        // The drop's 0.96 is the 0.95 counter top plus half of its 0.02 box, right under the
        // sauce's x and z.
        Near(V(sauce.transform.position.x, 0.96f, sauce.transform.position.z), drop.transform.position, 0.01f);

        // EndSpreading clears spreading, the hand target and the Animator, so no more drops spawn.
        // The settled drops lose their Rigidbody and the hand weight falls below 0.02.
        spread.EndSpreading();
        Assert.False(sauce.spreading);
        Assert.Null(k.Chef.rightStickTarget);
        Assert.False(spread.RightIkPos.GetComponent<Animator>().enabled);
        Host.Run(2.5f);
        Assert.Equal(4, Count("SauceDrop(Clone)"));
        Assert.Null(drop.GetComponent<Rigidbody>());
        Assert.True(k.Chef.rightHandPWeight < 0.02f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SpotSnapsTheFirstListedThingDroppedOnIt()
    {
        TestGame.Launch();
        AdjustingPoint spot = null;
        GameObject[] things = new GameObject[3];
        Kitchen k = Build(s =>
        {
            // The spot is yawed 30 degrees, carries a 0.2 trigger box and has a marker mesh child
            // that hides while it holds something.
            GameObject p = Obj("PlateSpot", null, V(-0.2f, 1.0f, 0.6f));
            p.transform.localEulerAngles = V(0, 30, 0);
            Box(p, 0.2f, true);
            Mesh(Obj("Marker", p.transform, Vector3.zero));
            spot = p.AddComponent<AdjustingPoint>();
            spot.delay = 0.5f;
            // Held over the spot, each falls once let go.
            Vector3[] over = { V(-0.27f, 1.3f, 0.53f), V(-0.13f, 1.3f, 0.67f), V(-0.12f, 1.3f, 0.62f) };
            for (int i = 0; i < 3; i++)
            {
                things[i] = s.Item(i == 0 ? "Cup" : "Plate" + i, over[i]);
                things[i].AddComponent<Rigidbody>();
                things[i].AddComponent<AdjustMe>();
                things[i].SetActive(false);
            }
            // Only the two plates are listed; the cup is left out on purpose.
            spot.adjustingObjects = new[] { things[1].GetComponent<AdjustMe>(), things[2].GetComponent<AdjustMe>() };
        });
        int adjusted = 0;
        spot.OnAdjustment.AddListener(() => adjusted++);
        MeshRenderer marker = spot.GetComponentInChildren<MeshRenderer>();
        // Items are enabled one at a time so the order in which they enter the spot is controlled.
        things[0].SetActive(true);
        // The cup falls through the spot, which does not take it, onto the counter.
        Host.Run(1f);
        // The unlisted cup keeps its Rigidbody and rests at y 1. The marker stays on and no
        // adjustment fires.
        Assert.NotNull(things[0].GetComponent<Rigidbody>());
        Assert.Equal(1f, things[0].transform.position.y, 3);
        Assert.True(marker.enabled);
        Assert.Equal(0, adjusted);

        things[1].SetActive(true);
        // The marker hides within a second of the listed plate entering the spot.
        Assert.True(Host.RunUntil(() => !marker.enabled, 1));
        Vector3 caught = things[1].transform.position;
        things[2].SetActive(true); // enters while the first waits: not taken
        // Worked timing with delay 0.5: at 0.45 s the plate is frozen in place with its Rigidbody
        // removed and no event yet. By 0.55 s OnAdjustment has fired once and adjusted is true;
        // 0.2 s later the plate matches the spot's position and its 30 degree rotation.
        Host.Run(0.45f);
        Assert.Null(things[1].GetComponent<Rigidbody>());
        Assert.Equal(caught, things[1].transform.position);
        Assert.Equal(0, adjusted);
        Host.Run(0.1f);
        Assert.Equal(1, adjusted);
        Assert.True(spot.adjusted);
        Host.Run(0.2f);
        Near(spot.transform.position, things[1].transform.position, 1e-5f);
        Assert.True(Quaternion.Angle(spot.transform.rotation, things[1].transform.rotation) <= 0.01f);

        Host.Run(1f);
        // The second plate was never snapped: it keeps its Rigidbody, lies more than 0.05 away and
        // the event count stays at 1.
        Assert.NotNull(things[2].GetComponent<Rigidbody>());
        Assert.Equal(1, adjusted);
        Assert.True(Vector3.Distance(spot.transform.position, things[2].transform.position) > 0.05f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DialogueTypesALineACharacterEvery50ms()
    {
        TestGame.Launch();
        // curDlg is set during setup, and UpdateDlg() with no argument types it.
        Kitchen k = Build(s => Object.FindObjectOfType<Dialogue>().curDlg = "Welcome, Chef");
        Dialogue.DLG.UpdateDlg();
        // Worked typing: the first letter shows at once and each 0.05 s step adds one. Four more
        // steps give six letters; 0.04 s in 0.01 steps falls short of the next letter.
        Assert.Equal("W", k.DlgText.text);
        Host.Frame(0.05f);
        Assert.Equal("We", k.DlgText.text);
        Host.Run(0.2f, 0.05f);
        Assert.Equal("Welcom", k.DlgText.text);
        Host.Run(0.04f, 0.01f);
        Assert.Equal("Welcom", k.DlgText.text);

        // A new line replaces the old one and restarts from its first letter. Its 13 letters need
        // 12 steps of 0.05 s, 0.6 s in all, and then it stops growing.
        Dialogue.DLG.UpdateDlg("Beat the eggs");
        Assert.Equal("B", k.DlgText.text);
        Host.Run(0.6f, 0.05f);
        Assert.Equal("Beat the eggs", k.DlgText.text);
        Host.Run(1f);
        Assert.Equal("Beat the eggs", k.DlgText.text);
    }
}

// The rules the kitchen's jobs rest on.
public class KitchenRules
{
    [Fact]
    public void SliceCountIsTheLengthOverTheSliceRoundedLessTheLastPiece()
    {
        TestGame.Launch();
        FruitInfo fruit = null;
        Build(s => fruit = KitchenTests.Carrot(s, 0.58f));
        fruit.SliceCounter();
        // Worked counts: 0.58 / 0.2 = 2.9 rounds to 3, and 0.62 / 0.2 = 3.1 also rounds to 3; less
        // the last piece, both give 2.
        Assert.Equal(2, fruit.NumOfSlices);
        fruit.transform.localScale = V(1, 1, 0.62f);
        fruit.SliceCounter();
        Assert.Equal(2, fruit.NumOfSlices);
    }

    /// <summary>
    /// Launches a scene with a milk carton and its glass, picks the carton and starts pouring. The
    /// glass and kitchen are handed back through out parameters for the assertions.
    /// </summary>
    static LiquidCarrier Pouring(float amount, float growTime, out LiquidGrow glass, out Kitchen k)
    {
        TestGame.Launch();
        LiquidCarrier milk = null;
        LiquidGrow g = null;
        k = Build(s => milk = KitchenTests.Milk(s, g = KitchenTests.Glass(s, growTime), amount));
        k.Pick(milk.gameObject);
        milk.Pour(true);
        glass = g;
        return milk;
    }

    [Fact]
    public void LiquidSurfaceSinksTowardTheBaseAsTheAmountFalls()
    {
        LiquidCarrier milk = Pouring(1, 0.5f, out _, out _);
        Vector3 full = V(0, 0.078f, 0);
        Host.Run(0.3f);
        // The surface sits at Lerp(BasePosition, full, liquidAmount); for example, amount 0.5
        // gives (0, (-0.09 + 0.078) / 2, 0) = (0, -0.006, 0).
        Assert.Equal(Vector3.Lerp(milk.BasePosition, full, milk.liquidAmount), milk.surface.transform.localPosition);
        Host.Run(1.2f);
        Assert.InRange(milk.liquidAmount, 0.49f, 0.51f);
        // After 1.5 s about half is gone, so the surface is near that midpoint, and its mesh sits
        // within 1e-6 of it.
        Near((milk.BasePosition + full) / 2, milk.surface.transform.localPosition, 0.002f);
        Near(milk.surface.transform.localPosition, milk.surface.SurfaceMesh.localPosition, 1e-6f);
    }

    [Theory]
    [InlineData(0.15f, true)]
    [InlineData(1f, false)]
    public void EmptyCartonStopsThePourAndWarnsUnlessTheGlassIsFull(float amount, bool warns)
    {
        // With 0.15 the carton runs dry before the glass is full, so the wasted-milk warning
        // shows. With 1 the glass reaches filledAmount 1, no warning shows and the text is empty.
        LiquidCarrier milk = Pouring(amount, 0.4f, out LiquidGrow glass, out Kitchen k);
        Assert.True(Host.RunUntil(() => !milk.pouring, 4));
        Assert.False(milk.streamParticles.activeSelf);
        Assert.Equal(!warns, glass.filledAmount == 1);
        Assert.Equal(warns, k.WarnText.gameObject.activeSelf);
        Assert.Equal(warns ? "Oop! You Wasted All Milk." : "", k.WarnText.text);
        Host.Run(1f);
        // The amount ends at or slightly below zero, never lower than -0.01.
        Assert.True(milk.liquidAmount <= 0 && milk.liquidAmount > -0.01f);
    }

    [Fact]
    public void GlassFillsStepByStepUpToTheLastScale()
    {
        Pouring(1, 0.4f, out LiquidGrow glass, out _);
        // Filling starts within 0.1 s of the pour.
        Assert.True(Host.RunUntil(() => glass.filledAmount > 0, 0.1f));
        float started = Time.time;
        Assert.True(Host.RunUntil(() => glass.transform.localScale == glass.scale[1], 1));
        // Worked step: reaching scale[1] takes 0.36 to 0.42 s with growTimePerUnit 0.4, and
        // filledAmount is then 2/3 of the three steps.
        Assert.InRange(Time.time - started, 0.36f, 0.42f);
        Assert.Equal(2f / 3f, glass.filledAmount, 4);
        Host.Frame();
        // One frame later filledAmount is already past 2/3, so it grows between steps as well.
        Assert.True(glass.filledAmount > 2f / 3f);
        // The glass reaches 1 at scale[2] and stays there for the next half second.
        Assert.True(Host.RunUntil(() => glass.filledAmount == 1, 1));
        Assert.Equal(glass.scale[2], glass.transform.localScale);
        Host.Run(0.5f);
        Assert.Equal(1, glass.filledAmount);
        Assert.Equal(glass.scale[2], glass.transform.localScale);
    }

    [Fact]
    public void BurnerTogglesBackOffAndTheFireFollowsTheKnob()
    {
        TestGame.Launch();
        HearthBurner burner = null;
        Kitchen k = Build(s => burner = KitchenTests.Burner(s, V(-0.1f, 1.0f, 0.6f)));
        int on = 0, off = 0;
        burner.OnBurnerON.AddListener(() => on++);
        burner.OnBurnerOff.AddListener(() => off++);
        k.Aim(burner.transform.position);
        Host.Click(k.BrnrBtn);
        // Waiting until the fire is lit and the hand has let go makes the second click a fresh
        // toggle rather than one landing mid-turn.
        Assert.True(Host.RunUntil(() => burner.Fire.activeSelf && k.Chef.rightStickTarget == null, 5));

        // The second click turns the burner off: State goes false and OnBurnerOff counts once.
        Assert.True(Host.Click(k.BrnrBtn));
        Assert.True(Host.RunUntil(() => !burner.State, 3));
        Assert.Equal((1, 1), (on, off));
        // The fire stays lit for about 0.9 s and goes out within 0.2 s after that, once the knob
        // is back at yaw -180, mirroring the roughly one-second turn on.
        Host.Run(0.9f);
        Assert.True(burner.Fire.activeSelf);
        Assert.True(Host.RunUntil(() => !burner.Fire.activeSelf, 0.2f));
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, -180, 0), burner.transform.localRotation) <= 0.1f);
        Assert.True(Host.RunUntil(() => k.Chef.rightStickTarget == null, 3));
        Assert.Equal((1, 1), (on, off));
        // Neither Processing nor goingToTurn is left set after the turn off.
        Assert.False(burner.Processing || burner.goingToTurn);
    }

    [Fact]
    public void ReachIsTwoLookingSteeplyDownElseOneAndAHalf()
    {
        TestGame.Launch();
        Kitchen k = Build(s =>
        {
            s.Item("Ahead", V(0, 1.6f, -2f));
            // Both items are 2 m from (0, 1.6, 0): Ahead at eye level, Below 70 degrees under it.
            s.Item("Below", V(0, 1.6f - 2 * Mathf.Sin(70 * Mathf.Deg2Rad), -2 * Mathf.Cos(70 * Mathf.Deg2Rad)));
        });
        k.Aim(V(0, 1.6f, -2f));
        // Aiming level gives a range of 1.5, so the item 2 m away is not offered. Aiming steeply
        // down raises the range to 2 and the pick button shows.
        Assert.Equal(1.5f, k.Chef.rightHandRange);
        Assert.False(k.PickBtn.gameObject.activeSelf);
        k.Aim(GameObject.Find("Below").transform.position);
        Assert.Equal(2f, k.Chef.rightHandRange);
        Assert.True(k.PickBtn.gameObject.activeSelf);
        Assert.Equal("Below", k.AimText.text);
    }
}
