/*
 * Tracks a count of "vit" points from 0 to 7 and a countdown in seconds until the next one, and
 * draws both as seven slot sprites and a minute/second label pair. Awake restores the count,
 * countdown and last save time from PlayerPrefs and credits time passed while the game was closed.
 * Update then starts a one-second coroutine whenever fewer than 7 are held, and each tick lowers
 * vitTime and calls ShowText. ShowText adds a point once the countdown passes below zero, and
 * CostVit spends one. The state is written back on quit and destroy.
 */
using UnityEngine;
using System.Collections;
using System;

public class CountdownVit : GameCtrlBase {
	/// <summary>
	/// Defaults to 0 when no saved value exists, and that 0 is also what gets stored.
	/// </summary>
	private int vitNum ;
	private DateTime dtVit;
	private int minute;
	private int second;
	/// <summary>
	/// Seconds left until the next point is granted.
	/// </summary>
	private int vitTime = 14;
	/// <summary>
	/// Guards Update so at most one WaitSeconds coroutine runs at a time; the coroutine sets it
	/// back after its one-second wait.
	/// </summary>
	private bool vitIsTime = true;

	public void Awake() {
		vitIsTime = true;
		if (PlayerPrefs.HasKey ("dtVit")) {
			dtVit = Convert.ToDateTime (PlayerPrefs.GetString ("dtVit"));		
				} else {
			dtVit = DateTime.Now;
			PlayerPrefs.SetString("dtVit",DateTime.Now.ToString());	
				}
		if (PlayerPrefs.HasKey ("vitNum")) {
			vitNum = PlayerPrefs.GetInt ("vitNum");		
				} else {
			PlayerPrefs.SetInt("vitNum",vitNum);
				}
		if (PlayerPrefs.HasKey ("vitTime")) {
			vitTime = PlayerPrefs.GetInt ("vitTime");		
				} else {
			PlayerPrefs.SetInt("vitTime",vitTime);
				}
		// Offline credit is one point per whole 15 seconds, capped at 7. For example, 40 seconds
		// away adds 2 points and takes 40 % 15 = 10 seconds off vitTime.
		TimeSpan elapsed = DateTime.Now.Subtract (dtVit);
		for(int i=0;i<(int)elapsed.TotalSeconds/15;i++){
			vitNum ++;
			if(vitNum > 7){
				vitNum = 7;
				break;
					}
				}
		vitTime -= (int)elapsed.TotalSeconds%15;
		// The slot sprites are only redrawn here when at least one point is held.
		if(vitNum > 0){
			GetVit(vitNum);
					}
		ShowText ();
			}

	void Start () {

		}

	void Update () {

		if (vitNum < 7) {
						if (vitIsTime) {
								vitIsTime = false;
								StartCoroutine (WaitSeconds ());
						}
				}
		}

	IEnumerator WaitSeconds(){
		yield return new WaitForSeconds(1);
		vitIsTime = true;
		vitTime --;
		ShowText ();
		}
		
	private void ShowText(){
		// Splits seconds into zero-padded text. For example, 65 gives minute 1 and second 5, shown
		// as "01" and "05"; 605 gives "10" and "05".
		if (vitTime >= 0) {
			minute = vitTime / 60;
			second = vitTime - minute * 60;
			
			if (minute >= 10) {
				if (second / 10 > 0) {
					this ["minute"].Set (minute.ToString ());
					this ["second"].Set (second.ToString ());
				} else {
					this ["minute"].Set (minute.ToString ());
					this ["second"].Set (string.Format ("0{0}", second));	
				}
				
			} else if (minute > 0) {
				if (second / 10 > 0) {
					this ["minute"].Set (string.Format ("0{0}", minute));
					this ["second"].Set (second.ToString ());		
				} else {
					this ["minute"].Set (string.Format ("0{0}", minute));
					this ["second"].Set (string.Format ("0{0}", second));		
				}
				
			} else {
				this ["minute"].Set ("00");
				if (second / 10 > 0) {
					this ["second"].Set (second.ToString ());		
				} else {
					this ["second"].Set (string.Format ("0{0}", second));		
				}
				
			}
		} else if (vitNum < 7) {
			vitNum ++;
			if(vitNum == 7){
				this ["minute"].Set ("00");
				this ["second"].Set ("05");
				vitTime = 5;
			}else{
				vitTime = 5;
			}
			GetVit(vitNum);
		}
		}
	
	/// <summary>
	/// Slots below vitnum get "vitb" and the rest up to slot 6 get "vitd". For example, 3 fills
	/// vit0–vit2 with "vitb" and vit3–vit6 with "vitd".
	/// </summary>
	private void GetVit(int vitnum){
		for(int i=0;i<vitnum;i ++){
			this["vit" + i].Set("vitb");	
		}
		for(int j = vitnum;j<7;j ++){
			this["vit" + j].Set("vitd");	
		}
		}

	public void CostVit(){
			if(vitNum > 0){
			vitNum --;
			GetVit(vitNum);
		}
	}

	void OnApplicationQuit  (){
		PlayerPrefs.SetString ("dtVit", DateTime.Now.ToString ());
		PlayerPrefs.SetInt ("vitTime", vitTime);
		PlayerPrefs.SetInt ("vitNum", vitNum);
		}

	void OnDestroy  (){
		PlayerPrefs.SetString ("dtVit", DateTime.Now.ToString ());
		PlayerPrefs.SetInt ("vitTime", vitTime);
		PlayerPrefs.SetInt ("vitNum", vitNum);
		}
}
