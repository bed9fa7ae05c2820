/*
 * Runs a non-player traffic car (police, truck, taxi or bus) that either sits frozen in place or
 * follows a list of waypoints, and punishes the player car when it drives into it. InitCar must
 * run first: it picks the type, sets up the car and chooses static or moving mode. Each frame,
 * moving cars steer toward the next waypoint and then hand throttle and steer to the inherited
 * physics steps in FixedUpdate. A player touch goes through OnTriggerEnter to CarKnockDown, which
 * changes the player's shared state in GameManager, RaceManager and the UI, and may start
 * CarDestroy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CarNPCCtrl : CarBase {	
	public enum NPCType {police1,police2,truck,taxi,bus}

	/// <summary>
	/// Waypoint currently targeted; it is found again every frame by GetNextWayPoint.
	/// </summary>
	Transform wayPoint;
	Transform[] wayPointArray;
	public NPCType npcType;
	public bool isStatic=true;
	/// <summary>
	/// Set by the first player contact so that each NPC applies its penalty only once.
	/// </summary>
	bool isTouched=false;
	int temp;
	Vector3 tempV;

	void Update(){
			// Static cars and paused games skip all AI and visual updates.
			if (!GameManager.isGaming||isStatic) {
				return;
			}
			relativeVelocity = transform.InverseTransformDirection (rigidbody.velocity);

				// Sets throttle and steer, which the physics calls in FixedUpdate then read.
				AiSimulation();
	
			UpdateWheelGraphics (relativeVelocity);
			UpdateGear (relativeVelocity);
	}

	void FixedUpdate(){
			if (!GameManager.isGaming||isStatic) {
				return;
			}
			relativeVelocity = transform.InverseTransformDirection (rigidbody.velocity);
			CalculateState ();
			UpdateFriction (relativeVelocity);
			UpdateDrag (relativeVelocity);
			CalculateEnginePower (relativeVelocity);
			ApplyThrottle (canDrive, relativeVelocity);
			ApplySteering (canSteer, relativeVelocity);
	}

	/// <summary>
	/// Only ids 995 to 999 map to a type; any other id keeps the npcType set in the Inspector.
	/// </summary>
	public void InitCar(int _carId,List<Transform> points,bool _isStatic){
		switch (_carId) {
		case 995:
			npcType=NPCType.police1;
			break;
		case 996:
			npcType=NPCType.police2;
			break;
		case 997:
			npcType=NPCType.truck;
			break;
		case 998:
			npcType=NPCType.taxi;
			break;
		case 999:
			npcType=NPCType.bus;
			break;
		}
		isStatic=_isStatic;


		if (!isStatic) {
			// Car data is looked up at _carId plus 994, for example 995 gives 1989.
			StCarInfo stCarInfo = LocalDataService.GetStCarInfoById (_carId+994);
			SetUpCar (true, false, false, true, stCarInfo, AIType.Null);
			// Moving cars start on the first waypoint, taking its position and rotation.
			wayPointArray = points.ToArray ();
			transform.localPosition = wayPointArray [0].position;
			transform.localEulerAngles = wayPointArray [0].eulerAngles;
		} else {
			isNPC=true;
			// get all wheels
			wheels = new Wheel[frontWheels.Length + rearWheels.Length];
			// configure wheelcolliders
			ConfigureWheelColliders();
			// Static cars get wheels set up but no driving; freezing X and Z keeps them parked
			// until a hit clears the constraints.
			rigidbody.constraints=RigidbodyConstraints.FreezePositionX|RigidbodyConstraints.FreezePositionZ;
		}
		this.tag = "CarNPC";
	}

	/// <summary>
	/// Waypoint names must parse as 1-based integers, because the name is used as the index and the
	/// array is read at index minus one.
	/// </summary>
	void GetNextWayPoint(){
		wayPoint=WayPointManager.instance.GetClosestWP(wayPointArray,transform.position);
		relativeWPPosition=transform.InverseTransformPoint(wayPoint.position);
		nearestWPIndex=int.Parse(wayPoint.name);
		//获取下一路点序号
		if(relativeWPPosition.z > 0)
			nextWPIndex=nearestWPIndex;
		else
			nextWPIndex=nearestWPIndex+1;
		// With 5 waypoints and the closest, named "5", already behind the car, nextWPIndex is 6,
		// so the car has run out of route and is destroyed.
		if(nextWPIndex>wayPointArray.Length){
			//销毁
			StartCoroutine(CarDestroy());
		}
		else{
		//记录路点索引
		if(nearestWPIndex>= currentWPIndex || nearestWPIndex==1)
			currentWPIndex=nearestWPIndex;

		relativeWPPosition=transform.InverseTransformPoint(wayPointArray[nextWPIndex-1].position);
		distance=transform.InverseTransformPoint(wayPointArray[nextWPIndex-1].position).z;
		}
	}

	void AiSimulation(){
		GetNextWayPoint();


		//油门响应
		if(throttle<=0.4f)
			throttle+=1.0f/60.0f;

		//方向盘响应
			if(canSteer&&relativeWPPosition.x<0 ){
					//方向盘尖锐转弯摄像机晃动
					this["roundaxis"].target.transform.localPosition=new Vector3 (-roundaxisx,0,roundaxisz);
					// Steer ramps by 1/60 per frame toward the waypoint's side; a value on the
					// wrong side is first reset to 0, so the car never has to unwind its steering
					// before turning back.
					if(steer>=-1.0f){
						if(steer>=0)
							steer=0.0f;
						steer-=1.0f/60.0f;}
			}
			else if(canSteer&&relativeWPPosition.x>0 ){
					//方向盘尖锐转弯摄像机晃动
					this["roundaxis"].target.transform.localPosition=new Vector3 (roundaxisx,0,roundaxisz);
					if(steer<=1.0f){
					if(steer<=0)
						steer=0.0f;
						steer+=1.0f/60.0f;}
			}
			else
				steer=Mathf.Lerp(steer,0,1.0f);

	}

	/// <summary>
	/// Time.time is read only while forward speed stays at or below 0.1. A start time of 0 means no
	/// timer is running. After 2 seconds stalled the car is recovered and the timer is cleared.
	/// </summary>
	void CheckAutoRecover(){
		if (relativeVelocity.z <= 0.1f) {
			if(recoverStartTime==0)
				recoverStartTime=Time.time;
			autoRecoverTime=Time.time-recoverStartTime;
			if(autoRecoverTime>=2.0f){
				RecoverCar();
				recoverStartTime=0f;
				autoRecoverTime=0f;
			}
		} else {
			recoverStartTime=0f;
			autoRecoverTime=0f;
		}
	}
	void OnTriggerEnter(Collider other) {
		// Only the player car, and only while it is not invincible, can set off the penalty.
		if(other.tag.Equals("Car")&&!other.GetComponent<CarCtrl>().isInvincible&&!isDead&&!isTouched){
			//开启震幅
			isTouched=true;
			CarCamera.instance.shakeSwitch=true;
			//撞击音效
			GameAudioManager.PlayAudio("game_crash_strike");
			//处罚
			CarKnockDown();
		}
	}

	private void CarKnockDown(){
		// Every hit, of any type, costs the player 10% of its velocity.
		GameManager.currentCar.rigidbody.velocity*=0.9f;
			switch (npcType) {
				case NPCType.police1:
				case NPCType.police2:
				CarCamera.instance.shake=0.25f;
				CarCamera.instance.shakeSwitch=true;
				// A mass of 1 lets the player's hit send the police car flying.
				rigidbody.mass=1;
				RaceManager.bumpPoliceCount++;
				if(GameManager.stMapInfo.id==3||GameManager.stMapInfo.id==11||GameManager.stMapInfo.id==25){
					MainGameUICtrl.instance.ShowMissionProgress(RaceManager.bumpPoliceCount);
				}
				if(GameManager.currentCar.curPowerPoint>0){
					MainGameUICtrl.instance.UpdatePowerPoint(-1);}
				DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject
				                        ,MainGameUICtrl.TipsType.police);
				StartCoroutine(CarDestroy());
				//销毁自身
				break;
			case NPCType.truck:
			// On map 1, trucks and buses only slow the player; elsewhere, an unshielded player is
			// killed outright.
			if(GameManager.stMapInfo.id!=1){
				CarCamera.instance.shake=0.5f;
				CarCamera.instance.shakeSwitch=true;
				if(!GameManager.currentCar.isShield){
				GameManager.currentCar.isDiedByTruck=true;
				GameManager.currentCar.curHp=0;
				GameManager.currentCar.curHp=GameManager.currentCar.curHp<0?0:GameManager.currentCar.curHp;
				GameManager.currentCar.OnHPChange();
				//减少玩家HP
				StartCoroutine( MainGameUICtrl.instance.ShowHpLosingAnim());
				MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
				// The energy bar grows by a quarter of maxHp, scaled by the bonus and divided by
				// 60.
				MainGameUICtrl.instance.ShowGameEnergybar(GameManager.currentCar.maxHp*0.5f*0.5f*GameManager.currentCar.energyPassiveBonus/(60.0f));
				DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject
				                        ,MainGameUICtrl.TipsType.truck);
				}
			}
				
				break;
			case NPCType.taxi:
				CarCamera.instance.shake=0.25f;
				CarCamera.instance.shakeSwitch=true;
				rigidbody.mass=1;
				RaceManager.bumpTaxiCount++;
				if(GameManager.stMapInfo.id==5||GameManager.stMapInfo.id==8){
					MainGameUICtrl.instance.ShowMissionProgress(RaceManager.bumpTaxiCount);
				}
				MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin-10);
				DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject
			                        ,MainGameUICtrl.TipsType.taxi);
				StartCoroutine(CarDestroy());

				break;
			case NPCType.bus:
			if(GameManager.stMapInfo.id!=1){
				CarCamera.instance.shake=0.5f;
				CarCamera.instance.shakeSwitch=true;
				if(!GameManager.currentCar.isShield){
				//减少的生命值
				float losePer=0;
				int lastHp=GameManager.currentCar.curHp;
				// A higher power loses less HP; power of exactly 250 falls in the 0.1 tier. With
				// maxHp 1000, power 150 and a bonus of 1, the player loses 200 HP.
				if(GameManager.currentCar.power<=100)
					losePer=0.3f;
				else if(GameManager.currentCar.power>100&&GameManager.currentCar.power<=200){
					losePer=0.2f;
				}else if(GameManager.currentCar.power>200&&GameManager.currentCar.power<=250){
					losePer=0.1f;
				}else if(GameManager.currentCar.power>=250){
					losePer=0.05f;
				}
			GameManager.currentCar.curHp-=(int)(GameManager.currentCar.maxHp*losePer*GameManager.currentCar.damagePassiveBonus);
			GameManager.currentCar.curHp=GameManager.currentCar.curHp<0?0:GameManager.currentCar.curHp;
			GameManager.currentCar.OnHPChange();
				//减少玩家HP
			StartCoroutine( MainGameUICtrl.instance.ShowHpLosingAnim());
			MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
			// The energy gained is half the HP actually lost, scaled by the bonus and divided by
			// 60.
			MainGameUICtrl.instance.ShowGameEnergybar((lastHp-GameManager.currentCar.curHp)*0.5f*GameManager.currentCar.energyPassiveBonus/(60.0f));
				DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject
				                        ,MainGameUICtrl.TipsType.bus);
				}
			}
				break;

		}
		// Clears the freeze from static cars so physics can push them after the hit.
		rigidbody.constraints=RigidbodyConstraints.None;
		if (GameManager.currentCar.curHp <= 0) {
						StartCoroutine (GameManager.currentCar.CarDestroy ());
				}
	}
	
	public override IEnumerator CarDestroy(){
		// The isDead check stops repeat calls from replaying the sound and death; the object is
		// removed 6 seconds later.
		if(!isDead){
		//汽车死亡音效
		GameAudioManager.PlayAudio("game_crash_destroy_AI");
		CarDead();
		yield return new WaitForSeconds(6);
		Destroy(this.gameObject);
	}}
}
