/*
 * Orbits this object's transform around a target while the left mouse button is held in 3D mode,
 * but only when the UI camera's selected object is named "carBoxCollider". Yaw x and pitch y build
 * up from mouse movement, pitch is clamped, and the object is placed at a fixed distance behind
 * the target along that rotation. Test toggles the component and reloads x and y from the current
 * orientation.
 */
using UnityEngine;

public class MouseOrbits : MonoBehaviour
{

    public Transform target;
    private float x = 0.0f;
    private float y = 0.0f;
    public float distance = 3.0f;
    public float xSpeed = 250.0f;
    public float ySpeed = 250.0f;
    public float yMinLimit = 20f;
    public float yMaxLimit = 80f;

    // Use this for initialization
    void Start()
    {
        Init();

    }

    void Init()
    {
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = false;
        }
    }

    void LateUpdate()
    {
        if (Input.GetMouseButton(0)&& MainMenuUICtrl.instance.isEnter3D)
        {
            if (UICamera.selectedObject == null || !UICamera.selectedObject.name.Equals ("carBoxCollider"))
            {
                return ;
            }
            if (target)
            {
                // An axis value of 1 gives 1 × 250 × 0.02 = 5 degrees per frame.
                x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
                y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
                y = ClampAngle(y, yMinLimit, yMaxLimit);
                Quaternion rotation = Quaternion.Euler(y, x, 0);
                // At pitch 0 and yaw 0 the object sits 3 units along negative z from the target.
                Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

                transform.rotation = rotation;
                transform.position = position;
            }
        }
    }
    public static float ClampAngle(float angle, float min, float max)
    {
        // Wraps by 360 once, then clamps; with the defaults, 370 becomes 10, which is raised to
        // 20.
        if (angle < -360)
                angle += 360;
        if (angle > 360)
                angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    public void Test()
    {
        if (this.enabled)
        {
            this.enabled = false;
        }
        else
        {      
            this.enabled = true;
            // Reloading x and y from the current rotation lets the orbit resume where the view is
            // now.
            Vector3 angles = transform.eulerAngles;
            x = angles.y;
            y = angles.x;
        }
    }
}
