/*
 * Cuts a fruit into slices one stroke at a time, then turns the pile of slices into an ingredient
 * the player can pick up. Each GenerateSlice call spawns a Slice copy at sliceTrans, shortens the
 * fruit along z by sliceZScale and lowers NumOfSlices. SliceCounter can derive that count from the
 * fruit's current depth. When the count reaches zero, MakingChoppedBunchPickable runs 1.5 s later
 * and adds colliders, a Pickable and an Ingredient to the ChoppedPieces holder. It wires the pick
 * and drop events to shrink or restore the holder and to show or hide a copy in the player's hand
 * after a 0.2 s delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FruitInfo : MonoBehaviour
{
    public int NumOfSlices;
    public GameObject Slice;
    public Transform sliceTrans;
    public float sliceZScale;
    public string ingredientName;

    public GameObject ChoppedPieces;
    public Transform myKnifeIkPoint;
    public GameObject ChoppedObjectInPlayerLeftHand;
    public GameObject ChoppedObjectInPlayerRightHand;
    private Pickable pickable;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void GenerateSlice()
    {
        // The holder is created on the first cut and placed at the fruit, so every later slice has
        // a parent.
        if (ChoppedPieces == null)
        {
            ChoppedPieces = new GameObject();
            ChoppedPieces.name = "Chopped " + this.gameObject.name;
            ChoppedPieces.transform.position = transform.position;
        }
        if (NumOfSlices > 0)
        {
            GameObject newslice;
            // The first slice stays unparented for 1.2 s. After that the holder moves to where
            // that slice ended up and adopts it. Later slices are parented at once.
            if (ChoppedPieces.transform.childCount == 0)
            {
                newslice = Instantiate(Slice, sliceTrans.position, sliceTrans.rotation, null);
                StartCoroutine(FirstChildParenting(1.2f, newslice));
            }
            else
            {
                newslice = Instantiate(Slice, sliceTrans.position, sliceTrans.rotation, ChoppedPieces.transform);
            }

            // Each slice falls under physics for one second, then loses its Rigidbody and is no
            // longer simulated.
            Destroy(newslice.GetComponent<Rigidbody>(), 1);
            // For example, a depth of 1.0 with sliceZScale 0.2 becomes 0.8 after one cut.
            this.transform.localScale = new Vector3(transform.localScale.x,
                                                    transform.localScale.y,
                                                    transform.localScale.z - sliceZScale);
            NumOfSlices--;
            // Only the cut that takes the count to zero makes the bunch pickable; a stroke after
            // the last cut does nothing.
            if (NumOfSlices == 0)
            {
                this.Invoke("MakingChoppedBunchPickable", 1.5f);
            }
        }
    }
    public void MakingChoppedBunchPickable()
    {


        // The trigger box lets Pickable's OnTriggerEnter fire on the picking hand. The second,
        // solid box of the same size gives the bunch a physical collider.
        BoxCollider box = ChoppedPieces.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.2f, 0.2f, 0.2f);


        BoxCollider prchecker = ChoppedPieces.AddComponent<BoxCollider>();
        prchecker.size = new Vector3(0.2f, 0.2f, 0.2f);


        ChoppedPieces.tag = "Pickable";

        pickable = ChoppedPieces.AddComponent<Pickable>();
        pickable.holdAnimationIndex = 2;
        // Pickable uses holdChildIndex to choose the in-hand transform the bunch moves to.
        pickable.holdChildIndex = 12;

        Ingredient ingredient = ChoppedPieces.AddComponent<Ingredient>();
        // The Ingredient starts disabled. Picking disables it and dropping enables it again.
        ingredient.enabled = false;
        ingredient.name = ingredientName;

        // Fresh events are created before any listeners are added, because AddListener needs an
        // existing event.
        pickable.OnPicked = new UnityEvent();
        pickable.OnDropped = new UnityEvent();

        pickable.OnPicked.AddListener(ingredient.DisableMe);
        pickable.OnPicked.AddListener(InvSpawnChoppedObjectInPlayerHand);
        pickable.OnDropped.AddListener(ingredient.EnableMe);
        pickable.OnDropped.AddListener(InvOffChoppedObjectInPlayerHand);

        Dialogue.DLG.UpdateDlg("Place Chopped " + this.name + " In Plate");
    }
    IEnumerator FirstChildParenting(float delay, GameObject sliceClone)
    {
        yield return new WaitForSeconds(delay);
        ChoppedPieces.transform.position = sliceClone.transform.position;
        sliceClone.transform.parent = ChoppedPieces.transform;
    }
    public void SliceCounter()
    {
        // For example, depth 1.0 and sliceZScale 0.2 give 5 − 1 = 4 cuts. The remaining piece is
        // the fruit itself, which LastSliceInclusion moves into the holder. Convert.ToInt32 rounds
        // to the nearest integer, so 0.99 / 0.2 = 4.95 also gives 4.
        NumOfSlices = System.Convert.ToInt32(this.transform.localScale.z
                                                                / sliceZScale) - 1;
    }
    public void LastSliceInclusion()
    {
        // ChoppedPieces exists only after at least one GenerateSlice call.
        this.transform.parent = ChoppedPieces.transform;
        this.transform.tag = "Untagged";
    }
    public void DecreaseScaleOnPick()
    {
        ChoppedPieces.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
    }
    public void ResetScaleOnPick()
    {
        ChoppedPieces.transform.localScale = new Vector3(1, 1, 1);
    }
    public void InvSpawnChoppedObjectInPlayerHand()//invokes with delay..
    {
        this.Invoke("SpawnChoppedObjectInPlayerHand", 0.2f);
    }
    public void InvOffChoppedObjectInPlayerHand()//invokes with delay..
    {
        this.Invoke("OffChoppedObjectInPlayerHand", 0.2f);
    }
    public void SpawnChoppedObjectInPlayerHand()
    {
        DecreaseScaleOnPick();
        // Only the left-hand flag is checked, so any pick that is not a left-hand pick shows the
        // right-hand copy.
        if (pickable.LeftGoingToPick)
        {
            ChoppedObjectInPlayerLeftHand.SetActive(true);
        }
        else
        {
            ChoppedObjectInPlayerRightHand.SetActive(true);
        }
    }
    public void OffChoppedObjectInPlayerHand()
    {
        ResetScaleOnPick();
        // Both hand copies are hidden, whichever hand held the bunch.
        ChoppedObjectInPlayerLeftHand.SetActive(false);
        ChoppedObjectInPlayerRightHand.SetActive(false);
    }
}
