/*
 * Controls the 3D main menu panel, its camera and the car model shown in it. Awake stores the
 * static instance, and the static opener registers the panel with UIManager. The other methods
 * restore or reset the camera pose using the lastPos, lastRot and lastFOV held by MainMenuUICtrl.
 * The coroutine swaps in the model for MainMenuUICtrl.instance.carId.
 */
using UnityEngine;
using System.Collections;

public class MainMenu3DUICtrl : GameCtrlBase
{
    public static MainMenu3DUICtrl instance;
    GameObject newCar;

    void Awake()
    {
        instance = this;
    }

    public static GameObject OpenMainMenu3DUICtrl(GameObject parent)
    {
        GameObject mainMenuUI = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/MainMenu3DUIPanel"));
        mainMenuUI.name = "MainMenu3DUIPanel";
        MainMenu3DUICtrl ctrl = mainMenuUI.GetComponent<MainMenu3DUICtrl>();
        UIManager.panels.Add(mainMenuUI);
        ctrl.Init();
        return mainMenuUI;
    }

    protected override void Init()
    {
        base.Init();
    }
    public IEnumerator OpenMainMenu3DCarCtrl()
    {
        // Only the first child is removed, and Destroy takes effect at the end of the frame.
        if (this["carList"].target.transform.childCount > 0)
        {
            Destroy(this["carList"].target.transform.GetChild(0).gameObject);
        }
        newCar = NGUITools.AddChild(this["carList"].target.gameObject, Resources.Load<GameObject>(string.Format("Car/CarModel{0}", MainMenuUICtrl.instance.carId)));

        // The new model waits at 1000 on each axis until its colour is applied after one fixed
        // update, and only then moves to the origin.
        newCar.transform.localPosition = new Vector3(1000, 1000, 1000);

        Destroy(newCar.GetComponent<Rigidbody>());
        newCar.name = MainMenuUICtrl.instance.carId.ToString();
        this["Camera3D"].target.GetComponent<MouseOrbits>().target = newCar.transform;
        yield return new WaitForFixedUpdate();
        MainMenuUICtrl.instance.UpdateCarColor(newCar, LocalDataService.GetDyCarInfoByStId(MainMenuUICtrl.instance.carId));
        newCar.transform.localPosition = Vector3.zero;
    }

    public void OpenMainMenu3DUICtrl()
    {
        gameObject.SetActive(true);
        UIManager.PanelTweenPosition(this["Camera3D"].target.gameObject, 0.2f, new Vector3(-6.3f, 0.6f, -2.6f), MainMenuUICtrl.instance.lastPos,null);
        this["Camera3D"].target.transform.localEulerAngles = MainMenuUICtrl.instance.lastRot;
        this["Camera3D"].target.GetComponent<Camera>().fieldOfView = MainMenuUICtrl.instance.lastFOV;
    }

    public void CloseMainMenu3DUICtrl()
    {
        // A set isMenuToRole flag is consumed and keeps the panel active. In both cases the camera
        // returns to a fixed pose.
        if (MainMenuUICtrl.isMenuToRole)
        {
            MainMenuUICtrl.isMenuToRole = false;
        }
        else
        {
            gameObject.SetActive(false);
        }
        this["Camera3D"].target.transform.localPosition = new Vector3(-5.54f,1.09f,3.2f);
        this["Camera3D"].target.transform.localEulerAngles = new Vector3(-0.60009f,-88.9199f,-5.37106f);
    }

    public void OpenCamera3DCtrl()
    {
        DataRecorder.CarportUI();
     
        MainMenuUICtrl.instance["3dback"].Set(false);
        this["Camera3D"].target.GetComponent<Animation>().Play("CAM1");
    }

    public void CloseCamera3DCtrl()
    {
     
        // Stops the camera's rotation component, then restores the saved position, rotation and
        // field of view.
        this["Camera3D"].target.GetComponent<RotateTarget>().enabled = false;
        this["Camera3D"].target.transform.localPosition = MainMenuUICtrl.instance.lastPos;
        this["Camera3D"].target.transform.localEulerAngles = MainMenuUICtrl.instance.lastRot;
        this["Camera3D"].target.GetComponent<Camera>().fieldOfView = MainMenuUICtrl.instance.lastFOV;
        MainMenuUICtrl.instance["3dback"].Set(false);
       
    }
}
