using UnityEngine;

public class Snow : MonoBehaviour {
	ParticleSystem snow;
	// Use this for initialization
	void Start () {
		snow=GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateSnowSpeed();
	}
	
	/// <summary>
	/// Snow emits 60 per second up to speed 100, then five times speed, e.g. 150 gives 750.
	/// </summary>
	void UpdateSnowSpeed(){
		if (GameManager.currentCar.tempSpeed <= 100) {
						snow.emissionRate=60;
				} else {
					snow.emissionRate=GameManager.currentCar.tempSpeed*5;	
				}
	}
}
