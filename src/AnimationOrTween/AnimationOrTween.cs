using UnityEngine;


namespace AnimationOrTween
{
	/// <summary>
	/// 正向、反向、根据条件选择的方向
	/// </summary>
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }

	/// <summary>
	/// 自定义动画的激活条件
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,              // 该对象必须激活并且播放动画
		IgnoreDisabledState = 2,         // 即使该对象没有激活也强制执行动画
	}

	/// <summary>
	/// 自定义动画执行完之后的状态
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,        // 动画在反向执行之后会设置非激活
		DoNotDisable = 0,                // 动画执行之后不会被设置非激活
		DisableAfterForward = 1,         // 动画在正向执行之后会设置非激活
	}

	/// <summary>
	/// 激活自定义动画的UI事件
	/// </summary>
	public enum Trigger
	{
		/* OnActivate当前GameObject可见就调用该GameObject上的脚本方法 */
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		/* OnClick当鼠标选中当前GameObject并且按下鼠标触发 */
		OnClick = 0,
		OnDoubleClick = 10,
		/* 鼠标选中当前GameObject但是没有按下鼠标触发 */
		OnHover = 1,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		/* 鼠标选中并且按下鼠标时触发*/
		OnPress = 2,
		OnPressTrue = 5,
		OnPressFalse = 6,
		/* 鼠标选中即触发该脚本方法 */
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
