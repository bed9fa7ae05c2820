/*
 * Builds one inventory cell. The static factory instantiates the DepotChild prefab under a parent
 * and copies the category, count, type and kind into the component. Init then picks the frame and
 * icon sprites from those values, and the factory names the object after them. SelectItem hands
 * that object name to the callback given at creation, so the receiver has to read the category,
 * kind and depot index back out of the name.
 */
using System;
using UnityEngine;

/// <summary>
/// 库存中各个类型的单个显示
/// </summary>
public class DepotChildItem : GameCtrlBase 
{
    /// <summary>
    /// Receives this cell's GameObject name on click; in this class it is set only by the factory.
    /// </summary>
    private System.Action<string> selectItem;
	
	//数量
	private int num;
	//当前选择类型
	private int index;
	//type：1普通赛车，2解锁赛车，3道具
	private string type;
	//redguangfid：redguangSquareid 1皮肤，2，称号等
	//car:carid
	//item kinds
	private int kinds;
	
	public static GameObject OpenDepotChildCtrl(GameObject parent,System.Action<string> _selectItem,int _index,int _depotIndex,string _type, int _num,int _kinds)
    {
        GameObject ui = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainDepotUI/DepotChild"));
        DepotChildItem ctrl = ui.GetComponent<DepotChildItem>();
        ctrl.selectItem = _selectItem;
		ctrl.index = _index;
		ctrl.num = _num;
		ctrl.type = _type;
		ctrl.kinds = _kinds;

        // The fields have to be set before Init, which reads index, kinds, type and num to choose
        // the sprites and the count label.
        ctrl.Init();
        // Example: index 3, kinds 2 and depot index 7 give "3_depot_2_7", the string SelectItem
        // later passes to the callback.
        ui.name = string.Format("{0}_depot_{1}_{2}", _index, _kinds, _depotIndex);
        return ui;
    }
	protected override void Init()
    {
		//底框
        if(index==3)
		{
			// Category 3 always uses the fixed "frame_G" frame, while the others build the frame
			// name from the type string, e.g. type "2" gives "frame_2"; both branches size it to
			// 172x116.
			this["sprite0"].target.GetComponent<UISprite>().width = 172;
			this["sprite0"].target.GetComponent<UISprite>().height = 116;
			this["sprite0"].Set("frame_G");
		}
		else
		{
			this["sprite0"].target.GetComponent<UISprite>().width = 172;
			this["sprite0"].target.GetComponent<UISprite>().height = 116;
			this["sprite0"].Set(string.Format("frame_{0}", type));
		}
		

		if (index == 1)
		{
			// Kinds 1 and 2 have their own square icon, and every other kind falls back to the
			// item3 icon.
			if (kinds == 1||kinds==2)
			{
				this["sprite1"].Set(string.Format("Square_item{0}_0",kinds));
			}
			else
			{
				this["sprite1"].Set("Square_item3_0");
			}
		}
		else if (index == 2)
		{
			this["sprite1"].Set(string.Format("car_soul{0}",kinds));
		}
		else if (index == 3)
		{
			this["sprite1"].Set(string.Format("daoju{0}",kinds));
			// Kinds 1 to 3 get fixed sizes, kinds above 3 take their atlas size through
			// MakePixelPerfect, and kinds below 1 keep the prefab size.
			if(kinds==1)
			{
				this["sprite1"].target.GetComponent<UISprite>().width = 280;
				this["sprite1"].target.GetComponent<UISprite>().height = 235;
			}
			if(kinds==2)
			{
				this["sprite1"].target.GetComponent<UISprite>().width = 260;
				this["sprite1"].target.GetComponent<UISprite>().height = 210;
			}
			if(kinds==3)
			{
				this["sprite1"].target.GetComponent<UISprite>().width = 230;
				this["sprite1"].target.GetComponent<UISprite>().height = 180;
			}
			if(kinds>3)
			{
				this["sprite1"].target.GetComponent<UISprite>().MakePixelPerfect();
			}
		}
		this["lbnum"].Set(num);

        base.Init();
    }

    public void SelectItem()
    {
        // Sends the name built by the factory, not the type or kind fields.
        this.selectItem(base.name);
    }
}
