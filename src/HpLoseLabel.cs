/*
 * Spawns the HpLoseLabel prefab under a parent and writes the given damage value into its damage
 * widget.
 */
using UnityEngine;

public class HpLoseLabel : GameCtrlBase
{
	private int damage;
	public static GameObject OpenHpLoseLabel(GameObject parent, int _damage){
		GameObject go = NGUITools.AddChild (parent, Resources.Load<GameObject> ("MainGameUI/HpLoseLabel"));
		go.name = "HpLoseLabel";
		HpLoseLabel ctrl = go.GetComponent<HpLoseLabel> ();
		// Damage must be set before Init, because Init reads it to fill the label.
		ctrl.damage = _damage;
		ctrl.Init ();
		return go;
	}
	protected override void Init ()
	{
		this ["damage"].Set (damage);
		base.Init ();
	}
}
