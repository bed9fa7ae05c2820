/*
 * Shows one message box prefab under the static parent and wires its OK and close buttons to
 * caller callbacks. Each ShowUp overload first calls the one-argument ShowUp, which closes any box
 * already tracked, loads the prefab from Resources, stores its component in the static instance
 * and sets the message text. The overload then sets labels and callbacks and repositions the grid.
 * parent must be assigned before the first ShowUp.
 */
using System;
using UnityEngine;

public class MessageBoxCtrl : GameCtrlBase
{

    public static GameObject parent;

    private Action OnOkBtn;
    private Action OnCloseBtn;
    public UIGrid _grid;
    /// <summary>
    /// Only the most recently shown box is tracked here, so a new ShowUp call closes the previous
    /// one first.
    /// </summary>
    static public MessageBoxCtrl instance = null;
    public static void ShowUp(string msg)
    {
        if (instance)
        {
            instance.Close();
        }

        var messageboxgo = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/MessageBox"));
        instance = messageboxgo.GetComponent<MessageBoxCtrl>();
        instance["messagelb"].Set(msg);
    }

    static public void ShowUp(string msg, Action OnOk)
    {
        ShowUp(msg);
        // The close button entry is given false and OnCloseBtn stays null, so this overload sets
        // up only the OK choice.
        instance["CloseBtn"].Set(false);
        instance.OnOkBtn = OnOk;
        instance._grid.Reposition();
    }

    static public void ShowUp(string msg, Action OnOk, Action OnClose)
    {
        ShowUp(msg);

        instance.OnOkBtn = OnOk;
        instance.OnCloseBtn = OnClose;
        instance._grid.Reposition();
    }

    static public void ShowUp(string msg, string OkBtn, Action OnOk)
    {
        ShowUp(msg);
        instance["CloseBtn"].Set(false);
        instance["OkBtnLabel"].Set(OkBtn);
        instance.OnOkBtn = OnOk;
        instance._grid.Reposition();
    }

    static public void ShowUp(string msg, string OkBtn, Action OnOk, string CloseBtn, Action OnClose)
    {
        ShowUp(msg);
        GameAudioManager.PlayAudio("ui_button");
        // spacingX on the OK button's label is set to 0 only when the OK text contains this
        // substring.
        if (OkBtn.Contains("升级"))
        {
            instance["OkBtn"].target.GetComponentInChildren<UILabel>().spacingX = 0;
        }
        instance["OkBtnLabel"].Set(OkBtn);
        instance["CloseBtnLabel"].Set(CloseBtn);
        instance.OnOkBtn = OnOk;
        instance.OnCloseBtn = OnClose;
        instance._grid.Reposition();
    }

    void Start()
    {

    }
    public void OkButton()
    {
        // With no callback stored, the button just closes the box.
        if (OnOkBtn != null)
        {
            OnOkBtn();
        }
        this.Close();

    }
    public void CloseButton()
    {
        if (OnCloseBtn != null)
        {
            OnCloseBtn();
        }
        this.Close();
    }
    protected override void Init()
    {
        base.Init();
    }
    public override void Close()
    {
        base.Close();
    }
}
