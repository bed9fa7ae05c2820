/*
 * When an AI racer enters this trigger at a car's tail, its recovery routine runs.
 */
using UnityEngine;

public class CarTailTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
			if(other.tag.Contains("CarAI"))
				other.GetComponent<CarAICtrl>().RecoverCar();
	}
}
