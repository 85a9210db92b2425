/*
 * Fills in the objective labels for the level number read from GameConstants.LEVELNO and hides the
 * tick marks. After four seconds it plays the TweenPosition on buttonToPress in reverse.
 * ObjectivePress then toggles a TweenPosition on whichever button it is given. GoInside and
 * ObjectivePress share isShowObj, which records whether forward or reverse was played last.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelnovel.Managers;

public class mObjectiveSelection : MonoBehaviour {
	public Text Obj1;
	public Text Obj2;
	public Text Obj3;
	public Text Obj4;

	/// <summary>
	/// Cleared by GoInside. ObjectivePress flips it, playing forward when it was false and reverse
	/// when it was true.
	/// </summary>
	bool isShowObj;

	public GameObject tickMark1;
	public GameObject tickMark2;
	public GameObject tickMark3;

	public GameObject buttonToPress;

	// Start is called before the first frame update
	void Start () {
		// Levels 0 to 2 show two objectives and blank the third. Level 3 shows three. Level 4
		// hides all three and shows Obj4 instead. Any other value matches no case, so the labels
		// and tick marks keep their scene state.
		switch (GameConstants.LEVELNO) {
			case 0: {
				Obj1.text = "Apply Soap On The Face.";
				Obj2.text = "Clean The Soap From Face.";
				Obj3.text = string.Empty;
				tickMark1.SetActive(false);
				tickMark2.SetActive(false);
				tickMark3.SetActive(false);
				break;
			}
			case 1: {
				Obj1.text = "Apply Pimple Cream On Face.";
				Obj2.text = "Clean Cream From Face.";
				Obj3.text = string.Empty;
				tickMark1.SetActive(false);
				tickMark2.SetActive(false);
				tickMark3.SetActive(false);
				break;
			}
			case 2: {
				Obj1.text = "Apply Avacado Mask On Face.";
				Obj2.text = "Clean The Mask From Face.";
				Obj3.text = string.Empty;
				tickMark1.SetActive(false);
				tickMark2.SetActive(false);
				tickMark3.SetActive(false);
				break;
			}
			case 3: {
				Obj1.text = "Apply Blush On Cheeks.";
				Obj2.text = "Apply Lipstick On Lips.";
				Obj3.text = "Apply Eye Shade On Eyes.";
				tickMark1.SetActive(false);
				tickMark2.SetActive(false);
				tickMark3.SetActive(false);
				break;
			}
			case 4: {
				Obj1.gameObject.SetActive(false);
				Obj2.gameObject.SetActive(false);
				Obj3.gameObject.SetActive(false);
				Obj4.gameObject.SetActive(true);
				tickMark1.SetActive(false);
				tickMark2.SetActive(false);
				tickMark3.SetActive(false);
				break;
			}
		}
		// GoInside is called by name, so renaming it silently stops this call.
		Invoke("GoInside", 4);
	}

	void GoInside () {
		isShowObj = false;
		buttonToPress.GetComponent<TweenPosition>().PlayReverse();
	}

	public void ObjectivePress (GameObject button) {
		if (!isShowObj) {
			isShowObj = true;
			button.GetComponent<TweenPosition>().PlayForward();
		} else {
            isShowObj = false;
			button.GetComponent<TweenPosition>().PlayReverse();
		}
	}
}
