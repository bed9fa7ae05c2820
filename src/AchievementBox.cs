/*
 * Shows an achievement popup built from a prefab under a given parent, with a close callback and
 * the achievement it displays. Init raises the static isShow flag and starts a staged reveal. The
 * title appears after 0.2 s, then the content label with the achievement text, then the button and
 * firework, each step 0.15 s apart. The title and content each get a flash sized to their label.
 * Close, also reached through OpenAchievementUI, clears the flag.
 */
using UnityEngine;
using System.Collections;

public class AchievementBox : GameCtrlBase
{
    Achievement achievement;
    /// <summary>
    /// Static, so other code can tell whether a popup is open; true from Init until Close.
    /// </summary>
    public static bool isShow = false;
    #region  创建UI
    public static GameObject OpenAchievementBox(GameObject _parent, System.Action _onClose, Achievement _achievement)
    {

        GameObject go = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/AchievementBox"));

        go.name = "AchievementBox";

        AchievementBox ctrl = go.GetComponent<AchievementBox>();
        ctrl.onClose = _onClose;
        ctrl.achievement = _achievement;
        ctrl.Init();

        return go;
    }
    #endregion
    protected override void Init()
    {
        isShow = true;
        StartCoroutine(UIAnim());
        base.Init();
    }

    private IEnumerator UIAnim()
    {
        yield return new WaitForSeconds(0.2f);
        this["title"].Set(true);
        FlashCtrl.OpenFlash(this["title"].target.gameObject, 20+this["title"].target.GetComponent<UILabel>().width / 2, 1, FlashCtrl.FlashType.center);
        yield return new WaitForSeconds(0.15f);
        this["content"].Set(true);
        this["content"].target.GetComponent<UILabel>().text = achievement.content;
        FlashCtrl.OpenFlash(this["content"].target.gameObject, 20+this["content"].target.GetComponent<UILabel>().width/2, 1, FlashCtrl.FlashType.center);
        yield return new WaitForSeconds(0.15f);
        this["button"].Set(true);
        this["firework"].Set(true);
    }
    
    public void OpenAchievementUI()
    {
        MainMenuUICtrl.instance.OpenAchievementUI();
        Close();
    }
    public override void Close()
    {
        isShow = false;
        base.Close();
    }

}
