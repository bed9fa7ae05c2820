using UnityEngine;

public class HpLoseLabel : GameCtrlBase
{
	private int damage;
	/// <summary>
	/// Creates the label under parent and stores the damage before Init, because Init reads that
	/// value to fill the text.
	/// </summary>
	public static GameObject OpenHpLoseLabel(GameObject parent, int _damage){
		GameObject o = NGUITools.AddChild (parent, Resources.Load<GameObject> ("MainGameUI/HpLoseLabel"));
		o.name = "HpLoseLabel";
		HpLoseLabel ctrl = o.GetComponent<HpLoseLabel> ();
		ctrl.damage = _damage;
		ctrl.Init ();
		return o;
	}
	protected override void Init ()
	{
		this ["damage"].Set (damage);
		base.Init ();
	}
}
