/*
 * Detects a dragged icon being dropped onto objects named leftCucumber and rightCucumber, and
 * later detects taps on them. Each eye fires its UnityEvent once per phase. Every 0.3 seconds
 * CheckWhichIconIsDragged picks the icon whose DragMe reports isDragged. While the mouse button is
 * held, Update raycasts from the main camera at the pointer. TakeOffItems switches from placing to
 * tapping.
 */
using UnityEngine;
using UnityEngine.Events;

public class mScreenToWorldPlacing : MonoBehaviour {

	bool dragging;
	bool placedOnLeftEye;
	bool placedOnRightEye;
	bool shouldTakeOff;
	bool tapOnLeftEye;
	bool tapOnRightEye;
	bool placeOnBothEyes;

	public GameObject currentlySelectedSprite;
	public UnityEvent onReachedPointLeftEye;
	public UnityEvent onReachedPointRightEye;
	public GameObject[] iconUsedForDragging;
	public UnityEvent onPlacedOnBothEyes;
	public UnityEvent onTapLeftEye;
	public UnityEvent onTapRightEye;

	void Start () {
		InvokeRepeating("CheckWhichIconIsDragged", 0.3f, 0.3f);
	}

	/// <summary>
	/// If several icons report dragging, the last one in the array wins. An icon that stops
	/// dragging stays selected until another starts.
	/// </summary>
	void CheckWhichIconIsDragged () {
		for (int a = 0; a < iconUsedForDragging.Length; a++) {
			if (iconUsedForDragging[a].GetComponent<DragMe>().isDragged) {
				currentlySelectedSprite = iconUsedForDragging[a];
			}
		}
	}

	public void TakeOffItems () {
		shouldTakeOff = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			dragging = true;
		} else if (Input.GetMouseButtonUp(0)) {
			dragging = false;
		}

		if (dragging && !shouldTakeOff) {
			// The selected icon is checked again for isDragged, since the 0.3-second poll can
			// leave a stale selection.
			if (currentlySelectedSprite != null && currentlySelectedSprite.GetComponent<DragMe>().isDragged) {
				RaycastHit hit;
				Ray ray = UnityEngine.Camera.main.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit, 100)) {
					// Placing hides the dragged icon and latches that eye's flag, so each eye
					// takes one placement and later hits on it are ignored.
					if (hit.collider.gameObject.name == "leftCucumber" && !placedOnLeftEye) {
						onReachedPointLeftEye.Invoke();
						currentlySelectedSprite.SetActive(false);
						placedOnLeftEye = true;
					} else if (hit.collider.gameObject.name == "rightCucumber" && !placedOnRightEye) {
						onReachedPointRightEye.Invoke();
						currentlySelectedSprite.SetActive(false);
						placedOnRightEye = true;
					}
				}
			}
		} else if (dragging && shouldTakeOff) {
			RaycastHit hit;
			Ray ray = UnityEngine.Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit, 100)) {
				if (hit.collider.gameObject.name == "leftCucumber" && !tapOnLeftEye) {
					onTapLeftEye.Invoke();
					tapOnLeftEye = true;
				} else if (hit.collider.gameObject.name == "rightCucumber" && !tapOnRightEye) {
					onTapRightEye.Invoke();
					tapOnRightEye = true;
				}
			}
		}

		// This is checked every frame, and placeOnBothEyes latches so the event fires once after
		// both eyes are placed.
		if (placedOnLeftEye && placedOnRightEye && !placeOnBothEyes) {
			placeOnBothEyes = true;
			onPlacedOnBothEyes.Invoke();
		}
	}
}
