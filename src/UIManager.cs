/*
 * Drives the menu UI and the player's stamina ("sp"). Awake stores the screen size and scales the
 * UI root. Start loads saved player info, applies the audio locks, and opens either the main menu
 * or role selection. It then grants stamina for time spent away and starts a countdown that adds
 * points one at a time. Quitting or destroying the manager saves the current time as the next
 * reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	
    public class UIManager : GameCtrlBase
    {
        public static UIManager instance;

		public static List<GameObject> panels = new List<GameObject>();

		public static GameObject curPanel;


		public PlayerInfo playerInfo;

		public static float screenwidth=0;

		public static float screenheight=0;

		public static Action OnMusicLockChange = null;

		public static bool musicLock = false;

		/// <summary>
		/// Assigning always notifies OnMusicLockChange, even when the value is unchanged; SoundLock
		/// raises no notification.
		/// </summary>
		public static bool MusicLock {
			get{
				return musicLock;
			}
			set{
				musicLock = value;
				if(OnMusicLockChange!=null){
					OnMusicLockChange();
				}
			}
		}
		public static bool soundLock = false;

		public static bool SoundLock {
			get{
				return soundLock;
			}
			set{
				soundLock = value;
			}
		}


		
		/// <summary>
		/// 自动控制UI 缩放比
		/// </summary>
		public GameObject ui;
		DateTime lastQuitTime ;
		/// <summary>
		/// Screen size must be stored before AdaptUI, which reads these static fields.
		/// </summary>
		void Awake(){

			instance = this;
			screenwidth = Screen.width;
			screenheight = Screen.height;

			AdaptUI();
		}

		/// <summary>
		/// Seconds until the next stamina point; starting at 60 puts the first point a minute after
		/// launch, then one every 120 seconds.
		/// </summary>
		private  int rewardTime = 60;
		
		private  int rewardSp = 60;
        void Start()
        {
			Debug.Log(Application.persistentDataPath + "/StreamingAssets");
			instance = this;
		
		
			playerInfo = LocalDataService.GetPlayerInfo();
			
			
			
			MusicLock = playerInfo.music;

			SoundLock = playerInfo.sound;
			
			panels.Clear();

			MessageBoxCtrl.parent = this.ui;
			
			// A roleid of -1 means no role is chosen yet, so role selection opens instead of the
			// main menu.
			if(playerInfo.roleid!=-1){
				OpenMMUCtrl();
			}else{
				SelectRoleUICtrl.OpenSelectRoleUICtrl(this["2DUI"].target.gameObject);
			}

			
			UpdateSpTime();
        }
		
		
		private void UpdateSpTime(){
			
			
			// sptime holds the text written by DateTime.Now.ToString() on quit; when empty, the
			// reference is now, giving zero minutes and no reward.
			if(!playerInfo.sptime.Equals(string.Empty)){
				lastQuitTime = Convert.ToDateTime(playerInfo.sptime);
			}else{
				lastQuitTime = DateTime.Now;
			}
			
			 rewardSp =  (int)DateTime.Now.Subtract(lastQuitTime).TotalMinutes; 
			
			
			// Whole offline minutes become stamina capped at 99: with sp 90 and 30 minutes, 120
			// exceeds 99 so sp becomes 99; with sp 40 it becomes 70.
			if(rewardSp>0){
					if(rewardSp+playerInfo.sp>99){
						playerInfo.sp = 99;
						LocalDataService.UpdatePlayerInfo(playerInfo);
					}else{
						playerInfo.sp = playerInfo.sp + rewardSp;
						LocalDataService.UpdatePlayerInfo(playerInfo);
						
						playerInfo  = LocalDataService.GetPlayerInfo();
					}
			}
			
			StartCoroutine(WaitOneSecond());
		}

		private IEnumerator WaitOneSecond(){
			while(true){
				// After a reward the counter refills to 120, so the next loop pass yields again
				// instead of spinning.
				if(rewardTime<=0){
					rewardTime = 120;
					
					
					
					UpdateUISp();
					
				}else{
					yield return new WaitForSeconds(1);
					rewardTime -- ;
					
				}
			}
		}
		/// <summary>
		/// Adds one point, clamps at 99, saves and rereads the record, then refreshes each screen
		/// whose instance is set.
		/// </summary>
		public void UpdateUISp(){
			playerInfo.sp++;
			if(playerInfo.sp>=99){
				playerInfo.sp =99;
			}
			LocalDataService.UpdatePlayerInfo(playerInfo);
			playerInfo  = LocalDataService.GetPlayerInfo();
			if(MainMenuUICtrl.instance!=null){
				MainMenuUICtrl.instance.UpdateUIFortuneInfo();
			}
			
			if(MainMapUICtrl.instance!=null){
				MainMapUICtrl.instance.UpdateUIFortuneInfo();
			}
			
			if(MainConfigureUI.instance!=null){
				MainConfigureUI.instance.UpdateUIFortuneInfo();
			}
					
			if(MainRoleUICtrl.instance!=null){
				MainRoleUICtrl.instance.UpdateUIFortuneInfo();	
			}
		
			if(SummonUICtrl.instance!=null){
				SummonUICtrl.instance.UpdateUIFortuneInfo();
			}
			
		}

		void OnApplicationQuit(){
			if(instance!=null && playerInfo!=null){
				playerInfo.sptime = DateTime.Now.ToString();
			LocalDataService.UpdatePlayerInfo(playerInfo);
			}
		}
		
		
		
		void OnDestroy()
		{
			
			if(instance!=null && playerInfo!=null){
				playerInfo.sptime = DateTime.Now.ToString();
			LocalDataService.UpdatePlayerInfo(playerInfo);
			}
			 
		}
		
		public void OpenMMUCtrl(){
			MainMenuUICtrl.OpenMainMenuUICtrl(this["2DUI"].target.gameObject);
		}

		/// <summary>
		/// An already open panel moves to the origin in zero time and then runs action; otherwise
		/// the panel is opened and action is not run. curPanel becomes null when the name matches
		/// no case.
		/// </summary>
		public void ChangePanel(GameObject current,string panelName,Action action){

			current.GetComponent<GameCtrlBase>().Dismiss();
			
			GameObject panel = GetPanelByName(panelName);
			
			if(panel==null){
				OpenPanelByName(panelName);
				panel = GetPanelByName(panelName);
			}else{
				UIManager.PanelTweenPosition(panel,0,panel.transform.localPosition,Vector3.zero,action);
			}
			
			curPanel = panel;
		}

		public GameObject  GetPanelByName(string name){
			foreach(GameObject go in panels){
				if(go.name.Equals(name)){
					return go;
				}
			}
			return null;
		}
		public void OpenPanelByName(string name){

			switch(name){
		
			case "SelectRoleUIpanel":
					SelectRoleUICtrl.OpenSelectRoleUICtrl(this["2DUI"].target.gameObject);
				break;
			case "MainMenuUIPanel":
					MainMenuUICtrl.OpenMainMenuUICtrl(this["2DUI"].target.gameObject);
				break;
			case "MainMenu3DUIPanel":
				 MainMenu3DUICtrl.OpenMainMenu3DUICtrl(this["3DUI"].target.gameObject);	
				break;
			case "MainOptRoleUIPanel":
				MainOptRoleUICtrl.OpenMainOptRoleUICtrl(this["2DUI"].target.gameObject);
				break;
			case "MainConfigureUIpanel":
					MainConfigureUI.OpenMainConfigureUICtrl(this["2DUI"].target.gameObject);
				break;
			}
		}


		/// <summary>
		/// The finished callback runs action first, then destroys the TweenPosition on the panel.
		/// </summary>
		public static void PanelTweenPosition(GameObject panel,float time,Vector3 from, Vector3 to,Action action = null){

				TweenPosition tween =UITweener.Begin<TweenPosition>(panel,time);
				tween.from = from;
				tween.to=to ;
				tween.AddOnFinished(delegate(){
					if(action!=null)
						action();
					Destroy(panel.GetComponent<TweenPosition>());
				});
		}

		public static void PanelTweenAlpha(GameObject panel,float time,float delay , float from,float to,Action action = null){
			
			TweenAlpha tween =UITweener.Begin<TweenAlpha>(panel,time);
			tween.from = from;
			tween.to=to ;
			tween.delay = delay;
			tween.AddOnFinished(delegate(){
				if(action!=null)
					action();
				Destroy(panel.GetComponent<TweenAlpha>());
			});
		}
		public static void PanelTweenScale(GameObject panel,float time,Vector3 from, Vector3 to,Action action = null){
			
		    TweenScale tween =UITweener.Begin<TweenScale>(panel,time);
			tween.from = from;
			tween.to=to ;
				tween.AddOnFinished(delegate(){
					if(action!=null)
						action();
					Destroy(panel.GetComponent<TweenScale>());
				});
		}


		/// <summary>
		/// Must be started as a coroutine: fades screenAnim in over 0.1 s, waits 0.1 s, then fades
		/// it out.
		/// </summary>
		public IEnumerator CutoverBg(){

			PanelTweenAlpha(this["screenAnim"].target.gameObject,0.1f,0,0,1,null);

			yield return new WaitForSeconds(0.1f);

			PanelTweenAlpha(this["screenAnim"].target.gameObject,0.1f,0,1,0,null);
		
		}


		/// <summary>
		/// Scales each axis against a 1280x720 layout; a 1920x1080 screen gives (1.5, 1.5, 1).
		/// </summary>
		public void AdaptUI(){

			ui.transform.localScale = new Vector3(screenwidth/1280,screenheight/720,1);

		}
    }
	
	
	public class UVAnim : MonoBehaviour {
		private float offsetX;
		private float offsetY;
		public int scrollSpeed = 50;
		public int countX = 1;
		
		public int countY = 1;
		
		void Start () {
		}
		void Update()
		{
			
			// t is a whole step count. offsetX moves 1/countX per step, and offsetY moves down
			// 1/countY every countX steps: with countX 4, countY 2 and t 5, offsetX is 1.25 and
			// offsetY is -0.5.
			float t = Mathf.Floor(Time.time * scrollSpeed);
			offsetX = t / countX;
			offsetY = -(t - (t % countX)) / countY / countX;
			renderer.material.SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
			
			
			
			
			if (offsetX > 100 || offsetX < -100) { offsetX = 0; }
			if (offsetY > 100 || offsetY < -100) { offsetY = 0; }
		}
	}
