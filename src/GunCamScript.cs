/*
 * While OnDragging has set the drag flag, orbits this object around vehicleRoot's position on the
 * world up axis, turning by an eased, clamped horizontal mouse delta each frame.
 */
using UnityEngine;

public class GunCamScript : MonoBehaviour {


	public float cameraRotateSpeed = 5;
	public Transform vehicleRoot;
	float x, y;
	public int currentVehicleNumber=0;
	 bool onDrag = false;

	public void OnDragging()
	{
		onDrag =true;
	}

	public void OnDraggingEnd()
	{
		onDrag =false;
	}

	// Update is called once per frame
	void Update ()
	{
		
		if (Input.GetMouseButton(0))
		{
			x = Mathf.Lerp(x, Mathf.Clamp(Input.GetAxis("Mouse X"), -2, 2) * cameraRotateSpeed, Time.deltaTime * 5);
		}
		
		if (onDrag) {
			transform.RotateAround(vehicleRoot.position, Vector3.up, x);
		}
			
	}
}
