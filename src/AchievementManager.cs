/*
 * Builds and drives the achievement panel. Init loads every achievement, shows how many are
 * complete and creates one AchievementChild row per record: the first 29 go into the level list
 * and the rest into the normal list. Gameplay code shares the static state: UpdateAchievementState
 * records progress and queues newly completed achievements, and OpenAchievementBox shows them one
 * by one. Init picks the opening tab from that queue, then clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AchievementManager : GameCtrlBase
{
    public static AchievementManager instance;
    public static Achievement[] achievements;

    /// <summary>
    /// Holds achievements completed since the queue was last cleared; index points to the next one
    /// OpenAchievementBox will show.
    /// </summary>
    public static List<Achievement> completedAchievements = new List<Achievement>();
    public static int index = 0;
    public static bool isEnterByButton = false;

    private bool isLevel = true;
    private bool firstPanel;

    public static GameObject OpenAchievementPanel(GameObject _parent, Action _onClose)
    {
        GameObject panel = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/AchievementPanel"));
        panel.name = "AchievementPanel";
        AchievementManager ctrl = panel.GetComponent<AchievementManager>();
        ctrl.onClose = _onClose;
        ctrl.Init();
        return panel;
    }

    protected override void Init()
    {
        instance = this;
        achievements = LocalDataService.GetAllAchievements();

        CalcAchievementPoint();
        ShowLevelAchievements();
        ShowNormalAchievements();
        UpdateTopUI();

        // When the panel is not opened through the button, the queue picks the tab. Any queued id
        // up to 29 opens the level tab; otherwise the normal tab opens and the selector moves to
        // it.
        if (!isEnterByButton)
        {
            foreach (Achievement item in completedAchievements)
            {
                if (item.id <= 29)
                {
                    isLevel = true;
                    firstPanel = true;
                    this["levelachievements"].Set(true);
                    this["normalachievements"].Set(false);
                    break;
                }
            }

            if (!firstPanel)
            {
                isLevel = false;
                firstPanel = true;
                this["levelachievements"].Set(false);
                this["normalachievements"].Set(true);
                this["selected"].Set(new Vector3(-383, 235, 0));
            }
        }

        // The queue is emptied every time the panel opens, whether or not its boxes were shown.
        index = 0;
        completedAchievements.Clear();
        base.Init();
    }

    private void CalcAchievementPoint()
    {
        int point = 0;
        foreach (Achievement item in achievements)
        {
            if (item.iscomplete)
                ++point;
        }
        this["point"].Set(point);
    }

    private void ShowLevelAchievements()
    {
        // Needs at least 29 records. Ids are array positions plus one, so indices 0 to 28 are the
        // same achievements as ids up to 29.
        for (int i = 0; i < 29; i++)
            AchievementChild.OpenAchievementChild(this["levelachievements"].target.gameObject, achievements[i], UpdateTopUI);
        this["levelachievements"].target.GetComponent<UIGrid>().Reposition();
    }

    private void ShowNormalAchievements()
    {
        for (int i = 29; i < achievements.Length; i++)
            AchievementChild.OpenAchievementChild(this["normalachievements"].target.gameObject, achievements[i], UpdateTopUI);
        this["normalachievements"].target.GetComponent<UIGrid>().Reposition();
    }

    public void SwtichAchievements(GameObject go)
    {
        GameAudioManager.PlayAudio("ui_button");
        // The tab buttons are named "0" for the level list and "1" for the normal list. A click
        // switches only when it targets the hidden list, and the selector then moves to x -543 or
        // -383.
        if ((go.name.Equals("0") && !isLevel) || (go.name.Equals("1") && isLevel))
        {
            isLevel = !isLevel;
            this["levelachievements"].Set(isLevel);
            this["normalachievements"].Set(!isLevel);
            this["selected"].Set(isLevel ? new Vector3(-543, 235, 0) : new Vector3(-383, 235, 0));
        }
    }

    /// <summary>
    /// id is 1-based into the freshly reloaded array. Ids up to 29, plus 41 and 55 to 60, take num
    /// as absolute progress; other ids add num to the stored value. Progress at or above totalnum
    /// is clamped and completed: adding 8 to 5 of 10 gives 13, which is stored as 10 and queued.
    /// </summary>
    public static void UpdateAchievementState(int id, int num)
    {
        achievements = LocalDataService.GetAllAchievements();

        if (achievements[id - 1].iscomplete)
            return;

        if (id <= 29 || id == 41 || id == 55 || id == 56 || id == 57 || id == 58 || id == 59 || id == 60)
            achievements[id - 1].num = num;
        else
            achievements[id - 1].num += num;

        if (achievements[id - 1].num >= achievements[id - 1].totalnum)
        {
            achievements[id - 1].num = achievements[id - 1].totalnum;//通过多次解锁成就达到超过最大值进行保护
            achievements[id - 1].iscomplete = true;
            completedAchievements.Add(achievements[id - 1]);
        }

        LocalDataService.UpdateAchievement(achievements[id - 1]);
    }

    public void UpdateTopUI()
    {
        this["sp"].Set(UIManager.instance.playerInfo.sp.ToString());
        this["coin"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }

    /// <summary>
    /// Each box's close callback opens the next one. With two queued, the first call shows item 0
    /// and sets index to 1; its callback then shows item 1 with no callback, resets index and
    /// clears the queue. An empty queue shows nothing.
    /// </summary>
    public static void OpenAchievementBox()
    {
        if (index != completedAchievements.Count)
        {
            Achievement achievement = completedAchievements[index];
            ++index;
            if (index != completedAchievements.Count)
                AchievementBox.OpenAchievementBox(UIManager.instance.ui, () => { OpenAchievementBox(); }, achievement);
            else
            {
                index = 0;
                completedAchievements.Clear();
                AchievementBox.OpenAchievementBox(UIManager.instance.ui, null, achievement);
            }
        }
    }

    public override void Close()
    {
        GameAudioManager.PlayAudio("ui_button");
        base.Close();
    }
}
