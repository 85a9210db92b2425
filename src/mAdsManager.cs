/*
 * A MonoBehaviour component whose Start and Update callbacks contain no statements.
 */
using UnityEngine;

public class mAdsManager : MonoBehaviour {


	void Start () {
	
	}
	

	void Update () {
	
	}
}
