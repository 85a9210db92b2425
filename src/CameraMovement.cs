using UnityEngine;

public class CameraMovement : MonoBehaviour
{

    public Transform target;
    public Vector3 targetOffset;
    public float distance = 5.0f;
    public float maxDistance = 20f;
    public float minDistance = .6f;
    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    public int yMinLimit = -80;
    public int yMaxLimit = 80;
    public int zoomRate = 40;
    public float zoomDampening = 5.0f;

    private float xDeg = 0.0f;
    private float yDeg = 0.0f;
    private float currentDistance;
    private float desiredDistance;
    private Quaternion currentRotation;
    private Quaternion desiredRotation;
    private Quaternion rotation;
    private Vector3 position;

    void Start() { Init(); }
    void OnEnable() { Init(); }

    /// <summary>
    /// Runs on both Start and OnEnable. It creates a target when none is assigned so orbiting
    /// always has a pivot.
    /// </summary>
    public void Init()
    {
        //If there is no target, create a temporary target at 'distance' from the cameras current viewpoint
        if (!target)
        {
            GameObject camTarget = new GameObject("Cam Target");
            camTarget.transform.position = transform.position + (transform.forward * distance);
            target = camTarget.transform;
        }

        distance = Vector3.Distance(transform.position, target.position);
        // Move uses currentDistance, so the camera keeps its placed distance until a pinch.
        currentDistance = distance;
        desiredDistance = distance;

        //be sure to grab the current rotations as starting points.
        position = transform.position;
        rotation = transform.rotation;
        currentRotation = transform.rotation;
        desiredRotation = transform.rotation;

        // Vector3.Angle is unsigned, so these start between 0 and 180 whatever the real
        // orientation is.
        xDeg = Vector3.Angle(Vector3.right, transform.right);
        yDeg = Vector3.Angle(Vector3.up, transform.up);
    }

    /*
     * Camera logic on LateUpdate to only update after all character movement logic has been handled. 
     */
    void LateUpdate()
    {
        Rotate();
        Zoom();
        Move(); 
    }

    void Rotate()
    {
        if(Input.touchCount == 1)
        {
            if (Input.touches[0].phase == TouchPhase.Moved)
            {
                float speed = Input.touches[0].deltaPosition.magnitude / Input.touches[0].deltaTime;
                // The drag delta is scaled by Time.deltaTime as well as speed, so the turn per
                // pixel varies with frame rate.
                xDeg += Input.touches[0].deltaPosition.x * xSpeed * Time.deltaTime;
                yDeg -= Input.touches[0].deltaPosition.y * ySpeed * Time.deltaTime;
                
                //Clamp the vertical axis for the orbit
                yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
                // set camera rotation 
                desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
                currentRotation = transform.rotation;

                // The lerp factor is deltaTime times zoomDampening. At 0.016 s and 5, each frame
                // covers 8% of the remaining gap.
                rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
                transform.rotation = rotation;
            }
            else if(Input.touches[0].phase == TouchPhase.Began)
            {
                // A new touch resets the goal to the current rotation, so an earlier drag stops
                // easing on.
                desiredRotation = transform.rotation;
            }
        }
        // Easing continues after the finger lifts until the goal is reached.
        if (transform.rotation != desiredRotation)
        {
            rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * zoomDampening);
            transform.rotation = rotation;
        }
    
    }

    void Zoom()
    {
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch first = Input.GetTouch(0);
            Touch second = Input.GetTouch(1);
            // Find the position in the previous frame of each touch.
            Vector2 prevFirstTouch = first.position - first.deltaPosition;
            Vector2 prevSecondTouch = second.position - second.deltaPosition;
            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (prevFirstTouch - prevSecondTouch).magnitude;
            float touchDeltaMag = (first.position - second.position).magnitude;
            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // The step scales with the current distance, so zoom feels proportional. Pinching in
            // 50 px at 0.016 s, rate 40, distance 5 gives +0.16, which zooms out.
            desiredDistance += deltaMagnitudeDiff * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance) * 0.001f;
            desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
        }
        // currentDistance eases on after the fingers lift, until it reaches desiredDistance.
        currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);
    }

    void Move()
    {
        // Uses the rotation field, which Rotate updates.
        position = target.position - (rotation * Vector3.forward * currentDistance + targetOffset);
        transform.position = position;
    }

    /// <summary>
    /// Wraps at most once by 360 before clamping.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
