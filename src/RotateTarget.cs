/*
 * Orbits this object around the current car while a finger drags on the car's collider, and eases
 * to a stop once the drag ends. InitTarget must run first: it points rotTarget at the menu's
 * current car and enables the component. Update then turns each drag into a yaw and a pitch speed.
 * Pitch stops at yMinLimit and yMaxLimit.
 */
using UnityEngine;

public class RotateTarget : MonoBehaviour
{
    public ControlType controlType;
    public Transform rotTarget;

    private float currentXSpeed = 0.0f;
    private float currentYSpeed = 0.0f;
    public float yMinLimit = 10f;
    public float yMaxLimit = 80f;
    public float rotSpeed = 20f;
    public float rotSpeedFactor = 0.95f;

    /// <summary>
    /// Runs only while the component is disabled, so calling it again does not reset the target.
    /// </summary>
    public void InitTarget()
    {

        if (!enabled)
        {
            rotTarget = MainMenuUICtrl.instance.curCar.transform;
            enabled = true;
            MainMenuUICtrl.instance["3dback"].Set(true);
        }
    }
    void Update()
    {
        
        // Drags that start on other UI, or on nothing, leave the car still.
        if (UICamera.lastHit.collider == null || !UICamera.lastHit.collider.name.Equals("carBoxCollider")) {
            return;
        }

        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            currentXSpeed = Mathf.Lerp(currentXSpeed, rotSpeed * Input.GetTouch(0).deltaPosition.x / Time.deltaTime, 0.5f * Time.deltaTime);
            currentYSpeed = Mathf.Lerp(currentYSpeed, -rotSpeed * 0.5f * Input.GetTouch(0).deltaPosition.y / Time.deltaTime, 0.5f * Time.deltaTime);

            // Stops pitch only when the drag would push further past a limit, so the user can
            // still drag back into range.
            if (transform.localEulerAngles.x <= yMinLimit && Input.GetTouch(0).deltaPosition.y >= 0)
            {
                currentYSpeed = 0f;
            }
            else if (transform.localEulerAngles.x >= yMaxLimit && Input.GetTouch(0).deltaPosition.y <= 0)
            {
                currentYSpeed = 0f;
            }
        }
        else
        {
            // With no drag, both speeds decay toward zero, losing roughly deltaTime of their size
            // each frame.
            currentXSpeed = Mathf.Lerp(currentXSpeed, 0f, 1f * Time.deltaTime);
            currentYSpeed = Mathf.Lerp(currentYSpeed, 0f, 1f * Time.deltaTime);

            if (transform.localEulerAngles.x <= yMinLimit)
            {
                currentYSpeed = 0f;
            }
            else if (transform.localEulerAngles.x >= yMaxLimit)
            {
                currentYSpeed = 0f;
            }
        }
        // Yaw turns around the car's up axis. Pitch then turns around this object's own right
        // axis, using the orientation left after the yaw.
        transform.RotateAround(rotTarget.transform.position, rotTarget.transform.up, Time.deltaTime * currentXSpeed);
        transform.RotateAround(rotTarget.transform.position, transform.right, Time.deltaTime * currentYSpeed);
    }

}
