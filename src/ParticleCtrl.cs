/*
 * Destroys its GameObject as soon as its particle system stops playing.
 */
using UnityEngine;

public class ParticleCtrl : MonoBehaviour {
	ParticleSystem ps; 
	void Start () {
		ps=GetComponent<ParticleSystem>();
	}
	
	void Update () {
		if(!ps.isPlaying){
			Destroy(gameObject);
		}
	}
}
