using System.Collections;
using UnityEngine;

/// <summary>
/// The race's effects, each the prefab "Effects/{name}": sparks where cars rub, the oil-drum blast,
/// and the speed-up zone. The player car makes the drift sparks and sounds (drift, driftBgm,
/// frictionBgm) and keeps them here; CarCtrl removes the drift ones once the drift is over.
/// </summary>
public class EffectManager : MonoBehaviour
{
    public static EffectManager instance;

    public static GameObject drift;

    public static GameObject driftBgm;

    public static GameObject frictionBgm;

    /// <summary>True while a speed-up zone's boost runs.</summary>
    public static bool isSpeedUpZone;

    IEnumerator speedUp;

    void Awake()
    {
        instance = this;
        isSpeedUpZone = false;
    }

    /// <summary>
    /// Ends the player's drift; CarCtrl then removes the drift sparks and sound.
    /// </summary>
    public static IEnumerator DestroyDriftEffect()
    {
        GameManager.currentCar.isDrift = false;
        yield break;
    }

    /// <summary>
    /// Stops the wall-friction sound; the next rub against a wall starts it again.
    /// </summary>
    public static void DestroyFrictionEffect()
    {
        if (frictionBgm != null)
            Destroy(frictionBgm);
        frictionBgm = null;
        GameManager.currentCar.isFrict = false;
    }

    public static IEnumerator ShowFrictByCarEffect(Vector3 point)
    {
        GameObject effect = Show("frictbycar", point);
        yield return new WaitForSeconds(1f);
        Destroy(effect);
    }

    public static void ShowOilBoomEffect(GameObject barrel)
    {
        Destroy(Show("oilboom", barrel.transform.position), 2f);
    }

    public void StartSpeedUpCoroutine()
    {
        speedUp = SpeedUp();
        StartCoroutine(speedUp);
    }

    /// <summary>
    /// Ends the zone; a boost already given to the car runs out by itself.
    /// </summary>
    public void StopSpeedUpCoroutine()
    {
        if (speedUp != null)
            StopCoroutine(speedUp);
        speedUp = null;
        isSpeedUpZone = false;
    }

    IEnumerator SpeedUp()
    {
        isSpeedUpZone = true;
        CarCtrl car = GameManager.currentCar;
        yield return car.StartCoroutine(car.CarSpeedingUp());
        speedUp = null;
        isSpeedUpZone = false;
    }

    static GameObject Show(string name, Vector3 position)
    {
        return (GameObject)Instantiate(Resources.Load<GameObject>("Effects/" + name), position, Quaternion.identity);
    }
}
