using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuUICtrl : GameCtrlBase
{
	public static MainMenuUICtrl instance;
	private string btnName;
	private bool touchIsUp;
	private bool isDirection;
	public bool isEnter3D;
	public static bool isMenuToRole = false;
	public static int tcombatnum = 0;
	private static int costRMB = 0;
	public static bool isReturn = false;
	public GameObject parentCar;
	public StCarInfo car;
	public DyCarInfo hasCar;
	public StRoleInfo roleInfo;
	public DyRoleInfo hasRoleInfo;
	public ComponentInfo carsoul;
	public PlayerInfo playerInfo;
	public bool isOut;
	public int carId;
	private SysCarHighModelColorSettings sccs;
	private string[] colors;
	public int lastFOV;
	private string carSer;
	private float initPosX;
	private float initPosY;
	private bool isCar;
	public bool isInit;
	private bool isHas;
	private int starNum;
	private int partNum;
	public ComponentInfo[] component;
	public StCarInfo[] stCarInfos;
	public DyCarInfo dyCar;
	public GameObject go;
	public GameObject curCar;
	public static GameObject setup = null;
	private string clSelectedName = "btn_C";
	private bool clCanCheck = true;
	public int roleId = 1;
	private bool isFirst = true;
	private int lastId;
	public static int lastPassLevel = 0;
	public bool isMainMenu = true;
	public List<string> mainMenuInfo = new List<string>();
	private List<GameObject> carList = new List<GameObject>();
	private int index;
	public Vector3 lastPos = Vector3.zero;
	public Vector3 lastRot = Vector3.zero;
	private int lstarNum;
	private bool isBuyLevelUp;
	private bool isBuy;
	public enum MainMenuPopUp
	{
		Bentley,
		AMG,
		RecommendationCar,
		RecommendationRole,
		ComponentBox,
		GiftBox,
		MaleCharacterBox,
		FemaleCharacterBox,
		none
	};
	public static List<MainMenuPopUp> popupList = new List<MainMenuPopUp>();//用来存储下一步弹出框的列表
	public static  MainMenuPopUp popup = MainMenuPopUp.none;

	public static GameObject OpenMainMenuUICtrl(GameObject parent) {
		GameObject child = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/MainMenuUIPanel"));
		child.name = "MainMenuUIPanel";
		MainMenuUICtrl ctrl = child.GetComponent<MainMenuUICtrl>();
		UIManager.panels.Add(child);
		ctrl.Init();
		return child;
	}
	
	
	protected override void Init() 
	{
		MainMenu3DUICtrl.OpenMainMenu3DUICtrl(UIManager.instance["3DUI"].target.gameObject);
		isFirst = true;
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo(); 
		instance = this;
		StMapInfo stmap = null;
		StCarInfo stcar = null;
		if (lastPassLevel != 0) {	
			stmap = LocalDataService.GetStMapInfoById(lastPassLevel);
			stcar = LocalDataService.GetStCarInfoById(stmap.st_carid);
			if (popup == MainMenuPopUp.RecommendationCar) {
				UIManager.instance.playerInfo.carid = stcar.id;
				carId = UIManager.instance.playerInfo.carid;
				LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
			}
		}
		roleId = UIManager.instance.playerInfo.roleid;
		carId = UIManager.instance.playerInfo.carid;
		car = LocalDataService.GetStCarInfoById(carId);
		hasCar = LocalDataService.GetDyCarInfoByStId(car.id);
		roleInfo = LocalDataService.GetStRoleById(roleId);
		hasRoleInfo = LocalDataService.GetDyRoleById(roleId);
		carSer = car.quality;
		StartCoroutine(InitAllCars());
		isFirst = false;
		this["teamname"].Set(UIManager.instance.playerInfo.teamname);
		this["compsbtn"].Set(!UIManager.instance.playerInfo.isBuyComps);
		this["giftbtn"].Set(!UIManager.instance.playerInfo.isBuyGift);
		this["femalebtn"].Set(!UIManager.instance.playerInfo.isBuyFemale);
		this["malebtn"].Set(!UIManager.instance.playerInfo.isBuyMale);

		if (isReturn) {
			StartGame();
		}
		isReturn = false;
		if (UIManager.instance.playerInfo.uiguide < 6 || UIManager.instance.playerInfo.uiguide == 8 || UIManager.instance.playerInfo.uiguide == 9) {
			if (UIManager.instance.playerInfo.uiguide == 4) {
				DyMapInfo firstMap = LocalDataService.GetDyMapInfoById(2);
				if (GameManager.isPauseToMainmenu && firstMap.star != 0) {
					UIManager.instance.playerInfo.uiguide = 5;
					LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
					UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
				}
			} else if (UIManager.instance.playerInfo.uiguide == 8) {
				DyMapInfo firstMap = LocalDataService.GetDyMapInfoById(3);
				if (firstMap.star != 0) {
					TeachLead.OpenTeachLeadUICtrl(UIManager.instance.ui);
					this["stepcircle8"].Set(true);
				}
			} else {
				TeachLead.OpenTeachLeadUICtrl(UIManager.instance.ui);
			}
			IsHideArrow();
		}
		
		if(TeachLead.instance == null && !AchievementBox.isShow){
			AchievementManager.OpenAchievementBox();
			AchievementButtonEffect();
			if(popup!=MainMenuPopUp.none){
				switch(popup){
					case MainMenuPopUp.Bentley:
						PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 4,0);
						break;
					case MainMenuPopUp.AMG:
						PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3,0);
						break;
					case MainMenuPopUp.RecommendationCar:
						this["recomm"].Set(true);
						if(LocalDataService.GetDyCarInfoByStId(stcar.id) == null){
							if(stcar.money == 0){
								this["recomm_compose"].Set(true);
							}else{
								this["recomm_buy"].Set(true);
							}
						}
						break;
					case MainMenuPopUp.RecommendationRole:
						int[] roleids = new int[]{6, 9, 12, 13, 14, 15};
						List<int> leftrole = new List<int>();
						foreach(int id in roleids){
							if(LocalDataService.GetDyRoleById(id).gain == 0){
								leftrole.Add(id);
							}
						}
						
						PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 7,leftrole[Random.Range(0,leftrole.Count)]);
						break;
					case MainMenuPopUp.ComponentBox:
						PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 1,0);
						break;
					case MainMenuPopUp.GiftBox:
						PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2,0);
						break;
					case MainMenuPopUp.MaleCharacterBox:
						PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 5,0);
						break;
					case MainMenuPopUp.FemaleCharacterBox:
						PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 6,0);
						break;
				}
				lastPassLevel = 0;
				popup = MainMenuPopUp.none;
			}
		}
		UpdateCarInfo();
		base.Init();
	}
	
	private void Start(){ 
		costRMB = 0;
		UpdateUIFortuneInfo();	
		isOut = false;
		data = new float[4][][];
		data[0] = new float[6][] {//S
			new float[]{17f, 20f, 23f, 26f}, //速度
			new float[]{5f, 7f, 11f, 17f},  //刹车
			new float[]{5f, 7f, 11f, 17f},  //输出
			new float[]{34f, 40f, 23f, 26f}, //血量
			new float[]{20f, 25f, 30f, 35f}, //能量
			new float[]{5f, 7f, 11f, 17f}  //智力
		};
		data[1] = new float[6][] {//A
			new float[]{15f, 18f, 20f, 24f}, //速度
			new float[]{4f, 6f, 10f, 16f},  //刹车
			new float[]{4f, 6f, 10f, 16f},  //输出
			new float[]{30f, 36f, 20f, 24f}, //血量
			new float[]{15f, 20f, 25f, 30f}, //能量
			new float[]{4f, 6f, 10f, 16f}  //智力
		};
		data[2] = new float[6][] {//B
			new float[]{12f, 15f, 18f, 21f}, //速度
			new float[]{4f, 6f, 8f, 15f},  //刹车
			new float[]{4f, 6f, 8f, 15f},  //输出
			new float[]{24f, 15f, 30f, 21f}, //血量
			new float[]{10f, 15f, 20f, 25f}, //能量
			new float[]{4f, 6f, 6f, 15f}  //智力
		};
		data[3] = new float[6][] {//C
			new float[]{10f, 13f, 16f, 19f}, //速度
			new float[]{3f, 5f, 8f, 14f},  //刹车
			new float[]{3f, 5f, 8f, 14f},  //输出
			new float[]{20f, 13f, 26f, 19f}, //血量
			new float[]{5f, 13f, 15f, 20f}, //能量
			new float[]{3f, 5f, 8f, 14f}  //智力
		};
	}
	
	public static float[][][] data = null;
	public static bool useLic = false;
	
	public void IsHideArrow(){
		if(TeachLead.instance){
			if(UIManager.instance.playerInfo.uiguide == 8){
				this["stepcircle8"].Set(true);
			}
			this["ldirection"].Set(false);
			this["rdirection"].Set(false);
		}else{
			this["ldirection"].Set(true);
			this["rdirection"].Set(true);
		}
	}
	
	public void Confirmguide(){
		UIManager.instance.playerInfo.uiguide = 1;
		UIManager.instance.playerInfo.licnum = 15;
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
		car = LocalDataService.GetStCarInfoById(1);
		hasCar = LocalDataService.GetDyCarInfoById(1);
		hasCar.st_id = car.id;
		hasCar.hp = car.hp;
		hasCar.mana = car.mana;
		hasCar.power = car.power;
		hasCar.smart = car.smart;
		hasCar.speed = car.speed;
		hasCar.turto = car.turto;
		hasCar.star = 0;
		LocalDataService.UpdateDyCar(hasCar);
		this["rolelic"].Set(string.Format("jiazhao{0}", "S"));
		this["confirmguide"].Set(false);
		UIManager.instance.playerInfo.money += 10000;
		UIManager.instance.playerInfo.diamond += 200;
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		UpdateUIFortuneInfo();
		UpdateCarInfo();
	}
	
	public void TeachLead8(){
		StartCoroutine(YieldTeachLead8());
	}
	
	private IEnumerator YieldTeachLead8(){
		this["cl_bg"].target.GetComponent<TweenPosition>().PlayForward();
		this["clselected"].target.GetComponent<UISprite>().enabled = true;
		this["btn_C"].target.GetComponent<UILabel>().text = "C";
		clSelectedName = "btn_C";
		this[clSelectedName].Set(Color.black);
		this["btn_B"].Set(Color.white);
		carId = 5;
		yield return new WaitForSeconds(1.0f);
		UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_B"].target.transform.localPosition);
		UIManager.PanelTweenPosition(this["stepcircle8"].target.gameObject, 0.01f, this["stepcircle8"].target.transform.localPosition, this["btn_B"].target.transform.localPosition);
		this[clSelectedName].Set(Color.white);
		this["btn_B"].Set(Color.black);
		clSelectedName = "btn_B";
		yield return new WaitForSeconds(2.0f);
		this["stepcircle8"].Set(false);
		this["cl_bg"].target.GetComponent<TweenPosition>().PlayReverse();
		clCanCheck = false;
		StartCoroutine(ClCanCheck());
		isDirection = false;
		TeachLead.instance.OpenStep81();
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ApplicationQuit();
		}
		if (Input.touchCount <= 0) {
			return;
		}
		if (Input.GetTouch(0).phase == TouchPhase.Began && !isOut) {
            if (!UICamera.selectedObject.name.Equals("carBoxCollider")
                && !UICamera.selectedObject.name.Equals("btn_C"))
            {
                return;
            }
            if (UICamera.selectedObject.name.Equals("carBoxCollider")) {
                isCar = true;
                initPosX = Input.GetTouch(0).position.x;
                initPosY = Input.GetTouch(0).position.y;
            } else if (UICamera.selectedObject.name.Equals("btn_C")) {
                if (!touchIsUp) {
                    touchIsUp = true;
                }
                isDirection = true;
                if (this["btn_C"].target.GetComponents<BoxCollider>()[0].enabled) {
					this["btn_C"].target.GetComponents<BoxCollider>()[0].enabled = false;
					this["btn_C"].target.GetComponents<BoxCollider>()[1].enabled = true;
                }
                this["cl_bg"].target.GetComponent<TweenPosition>().PlayForward();
                if (!this["clselected"].target.GetComponent<UISprite>().enabled) {
                    this["clselected"].target.GetComponent<UISprite>().enabled = true;
                    this["btn_C"].target.GetComponent<UILabel>().text = "C";
                    UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_S"].target.transform.localPosition);
                    this["btn_S"].Set(Color.black);
                    clSelectedName = "btn_S";
                }
            }     
		}
		if (Input.GetTouch(0).phase == TouchPhase.Moved) {
			if (UICamera.selectedObject.name.Equals("btn_C") && clCanCheck) {
				if (UICamera.lastHit.collider.name.Equals("btn_S")) {
					if (this["btn_S"].target.GetComponent<UILabel>().color != Color.black) {
						GameAudioManager.PlayAudio("ui_select_map");
                        this["btn_S"].Set(Color.black);
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_S"].target.transform.localPosition);
                        this[clSelectedName].Set(Color.white);
						clSelectedName = "btn_S";
					}
				}
				else if (UICamera.lastHit.collider.name.Equals("btn_A")) {
					if (this["btn_A"].target.GetComponent<UILabel>().color != Color.black) {
						GameAudioManager.PlayAudio("ui_select_map");
                        this["btn_A"].Set(Color.black);
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_A"].target.transform.localPosition);
                        this[clSelectedName].Set(Color.white);
						clSelectedName = "btn_A";
					}
				}
				else if (UICamera.lastHit.collider.name.Equals("btn_B")) {
					if (this["btn_B"].target.GetComponent<UILabel>().color != Color.black) {
						GameAudioManager.PlayAudio("ui_select_map");
                        this["btn_B"].Set(Color.black);
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_B"].target.transform.localPosition);
                        this[clSelectedName].Set(Color.white);
						clSelectedName = "btn_B";
					}
				}
				else if (UICamera.lastHit.collider.name.Equals("btn_C")) {
					if (this["btn_C"].target.GetComponent<UILabel>().color != Color.black) {
						GameAudioManager.PlayAudio("ui_select_map");
                        this["btn_C"].Set(Color.black);
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_C"].target.transform.localPosition);
                        this[clSelectedName].Set(Color.white);
						clSelectedName = "btn_C";
					}
				}
			}
		}
		if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
			if (isCar && UICamera.selectedObject.name.Equals("carBoxCollider") && !isEnter3D) {
				GameAudioManager.PlayAudio("ui_change");
				if (Mathf.Abs(Input.GetTouch(0).position.x - initPosX) > 30f) {
					if (Input.mousePosition.x - initPosX > 0f && !isEnter3D) {
						RightArrow();
					}
					else if (Input.GetTouch(0).position.x - initPosX < 0f && !isEnter3D) {
						LeftArrow();
					}
				}
				else if (Mathf.Abs(Input.GetTouch(0).position.x - initPosX) < 20f) {
					if (Mathf.Abs(Input.GetTouch(0).position.y - initPosY) < 20f && !isEnter3D) {
						isEnter3D = true;
						CloseMainMenuUI();					
					}
				}
				initPosX = 0;
				initPosY = 0;
				isCar = false;
			}

			if (!clSelectedName.Equals(string.Empty)  && touchIsUp) {
				clCanCheck = false;
				StartCoroutine(ClCanCheck());
			}
		}
	}
	
	private IEnumerator ClCanCheck(){
		if(this["recomm"].target.gameObject.activeSelf){
			this["recomm"].Set(false);
		}
        this["clselected"].target.GetComponent<UISprite>().enabled = false;
        this["cl_bg"].target.GetComponent<TweenPosition>().PlayReverse();
        this["btn_C"].target.GetComponent<UILabel>().text = this[clSelectedName].target.GetComponent<UILabel>().text;
        this["btn_C"].Set(Color.white);
		this["btn_C"].target.GetComponents<BoxCollider>()[0].enabled = true;
		this["btn_C"].target.GetComponents<BoxCollider>()[1].enabled = false;
        yield return new WaitForSeconds(0.3f);
        UpdateInterface();
        CheckCarComponent();
        ChangeCar(lastId, carId);
        this["btn_A"].Set(Color.white);
        this["btn_B"].Set(Color.white);
        this["btn_S"].Set(Color.white);
        clCanCheck = true;
        touchIsUp = false;
        isDirection = false;
	}

	public IEnumerator InitAllCars()
    {
		stCarInfos = LocalDataService.GetAllStCarInfo();
		if (!isInit)
        {
			for (int i = 0; i < stCarInfos.Length; i++)
            {
				if (stCarInfos[i].id > 100)
                {
					continue;
                }
				go = NGUITools.AddChild(MainMenu3DUICtrl.instance["carList"].target.gameObject, Resources.Load<GameObject>(string.Format("Car/CarModel{0}", i + 1)));
				go.transform.localPosition = new Vector3(1000f, 1000f, 1000f);
				Destroy(go.GetComponent<Rigidbody>());
				go.name = i.ToString();
				carList.Add(go);
				dyCar = LocalDataService.GetDyCarInfoByStId(stCarInfos[i].id);
				sccs = CarColorSettingManager.InitCarHighModelColorSetting(stCarInfos[i].id);
				colors = new string[] { sccs.color1, sccs.color2, sccs.color3, sccs.color4, sccs.color5 };
				curCar = carList[i];
				UpdateCarColor(go, dyCar);
			}
		}

		yield return new WaitForFixedUpdate();
		carList[UIManager.instance.playerInfo.carid - 1].transform.localPosition = Vector3.zero;
		carList[UIManager.instance.playerInfo.carid - 1].transform.localEulerAngles = Vector3.zero;
		curCar = carList[UIManager.instance.playerInfo.carid - 1];
		lastId = UIManager.instance.playerInfo.carid;
		lastPos = new Vector3(-0.85f, 1f, 2.55f);
		lastRot = new Vector3(15f, 145f, 0f);
		lastFOV = 55;	

		MainMenu3DUICtrl.instance["Camera3D"].target.transform.localPosition = lastPos;
		MainMenu3DUICtrl.instance["Camera3D"].target.transform.localEulerAngles = lastRot;
		MainMenu3DUICtrl.instance["Camera3D"].target.GetComponent<Camera>().fieldOfView = lastFOV;
	}
	
	public void ChangeCar(int tempId, int id)
    {
		for (int i = 0; i < carList.Count; i++)
        {
			if (i != id - 1)
            {
				carList[i].transform.localPosition = Vector3.one * 1000f;
            }
        }
		carList[id - 1].transform.localPosition = Vector3.zero;
		carList[id - 1].transform.localEulerAngles = Vector3.zero;
		curCar = carList[id - 1];
		lastId = id;
	}

	public void UpdateInterface() {
		if (!isDirection) {
			if (isFirst) {
                car = LocalDataService.GetStCarInfoById(carId);
                this["btn_C"].target.GetComponent<UILabel>().text = car.quality.ToString();
            } else {
			    if(UIManager.instance.playerInfo.uiguide == 9){
					clSelectedName = "btn_B";
					car = LocalDataService.GetStCarInfoByQuality(clSelectedName.Substring(4, 1));
					carId = car.id;
				}else{
					car = LocalDataService.GetStCarInfoById(carId);
	                this["btn_C"].target.GetComponent<UILabel>().text = car.quality.ToString();
				}
			}
		}
		else {
            car = LocalDataService.GetStCarInfoByQuality(clSelectedName.Substring(4, 1));
            this["btn_C"].target.GetComponent<UILabel>().text = car.quality.ToString();
			carId = car.id;
		}
	
		hasCar = LocalDataService.GetDyCarInfoByStId(carId);
		if (hasCar != null) {
			this["btn_compoundcost"].Set(false);
			this["btn_compoundinfo"].Set(false);
			this["lock"].Set(false);
			this["cvpower"].Set(hasCar.power.ToString());
			this["cvturto"].Set(hasCar.turto.ToString());
			this["cvsmart"].Set(hasCar.smart.ToString());
			this["rolecvpower"].Set(string.Format("(+{0})", hasRoleInfo.ap));
			this["rolecvturto"].Set(string.Format("(+{0})", hasRoleInfo.at));
			this["rolecvsmart"].Set(string.Format("(+{0})", hasRoleInfo.ash));
			this["powerexp"].Set(hasCar.power / 450);
			this["rolepowerexp"].Set((hasCar.power + hasRoleInfo.ap) / 450);
			this["turtoexp"].Set(hasCar.turto / 450);
			this["roleturtoexp"].Set((hasCar.turto + hasRoleInfo.at) / 450);
			this["smartexp"].Set(hasCar.smart / 450);
			this["rolesmartexp"].Set((hasCar.smart + hasRoleInfo.ash) / 450);
			this["cvhp"].Set(hasCar.hp.ToString());
			this["cvspeed"].Set(hasCar.speed.ToString());
			this["cvmana"].Set(hasCar.mana.ToString());
			this["carname"].Set(car.name.ToString());
			FlashCtrl.OpenFlash(this["carname"].target.gameObject, 40, 1, FlashCtrl.FlashType.center);
			this["carlevel"].Set(string.Format(" {0}", hasCar.star.ToString()));
			carSer = car.quality.ToString();
			UIManager.instance.playerInfo.carid = hasCar.st_id;
			LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		}else{
			this["cvpower"].Set(car.power.ToString());
			this["cvturto"].Set(car.turto.ToString());
			this["cvsmart"].Set(car.smart.ToString());
			this["rolecvpower"].Set(string.Format("(+{0})", hasRoleInfo.ap));
			this["rolecvturto"].Set(string.Format("(+{0})", hasRoleInfo.at));
			this["rolecvsmart"].Set(string.Format("(+{0})", hasRoleInfo.ash));
			this["powerexp"].Set(car.power / 450);
			this["rolepowerexp"].Set((car.power + hasRoleInfo.ap) / 450);
			this["turtoexp"].Set(car.turto / 450);
			this["roleturtoexp"].Set((car.turto + hasRoleInfo.at) / 450);
			this["smartexp"].Set(car.smart / 450);
			this["rolesmartexp"].Set((car.smart + hasRoleInfo.ash) / 450);
			this["cvhp"].Set(car.hp.ToString());
			this["cvspeed"].Set(car.speed.ToString());
			this["cvmana"].Set(car.mana.ToString());
			this["carname"].Set(car.name.ToString());
			FlashCtrl.OpenFlash(this["carname"].target.gameObject, 40, 1, FlashCtrl.FlashType.center);
			this["carlevel"].Set("0");
			this["btn_compoundcost"].Set(true);
			this["btn_compoundinfo"].Set(false);
			this["lock"].Set(true);
			if (car.money >= 2000) {
				this["costInfo"].Set(string.Format("{0}金币", car.money));
			}
            else if (car.money > 0 && car.money < 2000) { 
				this["costInfo"].Set(string.Format("{0}钻石", car.money));
			}
            else if (car.money == -1 && carId == 8) { 
				this["costInfo"].Set("10元");
			}
            else if (car.money == -1 && carId == 14) { 
				this["costInfo"].Set("20元");
			}
            else if (car.money == 0) { 
				this["btn_compoundcost"].Set(false);
				this["btn_compoundinfo"].Set(true);
			}
			carSer = car.quality;
		}

		component = LocalDataService.GetComponentInfosByType(carSer);
		carsoul = LocalDataService.GetObjectComponentInfoBycarStId(carId);
		for (int i = 0; i < 4; i++) {
			if (i < 3) {
                if (component[i].num > 0) { 
					this[string.Format("item{0}0", i)].Set(true);
					this[string.Format("item{0}1", i)].Set(false);
					this[string.Format("num{0}", i)].Set(component[i].num.ToString());
				}	
				else {
					this[string.Format("item{0}0", i)].Set(false);
					this[string.Format("item{0}1", i)].Set(true);
				}
			} else if (i == 3) {
                if (carsoul.num > 0) { 
					this["item30"].Set(true);
					this["item31"].Set(false);
					this["soul"].Set(string.Format("car_soul{0}", carId));
					this["num3"].Set(carsoul.num);
				}
				else {
					this["item30"].Set(false);
					this["item31"].Set(true);
				}
			}

		}
		UpdateRoleInfo();
	}
	
	public void VipLicInstruction(){
		MessageBoxCtrl.ShowUp("VIP驾照可让你所有\n车手具有S驾照权限\n车手使用越级车辆\n将消耗VIP次数", null);
	}

	public void PromptLackComponent(string name) { 
		GameAudioManager.PlayAudio("ui_window");
		switch (int.Parse(name.Substring(4, 1))) { 
			case 0:
                DataRecorder.OnUnderpanClick();
                MessageBoxCtrl.ShowUp("赛车的底盘数量不足，你需要进入探索界面寻找该零部件吗?", () => {
					OpenSearchUI();
				});
			break;
			case 1:
                DataRecorder.OnEngineClick();
                MessageBoxCtrl.ShowUp("赛车的引擎数量不足，你需要进入探索界面寻找该零部件吗?", () => {
					OpenSearchUI();
				});
			break;
			case 2:
                DataRecorder.OnHangerClick();
                MessageBoxCtrl.ShowUp("赛车的悬挂数量不足，你需要进入探索界面寻找该零部件吗?", () => {
					OpenSearchUI();
				});
			break;
			case 3:
                DataRecorder.OnSoulClick();
                MessageBoxCtrl.ShowUp("赛车的车魂数量不足，你需要进入探索界面寻找该零部件吗?", () => {
					OpenSearchUI();
				});
			break;
		}
	}
	
	public void OpenSearchUI(){
		GameAudioManager.PlayAudio("ui_confirm");
		CloseMainMenuUI();
		MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
		SearchUI.OpenSearchUICtrl(UIManager.instance.ui, () => {
			OpenMainMenuUI();
			MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
		});
		if (UIManager.instance.playerInfo.uiguide == 8 && TeachLead.instance!=null){
			TeachLead.instance.OpenStep82();
		}
	}
	
	public void CheckCarComponent() {
		partNum = 0;
		if (!isDirection) {
			if (isFirst) {
				car = LocalDataService.GetStCarInfoById(carId);
				carSer = car.quality;
			} else {
				carSer = this["btn_C"].target.GetComponent<UILabel>().text;
			}
		} else {
			carSer = this["btn_C"].target.GetComponent<UILabel>().text;
		}
		
		component = LocalDataService.GetComponentInfosByType(carSer);
		
		for (int i = 0; i < 3; i++) {
			if (component[i].num > 0) {
				partNum++;
				this[string.Format("cpart{0}", i)].Set(string.Format("Square_carsoul_{0}", carSer));
			} else {
				this[string.Format("cpart{0}", i)].Set("Square_carsoul_0");
			}
		}
		carsoul = LocalDataService.GetObjectComponentInfoBycarStId(carId);
		if (carsoul.num == 0) {
			this["cautobg"].Set("Square_carsoul_0");
		} else { 
			partNum++;
			this["cautobg"].Set(string.Format("Square_carsoul_{0}", carSer));
		}
		
		DyCarInfo dyCar = LocalDataService.GetDyCarInfoByStId(carId);
		isHas = dyCar != null;
		
		this["btn_compound"].target.gameObject.SetActive(true);
		if (isHas) {
			this["assemblelb"].Set(dyCar.star < 9 ? "升级" : "顶级");
			this["assemblelb"].target.GetComponent<UILabel>().color = Color.black;
		} else {
			this["assemblelb"].Set("合成");
			this["assemblelb"].target.GetComponent<UILabel>().color = Color.black;
		}
		this["btn_compound"].Set("Btn_small2");
		
		StCarInfo[] stCars = LocalDataService.GetAllStCarInfo();
		DyCarInfo[] dyCars = LocalDataService.GetAllDyCarInfo();
		this["totalcarnum"].Set((stCars.Length - 5).ToString());
		this["hascarnum"].Set(dyCars.Length.ToString());
		AchievementManager.UpdateAchievementState(41, dyCars.Length);
		if(TeachLead.instance == null && !AchievementBox.isShow){
			AchievementManager.OpenAchievementBox();
		}
		sccs = CarColorSettingManager.InitCarHighModelColorSetting(carId);
		colors = new string[] { sccs.color1, sccs.color2, sccs.color3, sccs.color4, sccs.color5 };
	}
	
	public void UpdateCarInfo(){
		UpdateInterface();
		CheckCarComponent();
		if(UIManager.instance.playerInfo.uiguide <= 10){
			IsHideArrow();
		}
	}
	
	public void UpdateCarColor(GameObject car, DyCarInfo dyCar)
    {
		if (dyCar != null)
        {
			this["cselectframe"].target.transform.localPosition = this[dyCar.color.ToString()].target.transform.localPosition;
			Tools.ChangeCarHighModelColor(car, dyCar, colors, dyCar.color);
		}
		else
        {
			NGUITools.SetActive(this["cselectframe"].target.gameObject, false);
			Tools.ChangeCarHighModelColor(car, dyCar, colors, 0);
		}
	}
	
	public void ComposeCarComponent() {
		if(isHas){
			DataRecorder.OnLevelUpClick();
		}else{
			DataRecorder.OnCompoundClick();
		}
		isDirection = false;
		if(UIManager.instance.playerInfo.uiguide == 9){
			UIManager.instance.playerInfo.uiguide = 10;
			TeachLead.instance.SaveDate();
			TeachLead.instance.DestorySelf();
		}
		this["ldirection"].Set(true);
		this["rdirection"].Set(true);
		if (hasCar == null && partNum < 4) {
			MessageBoxCtrl.ShowUp("合成材料不足!!!");
			GameAudioManager.PlayAudio("ui_window");
		}
		else {
			carsoul = LocalDataService.GetObjectComponentInfoBycarStId(carId);
			if (hasCar == null) {
				starNum = 0;
			}
			else {
				starNum = hasCar.star;
			}
			
			if (isHas) {
				if (starNum < 9) {
					if (this["assemblelb"].target.GetComponent<UILabel>().text == "升级" && partNum == 4) {
						isBuy = false;
						DataRecorder.OnLevelUpClick();
						GameAudioManager.PlayAudio("ui_level_up");
						UpdateDyCarInfo(1);
						CheckCarComponent();
					}else{
						int price = car.quality.Equals("S")?300 : car.quality.Equals("A")?200:car.quality.Equals("B")?100 : 50;
						MessageBoxCtrl.ShowUp(string.Format("配件数量不够，你需要直接花费{0}钻石升级吗?",price),string.Format("{0}钻石  升级",price), () =>{
							isBuy = false;
							DataRecorder.OnLevelUpClick();
							if(UIManager.instance.playerInfo.diamond >= price){
								isBuyLevelUp = true;
								GameAudioManager.PlayAudio("ui_level_up");
								UpdateDyCarInfo(1);
								UIManager.instance.playerInfo.diamond -= price;
								LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
								UpdateUIFortuneInfo();
								AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, price);
								AchievementManager.OpenAchievementBox();
							}else{
								MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () => {
									#if UNITY_ANDROID
									using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
										using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
											if(Openning.SMSMODE.Equals("TELECOM")){
												jo.Call("Pay", "TOOL4");
											}else if(Openning.SMSMODE.Equals("CMCC")){
												jo.Call("Pay", "024");
											}else if(Openning.SMSMODE.Equals("UNICOM")){
												jo.Call("Pay", "004");
											}
										}
									}
									#endif			
								});
								ShopUI.shopId = 5;
								ShopUI.temp = UpdateUIFortuneInfo;
							}													
						}, "取消", null);
						GameAudioManager.PlayAudio("ui_window");
					}
					
				}
				else {
                    MessageBoxCtrl.ShowUp("已经升至顶级!!!");
					GameAudioManager.PlayAudio("ui_window");
				}
			}
			else {
				for (int i = 0; i < 3; i++) {
					LocalDataService.UpdateComponentInfoById(component[i].id, component[i].num - 1);
				}

				LocalDataService.UpdateComponentInfoById(carsoul.id, carsoul.num - 1);
				clSelectedName = string.Format("btn_{0}", carsoul.type);
				GameAudioManager.PlayAudio("ui_level_up");
				hasCar = new DyCarInfo();
				UpdateDyCarInfo(0);
				UpdateInterface();
				CheckCarComponent();
			}
		}
	}
	
	public void BuyCar() {
		DataRecorder.Payment();
		GameAudioManager.PlayAudio("ui_buy");
		this["recomm"].Set(false);
		if(UIManager.instance.playerInfo.uiguide == 2){
			UIManager.instance.playerInfo.uiguide = 3;
			TeachLead.instance.OpenStep();
			TeachLead.instance.OpenStep3();
		}
		clSelectedName = string.Format("btn_{0}", carsoul.type);
		car = LocalDataService.GetStCarInfoById(carId);
		if(car.money == -1){
			isBuy = true;
			if (carId == 8) {
				ShopUI.CostRMBConfirm(13);
				return;
			}
			if (carId == 14) {
				ShopUI.CostRMBConfirm(14);
				return;
			}
		}
		if (car.money >= 2000 && UIManager.instance.playerInfo.money >= car.money) {
			isBuy = true;
			UIManager.instance.playerInfo.money -= car.money;
			hasCar = new DyCarInfo();
			UpdateDyCarInfo(0);
			UpdateInterface();
			CheckCarComponent();
			this["tmoney"].Set(UIManager.instance.playerInfo.money);
			AchievementManager.UpdateAchievementState(53, car.money);
			AchievementManager.OpenAchievementBox();
			return;
		}
		if (car.money < 2000 && UIManager.instance.playerInfo.diamond >= car.money) {
			isBuy = true;
			UIManager.instance.playerInfo.diamond -= car.money;
			hasCar = new DyCarInfo();
			UpdateDyCarInfo(0);
			UpdateInterface();
			CheckCarComponent();
			this["tdiamond"].Set(UIManager.instance.playerInfo.diamond);
			AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, car.money);
			AchievementManager.OpenAchievementBox();
			return;
		}
		if (car.money >= 2000 && UIManager.instance.playerInfo.money < car.money) {
			GameAudioManager.PlayAudio("ui_button");
            MessageBoxCtrl.ShowUp("您的金币不足\n是否花费15元购买30000金币?", () => {
				#if UNITY_ANDROID
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
						if(Openning.SMSMODE.Equals("TELECOM")){
							jo.Call("Pay", "TOOL9");
						}else if(Openning.SMSMODE.Equals("CMCC")){
							jo.Call("Pay", "029");
						}else if(Openning.SMSMODE.Equals("UNICOM")){
							jo.Call("Pay", "009");
						}
					}
				}
				#endif
			});
			ShopUI.shopId = 7;
			ShopUI.temp = UpdateUIFortuneInfo;
			return;
		}
		if (car.money < 2000 && UIManager.instance.playerInfo.diamond < car.money) {
			GameAudioManager.PlayAudio("ui_button");
            MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () => {
				#if UNITY_ANDROID
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
						if(Openning.SMSMODE.Equals("TELECOM")){
							jo.Call("Pay", "TOOL4");
						}else if(Openning.SMSMODE.Equals("CMCC")){
							jo.Call("Pay", "024");
						}else if(Openning.SMSMODE.Equals("UNICOM")){
							jo.Call("Pay", "004");
						}
					}
				}
				#endif
			});
			ShopUI.shopId = 5;
			ShopUI.temp = UpdateUIFortuneInfo;
			return;
		}
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
	}
	
	public void UpdateDyCarInfo(int num)
    {
		this["lock"].Set(false);
		if (car.quality == "S")
        {
			index = 0;
		}
		else if (car.quality == "A")
        {
			index = 1;
		}
		else if (car.quality == "B")
        {
			index = 2;
		}
		else if (car.quality == "C")
        {
			index = 3;
		}
		if (hasCar.star < 4)
        {
			lstarNum = 0;
		}
		else if (hasCar.star < 7)
        {
			lstarNum = 1;
		}
		else if (hasCar.star < 9)
        {
			lstarNum = 2;
		}
		else
        {
			lstarNum = 3;
		}
		hasCar.st_id = car.id;
		hasCar.star = num == 0 ? 0 : hasCar.star + 1;
		hasCar.speed = num == 0 ? car.speed : hasCar.speed + data[index][0][lstarNum];
		hasCar.turto = num == 0 ? car.turto : hasCar.turto + data[index][1][lstarNum];
		hasCar.power = num == 0 ? car.power : hasCar.power + data[index][2][lstarNum];
        hasCar.hp = num == 0 ? car.hp : hasCar.hp + Mathf.CeilToInt(data[index][3][lstarNum]);
        hasCar.mana = num == 0 ? car.mana : hasCar.mana + Mathf.CeilToInt(data[index][4][lstarNum]);
        hasCar.smart = num == 0 ? car.smart : hasCar.smart + data[index][5][lstarNum];
		hasCar.color = num == 0 ? 0 : hasCar.color;
		if (num == 0)
        {
			LocalDataService.InsertDyCarInfo(hasCar);
			if (!isBuy) {				
				StartCoroutine(ComposeCarUIAnim());
				AchievementManager.UpdateAchievementState(31, 1);
				AchievementManager.OpenAchievementBox();
			}
			isBuy = false;
            LockDisappearAnim();
		}
		else
        {
			if (!isBuyLevelUp) {
				for (int i = 0; i < 3; i++)
				{
					LocalDataService.UpdateComponentInfoById(component[i].id, component[i].num - 1);
				}
				LocalDataService.UpdateComponentInfoById(carsoul.id, carsoul.num - 1);
			}
			isBuyLevelUp = false;
			LocalDataService.UpdateDyCar(hasCar);
			hasCar = LocalDataService.GetDyCarInfoById(hasCar.id);
			StartCoroutine(ComposeCarUIAnim());
			StartCoroutine(UpdateCarUIAnim());
			AchievementManager.UpdateAchievementState(31 + hasCar.star, 1);
			AchievementManager.OpenAchievementBox();
		}
		UIManager.instance.playerInfo.carid = carId;
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo(); 
	}
	
	private IEnumerator ComposeCarUIAnim()
    {
		for (int i = 0; i < 4; i++)
        {
			NGUITools.SetActive(this[string.Format("item{0}2", i)].target.gameObject, true);
			this[string.Format("item{0}2", i)].target.GetComponentInChildren<TweenAlpha>().enabled = true;
			yield return new WaitForSeconds(0.25f);
		}
		for (int i = 0; i < 4; i++)
		{
			this[string.Format("item{0}2", i)].target.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
			NGUITools.SetActive(this[string.Format("item{0}2", i)].target.gameObject, false);
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	private IEnumerator UpdateCarUIAnim()
    {
		carSer = car.quality.ToString();
		UIManager.instance.playerInfo.carid = hasCar.st_id;
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		UpdateCombatnum();
		component = LocalDataService.GetComponentInfosByType(carSer);
		carsoul = LocalDataService.GetObjectComponentInfoBycarStId(carId);
		for (int i = 0; i < 4; i++)
        {
			if (i < 3)
            {
				if (component[i].num > 0)
                {
					this[string.Format("item{0}0", i)].Set(true);
					this[string.Format("item{0}1", i)].Set(false);
					this[string.Format("num{0}", i)].Set(component[i].num.ToString());
				}
				else
                {
					this[string.Format("item{0}0", i)].Set(false);
					this[string.Format("item{0}1", i)].Set(true);
				}
			}
            else if (i == 3)
            {
				if (carsoul.num > 0)
                {
					this["item30"].Set(true);
					this["item31"].Set(false);
					this["soul"].Set(string.Format("car_soul{0}", carId));
					this["num3"].Set(carsoul.num);
				}
				else
                {
					this["item30"].Set(false);
					this["item31"].Set(true);
				}
			}
		}

		List<GameObject> gos = new List<GameObject>();
		gos.Add(this["cvspeed"].target.gameObject);
		gos.Add(this["cvhp"].target.gameObject);
		gos.Add(this["cvmana"].target.gameObject);
		gos.Add(this["rolecvpower"].target.gameObject);
		gos.Add(this["rolecvturto"].target.gameObject);
		gos.Add(this["rolecvsmart"].target.gameObject);
		gos.Add(this["carlevel"].target.gameObject);
		for (int i = 0; i < gos.Count; i++)
        {
			// Browsing onto a car not owned clears hasCar; the animation stops there.
			if (hasCar == null)
            {
				yield break;
			}
			if (i == 0)
            {
				this["cvspeed"].Set(hasCar.speed.ToString());
            }
            else if (i == 1)
            {
				this["cvhp"].Set(hasCar.hp.ToString());
            }
            else if (i == 2)
            {
				this["cvmana"].Set(hasCar.mana.ToString());
            }
            else if (i == 3)
            {
				this["cvpower"].Set(hasCar.power.ToString());
                this["rolecvpower"].Set(string.Format("(+{0})", hasRoleInfo.ap));
				this["powerexp"].Set(hasCar.power / 450);
				this["rolepowerexp"].Set((hasCar.power + hasRoleInfo.ap) / 450);
            }
            else if (i == 4)
            {
				this["cvturto"].Set(hasCar.turto.ToString());
				this["rolecvturto"].Set(string.Format("(+{0})", hasRoleInfo.at));
				this["turtoexp"].Set(hasCar.turto / 450);
				this["roleturtoexp"].Set((hasCar.turto + hasRoleInfo.at) / 450);
			}
            else if (i == 5)
            {
				this["cvsmart"].Set(hasCar.smart.ToString());
				this["rolecvsmart"].Set(string.Format("(+{0})", hasRoleInfo.ash));
				this["smartexp"].Set(hasCar.smart / 450);
				this["rolesmartexp"].Set((hasCar.smart + hasRoleInfo.ash) / 450);
			}
            else if (i == 6)
            {
				this["carlevel"].Set(hasCar.star.ToString());
			}
			FlashCtrl.OpenFlash(gos[i], 20, 1, FlashCtrl.FlashType.center);
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	public void LockDisappearAnim()
    {
		this["whitelight"].target.GetComponent<TweenAlpha>().onFinished.Clear();
		this["whitelight"].target.GetComponent<TweenAlpha>().ResetToBeginning();
		this["whitelight"].target.GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(() => {
			this["whitelight"].Set(false);
			this["whitelight"].target.GetComponent<TweenAlpha>().enabled = true;
		}));
		this["whitelight"].Set(true);
	}
	
	public void LeftArrow()
    {
		if(this["recomm"].target.gameObject.activeSelf){
			this["recomm"].Set(false);
		}
		isDirection = false;
		GameAudioManager.PlayAudio("ui_change");
		int tempId = carId;
		if (carId > 1) {
			carId--;
		}
		else {
			StCarInfo[] stCarInfos = LocalDataService.GetAllStCarInfo();
			carId = stCarInfos.Length - 5;
		}
		UpdateInterface();
		CheckCarComponent();
		ChangeCar(tempId, carId);
	}
	
	public void RightArrow(){
		if(this["recomm"].target.gameObject.activeSelf){
			this["recomm"].Set(false);
		}
		isDirection = false;
		GameAudioManager.PlayAudio("ui_change");
		if(UIManager.instance.playerInfo.uiguide == 1){
			instance.carId = 1;
			UIManager.instance.playerInfo.uiguide = 2;
			LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
			UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo(); 
			TeachLead.instance.OpenStep();
			TeachLead.instance.OpenStep2();
		}
		int tempId = carId;
		StCarInfo[] stCarInfos = LocalDataService.GetAllStCarInfo();
		if (carId < stCarInfos.Length - 5) {
			carId++;
		}
		else {
			carId = 1;
		}
		UpdateInterface();
		CheckCarComponent();
		ChangeCar(tempId, carId);
	}

	public void OpenOptRoleUI() {
		GameAudioManager.PlayAudio("ui_button");
		isMainMenu = true;
		isEnter3D = false;
		if (MainOptRoleUICtrl.instance != null) {
			UIManager.instance.ChangePanel(gameObject, "MainOptRoleUIPanel", MainOptRoleUICtrl.instance.OpenMainOptRoleUI);
		}
		else {
			UIManager.instance.ChangePanel(gameObject, "MainOptRoleUIPanel", null);
		}
		MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
		StartCoroutine(UIManager.instance.CutoverBg());
		CloseMainMenuUI();
	}

	public void OpenRoleUI() {
        #region 数据埋点
        DataRecorder.OnRoleSelectClick();
        #endregion
		GameAudioManager.PlayAudio("ui_button");
		isMainMenu = true;
		isEnter3D = false;
		isMenuToRole = true;
		CloseMainMenuUI();
		MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
		MainRoleUICtrl.OpenMainRoleUICtrl(UIManager.instance.ui, () =>{
			OpenMainMenuUI();
			MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
		});
		if(UIManager.instance.playerInfo.uiguide == 5){
			UIManager.instance.playerInfo.uiguide = 6;
			TeachLead.instance.OpenStep();
			TeachLead.instance.OpenStep6();
		}
	}
	
	public void OpenShopUI(){
		GameAudioManager.PlayAudio("ui_button");
		isMainMenu = true;
		isEnter3D = false;
		CloseMainMenuUI();
		MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
		ShopUI.OpenShoppUICtrl(UIManager.instance.ui, () => {
			OpenMainMenuUI();
			MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
		});
	}
	
	public void OpenAchievementUI(){
		GameAudioManager.PlayAudio("ui_button");
		isEnter3D = false;
		CloseMainMenuUI();
		MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
		AchievementManager.OpenAchievementPanel(UIManager.instance.ui, () => {
			OpenMainMenuUI();
			MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
		});
		
	}

	public void UpdateRoleInfo() {
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
		if (MainRoleUICtrl.instance == null) {
			roleId = UIManager.instance.playerInfo.roleid;
			roleInfo = LocalDataService.GetStRoleById(roleId);
			hasRoleInfo = LocalDataService.GetDyRoleById(roleId);
		}
		else {
			roleInfo = LocalDataService.GetStRoleById(roleId);
			hasRoleInfo = LocalDataService.GetDyRoleById(roleId);
		}
		float expUpLevel = 0;
		
		if(hasRoleInfo.level < 11){
			expUpLevel = Mathf.FloorToInt(Mathf.Pow(hasRoleInfo.level,3) + 60 - 7 * Mathf.Pow(hasRoleInfo.level, 2) + 20 * hasRoleInfo.level);
		}else{
			expUpLevel = Mathf.FloorToInt(Mathf.Pow(hasRoleInfo.level,3) / 2 + Mathf.Pow(hasRoleInfo.level, 2) / 3);
		}
		this["roleheadframe"].Set(string.Format("frame_{0}", hasRoleInfo.color));
		this["btn_charactor"].Set(string.Format("rolehead{0}", roleId));
		this["rolename"].Set(roleInfo.name);
		this["character_degree"].Set(hasRoleInfo.level);
		this["roleexpper"].Set(hasRoleInfo.exp / expUpLevel);
		if (UIManager.instance.playerInfo.licnum > 0) {
			this["jiazhao"].Set(true);
			this["licnum"].Set(UIManager.instance.playerInfo.licnum.ToString());
			this["rolelic"].Set("VIP");
		}
        else { 
			this["jiazhao"].Set(false);
			this["rolelic"].Set(string.Format("jiazhao{0}", hasRoleInfo.lic));
		}
		UpdateCombatnum();
		UIManager.instance.playerInfo.roleid = roleId;
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
	}
	
	public void UpdateCombatnum() {
		roleInfo = LocalDataService.GetStRoleById(UIManager.instance.playerInfo.roleid);
		hasRoleInfo = LocalDataService.GetDyRoleById(UIManager.instance.playerInfo.roleid);
		if (hasCar == null)
        {
			tcombatnum = Mathf.CeilToInt((float)((1 + hasRoleInfo.ap / 100f) * 3 * car.power + (1 + hasRoleInfo.at / 100f) * 4 * car.turto + 10.2 * car.speed + 3 * car.hp + 3 * car.mana + (1 + hasRoleInfo.ash / 100f) * 4 * car.smart));
		}
		else
        {
			tcombatnum = Mathf.CeilToInt((float)((1 + hasRoleInfo.ap / 100f) * 3 * hasCar.power + (1 + hasRoleInfo.at / 100f) * 4 * hasCar.turto + 10.2 * hasCar.speed + 3 * hasCar.hp + 3 * hasCar.mana + (1 + hasRoleInfo.ash / 100f) * 4 * hasCar.smart));
		}

		this["combatnum"].Set(tcombatnum);
		UIManager.instance.playerInfo.roleid = roleId;
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo(); 
	}
	
	public void CostRMB(string name) {
		string[] result = name.Split('_');
		costRMB = int.Parse(result[1]);
		CostRMBs(UpdateUIFortuneInfo);
		GameAudioManager.PlayAudio("ui_plusbtn");
		if (costRMB == 0) {
            DataRecorder.OnStrengthPayment();
		} else if (costRMB == 1) {
            DataRecorder.OnCoinPayment();
		} else if (costRMB == 2) {
            DataRecorder.OnDiamondPayment();
        }
	}
	
	public static void CostRMBs(System.Action onPurchesd) {
		switch (costRMB) {
			case 0:
				if (UIManager.instance.playerInfo.sp < 99) {
					ShopUI.CostRMBConfirm(2, onPurchesd);
				}
				else {
					GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("体力已达上限");
				}
				break;
			case 1:
				ShopUI.CostRMBConfirm(7, onPurchesd);
				break;
			case 2:
				ShopUI.CostRMBConfirm(5, onPurchesd);
				break;
		}
	}
	
	public void UpdateUIFortuneInfo() {
		this["tmoney"].Set(UIManager.instance.playerInfo.money.ToString());
		this["vit"].Set(UIManager.instance.playerInfo.sp);
		this["tdiamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
		this["licnum"].Set(UIManager.instance.playerInfo.licnum.ToString());
	}
	
	public void StartGame()
    {
		DataRecorder.OnNextStepClick();
		if (hasCar == null) {
			GameAudioManager.PlayAudio("ui_window");
            MessageBoxCtrl.ShowUp("请先购买车辆");
		}
		else {
			useLic = false;
			if(roleInfo.lic.Equals("C")){
				if(!car.quality.Equals("C")){
					if(UIManager.instance.playerInfo.licnum <= 0){
						LicenceCtrl.OpenLicenceBoxCtrl(UIManager.instance.ui);
						return;
					}else{
						useLic = true;
					}
				}
			}else if(roleInfo.lic.Equals("B")){
				if(car.quality.Equals("A") || car.quality.Equals("S")){
					if(UIManager.instance.playerInfo.licnum <= 0){
						LicenceCtrl.OpenLicenceBoxCtrl(UIManager.instance.ui);
						return;
					}else{
						useLic = true;
					}
				}
			}else if(roleInfo.lic.Equals("A") && car.quality.Equals("S")){
				if(UIManager.instance.playerInfo.licnum <= 0){
					LicenceCtrl.OpenLicenceBoxCtrl(UIManager.instance.ui);
					return;
				}else{
					useLic = true;
				}
			}
			isEnter3D = false;
			mainMenuInfo.Clear();
			mainMenuInfo.Add(string.Format("rolehead{0}", roleId));
			mainMenuInfo.Add(roleInfo.name);
			mainMenuInfo.Add(hasRoleInfo.level.ToString());
			mainMenuInfo.Add(tcombatnum.ToString());
			mainMenuInfo.Add(car.name.ToString());
            mainMenuInfo.Add(car.soul);
            isMainMenu = true;
            isEnter3D = false;
            CloseMainMenuUI();
            MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
            MainMapUICtrl.OpenMainMapUICtrl(UIManager.instance.ui, () => {
                GameAudioManager.PlayAudio("ui_back");
                OpenMainMenuUI();
                MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
            });
            if (UIManager.instance.playerInfo.uiguide == 3){
    			TeachLead.instance.OpenStep31();
        	}			
		}
	}
	
	private IEnumerator PlayAnimation()
    {
		yield return new WaitForSeconds(0.25f);
		this["3DPos"].target.gameObject.SetActive(true);
	}
	
	public void OpenMainMenuUI()
    {
		if(UIManager.instance.playerInfo.uiguide <= 10){
			IsHideArrow();
		}
		isOut = false;
		if (isEnter3D)
        {
            UIManager.PanelTweenAlpha(this["fullscreen"].target.gameObject, 1, 0f, 1f, 0f);
			MainMenu3DUICtrl.instance.CloseCamera3DCtrl();
		}
		UpdateCarInfo();
		UpdateInterface();
		CheckCarComponent();
		UpdateUIFortuneInfo();
        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.2f, new Vector3(0, 500, 0), Vector3.zero);
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.2f, new Vector3(-1500, 0, 0), Vector3.zero);
        UIManager.PanelTweenPosition(this["bottom"].target.gameObject, 0.1f, new Vector3(0, -600, 0), Vector3.zero);
        UIManager.PanelTweenPosition(this["3DPos"].target.gameObject, 0.1f, Vector3.zero, new Vector3(0, -1000, 0));

        this["carBoxCollider"].target.GetComponents<BoxCollider>()[0].enabled = true;
        this["carBoxCollider"].target.GetComponents<BoxCollider>()[1].enabled = false;

        isEnter3D = false;
		if(TeachLead.instance == null && !AchievementBox.isShow){
			AchievementManager.OpenAchievementBox();
		}
		AchievementButtonEffect();
	}
	
	public void CloseMainMenuUI()
    {
		this["recomm"].Set(false);
		if (isEnter3D)
        {
			this["mask"].target.GetComponent<BoxCollider>().enabled = true;
			MainMenu3DUICtrl.instance.OpenCamera3DCtrl();
			UIManager.PanelTweenPosition(this["3DPos"].target.gameObject, 0.1f, new Vector3(0, -1000, 0), Vector3.zero);
			InitCarColorBtn();
			this["carBoxCollider"].target.GetComponents<BoxCollider>()[0].enabled = false;
			this["carBoxCollider"].target.GetComponents<BoxCollider>()[1].enabled = true;
			StartCoroutine(CloseBoxCollider());
		}else{
            this["carBoxCollider"].target.GetComponents<BoxCollider>()[0].enabled = false;
		}
        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.1f, Vector3.zero, new Vector3(0, 500, 0));
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.1f, Vector3.zero, new Vector3(-1500, 0, 0));
        UIManager.PanelTweenPosition(this["bottom"].target.gameObject, 0.1f, Vector3.zero, new Vector3(0, -600, 0), () => {
            isOut = true;
        });
	}
	
	public void InitCarColorBtn() {
		if (hasCar == null) {
			for (int i = 0; i < 5; i++) {
				NGUITools.SetActive(this[string.Format("{0}", i)].target.gameObject, false);
			}
			NGUITools.SetActive(this["cselectframe"].target.gameObject, false);
		}
		else {
			NGUITools.SetActive(this["cselectframe"].target.gameObject, true);
			this["cselectframe"].target.transform.localPosition = this[string.Format("{0}", hasCar.color)].target.transform.localPosition;
			string[] vcolor = new string[] { sccs.btn_color1, sccs.btn_color2, sccs.btn_color3, sccs.btn_color4, sccs.btn_color5 };
			List<float[]> cc = new List<float[]>();
			foreach (string s in vcolor) {
				cc.Add(Tools.ParseStringToColorRGB(s));
			}
			for (int i = 0; i < 5; i++) {
				if (cc[i] != null) {
					NGUITools.SetActive(this[string.Format("{0}", i)].target.gameObject, true);
					this[string.Format("{0}", i)].Set(new Color(cc[i][0], cc[i][1], cc[i][2]));
				}
				else {
					NGUITools.SetActive(this[string.Format("{0}", i)].target.gameObject, false);
				}
			}
		}   
	}
	
	public void ChangeCarColour(string index) {
		GameAudioManager.PlayAudio("ui_select_map");
		hasCar = LocalDataService.GetDyCarInfoByStId(carId);
		sccs = CarColorSettingManager.InitCarHighModelColorSetting(carId);
		colors = new string[] { sccs.color1, sccs.color2, sccs.color3, sccs.color4, sccs.color5 };
		this["cselectframe"].target.transform.localPosition = this[index].target.transform.localPosition;
		Tools.ChangeCarHighModelColor(curCar, hasCar, colors, int.Parse(index));
	}

	public void OpenCompsBox(){
		PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 1,0);
	}
	public void OpenGiftBox(){
		PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2,0);
	}
	public void OpenMaleBox(){
		PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 5,0);
	}
	public void OpenFemaleBox(){
		PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 6,0);
	}
	public void ReshowGiftButtons(){
		this["compsbtn"].Set(!UIManager.instance.playerInfo.isBuyComps);
		this["giftbtn"].Set(!UIManager.instance.playerInfo.isBuyGift);
		this["femalebtn"].Set(!UIManager.instance.playerInfo.isBuyFemale);
		this["malebtn"].Set(!UIManager.instance.playerInfo.isBuyMale);
		this["compsbtn"].target.GetComponentInParent<UIGrid>().Reposition();
	}
	public void AchievementButtonEffect(){
		AchievementManager.achievements = LocalDataService.GetAllAchievements();
		foreach(Achievement item in AchievementManager.achievements){
			if(item.iscomplete && !item.isgain){
				this["achievementalpha"].Set(true);
				this["achievementscale"].Set(true);
				return;
			}
		}
		this["achievementalpha"].Set(false);
		this["achievementscale"].Set(false);
		this["achievementscale"].target.transform.localScale = Vector3.one;
	}
	
	IEnumerator CloseBoxCollider(){
		yield return new WaitForSeconds(1.2f);
		this["mask"].target.GetComponent<BoxCollider>().enabled = false;
	}
	
	public void ApplicationQuit(){
		GameAudioManager.PlayAudio("ui_button");
		if(setup==null){
			setup = SetChild.OpenSetChildCtrl(UIManager.instance.ui);
		}else{
			setup.GetComponent<SetChild>().Close();
			setup = null;
		}
	}
	
	void OnApplicationQuit(){
		if(UIManager.instance.playerInfo.uiguide == 2){
			UIManager.instance.playerInfo.uiguide = 1;
			TeachLead.instance.SaveDate();
		}
		if(UIManager.instance.playerInfo.uiguide == 9){
			UIManager.instance.playerInfo.uiguide = 10;
			UIManager.instance.playerInfo.carid = carId;
			LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		}
		if(UIManager.instance.playerInfo.uiguide == 7){
			UIManager.instance.playerInfo.uiguide = 8;
			TeachLead.instance.SaveDate();
		}
	}
	
	void OnDestroy(){
		Resources.UnloadUnusedAssets();
	}
}
