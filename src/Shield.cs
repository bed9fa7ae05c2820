/*
 * When an object tagged "Collider" hits the shield, an "attack" marker is shown, pointed at the
 * hit, for 2 seconds. A newer hit restarts the timer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Shield : GameCtrlBase {
	IEnumerator showing;//the marker's running timer; a newer hit restarts it

	void OnTriggerEnter(Collider other){
			if(other.tag.Equals("Collider")){
			if(showing != null) StopCoroutine(showing);
			showing = ShowAttackPos(other.transform.position);
			StartCoroutine(showing);
			}
	}

	IEnumerator ShowAttackPos(Vector3 pos){
		NGUITools.SetActive(this["attack"].target.gameObject,true);
		this["attack"].target.transform.LookAt(pos);
		yield return new WaitForSeconds(2);
		NGUITools.SetActive(this["attack"].target.gameObject,false);
	}
}
