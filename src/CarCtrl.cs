/*
 * Drives the player car each frame while GameManager.isGaming holds. Update turns keys A/D or the
 * turn flags into steer and body lean, and tracks the nearest waypoint to catch wrong-way driving;
 * it also toggles the shadow and updates wheels and gears. FixedUpdate recomputes local velocity,
 * then applies friction, drag, centre of mass, drift effects, engine power, the speed readout,
 * throttle and steering. The lap, tempWPIndex and distance fields it sets are what CarCompare
 * ranks by. CarDestroy freezes time behind a revive prompt, and RebornCallBack or
 * CancleRebornCallBack set timeScale back to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CarCtrl : CarBase
{
    /// <summary>
    /// Turn flags act like holding A or D in GetInput and also drive the drift timing in
    /// DriftEffect.
    /// </summary>
    [HideInInspector]
    public bool isTurningLeft = false;
    [HideInInspector]
    public bool isTurningRight = false;

    private Transform wayPoint;

    public bool isInvincible = false;

    /// <summary>
    /// Picks HPTruck over HP as the failure type when the revive is declined.
    /// </summary>
    public bool isDiedByTruck = false;

    public AudioSource runningBgm;

    private float hpRate;
    /// <summary>
    /// Divisor on each steering increment; FixedUpdate sets it to 30 at speed 100 or below and to 1
    /// above.
    /// </summary>
    private float inputRate = 1.0f;
    /// <summary>
    /// Drift timers use 0 to mean not started; each branch of DriftEffect clears the other branch's
    /// pair.
    /// </summary>
    private float driftStartTime;//开始漂移时间记录
    private float driftStartTotalTime;//开始前左右移动总时间
    private float driftEndTime;//漂移结束时间
    private float driftEndTotalTime;//结束后没有左右移动总时间


    void Update()
    {
        if (!GameManager.isGaming)
        {
            return;
        }
        //获取汽车相对于自己的移动速度，
        //参数1是世界坐标系中物体移动的速度向量（GameObject.rigidbody.velocity即当前物体刚性组件的移动速度）
        relativeVelocity = this.transform.InverseTransformDirection(this.rigidbody.velocity);

        //检查是否使用开场加速
        if (openningSpeedUp)
        {
            // The opening boost fires once, on the first gameplay frame where the flag is set.
            UseNOS();
            openningSpeedUp = false;
        }

        //获得键盘输入
        GetInput();
        //检查方向是否偏离
        CheckInverseDirection();
        //阴影控制
        ShadowControl();

        CheckCarOnAir();
        UpdateWheelGraphics(relativeVelocity);
        UpdateGear(relativeVelocity);
    }

    void FixedUpdate()
    {
        if (!GameManager.isGaming)
        {
            return;
        }
        relativeVelocity = this.transform.InverseTransformDirection(this.rigidbody.velocity);

        UpdateFriction(relativeVelocity);
        UpdateDrag(relativeVelocity);
        UpdateCenterOfMass();
        DriftEffect();

        CalculateEnginePower(relativeVelocity);
        // Displayed speed is the forward velocity converted by CarTools, times 3.4; a conversion
        // result of 20 shows 68, and reversing shows 0.
        tempSpeed = relativeVelocity.z >= 0 ? (int)(CarTools.ConvertMetersPerSecondToMilesPerHour(relativeVelocity.z) * 3.4f) : 0;
        UpdateSpeedSound();//及时更新当前发动机速度声音强度
        inputRate = tempSpeed <= 100 ? 30 : 1;
        MainGameUICtrl.instance.ShowGameSpeed(tempSpeed);

        ApplyThrottle(canDrive, relativeVelocity);
        ApplySteering(canSteer, relativeVelocity);
    }

    /// <summary>
    /// 初始化汽车信息
    /// </summary>
    public void InitCar()
    {
        SetUpCar(false, false, false, false, null, AIType.Null);
        this.transform.localPosition = SpawnPointManager.instance.spawnPoints[0].position;
        this.transform.localEulerAngles = SpawnPointManager.instance.spawnPoints[0].eulerAngles;
        TargetIconCtrl.OpenTargetIcon(GameManager.instance["minimaproot"].target.gameObject, this);
        this.tag = "Car";
        this.gameObject.layer = LayerMask.NameToLayer("Car");

        //设置汽车低模颜色
        SysCarLowModelColorSettings colors = CarColorSettingManager.InitCarLowModelColorSetting(GameManager.stCarInfo.id);
        string[] colorsArray = new string[] { colors.color1, colors.color2, colors.color3, colors.color4, colors.color5 };
        // On map 1 the low model uses colour index 4, whatever colour the player's car has.
        if (GameManager.stMapInfo.id == 1)
        {
            Tools.ChangeCarLowModelColor(this.gameObject, GameManager.dyCarInfo, colorsArray, 4);
        }
        else
        {
            Tools.ChangeCarLowModelColor(this.gameObject, GameManager.dyCarInfo, colorsArray, GameManager.dyCarInfo.color);
        }

        //设置夜间汽车前灯
        Tools.SaveCarColorAndLight(this);

        //添加汽车碰撞事件
        this.gameObject.AddComponent<CarCollider>();
    }

    /// <summary>
    /// 接收车辆方向控制输入
    /// </summary>
    private void GetInput()
    {
        if (isDead)
        {
            return;
        }
        //throttle
        throttle = 0.5f;

        //向左转
        if (Input.GetKey(KeyCode.A) || isTurningLeft)
        {
            this["roundaxis"].target.transform.localPosition = new Vector3(-roundaxisx, 0, roundaxisz);
            // Steer ramps in steps. Pressing left while steer is 0 or positive first sets
            // -startTurnSpeed, then each frame subtracts addTurnSpeed/inputRate; with
            // startTurnSpeed 1, addTurnSpeed 3 and inputRate 30 that gives -1.1, -1.2 and so on.
            // The limit is checked before the step, so steer can pass -maxTurnSpeed by one
            // increment.
            if (steer >= -maxTurnSpeed)
            {
                if (steer >= 0)
                {
                    steer = -startTurnSpeed;
                }
                steer = steer - (addTurnSpeed / inputRate);
            }
            // The body leans at lean degrees per second while its converted z angle is at least
            // minLean.
            if (CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) >= minLean)
            {
                this["body"].target.transform.Rotate(Vector3.forward * Time.deltaTime * -lean);
            }
        }
        //向右转
        else if (Input.GetKey(KeyCode.D) || isTurningRight)
        {
            this["roundaxis"].target.transform.localPosition = new Vector3(roundaxisx, 0, roundaxisz);
            if (steer <= maxTurnSpeed)
            {
                if (steer <= 0)
                {
                    steer = startTurnSpeed;
                }
                steer = steer + (addTurnSpeed / inputRate);
            }

            if (CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) <= maxLean)
            {
                this["body"].target.transform.Rotate(Vector3.forward * Time.deltaTime * lean);
            }
        }
        //车辆回正
        else
        {
            // Releasing both keys drops steer to 0 at once, while the body leans back gradually.
            steer = 0;
            //车辆的z轴超出某一范围时逐渐回正，范围内直接归零
            if (!(CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) >= (minLean / 10.0f)) || !(CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) <= (maxLean / 10.0f)))
            {
                // Outside the band minLean/10..maxLean/10 the body rotates back toward 0 at lean
                // degrees per second; inside the band it snaps to 0. With leans of -10 and 10, the
                // snap happens within ±1 degree.
                this["body"].target.transform.Rotate(Vector3.forward * Time.deltaTime * lean * -Mathf.Sign(CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z)));
            }
            else
            {
                this["body"].target.transform.localEulerAngles = Vector3.zero;
            }
        }
    }
    /// <summary>
    /// 当前车辆是否在弯道中
    /// </summary>
    private void UpdateTurnSpeed()
    {
        if (isCurveRoad && this.turnCorrectedTurnSpeed < 1.35f)
        {
            this.turnCorrectedTurnSpeed += Time.deltaTime;
        }
        else if (!isCurveRoad && this.turnCorrectedTurnSpeed > 1.0f)
        {
            this.turnCorrectedTurnSpeed -= Time.deltaTime;
        }
    }
    private void UpdateTurnRadius()
    {
        if (isCurveRoad && this.correctedTurnRadius < 3)
        {
            this.correctedTurnRadius += Time.deltaTime;
        }
        else if (!isCurveRoad && this.correctedTurnRadius > 1.0f)
        {
            this.correctedTurnRadius -= Time.deltaTime;
        }
    }


    private void UpdateTurnDrag()
    {
        if (isCurveRoad && this.rigidbody.drag <= 1.5f)
        {
            this.rigidbody.drag = 1.5f;
        }
        else if (!isCurveRoad && this.rigidbody.drag > 0)
        {
            this.rigidbody.drag = 0;
        }
    }

    //车辆重心控制
    private void UpdateCenterOfMass()
    {
        // The centre of mass is pinned at 0.1 up every physics step; the comparison skips the
        // write when it is already set.
        if (this.rigidbody.centerOfMass != new Vector3(0, 0.1f, 0))
        {
            this.rigidbody.centerOfMass = new Vector3(0, 0.1f, 0);
        }
    }

    /// <summary>
    /// 计算车速，控制发动机模拟真实声音
    /// </summary>
    private void UpdateSpeedSound()
    {
        if (runningBgm != null)
        {
            // Pitch starts at 0.5 at standstill and grows with tempSpeed relative to maxSpeed.
            runningBgm.pitch = 0.5f + 0.8f * (tempSpeed / maxSpeed);
        }
    }

    /// <summary>
    /// 检查方向是否错误
    /// </summary>
    private void CheckInverseDirection()
    {
        // Waypoint names must parse as integers numbered from 1, since int.Parse throws otherwise.
        // The final lookup uses nextWPIndex - 1, so names must match array positions.
        wayPoint = WayPointManager.instance.GetClosestWP(WayPointManager.instance.wayPointArray, this.transform.position);
        //根据坐标系转换将当前WayPoints点位“世界坐标”转换成该目标（ai赛车）的“局部相对坐标”
        relativeWPPosition = this.transform.InverseTransformPoint(wayPoint.position);
        //取得当前赛车的上一个经过的路线点编号（当前离自己最近的点）
        nearestWPIndex = int.Parse(wayPoint.name);
        // The waypoint named after the array length is treated as point 1.
        if (nearestWPIndex == WayPointManager.instance.wayPointArray.Length)
        {
            nearestWPIndex = 1;
            lap = 1;
        }

        // A nearest waypoint still ahead (positive local z) is the next target; once it is passed,
        // the following one becomes the target.
        if (relativeWPPosition.z > 0)
        {
            nextWPIndex = nearestWPIndex;
            tempWPIndex = nextWPIndex;
        }
        else
        {
            nextWPIndex = nearestWPIndex + 1;
            tempWPIndex = nextWPIndex;
            if (nextWPIndex == 1)
            {
                tempWPIndex += WayPointManager.instance.wayPointArray.Length;
            }
        }

        // Keeps nextWPIndex within 1..Length so the array lookup at the end stays in range.
        if (nextWPIndex > WayPointManager.instance.wayPointArray.Length)
        {
            nextWPIndex = 1;
        }
        else if (nextWPIndex == 0)
        {
            nextWPIndex = 1;
        }

        //检查是否走的反方向（车前进最近waypoint应该大于当前currentWPIndex或者不大于currenWPIndex5个位置范围内）
        if (nearestWPIndex >= currentWPIndex || nearestWPIndex == 1)
        {
            if (nearestWPIndex < currentWPIndex + 5 || nearestWPIndex == 1)
            {
                currentWPIndex = nearestWPIndex;
            }
            recoverStartTime = 0;
            autoRecoverTime = 0;
            MainGameUICtrl.instance.ShowWarningInfo(false);
        }
        else
        {
            // Going backwards starts a timer on Time.time: the warning shows from 1.5 s to 2 s,
            // and past 2 s the car is recovered and the nearest waypoint becomes current.
            if (recoverStartTime == 0)
            {
                recoverStartTime = Time.time;
            }
            autoRecoverTime = Time.time - recoverStartTime;

            if (autoRecoverTime >= 1.5f && autoRecoverTime <= 2.0f)
            {
                MainGameUICtrl.instance.ShowWarningInfo(true);
            }
            else if (autoRecoverTime > 2.0f)
            {
                RecoverCar();
                currentWPIndex = nearestWPIndex;
                recoverStartTime = 0;
                autoRecoverTime = 0;
                MainGameUICtrl.instance.ShowWarningInfo(false);
            }
        }

        //得到前方目标点路径信息
        distance = this.transform.InverseTransformPoint(WayPointManager.instance.wayPointArray[nextWPIndex - 1].position).z;
    }

    /// <summary>
    /// 漂移效果（开始漂移后左右擦地的火花特效）
    /// </summary>
    private void DriftEffect()
    {
        if (isTurningLeft || isTurningRight)
        {
            driftEndTime = 0;
            driftEndTotalTime = 0;
            if (driftStartTime == 0)
            {
                driftStartTime = Time.time;
            }
            driftStartTotalTime = Time.time - driftStartTime;

            // A drift starts after 0.5 s of continuous turning at a displayed speed of 100 or
            // more.
            if (driftStartTotalTime >= 0.5f && !isDrift && tempSpeed >= 100)
            {
                GameManager.currentCar.Drift();
            }
            if (isDrift)
            {//指定当前漂移持续获得能量数值（漂移距离应该控制在1秒时间内）
                // Energy per second is 0.08 times energyPassiveBonus, halved on curve roads; one
                // second of drift with bonus 1 on a straight adds 0.08.
                MainGameUICtrl.instance.ShowGameEnergybar(isCurveRoad ? Time.deltaTime * 0.04f * energyPassiveBonus : Time.deltaTime * 0.08f * energyPassiveBonus);
            }
        }
        else if (!isTurningLeft && !isTurningRight)
        {
            driftStartTime = 0;
            driftStartTotalTime = 0;
            if (driftEndTime == 0)
            {
                driftEndTime = Time.time;
            }
            driftEndTotalTime = Time.time - driftEndTime;

            // After 0.3 s without turning, an active drift is ended through EffectManager.
            if (driftEndTotalTime >= 0.3f && isDrift)
            {
                StartCoroutine(EffectManager.DestroyDriftEffect());
            }
            if (!isDrift)
            {
                // Once not drifting, leftover effect objects are destroyed and their static
                // references cleared, so these checks stop repeating.
                if (EffectManager.drift != null)
                {
                    Destroy(EffectManager.drift);
                    EffectManager.drift = null;
                }
                if (EffectManager.driftBgm != null)
                {
                    Destroy(EffectManager.driftBgm);
                    EffectManager.driftBgm = null;
                }
            }
        }
    }

    /// <summary>
    /// 阴影随着汽车位置变化而隐藏显示
    /// </summary>
    private void ShadowControl()
    {
        if (CheckCarOnGround())//当前车辆是否在地面
        {
            this["shadow"].Set(true);
        }
        else
        {
            // Leaving the ground hides the shadow and cancels an active drift with every timer
            // reset, so a new drift needs another 0.5 s of turning after landing.
            this["shadow"].Set(false);
            //车辆掉落过程中，漂移的话直接停止漂移
            if (isDrift)
            {
                StartCoroutine(EffectManager.DestroyDriftEffect());
                driftStartTime = 0;
                driftStartTotalTime = 0;
                driftEndTime = 0;
                driftEndTotalTime = 0;
            }
        }
    }

    /// <summary>
    /// 当汽车hp发生变化时的回调
    /// </summary>
    public void OnHPChange()
    {
        if (GameManager.isGaming)
        {
            // The cast keeps the ratio fractional even when both hp values are integers.
            hpRate = (float)curHp / maxHp;

            if (hpRate > 0.7f)//hpRTate > 70%
            {
                NGUITools.SetActive(MainGameUICtrl.instance["hpwarning"].target.gameObject, false);
            }
            else if (hpRate <= 0.7f && hpRate >= 0.2f)//0.2 <= hpRate <= 0.7
            {
                NGUITools.SetActive(MainGameUICtrl.instance["hpwarning"].target.gameObject, true);
                //targer获取组件
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().from = (70 + 185 * (0.7f - hpRate) / 0.5f) / 255f;
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().to = (20 + 185 * (0.7f - hpRate) / 0.5f) / 255f;
            }
            else
            {
                NGUITools.SetActive(MainGameUICtrl.instance["hpwarning"].target.gameObject, true);//显示低血量警告
                //当前动画使用属性（从 “1” 到 “0.804”）【淡入淡出，不断播放】 0.804 - 255
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().from = 1;//255/255
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().to = 0.804f;//205/255
            }
        }
    }

    //临时锁
    void OnTriggerEnter(Collider other)
    {
        if (other.name.Contains("CarAI"))
        {
            // The name test is a substring match, so names such as CarAI(Clone) also start
            // CarLock.
            StartCoroutine(CarLock());
        }
    }

    /// <summary>
    /// 汽车摧毁过程处理
    /// </summary>
    /// <returns></returns>
    public override IEnumerator CarDestroy()
    {
        if (GameManager.isGaming && !isDead)
        {
            GameAudioManager.PlayAudio("game_crash_destroy_player");
            //停止汽车移动
            CarDead();

            //界面变化
            MainGameUICtrl.instance["mask"].Set(true);
            // The 2 s wait runs in scaled time before the pause below, so it completes normally.
            yield return new WaitForSeconds(2.0f);//等待2s

            if (MiniMapManager.minimapCamera != null)
            {
                MiniMapManager.minimapCamera.depth = 0;
            }

            // The first callback starts the Android payment call; the second, on refusal, does the
            // same work as CancleRebornCallBack.
            MessageBoxCtrl.ShowUp("你确定花费2元复活你的赛车继续比赛吗?", () =>
            {
                //呼叫短信支付插件
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay1", new object[] { "TOOL12" });
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
                            jo.Call("Pay1", new object[] { "032" });
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
                            jo.Call("Pay1", new object[] { "012" });
                        }
                    }
                }
            }, () =>
                {
                    MainGameUICtrl.instance.isPause = false;
                    Time.timeScale = 1;
                    MainGameUICtrl.instance["mask"].Set(false);
                    RaceManager.failedType = isDiedByTruck ? RaceManager.FailedType.HPTruck : RaceManager.FailedType.HP;
                    RaceManager.instance.RaceFailed();
                    this.GetComponent<CarCtrl>().enabled = false;
                }
            );
            yield return new WaitForSeconds(0.1f);
            // The pause lands 0.1 s after the prompt appears; from then on timeScale stays 0 until
            // a callback restores it.
            MainGameUICtrl.instance.isPause = true;
            Time.timeScale = 0;
        }
    }

    private IEnumerator Reborn()
    {
        MainGameUICtrl.instance.isPause = false;
        // timeScale must return to 1 first, or the scaled WaitForSeconds below would never finish.
        Time.timeScale = 1;
        MainGameUICtrl.instance["mask"].Set(false);
        if (MiniMapManager.minimapCamera != null)
        {
            MiniMapManager.minimapCamera.depth = 1;
        }
        this.rigidbody.drag = 0;
        curHp = maxHp;
        MainGameUICtrl.instance.ShowItem3HighLight();
        RecoverCar();
        isDead = false;
        // With hp now full, OnHPChange hides the warning.
        OnHPChange();
        MainGameUICtrl.instance.ShowGameHp(curHp);
        // The camera follows this car's cameraviewpoint item again.
        CarCamera.instance.target = this["cameraviewpoint"].target.transform;
        // The rebirth boost waits 0.25 s after recovery.
        yield return new WaitForSeconds(0.25f);
        if (rebornSpeedUp)
        {
            UseNOS();
            rebornSpeedUp = false;
        }
    }

    public void RebornCallBack()
    {
        StartCoroutine(Reborn());
        AchievementManager.UpdateAchievementState(43, 1);
        AchievementManager.UpdateAchievementState(61, 2);
    }

    public void CancleRebornCallBack()
    {
        MainGameUICtrl.instance.isPause = false;
        Time.timeScale = 1;
        MainGameUICtrl.instance["mask"].Set(false);
        RaceManager.failedType = isDiedByTruck ? RaceManager.FailedType.HPTruck : RaceManager.FailedType.HP;
        RaceManager.instance.RaceFailed();
        // Disabling this component stops its Update and FixedUpdate.
        this.GetComponent<CarCtrl>().enabled = false;
    }

    /// <summary>
    /// 被卡车压中后重置状态
    /// </summary>
    /// <returns></returns>
    public IEnumerator CarInvincible()
    {
        // Repeat calls during the one-second window do nothing, so they neither extend nor shorten
        // it.
        if (!isInvincible)
        {
            isInvincible = true;
            yield return new WaitForSeconds(1.0f);
            isInvincible = false;
        }
    }
}
