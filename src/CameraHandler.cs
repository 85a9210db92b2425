/*
 * Pinch-zooms this object's camera: each frame with exactly two touches, the change in finger
 * spacing since the last frame either changes the orthographic size or the field of view.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour {

    public float perspectiveZoomSpeed = 0.5f;
    public float orthoZoomSpeed = 0.5f;
    public float maxValue = 50;
    public float minValue = 30;


    void Update()
    {
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

            // Positive when the fingers move together, which widens the view; e.g. spacing 200 to
            // 180 gives 20, and 20 times 0.5 adds 10.
            float difference = prevMagnitude - currentMagnitude;

            if (GetComponent<Camera>().orthographic)
            {
                GetComponent<Camera>().orthographicSize += difference * orthoZoomSpeed;

                GetComponent<Camera>().orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize, 0.1f);
            }
            else
            {
                GetComponent<Camera>().fieldOfView += difference * perspectiveZoomSpeed;
                // Field of view is kept between minValue and maxValue, which default to 30 and 50.
                GetComponent<Camera>().fieldOfView = Mathf.Clamp(GetComponent<Camera>().fieldOfView,minValue,maxValue);
            }
        }
    }
}
