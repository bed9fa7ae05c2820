/*
 * Spawns NPC cars along waypoint paths: each path is the child reached by its index as a string,
 * and the car prefab is picked from id. Awake stores the single instance so other scripts can
 * reach InitNPCCar.
 */
using System.Collections.Generic;

using UnityEngine;

public class NPCSpawnManager : GameCtrlBase {
    public static NPCSpawnManager instance;

	void Awake() {
        instance = this;
    }

    List<Transform> GetWayPoints(int index) {
        Transform[] _allChildrens = this[index.ToString()].target.GetComponentsInChildren<Transform>();
        List<Transform> _allTransformsList = new List<Transform>();
        for (int i = 0; i < _allChildrens.Length; i++) {
            // GetComponentsInChildren also returns the root's own Transform, so it is skipped and
            // only descendants become waypoints, in the order returned.
            if (_allChildrens[i] != this[index.ToString()].target.transform) {
                _allTransformsList.Add(_allChildrens[i]);
            }
        }
        
        return _allTransformsList;
    }

    // 初始化NPC车辆
    public void InitNPCCar(int index, int id) {
        GameObject _go = Tools.LoadDataObject(GameManager.instance["carroot"].target.gameObject, DataType.Car, string.Format("CarNPC{0}", id + 994));
        _go.name = "CarNPC";
        List<Transform> _ts = GetWayPoints(index);
        _go.GetComponent<CarNPCCtrl>().enabled = true;
        _go.GetComponent<CarNPCCtrl>().InitCar(id, _ts, false);
    }
}
