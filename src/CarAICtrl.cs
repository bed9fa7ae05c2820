/*
 * Drives a computer-controlled race car. Each frame, Update turns the car's velocity into the
 * car's own frame and steers toward the next waypoint. It then runs checks that respawn the car
 * when it runs backwards, stalls, or keeps touching the player. FixedUpdate applies friction,
 * drag, centre of mass, engine power, throttle and steering through inherited CarBase members, and
 * records a speed figure. InitCar needs this car to be in GameManager.carAIs already, because its
 * list index picks the spawn point and the sideways offset. Hits against the player deal damage
 * both ways, and a destroyed AI car respawns after three seconds with a short speed boost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Most state used here (relativeVelocity, steer, throttle, nos, the waypoint indices, lap, curHp)
/// is inherited from CarBase, and the methods below communicate only through those shared values.
/// </summary>
public class CarAICtrl : CarBase
{
    private Transform wayPoint;
    private Transform[] wayPointArray;
    public StCarInfo stCarInfo;
    /// <summary>
    /// Time when contact with the player car began; 0 means no contact is being timed.
    /// </summary>
    private float touchStartTime = 0f;
    private float touchTime = 0f;

    /// <summary>
    /// Time when the car first counted as going backwards; 0 means it is not going backwards, and
    /// it is cleared again after each respawn.
    /// </summary>
    private float inverseStartTime = 0f;
    private float inverseRecoverTime = 0f;
    /// <summary>
    /// Position of this car in GameManager.carAIs, set in InitCar; it also selects the spawn point
    /// and this car's entry in GameManager.aiInfos.
    /// </summary>
    int index;
    /// <summary>
    /// Sideways shift added to every target waypoint so that AI cars do not all drive the same
    /// line.
    /// </summary>
    float xOffset;
    Vector3 screenPos;
    /// <summary>
    /// Base drag that UpdateAICarSpeed restores; addDrag is the extra drag that tempDrag eases
    /// toward.
    /// </summary>
    public float curDrag;
    float addDrag;
    /// <summary>
    /// Rank whose texture is currently on the particle system, so the texture is only reloaded when
    /// the rank changes.
    /// </summary>
    int shownRank;
    /// <summary>
    /// While true, GetNextWayPoint zeroes the target, so x is 0 and AiSimulation keeps steer at 0.
    /// </summary>
    private bool isDisable = true;

    TargetIconCtrl targetIcon;
    public ParticleSystem ps;
    int temp;
    Vector3 tempV;
    float tempDrag;

    void Update()
    {
        if (!GameManager.isGaming)
        {
            return;
        }

        // In local space z is forward speed and x is sideways slip, which the checks below read.
        relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);

        // AiSimulation must run first, because it refreshes the waypoint indices that
        // CheckInverseDirection compares.
        AiSimulation();
        
        CheckInverseDirection();
        
        CheckAutoRecover();
        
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

        relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);
        
        UpdateFriction(relativeVelocity);

        UpdateDrag(relativeVelocity);
        
        UpdateCenterOfMass();

        CalculateEnginePower(relativeVelocity);

        // Forward speed in mph scaled by 2.5 and 1.05, and 0 when reversing; for example 10 m/s is
        // about 22.37 mph, times 2.625 gives 58. CalcDamage bands the player's value of this
        // field.
        tempSpeed = relativeVelocity.z >= 0 ? (int)(CarTools.ConvertMetersPerSecondToMilesPerHour(relativeVelocity.z) * 2.5f * 1.05f) : 0;
        
        ApplyThrottle(canDrive, relativeVelocity);
        
        ApplySteering(canSteer, relativeVelocity);
    }
    
    public void InitCar(bool _isBoss, bool _isSpEnemy, string aiId, StCarInfo _stCarInfo, string _aiType)
    {
        isBoss = _isBoss;
        isSpEnemy = _isSpEnemy;
        stCarInfo = _stCarInfo;

        aiType = AIType.Normal;
        SetUpCar(true, isBoss, isSpEnemy, false, stCarInfo, aiType);
        // IndexOf gives -1 if the car is not in the list yet, which would pick spawn point 0.
        index = GameManager.carAIs.IndexOf(GetComponent<CarAICtrl>());
        // Even indices shift one way and odd indices the other, growing with the index: 0 gives 0,
        // 1 gives -1.25, 2 gives 2.5, 3 gives -3.75.
        xOffset = (index % 2) == 0 ? (index * 1.25f) : (index * (-1.25f));
        // Spawn points are shifted by one, so AI car n stands at spawnPoints[n + 1].
        transform.localPosition = SpawnPointManager.instance.spawnPoints[index + 1].position;
        transform.localEulerAngles = SpawnPointManager.instance.spawnPoints[index + 1].eulerAngles;

        targetIcon = TargetIconCtrl.OpenTargetIcon(GameManager.instance["minimaproot"].target.gameObject, this);
        tag = "CarAI";
        foreach(Transform trans in GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = LayerMask.NameToLayer("CarAI");
        }
        gameObject.layer = LayerMask.NameToLayer("CarAI");

        var colorIndex = 0;
        //改变本地color记录。因为服务器数据未实现，故直接由本地随机
        SysCarLowModelColorSettings col = CarColorSettingManager.InitCarLowModelColorSetting(stCarInfo.id);
        string[] colorName = { col.color1, col.color2, col.color3, col.color4, col.color5 };

        // Random.Range with ints excludes the upper bound, so car id 9 picks from the first three
        // colours and every other car from all five.
        if (stCarInfo.id != 9)
        {
            colorIndex = Random.Range(0, 5);
        }
        else
        {
            colorIndex = Random.Range(0, 3);
        }

        Tools.ChangeCarLowModelColor(gameObject, null, colorName, colorIndex);
        Tools.SaveCarColorAndLight(this);
        Tools.ChangeCarShader(this);
        // Starts the six-second window in which the car drives without pathing.
        StartCoroutine(DisablePathFindingOnStart());
    }


    /// <summary>
    /// Waypoint names are parsed as 1-based numbers. From the closest waypoint this derives the
    /// nearest, next and current indices, then aims relativeWPPosition at the next waypoint and
    /// sets distance to how far ahead it lies.
    /// </summary>
    void GetNextWayPoint()
    {
        wayPointArray = WayPointManager.instance.wayPointArray;

        wayPoint = WayPointManager.instance.GetClosestWP(wayPointArray, transform.position);

        relativeWPPosition = transform.InverseTransformPoint(wayPoint.position);

        // int.Parse throws if a waypoint's name is not a number.
        nearestWPIndex = int.Parse(wayPoint.name);

        // The waypoint numbered with the array length counts as waypoint 1 and sets lap to 1.
        if (nearestWPIndex == wayPointArray.Length)
        {
            nearestWPIndex = 1;
            lap = 1;
        }

        // A nearest waypoint still ahead of the car, and not behind the last target, becomes the
        // target. Otherwise the target is the one after it; for example, nearest 7 lying behind
        // the car gives next 8.
        if ((relativeWPPosition.z > 0) && nearestWPIndex >= nextWPIndex)
        {
            nextWPIndex = nearestWPIndex;
            tempWPIndex = nextWPIndex;
        }
        else
        {
            nextWPIndex = nearestWPIndex + 1;
            tempWPIndex = nextWPIndex;

            // When the next index wraps to 1, tempWPIndex adds the array length; with 40 waypoints
            // it reads 41.
            if (nextWPIndex == 1)
            {
                tempWPIndex += wayPointArray.Length;
            }
        }

        // Keeps nextWPIndex in the range 1 to Length, so the minus one below stays inside the
        // array.
        if (nextWPIndex > wayPointArray.Length)
            nextWPIndex = 1;
        else if (nextWPIndex == 0)
            nextWPIndex = 1;

        // currentWPIndex only moves forward, except that it may fall back to 1.
        if (nearestWPIndex >= currentWPIndex || nearestWPIndex == 1)
        {
            currentWPIndex = nearestWPIndex;
        }

        // The offset is added along world X, not along the car's own sideways axis.
        relativeWPPosition = transform.InverseTransformPoint(WayPointManager.instance.wayPointArray[nextWPIndex - 1].position + new Vector3(xOffset, 0, 0));
        // distance is measured to the waypoint without the xOffset shift.
        distance = transform.InverseTransformPoint(WayPointManager.instance.wayPointArray[nextWPIndex - 1].position).z;

        if (isDisable)
        {
            relativeWPPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Loads the texture named after the rank from Resources/Effects and puts it on the particle
    /// renderer, but only when the rank has changed.
    /// </summary>
    public void UpdateRank()
    {
        if (shownRank != rank)
        {
            ps.renderer.material.SetTexture("_MainTex", Resources.Load("Effects/" + rank.ToString()) as Texture2D);
            shownRank = rank;
        }
    }

    /// <summary>
    /// Uses the same forward test as GetNextWayPoint. If the nearest waypoint stays behind
    /// currentWPIndex for more than 1.5 seconds, RecoverCar respawns the car and the timer is
    /// cleared.
    /// </summary>
    void CheckInverseDirection()
    {
        if (nearestWPIndex >= currentWPIndex || nearestWPIndex == 1)
        {
            currentWPIndex = nearestWPIndex;
            inverseStartTime = 0f;
            inverseRecoverTime = 0f;
        }
        else
        {
            if (inverseStartTime == 0f)
            {
                inverseStartTime = Time.time;
            }
            inverseRecoverTime = Time.time - inverseStartTime;
            if (inverseRecoverTime > 1.5f)
            {
                RecoverCar();
                currentWPIndex = nearestWPIndex;
                inverseStartTime = 0f;
                inverseRecoverTime = 0f;
            }
        }
    }

    /// <summary>
    /// Throttle is fixed at half. Steer moves about 0.0333 per frame toward the target's side, so
    /// it takes roughly 30 frames to go from 0 to full lock at about plus or minus 1.
    /// </summary>
    void AiSimulation()
    {
        if (isDead)
            return;

        GetNextWayPoint();

        throttle = 0.5f;

        // Negative local x means the target lies to the left. The pivot moves to that side, and a
        // steer that was pointing right first snaps to 0.
        if (canSteer && relativeWPPosition.x < 0)
        {
            this["roundaxis"].target.transform.localPosition = new Vector3(-roundaxisx, 0, roundaxisz);
            if (this.steer >= -1)
            {
                if (this.steer >= 0)
                {
                    steer = 0.0f;
                }
                steer -= 0.33333334f * 0.1f;
            }
        }
        else if (canSteer && relativeWPPosition.x > 0)
        {
            this["roundaxis"].target.transform.localPosition = new Vector3(roundaxisx, 0, roundaxisz);
            if (this.steer <= 1)
            {
                if (this.steer <= 0)
                {
                    steer = 0.0f;
                }
                steer += 0.33333334f * 0.1f;
            }
        }
        else
        {
            // With steering disabled or the target dead ahead, steer snaps to 0 instead of easing
            // back.
            this.steer = 0;
        }
    }

    /// <summary>
    /// If forward speed stays at or below 1 unit per second for 3 seconds, the car respawns. A
    /// frozen car, a dead car, a moving car and a respawn all clear both the stall timer and the
    /// touch timer.
    /// </summary>
    void CheckAutoRecover()
    {
        if (isFreezed)
        {
            recoverStartTime = 0f;
            autoRecoverTime = 0f;

            touchStartTime = 0f;
            touchTime = 0f;

            return;
        }

        if (isDead)
        {
            recoverStartTime = 0f;
            autoRecoverTime = 0f;

            touchStartTime = 0f;
            touchTime = 0f;

            return;
        }

        if (relativeVelocity.z <= 1f)
        {
            if (recoverStartTime == 0)
            {
                recoverStartTime = Time.time;
            }
            autoRecoverTime = Time.time - recoverStartTime;
            if (autoRecoverTime >= 3f)
            {
                RecoverCar();
                recoverStartTime = 0f;
                autoRecoverTime = 0f;

                touchStartTime = 0f;
                touchTime = 0f;
            }
        }
        else
        {
            recoverStartTime = 0f;
            autoRecoverTime = 0f;

            touchStartTime = 0f;
            touchTime = 0f;
        }
    }

    /// <summary>
    /// Places this car's HUD entry at its screen position measured from the screen centre. The
    /// entry is hidden when the car is behind the camera (negative z) or at least 5 waypoints away
    /// from the player.
    /// </summary>
    void ShowAIHUD()
    {
        if (isDead)
            return;

        screenPos = Camera.main.WorldToScreenPoint(transform.localPosition);
        if (screenPos.z >= 0)
        {
            GameManager.aiInfos[index].transform.localPosition = new Vector3(screenPos.x - Screen.width / 2, screenPos.y - Screen.height / 2, screenPos.z);
            if ((currentWPIndex - GameManager.currentCar.currentWPIndex) >= 5 || (GameManager.currentCar.currentWPIndex - currentWPIndex) >= 5)
            {
                NGUITools.SetActive(GameManager.aiInfos[index], false);
            }
            else
            {
                NGUITools.SetActive(GameManager.aiInfos[index], true);
            }
        }
        else
        {
            NGUITools.SetActive(GameManager.aiInfos[index], false);
        }
    }

    /// <summary>
    /// Raises drag to at least 1.5 on curved road and sets it to zero on straights.
    /// </summary>
    void UpdateTurnDrag()
    {
        if (isCurveRoad)
        {
            if (rigidbody.drag <= 1.5f)
                rigidbody.drag = 1.5f;
        }
        else
        {
            if (rigidbody.drag > 0)
                rigidbody.drag = 0;
        }
    }
    
    void UpdateCenterOfMass()
    {
        // Writes only when the value differs, so setting it again each physics step is avoided.
        if (rigidbody.centerOfMass != new Vector3(0f, 0.1f, 0f))
            rigidbody.centerOfMass = new Vector3(0f, 0.1f, 0f);
    }

    void OnTriggerEnter(Collider other)
    {
        // Anything tagged Car must carry a CarCtrl component, otherwise GetComponent returns null
        // here.
        if (other.tag.Equals("Car") && !other.GetComponent<CarCtrl>().isInvincible)
        {
            if (!isDead)
            {
                GameAudioManager.PlayBGM("game_crash_strike");
                CarKnockDown();
            }

            // The touch timer starts on the first entry and is cleared on exit. An entry that
            // finds it at 2 seconds or more respawns the car and clears the stall timer too.
            if (touchStartTime == 0f)
            {
                touchStartTime = Time.time;
            }
            touchTime = Time.time - touchStartTime;
            if (touchTime >= 2f)
            {
                RecoverCar();
                touchStartTime = 0f;
                touchTime = 0f;

                recoverStartTime = 0f;
                autoRecoverTime = 0f;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Car"))
        {
            touchStartTime = 0f;
            touchTime = 0f;
        }
    }


    /// <summary>
    /// Slows the player car to 80 percent of its velocity. On every map except id 1 it also applies
    /// damage to both cars and updates the HP and energy UI.
    /// </summary>
    void CarKnockDown()
    {
        GameManager.currentCar.rigidbody.velocity = GameManager.currentCar.rigidbody.velocity * 0.8f;
        var oldHp = GameManager.currentCar.curHp;
        if (GameManager.stMapInfo.id != 1)
        {
            var damage = CalcDamage(GameManager.currentCar, this);
            if (GameManager.currentCar.isDash)
            {
                // A dashing player destroys the AI car outright, whatever its damage.
                curHp = 0;
            }
            else
            {
                curHp -= damage[1];
            }
            if (!GameManager.currentCar.isShield)
            {
                GameManager.currentCar.curHp = GameManager.currentCar.curHp - (int)(damage[0] * GameManager.currentCar.damagePassiveBonus);
            }
            curHp = curHp < 0 ? 0 : curHp;
            GameManager.currentCar.curHp = GameManager.currentCar.curHp < 0 ? 0 : GameManager.currentCar.curHp;
            GameManager.currentCar.OnHPChange();
            StartCoroutine(MainGameUICtrl.instance.ShowHpLosingAnim());
            MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
            // Energy is half the HP the player lost, times the bonus, divided by 60; losing 12 HP
            // with bonus 1 gives 0.1.
            MainGameUICtrl.instance.ShowGameEnergybar((oldHp - GameManager.currentCar.curHp) * 0.5f * GameManager.currentCar.energyPassiveBonus / 60.0f);
            // The player's death is checked first, so if both cars reach 0 only the player's
            // CarDestroy starts.
            if (GameManager.currentCar.curHp <= 0)
            {
                StartCoroutine(GameManager.currentCar.CarDestroy());
            }
            else if (curHp <= 0)
            {
                StartCoroutine(CarDestroy());
            }
        }
    }
    
    int[] CalcDamage(CarBase car1, CarBase car2)//car1玩家，car2AI
    {
        // The coefficients depend on the player's tempSpeed: up to 50, up to 150, up to 200, and
        // above 200. coeff2 scales the player's damage and coeff1 scales the power-gap term.
        float coeff1 = 0.0f;
        float coeff2 = 0.0f;
        int[] damage = new int[2];
        if (GameManager.currentCar.tempSpeed <= 50f)
        {
            coeff1 = 0.1f;
            coeff2 = 0.07f;
        }
        else if (GameManager.currentCar.tempSpeed > 50f && GameManager.currentCar.tempSpeed <= 150f)
        {
            coeff1 = 0.5f;
            coeff2 = 0.08f;
        }
        else if (GameManager.currentCar.tempSpeed > 150f && GameManager.currentCar.tempSpeed <= 200f)
        {
            coeff1 = 1f;
            coeff2 = 0.09f;
        }
        else if (GameManager.currentCar.tempSpeed > 200f)
        {
            coeff1 = 1.2f;
            coeff2 = 0.1f;
        }
        // damage[0] goes to the player and scales with the AI's power. damage[1] goes to the AI.
        // For example, with player power 100, AI power 120 and coeff1 1, damage[1] = 150 - 6 =
        // 144.
        damage[0] = (int)(car2.power * coeff2);
        // When the AI car is the weaker one the gap term adds damage: player power 120, AI power
        // 100 and coeff1 1 give 180 + 6 = 186. Casting to int truncates, so AI power 120 with
        // coeff2 0.09 gives damage[0] = 10.
        damage[1] = (int)(1.5f * car1.power - 0.3f * (car2.power - car1.power) * coeff1);

        return damage;
    }

    /// <summary>
    /// Shakes the camera, counts the crash and shows mission progress on maps 7, 15, 24, 27 and 30.
    /// Three seconds later it respawns the car with a boost and full HP.
    /// </summary>
    public override IEnumerator CarDestroy()
    {
        CarCamera.instance.shake = 0.25f;
        CarCamera.instance.shakeSwitch = true;
        GameAudioManager.PlayAudio("game_crash_destroy_AI");
        CarDead();
        RaceManager.crashAICount++;
        if (GameManager.stMapInfo.id == 7 || GameManager.stMapInfo.id == 15 || GameManager.stMapInfo.id == 24 || GameManager.stMapInfo.id == 27 || GameManager.stMapInfo.id == 30)
        {
            MainGameUICtrl.instance.ShowMissionProgress(RaceManager.crashAICount);
        }
        DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject, MainGameUICtrl.TipsType.ai);
        yield return new WaitForSeconds(3f);
        RecoverCar();
        StartCoroutine(RebornSpeedUp());
        // isDead is cleared only after RecoverCar, so AiSimulation and the recover checks stay
        // idle until the respawn.
        isDead = false;
        steer = 0;
        rigidbody.drag = 0;
        curHp = maxHp;
    }
    
    /// <summary>
    /// nos at 1.5 gives the respawned car a three-second boost before it returns to 1.
    /// </summary>
    IEnumerator RebornSpeedUp()
    {
        nos = 1.5f;
        yield return new WaitForSeconds(3f);
        nos = 1;
    }
    
    /// <summary>
    /// Rubber-banding, active after waypoint 5 and only on the same lap as the player. An AI car
    /// far enough ahead gets extra drag and nos 1, and one at least a waypoint behind gets a boost.
    /// The lead needed is 1 for Crash, a random 1 to 2 for Racing and a random 2 to 5 for Chase,
    /// because the upper bound is exclusive.
    /// </summary>
    void UpdateAICarSpeed()
    {
        //车辆赶超
        if (currentWPIndex <= 5)
        {
            return;
        }
        var lead = 0;
        if (lap == GameManager.currentCar.lap)
        {
            switch (aiType)
            {
                case AIType.Crash:
                    if (currentWPIndex >= GameManager.currentCar.currentWPIndex + 1)
                    {
                        addDrag = 1.5f;
                        rigidbody.drag = curDrag + tempDrag;
                        nos = 1f;
                    }
                    else if (currentWPIndex <= GameManager.currentCar.currentWPIndex - 1)
                    {
                        addDrag = 0;
                        rigidbody.drag = curDrag;
                        nos = 2.5f;
                    }
                    else
                    {
                        addDrag = 0;
                        rigidbody.drag = curDrag;
                        nos = 1f;
                    }
                    break;
                case AIType.Racing:
                    lead = Random.Range(1, 3);
                    if (currentWPIndex >= GameManager.currentCar.currentWPIndex + lead)
                    {
                        addDrag = 1f;
                        rigidbody.drag = curDrag + tempDrag;
                        nos = 1f;
                    }
                    else if (currentWPIndex <= GameManager.currentCar.currentWPIndex - 1)
                    {
                        addDrag = 0;
                        rigidbody.drag = curDrag;
                        nos = 3f;
                    }
                    else
                    {
                        addDrag = 0;
                        rigidbody.drag = curDrag;
                        nos = 1f;
                    }
                    break;
                case AIType.Chase:
                    lead = Random.Range(2, 6);
                    if (currentWPIndex >= GameManager.currentCar.currentWPIndex + lead)
                    {
                        addDrag = 0.5f;
                        rigidbody.drag = curDrag + tempDrag;
                        nos = 1f;
                    }
                    else if (currentWPIndex <= GameManager.currentCar.currentWPIndex - 1)
                    {
                        addDrag = 0;
                        rigidbody.drag = curDrag;
                        nos = 3.5f;
                    }
                    else
                    {
                        addDrag = 0;
                        rigidbody.drag = curDrag;
                        nos = 1f;
                    }
                    break;
                case AIType.Normal:
                    addDrag = 0;
                    rigidbody.drag = curDrag;
                    nos = 1f;
                    break;
            }
        }
    }

    /// <summary>
    /// Eases tempDrag toward addDrag at 0.125 per second, so going from 0 to 1.5 takes 12 seconds.
    /// It never drops below zero.
    /// </summary>
    void UpdateDrag()
    {
        if (tempDrag < addDrag)
        {
            tempDrag += 0.125f * Time.deltaTime;
        }
        else if (tempDrag > addDrag)
        {
            tempDrag -= 0.125f * Time.deltaTime;
            if (tempDrag <= 0)
            {
                tempDrag = 0;
            }
        }
        else
        {
            tempDrag = 0;
        }
    }
    
    IEnumerator DisablePathFindingOnStart()
    {
        isDisable = true;
        yield return new WaitForSeconds(6f);
        isDisable = false;
    }
    
    /// <summary>
    /// Removes the car from both GameManager lists and destroys its minimap icon along with the car
    /// object.
    /// </summary>
    void OnDestroy()
    {
        GameManager.carAIs.Remove(this);
        GameManager.cars.Remove(this);
        if (targetIcon != null)
        {
            Destroy(targetIcon.gameObject);
        }
        Destroy(this.gameObject);
    }
}
