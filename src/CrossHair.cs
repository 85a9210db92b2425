using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class CrossHair : MonoBehaviour
{
    public bool leftCrosshair;
    public bool handOccupyStatus;
    public LayerMask HittingMask;

    public Image crossHair;
    public ChefController controller;

    public Color NormalClr;
    public Color PickableClr;
    public Color DropableClr;

    public Button PickBtn;
    public Sprite PickSpr;
    public Sprite DropSpr;

    public GameObject BrnrBtn;
    public GameObject FridgeBtn;
    public GameObject LockBtn;

    #region Internal use in inoerstor which not recoomonded to touch them

    [Header("Internal Use")]
    public Camera mainCam;
    public Image PickBtnImg;

    //these are the vars which will comming from outser worlds like VR pointer
    public Vector3 screenRaycastPosition;
    #endregion

    #region Testing part for developers

    [Header("Testing")]
    public Text curAimmingObj;
    #endregion

    private Color drawRayColor;
    private Ray ray;
    private RaycastHit hit;

    private string handName;

    void Start()
    {
        mainCam = Camera.main;
        PickBtnImg = PickBtn.GetComponent<Image>();
        drawRayColor = new Color(1, 0.922f, 0.016f, 1);


        //setup the screen according to resolution
        if (leftCrosshair)
        {
            GetComponent<RectTransform>().position = new Vector3(Screen.width/2, Screen.height/2, 0);
            screenRaycastPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }
        else
        {
            GetComponent<RectTransform>().position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            screenRaycastPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }

        if (leftCrosshair)
            handName = "Left Hand";
        else
            handName = "Right Hand";
    }

    void FixedUpdate()
    {
        //Draw debug ray
        Debug.DrawRay(mainCam.ScreenPointToRay(screenRaycastPosition).origin,
            mainCam.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)).direction * controller.rightHandRange, drawRayColor);



        //short range picking when looking down; looking up reads 270 to 360
        if (mainCam.transform.localEulerAngles.x > 55 && mainCam.transform.localEulerAngles.x < 180)
            controller.rightHandRange = 2f;
         else
            controller.rightHandRange = 1.5f;

        if (Physics.Raycast(mainCam.ScreenPointToRay(screenRaycastPosition), out hit, controller.rightHandRange, HittingMask))
        {
            if (leftCrosshair)
                handOccupyStatus = controller.leftHandOccupied;
            else
                handOccupyStatus = controller.rightHandOccupied;

            if (!handOccupyStatus)
            {
                //checking tags

                switch (hit.collider.tag)
                {
                    case "Pickable":
                        crossHair.color = PickableClr;
                        drawRayColor = PickableClr;
                        curAimmingObj.text = hit.collider.name;
                        LockBtn.SetActive(false);
                        PickBtn.gameObject.SetActive(true);
                        BrnrBtn.SetActive(false);
                        break;

                    case "Locked":
                        LockBtn.SetActive(true);
                        PickBtn.gameObject.SetActive(false);
                        BrnrBtn.SetActive(false);
                        curAimmingObj.text = "Price : " + hit.collider.name;

                        break;

                    default:
                        drawRayColor = new Color(1, 0.922f, 0.016f, 1);
                        crossHair.color = NormalClr;
                        curAimmingObj.text = handName;
                        PickBtn.gameObject.SetActive(false);
                        // A burner is turned from the screen, as a Pickable is picked.
                        BrnrBtn.SetActive(hit.collider.GetComponent<HearthBurner>());
                        FridgeBtn.SetActive(false);
                        LockBtn.SetActive(false);
                        break;
                }
            }
            else if (hit.collider.CompareTag("Dropable"))
            {
                crossHair.color = DropableClr;

                crossHair.color = DropableClr;
                curAimmingObj.text = "Dropable";
                PickBtn.gameObject.SetActive(true);
            }
            else
            {
                drawRayColor = new Color(1, 0.922f, 0.016f, 1);
                crossHair.color = NormalClr;
                curAimmingObj.text = handName;
                PickBtn.gameObject.SetActive(false);
                LockBtn.SetActive(false);
            }
        }
        else
        {
            //reset the if left collider or left nothing
            if(hit.collider == null)
                curAimmingObj.text = handName;
            else
                curAimmingObj.text = hit.collider.name;

            drawRayColor = new Color(1, 0.922f, 0.016f, 1);
            crossHair.color = NormalClr;
            PickBtn.gameObject.SetActive(false);
            BrnrBtn.SetActive(false);
            FridgeBtn.SetActive(false);
            LockBtn.SetActive(false);
        }
    }

    public RaycastHit getHit()
    {
        return hit;
    }

    public void PickBtnCall()
    {
        controller.Pick(hit);

        if (controller.rightHandOccupied)
        {
            PickBtnImg.sprite = PickSpr;
        }
        else
        {
            PickBtnImg.sprite = DropSpr;
        }
    }

    public void LeftPickBtnCall()
    {
        controller.LeftPick(hit);

        if (controller.leftHandOccupied)
        {
            PickBtnImg.sprite = PickSpr;
        }
        else
        {
            PickBtnImg.sprite = DropSpr;
        }
    }

    public void BrnrBtnCall()
    {
        controller.Hearth(hit,leftCrosshair);
    }
    public void FridgeBtnCall()
    {

    }

    public void LockedItemInteraction()
    {
        LockBtn.SetActive(false);
    }
}
