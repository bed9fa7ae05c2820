/*
 * Fills an info card for either the player or an opponent. OpenEnemyInfoCtrl creates it from the
 * EnemyInfoCtrl prefab with flags and string ids, then calls Init. The player card reads saved
 * player, role and car data. Opponent cards take car name and icon from static car data, but their
 * fight points, level and car star are random values around the player's combat number and role
 * level. Opponent cards are also renamed from their fight points.
 */
using UnityEngine;

public class EnemyInfoCtrl : GameCtrlBase
{
    /// <summary>
    /// 是否为玩家敌人车
    /// </summary>
    bool isEnemy;

    /// <summary>
    /// 是否为boss车
    /// </summary>
    bool isBoss;

	/// <summary>
    /// 是否为普通敌人车
    /// </summary>
    bool isNormal;

    /// <summary>
    /// 玩家角色ID
    /// </summary>
    string roleId;

    /// <summary>
    /// 座驾id
    /// </summary>
    string carId;

    /// <summary>
    /// 静态车信息
    /// </summary>
    StCarInfo stCarInfo;

    /// <summary>
    /// 动态车信息
    /// </summary>
    DyCarInfo dyCarInfo;

    /// <summary>
    /// 静态角色信息
    /// </summary>
    StRoleInfo stRoleInfo;

    /// <summary>
    /// 动态角色信息
    /// </summary>
    DyRoleInfo dyRoleInfo;

    /// <summary>
    /// 玩家信息
    /// </summary>
    PlayerInfo playerInfo;

    /// <summary>
    /// 临时变量
    /// </summary>
    int temp;

    public static GameObject OpenEnemyInfoCtrl(GameObject parent,bool _isEnemy, bool _isBoss, bool _isNormal, string _roleId, string _carId)
    {
        GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/EnemyInfoCtrl"));
        obj.name = "EnemyInfoCtrl";

        EnemyInfoCtrl ctrl = obj.GetComponent<EnemyInfoCtrl>();

        ctrl.isEnemy = _isEnemy;
        ctrl.isBoss = _isBoss;
        ctrl.isNormal = _isNormal;
        ctrl.roleId = _roleId;
        ctrl.carId = _carId;

        ctrl.Init();

        return obj;
    }

    protected override void Init()
    {
        playerInfo = LocalDataService.GetPlayerInfo();
        dyRoleInfo = LocalDataService.GetDyRoleById(playerInfo.roleid);

        // With isEnemy false the card shows the player's own team, role level, car and star.
        if (isEnemy == false)
        {
            this["fightPoint"].Set(MainMenuUICtrl.tcombatnum);
            this["head"].Set("rolehead"+playerInfo.roleid);
            this["roleName"].Set(playerInfo.teamname);//teamname
            this["roleLevel"].Set("LV." + dyRoleInfo.level);
            stCarInfo = LocalDataService.GetStCarInfoById(playerInfo.carid);
            dyCarInfo = LocalDataService.GetDyCarInfoByStId(playerInfo.carid);
            this["car"].Set(stCarInfo.soul);
            this["carName"].Set(string.Format("{0}+{1}", stCarInfo.name, dyCarInfo.star));
        }
        else
        {
            // carId and roleId are read with int.Parse, so they must be numeric strings or a
            // FormatException is thrown.
            stCarInfo = LocalDataService.GetStCarInfoById(int.Parse(carId));
            
            if (isBoss == true)
            {
                stRoleInfo = LocalDataService.GetStRoleById(int.Parse(roleId));
                // Random.Range with ints leaves out the maximum, so boss fight points run from the
                // player's +1000 to +2999 and levels from player level +5 to +9.
                this["fightPoint"].Set(Random.Range(MainMenuUICtrl.tcombatnum + 1000, MainMenuUICtrl.tcombatnum + 3000));

				 // Within the boss branch, isNormal switches from the named role's head and name
				 // to the generic minion look.
				 if (isNormal == false)
                {
					this["head"].Set("rolehead" + roleId);
					this["roleName"].Set(stRoleInfo.name);
                }
                else
                {
                    this["head"].Set("peijue_" + roleId);
                    this["roleName"].Set("小喽啰");

                }

                temp = Random.Range(dyRoleInfo.level + 5, dyRoleInfo.level + 10);
                // Levels below 10 get a leading zero, so 7 shows as LV.07.
                this["roleLevel"].Set(temp >= 10 ? "LV." + temp : "LV.0" + temp);
                this["car"].Set(stCarInfo.soul);
                this["carName"].Set(string.Format("{0}+{1}", stCarInfo.name, Random.Range(3, 10)));
            }
            else
            {
                // Ordinary opponents get fight points from 2000 below to 499 above the player's
                // combat number.
                this["fightPoint"].Set(Random.Range(MainMenuUICtrl.tcombatnum - 2000, MainMenuUICtrl.tcombatnum + 500));
                this["head"].Set("peijue_" + roleId);
                this["roleName"].Set("小喽啰");
                // For player levels 1 to 3 the result is at most 4, so the fixed "LV.0" prefix
                // fits: level 1 gives 1 or 2, and level 3 gives 2 to 4.
                if (dyRoleInfo.level == 1)
                {
                    this["roleLevel"].Set("LV.0"+Random.Range(dyRoleInfo.level, dyRoleInfo.level + 2));
                }
                else if (dyRoleInfo.level > 1 && dyRoleInfo.level < 4)
                {
                    this["roleLevel"].Set("LV.0"+Random.Range(dyRoleInfo.level - 1, dyRoleInfo.level + 2));
                }
                else
                {
                    temp = Random.Range(dyRoleInfo.level, dyRoleInfo.level + 2);
                    this["roleLevel"].Set(temp >= 10 ? "LV." + temp : "LV.0" + temp);
                }
                this["car"].Set(stCarInfo.soul);
                // Ordinary opponents show a car star of 1 to 4, against 3 to 9 for bosses.
                this["carName"].Set(string.Format("{0}+{1}", stCarInfo.name, Random.Range(1, 5)));
            }

            // The fight point text set above is parsed back and subtracted from 100000, so a
            // stronger opponent gets a smaller number as its object name. The player's card keeps
            // the name EnemyInfoCtrl.
            name = (100000 - int.Parse(this["fightPoint"].target.GetComponent<UILabel>().text)) + "";
        }
    
    }
}
