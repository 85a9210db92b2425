using UnityEngine;
using UnityEngine.UI;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartAppWrapper.loadAd ();
	}
	
	// Update is called once per frame
	void Update () {
		if ((Input.GetKeyUp (KeyCode.Escape)))
		{
			// When StartApp does not handle the back press, the app quits.
			if (!StartAppWrapper.onBackPressed(gameObject.name))
			{
				exit();
			}
		}
	}
	private void exit(){
		Application.Quit ();
	}
}
