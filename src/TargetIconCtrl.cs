/*
 * Places an icon on the minimap for one car and keeps it on that car's position and heading.
 * OpenTargetIcon instantiates the prefab, binds the car, and then calls Init, which picks the
 * icon's look depending on whether the car is the player's.
 */
using UnityEngine;

public class TargetIconCtrl :GameCtrlBase {
	private CarBase car;
    public static TargetIconCtrl OpenTargetIcon(GameObject parent, CarBase _car)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MiniMap/Target"));
        go.name = "Target";
        TargetIconCtrl tc = go.GetComponent<TargetIconCtrl>();

        tc.car = _car;
		tc.Init ();
        return tc;
    }

    protected override void Init()
    {
		// The player's car gets texture Map_car1 at height 500 and scale 150, while other cars get
		// Map_car2 at height 450 and scale 120, so the player's icon sits higher and is larger.
		if (car == GameManager.currentCar) {
						this ["icon"].target.renderer.material.mainTexture = Resources.Load<Texture> ("MiniMap/Map_car1");
						this ["icon"].target.transform.localPosition = new Vector3 (0, 500, 0);
						this ["icon"].target.transform.localScale = new Vector3(150,150,0);
				} else {
			this["icon"].target.renderer.material.mainTexture = Resources.Load<Texture> ("MiniMap/Map_car2");
			this ["icon"].target.transform.localPosition = new Vector3 (0, 450, 0);
			this["icon"].target.transform.localScale = new Vector3(120,120,0);
				}
		base.Init();
    }

    void LateUpdate()
    {
        // Once the car is dead, the icon stays at its last position and yaw.
        if (!car.isDead) {
            this.transform.localPosition = car.transform.localPosition;
            this.transform.localEulerAngles = new Vector3 (0, car.transform.localEulerAngles.y, 0);
        }
    }
}
