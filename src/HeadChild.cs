/*
 * Creates one role-head entry from the "MainRoleUI/head" prefab and adds it to
 * MainRoleUICtrl.rolenames. The entry is named after its id, and a click logs that name and hands
 * it to the callback given at creation.
 */
using System;
using UnityEngine;

public class HeadChild : GameCtrlBase
{
	private Action<string> selectHead;

	private int headId;

	public static GameObject OpenMainRoleChildCtrl(GameObject parent, Action<string> _selectHead, int _headId)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainRoleUI/head"));
		HeadChild ctrl = go.GetComponent<HeadChild>();
		ctrl.selectHead = _selectHead;
		ctrl.headId = _headId;
		MainRoleUICtrl.rolenames.Add(go);
		ctrl.Init();
		return go;
	}

	protected override void Init()
	{
		if (this.headId == 0)
		{
			this.headId = 1;
		}
		// Ids below 10 get a leading zero: 3 gives "role03" and 12 gives "role12". An id of 0 has
		// already been turned into 1 above.
		base.name = ((this.headId >= 10) ? string.Format("role{0}", this.headId) : string.Format("role0{0}", this.headId));
		this["head"].Set("rolehead" + this.headId);
		if (LocalDataService.GetDyRoleById(this.headId).gain == 0)
		{
			this["mask"].Set(true);
			this["lock"].Set(true);
		}
		else
		{
			this["mask"].Set(false);
			this["lock"].Set(false);
		}
		base.Init();
	}

	public void SelectHead()
	{
		DataRecorder.OnRoleHeadClick(base.name);
		this.selectHead(base.name);
	}
}
