/*
 * Opens the licence box. Its shop action closes the box and both main menu UIs, marks the shop as
 * entered from the licence box and opens the shop, whose close callback reopens both menus.
 */
using UnityEngine;

public class LicenceCtrl : GameCtrlBase 
{
    public static GameObject OpenLicenceBoxCtrl(GameObject _parent)
    {
        GameObject go = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/LicenceBox"));
        go.name = "LicenceBox";
        LicenceCtrl ctrl = go.GetComponent<LicenceCtrl>();
        ctrl.Init();
        return go;
    }


    protected override void Init()
    {

        base.Init();
    }

    public void OpenShopUI()
    {
        Close();
        GameAudioManager.PlayAudio("ui_button");
        MainMenuUICtrl.instance.isMainMenu = true;
        MainMenuUICtrl.instance.isEnter3D = false;
        MainMenuUICtrl.instance.CloseMainMenuUI();
        MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
        ShopUI.isLicenceToShop = true;
        ShopUI.OpenShoppUICtrl(UIManager.instance.ui, () => 
        {
            MainMenuUICtrl.instance.OpenMainMenuUI();
            MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
        });
    }
}
