/*
 * Trails a target with a simpler follow camera. InitGameCarema caps the frame rate when LockFPSTo
 * is positive and takes the car's target. LateUpdate then keeps the camera Distance behind the
 * target with damped yaw and height, and aims it with LookAt. Tuning comes from serializable
 * setting groups shown in the Inspector.
 */
using UnityEngine;

public class CarCameraBackup : MonoBehaviour
{

    [System.Serializable]
    public class OutsideCameraSettings
    {
        //Car follow camera settings
        public float CameraAngle;
        public float Distance = 9;
        public float Height = 3;
        public float HeightDamping = 3.5f; //default 2.0
        public float RotationDamping = 2.0f;
    }

    [System.Serializable]
    public class DynamicFoVSettings
    {
        public AnimationCurve ActionFovEffectCurve;
        public bool Enabled = true;
        public float StartSpeed = 20;
        public float MaxSpeed = 250;
        public float MinFov = 60;
        public float MaxFov = 70;
    }

    public static CarCameraBackup instance;

    public Transform target;
    private Transform target_cache;

    public OutsideCameraSettings GameCameraSettings;
    public DynamicFoVSettings DynamicFOVSettings;
    public int LockFPSTo = 30;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 初始化游戏中的摄像机
    /// </summary>
    public void InitGameCarema()
    {
        if (LockFPSTo > 0)
        {
            Application.targetFrameRate = LockFPSTo;
        }
        target = GameManager.currentCar.onSceneItems[1].Value.target.transform;
    }

    void LateUpdate()
    {
        // target_cache follows target only while target is non-null; ProcessCameraAction still
        // checks target itself before moving.
        if (target_cache != target && target != null)
        {
            target_cache = target;
        }
        if (target_cache != null)
        {
            ProcessCameraAction();
        }
    }

    /// <summary>
    /// 摄像机更新
    /// </summary>
    void ProcessCameraAction()
    {
        if (target != null)
        {
            // CameraAngle offsets the heading around the car; 180 would place the camera ahead of
            // the car, facing back.
            float wantedRotationAngle = target.eulerAngles.y + GameCameraSettings.CameraAngle;
            float wantedHeight = target.position.y + GameCameraSettings.Height;

            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            // Damping values are rates per second: RotationDamping 2 at 30 fps closes about 2/30
            // of the remaining yaw gap each frame.
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, GameCameraSettings.RotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, GameCameraSettings.HeightDamping * Time.deltaTime);

            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            Vector3 pos = target.position;
            pos -= currentRotation * Vector3.forward * GameCameraSettings.Distance;
            // The damped height replaces y, so vertical motion trails the car.
            pos.y = currentHeight;
            transform.position = pos;
            transform.LookAt(target);
        }
    }
}
