/*
 * Moves this object every LateUpdate to trail a target. It stays behind the target at a set
 * distance and height, eases its yaw toward the target's yaw, then aims at the target with LookAt.
 * InitGameCarema must run first: it picks the target and reads distance, height and field of view
 * from GameManager. The roll, damping and height helpers run after placement, so their changes
 * shape the next frame. FixedUpdate adds a decaying random shake while shakeSwitch is set, and
 * CameraBluring ramps a blur effect as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CarCamera : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; CarCtrl.Reborn reaches the camera through it to retarget after a revive.
    /// </summary>
    public static CarCamera instance;

    public Transform target;

    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    public float rotationZDamping = 2.5f;

    /// <summary>
    /// Roll in degrees applied to the main camera's local z, kept near
    /// -rotationZDamping..rotationZDamping by UpdateCameraRotationZ.
    /// </summary>
    private float tempRotationZ;//摄像机z轴旋转角度临时值

    private float speedRate = 1;

    private float wantedRotationAngle;//目标y轴旋转角度
    private float wantedHeight;//目标高度

    private float currentRotationAngle;//当前y轴旋转角度
    private float currentHeight;//当前高度

    private Quaternion currentRotation;

    private int tempSpeed;

    public float shake = 0.5f;
    public bool shakeSwitch = false;

    private float targetHeight = 0;//高速行驶目标高度
    /// <summary>
    /// Baseline copied from height in InitGameCarema; UpdateCameraHeight raises height above it and
    /// brings it back.
    /// </summary>
    private float tempHeight = 0;//记录临时高度
    public float targetDistance = 0;

    private int temp;
    private float maxHeight;

    private void Awake()
    {
        instance = this;
    }

    private void LateUpdate()
    {
        if (target != null)
        {
            //target.eulerAngles:target的x,y,z旋转角度
            //当前的目标y轴角度
            wantedRotationAngle = target.eulerAngles.y;
            //当前的目标高度
            wantedHeight = target.position.y + height;
            //transform：当前摄像机（父物体）信息
            //当前y轴旋转
            currentRotationAngle = transform.eulerAngles.y;
            //当前高度
            currentHeight = transform.position.y;

            //y轴旋转角度阻尼（逐渐过渡）
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
            //移动高度阻尼（逐渐过渡）
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);


            // Only yaw is used, so the car's pitch and roll do not swing the camera around it.
            currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // The camera starts at the target and steps back distance along the damped heading;
            // with distance 10 and a heading of 90 degrees it ends 10 units toward negative x.
            transform.position = target.position;

            //currentRotation * Vector3.forward * distance） (vec3 * vec3) * 摄像机到汽车的y轴距离
            transform.position -= currentRotation * Vector3.forward * distance;

            //vec3.x和z根据currentRotation获取，y轴直接使用目标高度
            transform.position = new Vector3(transform.position.x, wantedHeight, transform.position.z);
       
            //摄像机旋转
            UpdateCameraRotationZ();

            //模拟mini美卡转弯行为
            DynamicCameraRotationDamping();

            //模拟mini美卡上下坡行为
            UpdateCameraHeight();

            //摄像机始终看向汽车
            transform.LookAt(target);
            // Speed is sampled after placement. Height and damping changed by the helpers above
            // only take effect next frame, because wantedHeight and the lerps already used the old
            // values.
            tempSpeed = GameManager.currentCar.tempSpeed;
        }
    }

    //摄像机震动感
    void FixedUpdate()
    {
        Camera cameraMain = Camera.main;
        if (shakeSwitch)
        {
            // Offsets the main camera locally by a random x between -shake and shake. Each fixed
            // step divides shake by 1.05, so from 0.5 it drops below 0.05 after 48 steps, about
            // 0.96 s at a 0.02 s step; it then resets to 0.5 and switches off until the next
            // trigger.
            cameraMain.transform.localPosition = new Vector3(UnityEngine.Random.Range(0, shake * 2) - shake, UnityEngine.Random.Range(0, shake * 1) - shake, 0);
            shake /= 1.05f;
            if (shake < 0.05)
            {
                shake = 0.5f;
                shakeSwitch = false;
            }
        }
    }

    //初始摄像机的参数
    public void InitGameCarema()
    {
        // Follows the transform of the second entry in the car's onSceneItems; distance, height
        // and field of view come from the car's settings.
        target = GameManager.currentCar.onSceneItems[1].Value.target.transform;
        distance = GameManager.stCarInfo.cameradistance;
        height = GameManager.stCarInfo.cameraheight;
        Camera.main.fieldOfView = GameManager.stCarInfo.camerafov;
        speedRate = GameManager.currentCar.maxSpeed > 200 ? 200 / GameManager.currentCar.maxSpeed : 1;
        tempHeight = height;
        targetDistance = distance + 0.5f;
    }

    /// <summary>
    /// 动态调整摄像机高度
    /// </summary>
    private void DynamicCameraHeight()
    {
        //上坡过程中，速度不小于300
        if (GameManager.currentCar.isUpSlope && MainGameUICtrl.speed >= 300f)
        {
            temp = 500 - MainGameUICtrl.speed;
            maxHeight = 0.3f + (4 - temp % 50) * 0.18f;
            if (height < maxHeight)
            {
                height += 0.02f;
            }
        }
        else if (!GameManager.currentCar.isUpSlope || !GameManager.currentCar.isDownSlope)
        {
            if (height >= 0.3f)
            {
                height = 0.3f;
            }
        }
    }


    /// <summary>
    /// 模拟mini摄像机转弯时产生的旋转跟随效果
    /// </summary>
    private void DynamicCameraRotationDamping()
    {
        // Drifting lowers rotationDamping toward 2 at 2 per second, so yaw lags more; otherwise it
        // climbs back toward 6. The bound is checked before the step, so the value can end one
        // step past it.
        if (GameManager.currentCar.isDrift && rotationDamping > 2.0f)
        {
            rotationDamping -= 2.0f * Time.deltaTime;
        }
        else if (!GameManager.currentCar.isDrift && rotationDamping < 6.0f)
        {
            rotationDamping += 2.0f * Time.deltaTime;
        }
    }


    /// <summary>
    /// 摄像机z轴旋转
    /// </summary>
    private void UpdateCameraRotationZ()
    {
        if (!GameManager.isGaming)
        {
            return;
        }
        // Turning rolls 2.5 degrees per second toward -rotationZDamping (left) or
        // +rotationZDamping (right). With no turn the roll eases back and snaps to 0 inside ±0.1,
        // so from 2.5 it recenters in about one second.
        if (GameManager.currentCar.isTurningLeft && tempRotationZ >= -rotationZDamping)
        {
            tempRotationZ -= 2.5f * Time.deltaTime;
        }
        else if (GameManager.currentCar.isTurningRight && tempRotationZ <= rotationZDamping)
        {
            tempRotationZ += 2.5f * Time.deltaTime;
        }
        else if (!GameManager.currentCar.isTurningLeft && !GameManager.currentCar.isTurningRight)
        {
            if (tempRotationZ > 0.1f)
            {
                tempRotationZ -= 2.5f * Time.deltaTime;
            }
            else if (tempRotationZ < -0.1f)
            {
                tempRotationZ += 2.5f * Time.deltaTime;
            }
            else
            {
                tempRotationZ = 0;
            }
        }

        // Roll goes on the main camera's local angles, so the LookAt on this object does not
        // overwrite it.
        Camera.main.transform.localEulerAngles = new Vector3(0, 0, tempRotationZ);
    }


    /// <summary>
    /// 根据速度调整摄像机的z轴移动距离
    /// </summary>
    private void UpdateCameraDistanceBySpeed()
    {
        tempSpeed = (int)(tempSpeed * speedRate);
        if (tempSpeed >= 0 && tempSpeed <= 200)
        {
            distance = (float)(6.8E-07 * Mathf.Pow(tempSpeed, 3) - 0.000191 * Mathf.Pow(tempSpeed, 2) + 0.01492 * tempSpeed + 2.6602188335);//6.8E-07x3-0.000191x2+0.01492x+2.6602188335
        }
    }


    /// <summary>
    /// 模拟mini摄像机高速模式下的（汽车上坡过程中产生）拿起效果
    /// </summary>
    private void UpdateCameraHeight()
    {
        if (!GameManager.isGaming)
        {
            return;
        }
        // Level or nose-down pitch sets the target to the baseline plus 5 times the downward
        // slope. For example, tempHeight 3 with forward.y -0.2 gives 4, which height reaches at
        // 0.5 per second in 2 s.
        if (GameManager.currentCar.transform.forward.y <= 0)
        {
            //取反乘以变化量
            targetHeight = tempHeight + (-GameManager.currentCar.transform.forward.y) * 5.0f;
            if (height < targetHeight)
            {
                height += 0.5f * Time.deltaTime;
            }
            else if (height > targetHeight)
            {
                // Back on level ground (forward.y 0) or a gentler slope, height eases down again.
                height -= 0.5f * Time.deltaTime;
            }
        }
        else
        {
            targetHeight = tempHeight;
            if (height >= targetHeight)
            {
                height -= 0.5f * Time.deltaTime;
            }
        }
    }


    public System.Collections.IEnumerator CameraBluring()
    {
        // Enables Blur on the main camera and adds 0.05 to blurSize each frame, so a rise of 1.5
        // takes 30 frames. From 1.5 the downsample and iterations are set; at 3 the loop ends and
        // the blur stays enabled.
        Blur blur = Camera.main.transform.GetComponent<Blur>();
        blur.enabled = true;
        while (true)
        {
            blur.blurSize += 0.05f;
            yield return new WaitForEndOfFrame();
            if (blur.blurSize >= 1.5f)
            {
                blur.downsample = 1;
                blur.blurIterations = 2;
            }

            if (blur.blurSize >= 3)
            {
                break;
            }
        }
    }
}
