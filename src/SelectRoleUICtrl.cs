/*
 * Runs the role-selection panel: picking one of three roles, showing its skills and stats, naming
 * a team, and starting the first race. The static roleId is a zero-based index, while the data
 * service uses roleId + 1 as the role id. Init selects index 1 (role id 2) and plays a one-time
 * slideshow if the player has not seen it. ConfirmRoleMan saves the choice, unlocks the role and
 * starts the game with fixed map and car records.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SelectRoleUICtrl : GameCtrlBase
{
    int lroleId = 1;
    StRoleInfo roleInfo;
    DyRoleInfo hasRoleInfo;
    RoleSkillInfo roleSkillInfo1;
    RoleSkillInfo roleSkillInfo2;
    int[] skills;

    /// <summary>
    /// Display names indexed by roleId; index 1 is the one Init shows.
    /// </summary>
    private string[] names = new string[] { "兰斯洛德", "艾利", "卡托伊" };

    public static int roleId = 0;

    /// <summary>
    /// Team-name prefixes and suffixes, ten each, combined by RandomTeamName.
    /// </summary>
    string[] bname = new string[] { "极速", "狂野", "超级", "闪电", "神秘", "永恒", "闪耀", "星光", "无敌", "机智" };
    string[] lname = new string[] { "天才", "STAR", "战神", "雷蛇", "塞纳", "女巫", "土豪", "BOSS", "少年", "大块头" };

    /// <summary>
    /// 选择主角界面起始控制
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject OpenSelectRoleUICtrl(GameObject parent)
    {
        // The panel is added to UIManager.panels before Init runs.
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainRoleUI/SelectRoleUIpanel"));
        go.name = "SelectRoleUIPanel";
        SelectRoleUICtrl self = go.GetComponent<SelectRoleUICtrl>();
        UIManager.panels.Add(go);
        self.Init();
        return go;
    }

    protected override void Init()
    {
        roleId = 1;
        lroleId = 1;

        // Role id 2 matches the index 1 set just above.
        roleInfo = LocalDataService.GetStRoleById(2);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        if (UIManager.instance.playerInfo.storyboard1 == 0)
        {
            StartCoroutine(StoryBoard1());
        }
        this["rolename"].Set(names[1].ToString());

        UpdateRoleInfo();

        base.Init();
    }


    /// <summary>
    /// name is the role index as a numeric string; int.Parse throws on anything else. Choosing the
    /// role already shown does nothing.
    /// </summary>
    public void SelectRoleMan(string name)
    {
        GameAudioManager.PlayAudio("ui_select_map");
        // Saves the previous index so its button can be shrunk back below.
        lroleId = roleId;
        if (lroleId != int.Parse(name))
        {
            roleInfo = LocalDataService.GetStRoleById(int.Parse(name) + 1);
            roleId = int.Parse(name);
            this["rolename"].Set(names[int.Parse(name)].ToString());
            this["type0"].Set(string.Format("type{0}",roleId));
            if ((roleId+1) == 2)
            {
                GameAudioManager.PlayAudio("uirole2");
            }
            else if ((roleId+1) == 3)
            {
                GameAudioManager.PlayAudio("uirole3");
            }
            else
            {
                GameAudioManager.PlayAudio("uirole1");
            }
            // The previous role's button shrinks to 0.8 scale and the new one grows to 1, each
            // over 0.1 seconds.
            UIManager.PanelTweenScale(this[string.Format("role{0}", lroleId)].target.gameObject, 0.1f, Vector3.one, new Vector3(0.8f, 0.8f, 1f));
            UIManager.PanelTweenScale(this[string.Format("role{0}", roleId)].target.gameObject, 0.1f, new Vector3(0.8f, 0.8f, 1f), Vector3.one);
            lroleId = roleId;
            UpdateRoleInfo();
        }
    }

    /// <summary>
    /// Uses roleInfo, so callers set roleInfo first.
    /// </summary>
    void UpdateRoleInfo()
    {
        skills = new int[] { roleInfo.skill1, roleInfo.skill2 };

        roleSkillInfo1 = LocalDataService.GetRoleSkillInfoById(skills[0]);
        this["content1"].Set(roleSkillInfo1.intro.ToString());
        this["skilltitle1"].Set(roleSkillInfo1.name);

        this["skill1"].Set(string.Format("skill{0}",roleInfo.skill1));

        roleSkillInfo2 = LocalDataService.GetRoleSkillInfoById(skills[1]);
        this["content2"].Set(roleSkillInfo2.intro.ToString());
        this["skilltitle2"].Set(roleSkillInfo2.name);

        this["skill2"].Set(string.Format("skill{0}",roleInfo.skill2));

        this["intro"].Set(roleInfo.intro);

        // Stats are stored as percentages and shown as fractions: ap 75 displays as 0.75.
        this["apexp"].Set(roleInfo.ap / 100f);
        this["atexp"].Set(roleInfo.at / 100f);
        this["ashexp"].Set(roleInfo.ash / 100f);
    }

    public void RandomTeamName()
    {
        // The int overload of Random.Range excludes its upper bound, so each index is 0–9, giving
        // 100 possible names.
        int i = Random.Range(0, 10);
        int j = Random.Range(0, 10);
        this["teamname"].Set(string.Format("{0}{1}", bname[i], lname[j]));
    }

    public void ConfirmRoleMan()
    {
        GameAudioManager.PlayAudio("ui_button");
        // Continues only if the label no longer holds its placeholder text; otherwise a message
        // box asks for a name.
        if (this["teamname"].target.GetComponent<UILabel>().text != "输入车队名称")
        {
            UIManager.instance.playerInfo.teamname = this["teamname"].target.GetComponent<UILabel>().text;
            UIManager.instance.playerInfo.roleid = roleId + 1;
            UIManager.instance.playerInfo.selectroleid = roleId + 1;

            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

            // The chosen role is unlocked, owned and set to level 1, saved, then read back so
            // StartGame gets the stored record.
            hasRoleInfo = LocalDataService.GetDyRoleById(roleId + 1);
            hasRoleInfo.unlock = 1;
            hasRoleInfo.gain = 1;
            hasRoleInfo.level = 1;

            LocalDataService.UpdateDyRole(hasRoleInfo);

            hasRoleInfo = LocalDataService.GetDyRoleById(roleId + 1);

            StMapInfo stmap = LocalDataService.GetStMapInfoById(1);
            DyMapInfo dymap = LocalDataService.GetDyMapInfoById(1);
            // Static car 15 pairs with dynamic car 1 for the first race.
            StCarInfo stcar = LocalDataService.GetStCarInfoById(15);
            DyCarInfo dycar = LocalDataService.GetDyCarInfoById(1);
            StRoleInfo stRole = LocalDataService.GetStRoleById(UIManager.instance.playerInfo.roleid);
            GameManager.StartGame(UIManager.instance.playerInfo, stmap, dymap, stcar, dycar, stRole, hasRoleInfo);
        }
        else
        {
            MessageBoxCtrl.ShowUp("请先输入车队名称", null);
        }
    }
    /// <summary>
    /// Shows the picture list, then hides pic1 to pic4 one every 3 seconds, 12 seconds in all.
    /// After that it marks the slideshow as seen, saves and reloads the player info.
    /// </summary>
    IEnumerator StoryBoard1()
    {
		this["piclist"].Set(true);

        for (int i = 1; i < 4; i++)
        {
            yield return new WaitForSeconds(3);
            this[string.Format("pic{0}",i)].Set(false);
        }
        yield return new WaitForSeconds(3);
        this["pic4"].Set(false);
        UIManager.instance.playerInfo.storyboard1 = 1;
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        GameAudioManager.PlayAudio("role1");
    }    
}
