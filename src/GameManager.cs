using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race: keeps the records a race is started with, sets the race scene up (message boxes,
/// cars, traffic, mini map, camera, the mode's rules, the HUD) and holds the race state that the
/// race scripts share. Its nodes: "uiroot", "audioroot", "minimaproot", "carroot".
/// </summary>
public class GameManager : GameCtrlBase
{
    public enum GameType { Racing, Chase, KnockOut, Crash, TimeLimit }

    public static GameManager instance;

    public static PlayerInfo playerInfo;
    public static StMapInfo stMapInfo;
    public static DyMapInfo dyMapInfo;
    public static StCarInfo stCarInfo;
    public static DyCarInfo dyCarInfo;
    public static StRoleInfo stRoleInfo;
    public static DyRoleInfo dyRoleInfo;

    public static bool isGaming;
    public static bool isPauseToMainmenu;

    public static GameType gameType;
    public static int laps;
    public static float timeLimit, timeLimitStartTime;
    public static int knockOutTimes, maxKnockOutTimes;
    public static float knockOutTime, knockOutStartTime;
    public static int playerCrashItemNum, aiCrashItemNum;

    public static CarCtrl currentCar;
    public static List<CarBase> cars = new List<CarBase>();
    /// <summary>
    /// The cars that finished all laps, in finishing order.
    /// </summary>
    public static List<CarBase> carRanks = new List<CarBase>();
    public static List<CarAICtrl> carAIs = new List<CarAICtrl>();
    /// <summary>
    /// The map's opponents, parsed from st_map.enemy_N "type-roleId-carId" (type 1 boss, 2 boss
    /// shown as a normal opponent); entry i belongs to carAIs[i].
    /// </summary>
    public static List<string[]> enemyInfos = new List<string[]>();
    /// <summary>
    /// The AI cars' head-up displays, by carAIs index.
    /// </summary>
    public static List<GameObject> aiInfos = new List<GameObject>();
    public static GameObject gamebgm;

    /// <summary>
    /// Traffic types by car id: police1, police2, truck, taxi, bus (CarNPCCtrl.InitCar).
    /// </summary>
    private const int firstNPCId = 995;

    public static void StartGame(PlayerInfo _playerInfo, StMapInfo _stMapInfo, DyMapInfo _dyMapInfo,
        StCarInfo _stCarInfo, DyCarInfo _dyCarInfo, StRoleInfo _stRoleInfo, DyRoleInfo _dyRoleInfo)
    {
        playerInfo = _playerInfo;
        stMapInfo = _stMapInfo;
        dyMapInfo = _dyMapInfo;
        stCarInfo = _stCarInfo;
        dyCarInfo = _dyCarInfo;
        stRoleInfo = _stRoleInfo;
        dyRoleInfo = _dyRoleInfo;
        Loading.LoadingSceneName = "MainGame";
        Loading.EnterLoadingScene();
    }

    /// <summary>
    /// The race's records for the result screen (MainGameUICtrl.SetUpResultData leaves them out).
    /// </summary>
    public static void SetData(SettlementData sd)
    {
        sd.playerinfo = playerInfo;
        sd.stMapInfo = stMapInfo;
        sd.dyMapInfo = dyMapInfo;
        sd.stCarInfo = stCarInfo;
        sd.dyCarInfo = dyCarInfo;
        sd.stRoleInfo = stRoleInfo;
        sd.dyRoleInfo = dyRoleInfo;
    }

    void Awake()
    {
        instance = this;
        isGaming = false;
        currentCar = null;
        cars = new List<CarBase>();
        carRanks = new List<CarBase>();
        carAIs = new List<CarAICtrl>();
        enemyInfos = new List<string[]>();
        aiInfos = new List<GameObject>();
        gamebgm = null;
        playerCrashItemNum = 0;
        aiCrashItemNum = 0;
        timeLimitStartTime = 0;
        knockOutStartTime = 0;
    }

    /// <summary>
    /// Runs once the scene's managers (waypoints, spawn points, traffic routes) are awake. The HUD
    /// opens last: its opening dialogue may end at once and start the countdown, which needs the
    /// cars.
    /// </summary>
    void Start()
    {
        GameObject uiroot = this["uiroot"].target.gameObject;
        MessageBoxCtrl.parent = uiroot;

        InitRules();
        InitPlayerCar();
        InitAICars(uiroot);
        InitKnockOut();
        InitTraffic();
        MiniMapManager.OpenMiniMap(this["minimaproot"].target.gameObject, stMapInfo.id);
        InitCamera();
        InitBGM();

        MainGameUICtrl.OpenMainGameUICtrl(uiroot);
        MainGameUICtrl.instance.AddGameSuccessedEvent();
        MainGameUICtrl.instance.AddGameFailedEvent();
    }

    private void InitRules()
    {
        gameType = (GameType)Enum.Parse(typeof(GameType), stMapInfo.type.Trim(), true);
        laps = stMapInfo.laps;
        timeLimit = stMapInfo.timelimit;
        foreach (string enemy in new string[] { stMapInfo.enemy_1, stMapInfo.enemy_2, stMapInfo.enemy_3, stMapInfo.enemy_4, stMapInfo.enemy_5 })
        {
            if (!string.IsNullOrEmpty(enemy) && enemy.Trim().Length > 0)
            {
                enemyInfos.Add(Tools.ParseEnemyInfo(enemy.Trim()));
            }
        }
    }

    /// <summary>
    /// The cars stay held until the countdown's "go" (MainGameUICtrl.ShowGameStartUI).
    /// </summary>
    private void InitPlayerCar()
    {
        GameObject go = Tools.LoadDataObject(this["carroot"].target.gameObject, DataType.Car, "CarModel" + stCarInfo.id);
        go.name = "Car";
        currentCar = go.AddComponent<CarCtrl>();
        cars.Add(currentCar);
        currentCar.InitCar();
        currentCar.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
    }

    private void InitAICars(GameObject uiroot)
    {
        for (int i = 0; i < enemyInfos.Count; i++)
        {
            string[] enemy = enemyInfos[i];
            StCarInfo car = LocalDataService.GetStCarInfoById(int.Parse(enemy[2]));
            GameObject go = Tools.LoadDataObject(this["carroot"].target.gameObject, DataType.Car, "CarModel" + car.id);
            go.name = "CarAI";
            CarAICtrl ai = go.AddComponent<CarAICtrl>();
            // InitCar takes the car's grid slot from its index in carAIs.
            carAIs.Add(ai);
            cars.Add(ai);
            ai.InitCar(enemy[0] == "1" || enemy[0] == "2", enemy[0] == "2", enemy[1], car, gameType.ToString());
            ai.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
            aiInfos.Add(AIHUDCtrl.OpenAIHUDCtrl(uiroot, i, ai));
        }
    }

    /// <summary>
    /// One knockout round per opponent; the round lengths follow RaceManager.CalcKnockOutByTime.
    /// </summary>
    private void InitKnockOut()
    {
        maxKnockOutTimes = carAIs.Count;
        knockOutTimes = maxKnockOutTimes;
        knockOutTime = knockOutTimes >= 3 ? 15 : knockOutTimes == 2 ? 10 : knockOutTimes == 1 ? 5 : 0;
    }

    /// <summary>
    /// One traffic car on each route of NPCSpawnManager (its children "0".."n" holding their
    /// waypoints), the types in turn.
    /// </summary>
    private void InitTraffic()
    {
        NPCSpawnManager spawn = NPCSpawnManager.instance;
        if (spawn == null)
        {
            return;
        }
        List<int> routes = new List<int>();
        int index;
        foreach (Transform route in spawn.transform)
        {
            if (int.TryParse(route.name, out index) && route.childCount > 0)
            {
                routes.Add(index);
            }
        }
        foreach (int route in routes)
        {
            spawn.InitNPCCar(route, firstNPCId + route % 5);
        }
    }

    /// <summary>
    /// The chase camera rig: CarCamera moves its own object and shakes and rolls the main camera
    /// under it.
    /// </summary>
    private void InitCamera()
    {
        CarCamera carCamera = CarCamera.instance;
        if (carCamera == null)
        {
            Camera main = Camera.main;
            if (main == null)
            {
                main = new GameObject("Main Camera").AddComponent<Camera>();
                main.tag = "MainCamera";
            }
            GameObject rig = new GameObject("CarCamera");
            main.transform.parent = rig.transform;
            main.transform.localPosition = Vector3.zero;
            carCamera = rig.AddComponent<CarCamera>();
        }
        carCamera.InitGameCarema();
    }

    /// <summary>
    /// The race music (muted while the music switch is off); turned down at the finish
    /// (MainGameUICtrl.GameBGMVolumnCtrl).
    /// </summary>
    private void InitBGM()
    {
        gamebgm = GameAudioManager.PlayLoopBGM("game_bgm");
        gamebgm.GetComponent<AudioSource>().volume = 0.5f;
    }

    /// <summary>
    /// At the end of the race: the cars (player, AI, traffic), their displays and the mini map go.
    /// </summary>
    public void DestroyAllCars()
    {
        foreach (Transform car in this["carroot"].target.transform)
        {
            Destroy(car.gameObject);
        }
        foreach (Transform item in this["minimaproot"].target.transform)
        {
            Destroy(item.gameObject);
        }
        foreach (GameObject info in aiInfos)
        {
            if (info != null)
            {
                Destroy(info);
            }
        }
        cars.Clear();
        carRanks.Clear();
        carAIs.Clear();
        aiInfos.Clear();
    }
}
