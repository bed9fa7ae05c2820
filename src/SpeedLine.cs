/*
 * Emits speed-line particles at twice the player car's current speed.
 */
using UnityEngine;

public class SpeedLine : MonoBehaviour {
	ParticleSystem speedline;
	void Start() {
		speedline=GetComponent<ParticleSystem>();
	}
	
	void Update() {
		UpdateSpeedLineSpeed();
	}
	
	void UpdateSpeedLineSpeed(){
		//当前速度的2倍
		speedline.emissionRate=GameManager.currentCar.tempSpeed*2;
	}
}
