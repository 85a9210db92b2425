/*
 * Chooses which face-care activity a customer scene runs. A set of mode flags decides which one
 * progress component on the object tagged "Manager" is enabled and which canvas control group is
 * visible. Awake finds that object and applies whatever flags were set in the Inspector. Each
 * public Start method rewrites the flags and reapplies them. AssignTask and SetControls both test
 * the flags in the same fixed order (dirt, pimple, mask, makeup, hair), so the first true flag
 * decides the mode and later flags that are still true are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class mTextureBrain : MonoBehaviour
{
    [Header("Material References")]
    public Material materialOfHead;
    public Material materialOfEyeShades;
    public Material materialOfLips;

    [Header("Washing References")]
    public Texture textureOfCleanFace;
    public Texture textureOfDirtyFace;
    public Texture textureOfEyeShadeAndLips;
    public Texture textureOfSoapEyeShadeAndLips;
    public Texture textureOfSoapFace;

    [Header("Pimple Removing References")]
    public Texture textureOfPimpleFace;
    public Texture textureOfAfterPimpleFace;
    public Texture textureOfPimpleCream;

    [Header("Makeup References")]
    public Texture textureOfCleanEyeShades;

    [Space(5)]
    [Header("Audio Sounds Ref")]
    public GameObject bubblesSound;
    public GameObject applyMaskSound;
    public GameObject removeMaskSound;
    public AudioSource buttonSound;
    public Image progressBarFiller;
    public Slider progressBar;
    public bool isApplyingSoap;

    [Space(5)]
    [Header("Particles")]
    public GameObject bubbleFaceParticles;

    [Space(5)]
    [Header("Current Active Module")]
    public bool isRemovingDirt;
    public bool isRemovingPimple;
    public bool isApplyingMask;
    public bool isApplyingMakeup;
    public bool isCuttingHairs;

    [Space(5)]
    [Header("Canvas Controls")]
    public GameObject faceWashControls;
    public GameObject pimpleControls;
    public GameObject avacadoMaskControls;
    public GameObject makeUpControls;
    public GameObject barberControls;
    public Button doneButton;
    public Button doneButtonPimple;
    public Button doneButtonCutting;
    /// <summary>
    /// Shown only in the avocado-mask sub-mode. Dirt, pimple and hair modes hide it, while makeup
    /// and blackheads leave it as it was.
    /// </summary>
    public GameObject DraggingManager;
    public GameObject customer;

    /// <summary>
    /// Found once in Awake by tag. If any mode flag is set, AssignTask expects this object to carry
    /// all five progress components, otherwise dereferencing the GetComponent result throws.
    /// </summary>
    private GameObject _manager;
    /// <summary>
    /// Private sub-modes of the mask flag, both false at start, so a mask flag set only in the
    /// Inspector enables no component until StartApplyingAvacadoMask or StartRemovingBackHeads
    /// runs.
    /// </summary>
    private bool isAvacadoMask;
    private bool isRemovingBlackheads;

    private void Awake()
    {
        // The lookup has to come before AssignTask, which dereferences _manager in every mode
        // branch except blackheads.
        _manager = GameObject.FindGameObjectWithTag("Manager");
        AssignTask();
    }
    private void Start()
    {
       
    }
    /// <summary>
    /// Each branch activates one control group and deactivates the other four. Every reference is
    /// null-checked, so a scene may leave any group unassigned.
    /// </summary>
    private void SetControls()
    {
        if (isRemovingDirt)
        {
            if (faceWashControls)
            {
                faceWashControls.SetActive(true);
            }
            if (pimpleControls)
            {
                pimpleControls.SetActive(false);
            }
            if (avacadoMaskControls)
            {
                avacadoMaskControls.SetActive(false);
            }
            if (makeUpControls)
            {
                makeUpControls.SetActive(false);
            }
            if(barberControls)
            {
                barberControls.SetActive(false);
            }
            

        }
        else if (isRemovingPimple)
        {
            if (faceWashControls)
            {
                faceWashControls.SetActive(false);
            }
            if (pimpleControls)
            {
                pimpleControls.SetActive(true);
            }
            if (avacadoMaskControls)
            {
                avacadoMaskControls.SetActive(false);
            }
            if (makeUpControls)
            {
                makeUpControls.SetActive(false);
            }
            if (barberControls)
            {
                barberControls.SetActive(false);
            }
        }
        else if (isApplyingMask)
        {
            if (faceWashControls)
            {
                faceWashControls.SetActive(false);
            }
            if (pimpleControls)
            {
                pimpleControls.SetActive(false);
            }
            if (avacadoMaskControls)
            {
                avacadoMaskControls.SetActive(true);
            }
            if (makeUpControls)
            {
                makeUpControls.SetActive(false);
            }
            if (barberControls)
            {
                barberControls.SetActive(false);
            }
        }
        else if (isApplyingMakeup)
        {
            if (faceWashControls)
            {
                faceWashControls.SetActive(false);
            }
            if (pimpleControls)
            {
                pimpleControls.SetActive(false);
            }
            if (avacadoMaskControls)
            {
                avacadoMaskControls.SetActive(false);
            }
            if (makeUpControls)
            {
                makeUpControls.SetActive(true);
            }
            if (barberControls)
            {
                barberControls.SetActive(false);
            }
        }
        else if (isCuttingHairs)
        {
            if (barberControls)
            {
                barberControls.SetActive(true);
            }
            if (faceWashControls)
            {
                faceWashControls.SetActive(false);
            }
            if (pimpleControls)
            {
                pimpleControls.SetActive(false);
            }
            if (avacadoMaskControls)
            {
                avacadoMaskControls.SetActive(false);
            }
            if (makeUpControls)
            {
                makeUpControls.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Enables exactly one progress component for the chosen mode and disables the rest, then syncs
    /// the UI. The pimple and hair branches also call CancelInvoke on all five components, which
    /// stops their pending Invoke/InvokeRepeating calls. The dirt, mask and makeup branches only
    /// toggle enabled, and in Unity disabling a MonoBehaviour does not stop its scheduled Invokes.
    /// </summary>
    private void AssignTask()
    {
        if(isRemovingDirt)
        {
            if(DraggingManager)
            {
                DraggingManager.SetActive(false);
            }
            _manager.GetComponent<mTextureSoapProgress>().enabled = true;
            _manager.GetComponent<mTexturePimpleProgress>().enabled = false;
            _manager.GetComponent<mTextureMaskProgress>().enabled = false;
            _manager.GetComponent<mTextureMakeupProgress>().enabled = false;
            _manager.GetComponent<mHairCuttingProgress>().enabled = false;

        }
        else if(isRemovingPimple)
        {
            if (DraggingManager)
            {
                DraggingManager.SetActive(false);
            }
            _manager.GetComponent<mTextureSoapProgress>().CancelInvoke();
            _manager.GetComponent<mTextureSoapProgress>().enabled = false;
            _manager.GetComponent<mTexturePimpleProgress>().CancelInvoke();
            _manager.GetComponent<mTexturePimpleProgress>().enabled = true;
            _manager.GetComponent<mTextureMaskProgress>().CancelInvoke();
            _manager.GetComponent<mTextureMaskProgress>().enabled = false;
            _manager.GetComponent<mTextureMakeupProgress>().CancelInvoke();
            _manager.GetComponent<mTextureMakeupProgress>().enabled = false;
            _manager.GetComponent<mHairCuttingProgress>().CancelInvoke();
            _manager.GetComponent<mHairCuttingProgress>().enabled = false;
        }
        else if (isApplyingMask)
        {
            // The avocado sub-mode is the only branch that shows DraggingManager.
            if(isAvacadoMask)
            {
                if (DraggingManager)
                {
                    DraggingManager.SetActive(true);
                }
                _manager.GetComponent<mTextureSoapProgress>().enabled = false;
                _manager.GetComponent<mTexturePimpleProgress>().enabled = false;
                _manager.GetComponent<mTextureMaskProgress>().enabled = true;
                _manager.GetComponent<mTextureMakeupProgress>().enabled = false;
                _manager.GetComponent<mHairCuttingProgress>().enabled = false;
            }
            else if (isRemovingBlackheads)
            {

            }


        }
        else if (isApplyingMakeup)
        {
            // This branch leaves DraggingManager untouched, so it keeps whatever state the
            // previous mode left.
            _manager.GetComponent<mTextureSoapProgress>().enabled = false;
            _manager.GetComponent<mTexturePimpleProgress>().enabled = false;
            _manager.GetComponent<mTextureMaskProgress>().enabled = false;
            _manager.GetComponent<mTextureMakeupProgress>().enabled = true;
            _manager.GetComponent<mHairCuttingProgress>().enabled = false;

        }
        else if(isCuttingHairs)
        {
            if (DraggingManager)
            {
                DraggingManager.SetActive(false);
            }
            _manager.GetComponent<mTextureSoapProgress>().CancelInvoke();
            _manager.GetComponent<mTextureSoapProgress>().enabled = false;
            _manager.GetComponent<mTexturePimpleProgress>().CancelInvoke();
            _manager.GetComponent<mTexturePimpleProgress>().enabled = false;
            _manager.GetComponent<mTextureMaskProgress>().CancelInvoke();
            _manager.GetComponent<mTextureMaskProgress>().enabled = false;
            _manager.GetComponent<mTextureMakeupProgress>().CancelInvoke();
            _manager.GetComponent<mTextureMakeupProgress>().enabled = false;
            _manager.GetComponent<mHairCuttingProgress>().CancelInvoke();
            _manager.GetComponent<mHairCuttingProgress>().enabled = true;
        }
        // Runs after the component switch so the visible controls match the same first-true flag.
        SetControls();
    }
    /// <summary>
    /// Only the first three flags are cleared. A stale isApplyingMakeup or isCuttingHairs is
    /// harmless because dirt is checked before both.
    /// </summary>
    public void StartWashingFace()
    {
        isRemovingDirt = true;
        isRemovingPimple = false;
        isApplyingMask = false;
        AssignTask();
    }

    /// <summary>
    /// isApplyingMakeup and isCuttingHairs may stay true, but pimple is checked ahead of them. For
    /// example, after StartCuttingHairs this leaves isCuttingHairs true, yet the pimple branch
    /// runs.
    /// </summary>
    public void StartRemovingPimple()
    {
        isRemovingDirt = false;
        isRemovingPimple = true;
        isApplyingMask = false;
        AssignTask();
    }
    /// <summary>
    /// Clears every flag ahead of mask and both sub-mode alternatives. isCuttingHairs is left alone
    /// because it is checked after mask.
    /// </summary>
    public void StartApplyingAvacadoMask()
    {
        isRemovingDirt = false;
        isRemovingPimple = false;
        isApplyingMask = true;
        isAvacadoMask = true;
        isApplyingMakeup = false;
        isRemovingBlackheads = false;
        AssignTask();
    }
    /// <summary>
    /// isCuttingHairs can remain true from an earlier hair session, but makeup is tested first, so
    /// the makeup branch is taken.
    /// </summary>
    public void StartApplyingMakeup()
    {
        isRemovingDirt = false;
        isRemovingPimple = false;
        isApplyingMask = false;
        isApplyingMakeup = true;
        isAvacadoMask = false;
        isRemovingBlackheads = false;
        AssignTask();
    }
    /// <summary>
    /// Sets the mask flag with the blackheads sub-mode. AssignTask then switches no components, and
    /// only the mask controls are shown.
    /// </summary>
    public void StartRemovingBackHeads()
    {
        isRemovingDirt = false;
        isRemovingPimple = false;
        isApplyingMask = true;
        isAvacadoMask = false;
        isApplyingMakeup = false;
        isRemovingBlackheads = true;
        AssignTask();
    }
    /// <summary>
    /// Hair is the last mode checked, so every earlier mode flag must be false for it to take
    /// effect. The mask sub-mode flags are left as they are, since they are read only while
    /// isApplyingMask is true.
    /// </summary>
    public void StartCuttingHairs()
    {
        isRemovingDirt = false;
        isRemovingPimple = false;
        isApplyingMask = false;
        // Makeup is checked before cutting, so it is cleared too.
        isApplyingMakeup = false;
        isCuttingHairs = true;
        AssignTask();
    }
}
