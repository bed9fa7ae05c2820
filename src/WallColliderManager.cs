/*
 * Handles cars touching a wall while a game is running. Any body whose name contains Car loses
 * steering and has its Z rotation frozen while in contact, and is released on exit. The body named
 * exactly Car is handled as GameManager.currentCar. It takes hit damage, friction effects and an
 * automatic recover after staying against the wall long enough, timed through recoverStartTime,
 * which OnCollisionEnter sets and OnCollisionExit clears.
 */
using UnityEngine;

public class WallColliderManager : MonoBehaviour
{
    float recoverStartTime;    //Start time of recovery.
    float autoRecoverTime;    //Recovering time.
    Vector3 velocity;
    void OnCollisionEnter(Collision collision)
    {
        if (!GameManager.isGaming)
        {
            return;
        }
        #region 碰撞后自动恢复
        if (collision.rigidbody.name.Contains("Car"))
        {
            collision.transform.GetComponent<CarBase>().steer = 0f;
            collision.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;
        }
        if (collision.rigidbody.name.Equals("Car"))
        {
            GameAudioManager.PlayAudio("game_crash_road");
            //碰撞墙壁HP不会减少
            if (GameManager.stMapInfo.id != 1)
            {
                //光环技能掉血减免判定
                if (!GameManager.currentCar.isShield)
                {
                    GameManager.currentCar.curHp -= (int)((5f)*GameManager.currentCar.damagePassiveBonus);
                }
                GameManager.currentCar.curHp = GameManager.currentCar.curHp < 0 ? 0 : GameManager.currentCar.curHp;
                GameManager.currentCar.OnHPChange();

                StartCoroutine(MainGameUICtrl.instance.ShowHpLosingAnim());
                MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
                MainGameUICtrl.instance.ShowGameEnergybar((2.5f * GameManager.currentCar.energyPassiveBonus / 60f));
                DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject, MainGameUICtrl.TipsType.wall);
                if (GameManager.currentCar.curHp <= 0)
                {
                    StartCoroutine(GameManager.currentCar.CarDestroy());
                }
            }
            recoverStartTime = Time.time;
            // Each wall hit keeps only 80% of the car's velocity.
            collision.rigidbody.velocity *= 0.8f;
        }
        #endregion
    }

    private void OnCollisionStay(Collision collision)
    {
        if (!GameManager.isGaming)
        {
            return;
        }
        if (collision.rigidbody.name.Contains("Car"))
        {
            collision.transform.GetComponent<CarBase>().steer = 0f;
            collision.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;

        }
        if (collision.rigidbody.name.Equals("Car"))
        {
            if (!GameManager.currentCar.isFrict)
            {
                GameManager.currentCar.Frict(collision.contacts[0].point);
            }
            // The friction effect is removed again once tempSpeed drops to 80 or less, even while
            // contact continues.
            if (GameManager.currentCar.tempSpeed <= 80)
            {
                EffectManager.DestroyFrictionEffect();
            }
            #region 碰撞后自动恢复
            autoRecoverTime = Time.time - recoverStartTime;
            // Relative velocity is turned into the current car's local space, so z is the speed
            // along its forward axis.
            velocity = GameManager.currentCar.transform.InverseTransformDirection(collision.relativeVelocity);
            // Recovery needs at least 1.5 s since the last hit and a forward relative speed of at
            // most 1.
            if (autoRecoverTime >= 1.5f && velocity.z <= 1f)
            {
                GameManager.currentCar.RecoverCar();
            }
            #endregion
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (!GameManager.isGaming)
        {
            return;
        }

        if (collision.rigidbody.name.Contains("Car"))
        {
            collision.rigidbody.constraints = RigidbodyConstraints.None;
        }
        if (collision.rigidbody.name.Equals("Car"))
        {
            EffectManager.DestroyFrictionEffect();
            
            #region 碰撞后自动恢复
            // Clearing the timers makes the next hit start a fresh 1.5 s count.
            recoverStartTime = 0f;
            autoRecoverTime = 0f;
            #endregion
        }
    }
}
