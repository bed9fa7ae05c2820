using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the player's car (CarCtrl), the AI's (CarAICtrl) and the traffic's (CarNPCCtrl) share:
/// the race state (HP, power points, laps, waypoint progress, rank), the skills and items, and
/// the drive. The drive is a plain arcade model on the rigidbody's data: the speed follows the
/// throttle along the car's forward, the steer turns the car, and the car moves itself by its
/// velocity each physics step.
/// </summary>
public class CarBase : GameCtrlBase
{
    public class Wheel
    {
        public Transform graphic;
        public float rotation;
    }

    #region race state
    public AIType aiType = AIType.Null;
    public bool isAI, isBoss, isSpEnemy, isNPC;

    public int maxHp, curHp;
    public int power;
    public float maxSpeed;
    public int maxPowerPoint, curPowerPoint;
    public float energyPassiveBonus = 1f, damagePassiveBonus = 1f, coinPassiveBonus = 1f;

    public int lap, rank;
    public int currentWPIndex, nearestWPIndex, nextWPIndex, tempWPIndex;
    public float distance;
    public Vector3 relativeWPPosition;
    public float recoverStartTime, autoRecoverTime;

    public bool isDead, isKonckOut;
    public bool isShield, isDash, isMagnet, isFreezed;
    public bool isDrift, isFrict;
    public bool isUpSlope, isDownSlope, isCurveRoad;
    public bool openningSpeedUp, rebornSpeedUp;
    private bool hasOpenningSpeedUp;

    public List<Color> carColors = new List<Color>();
    public Texture carLight;
    #endregion

    #region drive
    /// <summary>
    /// Speed multiplier of the boosts (NOS, dash, speed-up zones, the AI's catching up).
    /// </summary>
    public float nos = 1f;
    public float steer, throttle;
    public int tempSpeed;
    public Vector3 relativeVelocity;
    public bool canDrive = true, canSteer = true;

    // Steering feel of the player's car (CarCtrl.GetInput).
    public float startTurnSpeed = 0.2f, addTurnSpeed = 0.05f, maxTurnSpeed = 1f;
    public float lean = 20f, minLean = -4f, maxLean = 4f;
    public float roundaxisx = 1f, roundaxisz = 0f;
    public float turnCorrectedTurnSpeed = 1f, correctedTurnRadius = 1f;

    public Transform[] frontWheels = new Transform[0], rearWheels = new Transform[0];
    public Wheel[] wheels;

    private float enginePower;
    private int gear;
    private const float acceleration = 10f;   // m/s²
    private const float brake = 15f;          // m/s²
    private const float turnRate = 60f;       // degrees per second at full steer
    private const float wheelRadius = 0.35f;
    #endregion

    #region set up
    /// <summary>
    /// Reads the car's figures: the player's from GameManager's car records and the bought boosters,
    /// an AI's from its car and the map (boss or normal), traffic from its car record.
    /// </summary>
    public void SetUpCar(bool _isAI, bool _isBoss, bool _isSpEnemy, bool _isNPC, StCarInfo stCarInfo, AIType _aiType)
    {
        // The camera follows onSceneItems[1]: the view point is the second item looked up.
        Transform body = this["body"].target.transform;
        Transform viewPoint = this["cameraviewpoint"].target.transform;
        // Paint and lights are on the body mesh (Tools.ChangeCarLowModelColor, SaveCarColorAndLight).
        Transform paint = this["cheshen"].target.transform;
        carColors.Clear();

        isAI = _isAI;
        isBoss = _isBoss;
        isSpEnemy = _isSpEnemy;
        isNPC = _isNPC;
        aiType = _aiType;

        StMapInfo map = GameManager.stMapInfo;
        if (isNPC)
        {
            maxHp = stCarInfo != null ? stCarInfo.hp : 100;
            power = stCarInfo != null ? (int)stCarInfo.power : 100;
            maxSpeed = stCarInfo != null ? stCarInfo.speed : 100;
        }
        else if (isAI)
        {
            // The map gives an opponent's HP, and factors on its car's power and speed.
            maxHp = isBoss ? map.bosshp : map.aihp;
            power = (int)(stCarInfo.power * (isBoss ? map.bosspower : map.aipower));
            maxSpeed = stCarInfo.speed * (isBoss ? map.bossspeed : map.aispeed);
        }
        else
        {
            DyCarInfo car = GameManager.dyCarInfo;
            maxHp = car.hp;
            power = (int)car.power;
            maxSpeed = car.speed;
            // The car's energy (mana) gives its power point slots: one per 50, 1 to 5.
            maxPowerPoint = Mathf.Clamp(car.mana / 50, 1, 5);

            // The boosters bought before the race count for this race only.
            PlayerInfo player = GameManager.playerInfo;
            hasOpenningSpeedUp = player.openningspeedup;
            rebornSpeedUp = player.rebornspeedup;
            energyPassiveBonus = player.energybonus ? 1.5f : 1f;
            if (player.openningspeedup || player.rebornspeedup || player.energybonus)
            {
                player.openningspeedup = false;
                player.rebornspeedup = false;
                player.energybonus = false;
                LocalDataService.UpdatePlayerInfo(player);
            }
        }
        if (maxHp <= 0)
        {
            maxHp = 100;
        }
        if (maxSpeed <= 0)
        {
            maxSpeed = 100;
        }
        curHp = maxHp;
        curPowerPoint = 0;
        lap = 0;
        isDead = false;
        nos = 1f;
        steer = 0;
        throttle = 0;
        rigidbody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Top speed in m/s: maxSpeed is in the units of the speedometer (mph × 3.4).
    /// </summary>
    private float TopSpeed()
    {
        return maxSpeed / 3.4f / 2.2369363f;
    }

    private bool IsLocked()
    {
        return (rigidbody.constraints & RigidbodyConstraints.FreezePositionX) != 0
            && (rigidbody.constraints & RigidbodyConstraints.FreezePositionZ) != 0;
    }
    #endregion

    #region physics hooks
    public void ConfigureWheelColliders()
    {
        wheels = new Wheel[frontWheels.Length + rearWheels.Length];
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i] = new Wheel();
            wheels[i].graphic = i < frontWheels.Length ? frontWheels[i] : rearWheels[i - frontWheels.Length];
        }
    }

    public void UpdateWheelGraphics(Vector3 relativeVelocity)
    {
        if (wheels == null)
        {
            ConfigureWheelColliders();
        }
        float degrees = relativeVelocity.z * Time.deltaTime / (2 * Mathf.PI * wheelRadius) * 360f;
        foreach (Wheel wheel in wheels)
        {
            if (wheel != null && wheel.graphic != null)
            {
                wheel.rotation = (wheel.rotation + degrees) % 360f;
                wheel.graphic.localEulerAngles = new Vector3(wheel.rotation, 0, 0);
            }
        }
    }

    public void UpdateGear(Vector3 relativeVelocity)
    {
        gear = Mathf.Clamp((int)(relativeVelocity.z / TopSpeed() * 5), 0, 4);
    }

    /// <summary>
    /// Grip: the sideways part of the velocity is lost, only half of it while drifting.
    /// </summary>
    public void UpdateFriction(Vector3 relativeVelocity)
    {
        rigidbody.velocity -= transform.right * relativeVelocity.x * (isDrift ? 0.5f : 1f);
    }

    public void UpdateDrag(Vector3 relativeVelocity)
    {
        rigidbody.velocity *= Mathf.Clamp01(1f - rigidbody.drag * Time.deltaTime);
    }

    /// <summary>
    /// The pull of the engine weakens toward the top speed and in the higher gears.
    /// </summary>
    public void CalculateEnginePower(Vector3 relativeVelocity)
    {
        enginePower = acceleration * (1f - 0.1f * gear) * nos;
    }

    public void CalculateState()
    {
        canDrive = !isDead;
        canSteer = !isDead;
    }

    /// <summary>
    /// The forward speed goes toward throttle × 2 × top speed × nos (throttle 0.5 is full speed);
    /// a dead, frozen or undriven car brakes.
    /// </summary>
    public void ApplyThrottle(bool canDrive, Vector3 relativeVelocity)
    {
        float speed = transform.InverseTransformDirection(rigidbody.velocity).z;
        if (canDrive && !isDead && !isFreezed)
        {
            speed = Mathf.MoveTowards(speed, throttle * 2f * TopSpeed() * nos, enginePower * Time.deltaTime);
        }
        else
        {
            speed = Mathf.MoveTowards(speed, 0, brake * Time.deltaTime);
        }
        rigidbody.velocity = transform.forward * speed;
    }

    /// <summary>
    /// Turns the car by the steer (needs some speed), then moves it by its velocity.
    /// </summary>
    public void ApplySteering(bool canSteer, Vector3 relativeVelocity)
    {
        float speed = transform.InverseTransformDirection(rigidbody.velocity).z;
        if (canSteer && !isDead && !isFreezed)
        {
            float grip = Mathf.Clamp01(Mathf.Abs(speed) / 5f);
            transform.Rotate(0, steer * turnRate * turnCorrectedTurnSpeed * grip * Time.deltaTime, 0);
            rigidbody.velocity = transform.forward * speed;
        }
        if (!IsLocked())
        {
            transform.position += rigidbody.velocity * Time.deltaTime;
        }
    }

    /// <summary>
    /// There is no terrain: the slope flags follow the car's pitch.
    /// </summary>
    public void CheckCarOnAir()
    {
        isUpSlope = transform.forward.y > 0.05f;
        isDownSlope = transform.forward.y < -0.05f;
    }

    public bool CheckCarOnGround()
    {
        return true;
    }
    #endregion

    #region actions
    /// <summary>
    /// Puts the car back on the track at the nearest waypoint, facing the next one, at rest.
    /// </summary>
    public void RecoverCar()
    {
        Transform[] points = WayPointManager.instance.wayPointArray;
        Transform point = WayPointManager.instance.GetClosestWP(points, transform.position);
        int index = System.Array.IndexOf(points, point);
        transform.position = point.position;
        transform.LookAt(points[(index + 1) % points.Length].position);
        this["body"].target.transform.localEulerAngles = Vector3.zero;
        rigidbody.velocity = Vector3.zero;
        steer = 0;
    }

    /// <summary>
    /// The car stops where it is; the drag is cleared again when it is reborn.
    /// </summary>
    public void CarDead()
    {
        isDead = true;
        steer = 0;
        throttle = 0;
        rigidbody.drag = 5f;
        rigidbody.velocity = Vector3.zero;
    }

    public virtual IEnumerator CarDestroy()
    {
        CarDead();
        yield break;
    }

    /// <summary>
    /// The player's drift: counted for the drift missions; the spark effect and its sound stay
    /// until EffectManager.DestroyDriftEffect.
    /// </summary>
    public void Drift()
    {
        isDrift = true;
        RaceManager.driftCount++;
        if (GameManager.stMapInfo.id == 1 || GameManager.stMapInfo.id == 16 || GameManager.stMapInfo.id == 19)
        {
            MainGameUICtrl.instance.ShowMissionProgress(RaceManager.driftCount);
        }
        DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject, MainGameUICtrl.TipsType.drift);
        if (EffectManager.drift == null)
        {
            EffectManager.drift = Tools.LoadDataObject(gameObject, DataType.Effect, "Drift");
        }
        if (EffectManager.driftBgm == null)
        {
            EffectManager.driftBgm = GameAudioManager.PlayLoopBGM("game_drift");
        }
    }

    /// <summary>
    /// Rubbing along a wall slows the car; its sound lasts until EffectManager.DestroyFrictionEffect.
    /// </summary>
    public void Frict(Vector3 point)
    {
        isFrict = true;
        rigidbody.velocity *= 0.9f;
        if (EffectManager.frictionBgm == null)
        {
            EffectManager.frictionBgm = GameAudioManager.PlayLoopBGM("game_friction");
        }
    }

    public void Freezed()
    {
        StartCoroutine(Freezing(3f));
    }

    private IEnumerator Freezing(float time)
    {
        isFreezed = true;
        rigidbody.velocity = Vector3.zero;
        yield return new WaitForSeconds(time);
        isFreezed = false;
    }

    /// <summary>
    /// An AI car passing a speed-up zone.
    /// </summary>
    public IEnumerator CarSpeedingUp()
    {
        nos = 1.5f;
        yield return new WaitForSeconds(3f);
        nos = 1f;
    }

    /// <summary>
    /// The player's car rolls out after the race (run by RaceManager, so it stops by itself if the
    /// car goes first).
    /// </summary>
    public IEnumerator CarStopping()
    {
        throttle = 0;
        steer = 0;
        while (this != null && rigidbody.velocity.magnitude > 0.1f)
        {
            rigidbody.velocity *= 0.9f;
            yield return new WaitForFixedUpdate();
        }
        if (this != null)
        {
            rigidbody.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// After touching an AI car the steering is held for a moment.
    /// </summary>
    public IEnumerator CarLock()
    {
        canSteer = false;
        yield return new WaitForSeconds(0.3f);
        canSteer = true;
    }

    /// <summary>
    /// At the "go": the opening boost, when bought.
    /// </summary>
    public void OpenningSpeedUp()
    {
        if (hasOpenningSpeedUp)
        {
            hasOpenningSpeedUp = false;
            openningSpeedUp = true;
        }
    }
    #endregion

    #region items and skills
    public void UseNOS()
    {
        StartCoroutine(Boost(1.5f, 3f));
    }

    public void UseMagnet()
    {
        StartCoroutine(Magnet(10f));
    }

    public void UseFix()
    {
        curHp = maxHp;
        if (this == GameManager.currentCar)
        {
            GameManager.currentCar.OnHPChange();
            MainGameUICtrl.instance.ShowGameHp(curHp);
        }
    }

    public void UseDash()
    {
        StartCoroutine(Dash(3f));
    }

    public void UseSpeedUp()
    {
        StartCoroutine(Boost(1.5f, 5f));
    }

    /// <summary>
    /// The freeze skill stops the others (the caller calls Freezed on each AI car); nothing changes
    /// on the user's own car.
    /// </summary>
    public void UseFreeze()
    {
    }

    public void UseShield()
    {
        StartCoroutine(Shield(5f));
    }

    private IEnumerator Boost(float factor, float time)
    {
        nos = factor;
        yield return new WaitForSeconds(time);
        nos = 1f;
    }

    private IEnumerator Magnet(float time)
    {
        isMagnet = true;
        yield return new WaitForSeconds(time);
        isMagnet = false;
    }

    private IEnumerator Dash(float time)
    {
        isDash = true;
        nos = 2f;
        yield return new WaitForSeconds(time);
        nos = 1f;
        isDash = false;
    }

    private IEnumerator Shield(float time)
    {
        isShield = true;
        yield return new WaitForSeconds(time);
        isShield = false;
    }
    #endregion
}
