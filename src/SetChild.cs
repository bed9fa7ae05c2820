/*
 * Runs the settings panel: tab switching, sound and music toggles, closing the panel and Android
 * exit and more-games calls. Handlers take button names whose fifth character (index 4) is a
 * digit. That digit picks the tab, the toggle or the action, so names shorter than five characters
 * throw. lastHit holds the current tab digit. The sound and music fields mirror UIManager's locks
 * once tab 1 has been opened.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetChild : GameCtrlBase
{
    /// <summary>
    /// Set by Init to the panel opened last.
    /// </summary>
    public static SetChild instance;

    /// <summary>
    /// Digit of the selected tab; "0" means no tab has been chosen yet.
    /// </summary>
    string lastHit = "0";
    private static Dictionary<string, int> jr;
    private static Dictionary<string, int> js;
    private int sound;
    private int music;

    public static GameObject OpenSetChildCtrl(GameObject parent)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/SetChild"));
        go.name = "SetChild";
        var self = go.GetComponent<SetChild>();
        self.Init();
        return go;
    }
    protected override void Init()
    {
            instance = this;
            lastHit = "0";
            this["btn_1"].target.GetComponent<UISprite>().color = Color.gray;
            this["btn_2"].target.GetComponent<UISprite>().color = Color.gray;

            this["aboutus"].Set("游戏中文名称：《车神联盟-横冲直撞》\n应用类型：赛车游戏\n公司名称：示例网络科技有限公司\n客服电话：000-0000-0000\n当前版本号：2.1\n免责声明 :\n本游戏版权归示例网络科技有限公司所有，游戏中的文字、图片等内容均为游戏版权所有者的个人态度或立场。");
            this["moregame"].Set(false);
            base.Init();
    }

    /// <summary>
    /// Start runs after Init and resets the tab state again before the first frame.
    /// </summary>
    void Start()
    {
        lastHit = "0";
        this["btn_1"].target.GetComponent<UISprite>().color = Color.gray;
        this["btn_2"].target.GetComponent<UISprite>().color = Color.gray;
    }

    void Update()
    {

    }
    /// <summary>
    /// 选择游戏配置项
    /// </summary>
    /// <param name="name"></param>
    public void ChooseItem(string name)
    {
        if (name.Substring(4, 1) != lastHit)
        {
            this[string.Format("btn_{0}", lastHit)].target.GetComponent<UISprite>().color = Color.gray;
            this[string.Format("btn_{0}", lastHit)].Set(1);

            this[string.Format("btn_{0}", name.Substring(4, 1))].target.GetComponent<UISprite>().color = Color.white;
            this[string.Format("btn_{0}", name.Substring(4, 1))].Set(2);

            this[string.Format("item{0}", name.Substring(4, 1))].Set(true);
            this[string.Format("item{0}", lastHit)].Set(false);

            lastHit = name.Substring(4, 1);
        }

        if (name.Substring(4, 1).Equals("1"))
        {
            // A true lock shows "on" and stores 0, so 0 means the sound or music is currently on.
            this["btns0"].Set(UIManager.SoundLock ? "on" : "off");
            sound = UIManager.SoundLock ? 0 : 1;
            this["btnm1"].Set(UIManager.MusicLock ? "on" : "off");
            music = UIManager.MusicLock ? 0 : 1;
        }
    }
    
    /// <summary>
    /// Flips sound ("0") or music ("1") between on and off, writes the new state to playerInfo and
    /// UIManager, saves it and updates the background music volume.
    /// </summary>
    public void MusciCtr(string name)
    {
        switch (name.Substring(4, 1))
        {
            case "0":
                if (sound == 0)
                {
                    sound = 1;
                    this["btns0"].Set("off");
                    UIManager.SoundLock = false;
                    UIManager.instance.playerInfo.sound = false;
                }
                else
                {
                    sound = 0;
                    this["btns0"].Set("on");
                    UIManager.SoundLock = true;
                    UIManager.instance.playerInfo.sound =true;
                }
                break;
            case "1":
                if (music == 0)
                {
                    music = 1;
                    this["btnm1"].Set("off");
                    UIManager.MusicLock = false;
                    UIManager.instance.playerInfo.music = false;
                }
                else
                {
                    music = 0;
                    this["btnm1"].Set("on");
                    UIManager.MusicLock = true;
                    UIManager.instance.playerInfo.music = true;
                }
                break;
        }

        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        Openning.UpdateBGMVolume();
    }

    /// <summary>
    /// "0" destroys this panel; "1" calls exitGame on the current Android activity.
    /// </summary>
    public void ApplicationQuit(string name)
    {
        switch (name.Substring(4, 1))
        {
            case "0":
                Destroy(this.gameObject);
                break;
            case "1":
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("exitGame");
					}
				}
                break;
        }
    }
    /// <summary>
    /// Calls MoreGames on the current Android activity through the UnityPlayer class.
    /// </summary>
    public  void MoreGames()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("MoreGames");
            }
        }
    }
}
