/*
 * Drives one track item chosen by type: coins, breakable walls, speed-up zones, oil barrels and
 * crash targets. Update pulls coins toward the player while a magnet is active. OnTriggerEnter
 * applies each item's effect when something touches it, updating race counters and UI. Items
 * remove themselves with Destroy, some after a coroutine delay so their effects can play.
 */
using UnityEngine;
using System.Collections;
using System;

public class SceneItemCtrl : MonoBehaviour {

    public ItemType type;
    public CoinType coinType;
    /// <summary>
    /// isAdsorbing, once set, keeps the coin moving toward the car every frame; isCollected marks
    /// an item as used.
    /// </summary>
    bool isCollected;
    bool isAdsorbing;
    float distance;

    public enum ItemType {
        Coin = 0, DestroyWall, SpeedUpZone, OilBarrel, Target, 
    }

    public enum CoinType {
        GoldenCoin = 0, SilverCoin, MetalCoin, Null
    }

    void Update() {
        if (GameManager.currentCar.isDead || !GameManager.isGaming) {
            return;
        }

        if (type == ItemType.Coin && GameManager.currentCar.isMagnet && !isAdsorbing) {
            // Distance is checked only until adsorbing starts; after that the coin is pulled with
            // no further check.
            distance = Vector3.Distance(transform.position, GameManager.currentCar.transform.localPosition);
            if (distance <= SceneItemManager.adsorbDistance) {
                isAdsorbing = true;
            }
        }

        if (isAdsorbing) {
            CoinDisappear();
        }
    }

    void OnTriggerEnter(Collider other) {
        if(!GameManager.isGaming) {
            return;
        }

        // isCollected stops a second trigger from collecting the same item twice.
        if (isCollected) {
            return;
        }

        switch (type) {
            case ItemType.Coin:
                if (other.tag.Equals("Car")) {
                    isCollected = true;
                    // All three coin types pass coin + 1 to ShowGameMoney; this method does not
                    // change RaceManager.coin.
                    switch (coinType) {
                        case CoinType.GoldenCoin:
                            MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin + 1);
                            break;
                        case CoinType.SilverCoin:
                            MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin + 1);
                            break;
                        case CoinType.MetalCoin:
                            MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin + 1);
                            break;
                    }
                    GameAudioManager.PlayAudio("game_get_coin");
					
                    Destroy(gameObject);
                }
                break;
            case ItemType.DestroyWall:
                // The reaction depends on st_id: 8 plays the rail sound only, while 6 and 7 play
                // glass breaking and shatter the wall when the touching collider is tagged
                // "Collider".
                if(GameManager.stMapInfo.st_id == 8) {
                    GameAudioManager.PlayBGM("game_moscow_rail_breaking");
                } else if(GameManager.stMapInfo.st_id == 6 || GameManager.stMapInfo.st_id == 7) {
                    GameAudioManager.PlayBGM("game_glass_breaking");

                    if (type == ItemType.DestroyWall && other.tag.Equals("Collider")) {
                        // Hides child 0 and shows child 1, then pushes each rigidbody under child
                        // 1 back along its own forward axis with force 750. The wall is destroyed
                        // a second later.
                        NGUITools.SetActive(transform.GetChild(0).gameObject, false);
                        NGUITools.SetActive(transform.GetChild(1).gameObject, true);

                        foreach (Rigidbody rd in transform.GetChild(1).GetComponentsInChildren<Rigidbody>()) {
                            rd.AddForce(-rd.transform.forward * 750);
                        }

                        StartCoroutine(DestroyWall());
                    }
                }
                
                // The collider is turned off after any hit, so each wall reacts once even though
                // isCollected is never set.
                collider.enabled = false;
                break;
            case ItemType.SpeedUpZone:
                // Speed-up zones never set isCollected, so the player is counted and boosted on
                // every entry.
                if (other.tag.Equals("Car")) {
                    RaceManager.getSpeedUp++;
                    // These are the map ids whose CalcMission goal counts getSpeedUp.
                    if (GameManager.stMapInfo.id == 9 || GameManager.stMapInfo.id == 13 || GameManager.stMapInfo.id == 17
                        || GameManager.stMapInfo.id == 22 || GameManager.stMapInfo.id == 26) {
                        MainGameUICtrl.instance.ShowMissionProgress(RaceManager.getSpeedUp);
                    }
                    DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject,
                        MainGameUICtrl.TipsType.speedup);

                    if (!EffectManager.isSpeedUpZone) {
                        EffectManager.instance.StartSpeedUpCoroutine();
                    }
                    else {
                        EffectManager.instance.StopSpeedUpCoroutine();
                    }

                    GameAudioManager.PlayBGM("game_item_speedup");
                } else if(other.tag.Equals("CarAI")) {
                    StartCoroutine(other.GetComponent<CarAICtrl>().CarSpeedingUp());
                }
                break;
            case ItemType.OilBarrel:
                if (other.tag.Equals("Car") || other.tag.Equals("CarAI")) {
                    isCollected = true;
                    StartCoroutine(OilBarrelBoom(other));
                }
                break;
            case ItemType.Target:
                // A hit counts from a part named pengzhuang, whose owner is found three parents
                // up, or directly from an object named Car or CarAI. The tag decides which side
                // scores.
                if (other.name.Equals("pengzhuang") || other.name.Equals("Car") || other.name.Equals("CarAI")) {
                    isCollected = true;
                    if (GameManager.gameType == GameManager.GameType.Crash) {
                        StartCoroutine(DestroyTarget());
                        if ((other.name.Equals("pengzhuang") && other.transform.parent.parent.parent.tag.Equals("Car")) || other.name.Equals("Car")) {
                            GameManager.playerCrashItemNum++;
                            GameAudioManager.PlayBGM("game_item_target");
                        } else if ((other.name.Equals("pengzhuang") && other.transform.parent.parent.parent.tag.Equals("CarAI")) || other.name.Equals("CarAI")) {
                            GameManager.aiCrashItemNum++;
                        }
                        MainGameUICtrl.instance.UpdateCrashUI();

                        // The first side to reach 30 hits decides the Crash race, with the player
                        // checked before the AI.
                        if(GameManager.playerCrashItemNum >= 30) {
                            RaceManager.instance.RaceSuccessed();
                        } else if(GameManager.aiCrashItemNum >= 30) {
							RaceManager.failedType = RaceManager.FailedType.Crash;
                            RaceManager.instance.RaceFailed();
                        }
                    }
                }
                break;
        }
    }

    void CoinDisappear() {
        // The frame-scaled Lerp eases the coin toward the car and shrinks it. With deltaTime 0.02,
        // it closes 40% of the gap and loses 20% of its scale each frame.
        transform.position = Vector3.Lerp(transform.position, GameManager.currentCar.transform.position, Time.deltaTime * 20f);
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 10);
    }

    IEnumerator DestroyWall() {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    IEnumerator OilBarrelBoom(Collider other) {
        // Measured from the barrel to the player car, even when an AI car set it off.
        float distance = Vector3.Distance(transform.position, GameManager.currentCar.transform.position);

        // The player takes 20 base damage for its own hit, or 10 when an AI hit is within 5 units.
        // Either way the damage goes to the player car, and none is applied while its shield is
        // on.
        int damage = other.tag.Equals("Car") ? 20 : 10;
        if(other.tag.Equals("Car") || (other.tag.Equals("CarAI") && distance <= 5)) {
            if (!GameManager.currentCar.isShield) {
                if (other.tag.Equals("Car")) {
                    CarCamera.instance.shake = 0.15f;
                    GameAudioManager.PlayBGM("game_item_youtong");
                    GameManager.currentCar.rigidbody.velocity *= 0.85f;
                }
                else if (other.tag.Equals("CarAI") && distance <= 5){
                    CarCamera.instance.shake = 0.1f;
                }

                CarCamera.instance.shakeSwitch = true;

                int tempHp = GameManager.currentCar.curHp;
                // Damage is scaled by damagePassiveBonus and truncated to int, then HP is clamped
                // at 0. Example: 20 × 1.5 = 30, so 25 HP falls to 0.
                GameManager.currentCar.curHp -= (int)(damage * GameManager.currentCar.damagePassiveBonus);
                GameManager.currentCar.curHp = GameManager.currentCar.curHp < 0 ? 0 : GameManager.currentCar.curHp;
                GameManager.currentCar.OnHPChange();
                StartCoroutine(MainGameUICtrl.instance.ShowHpLosingAnim());
                MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
                // Energy is half the HP actually lost, times energyPassiveBonus, divided by 60; HP
                // cut off by the clamp does not count. Example: 20 lost with bonus 1 gives 10/60.
                MainGameUICtrl.instance.ShowGameEnergybar((tempHp - GameManager.currentCar.curHp) * 0.5f * GameManager.currentCar.energyPassiveBonus / 60);
            }
        }

        // This is checked even when no damage was applied, so a car already at 0 HP also starts
        // CarDestroy here.
        if (GameManager.currentCar.curHp <= 0) {
            StartCoroutine(GameManager.currentCar.CarDestroy());
        }

        EffectManager.ShowOilBoomEffect(gameObject);

        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    IEnumerator DestroyTarget() {
        ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
        NGUITools.SetActive(ps.gameObject, false);
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
