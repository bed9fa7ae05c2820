/*
 * Runs a swipeable carousel of role cards using nine fixed slots, held as positions in lPos and
 * scales in lSos. Slot 4 is the centre, and slots 0 and 8 are parked off-screen. roleId is the
 * number of the centred card, which is the menu's role id plus 3, so role data sits at array index
 * roleId - 4. Swipes seen in Update call OptRoleInfo, which tweens eight cards one slot and shifts
 * roleId. The panel is shown or hidden by an instant tween between y 0 and y 1500.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainOptRoleUICtrl : GameCtrlBase
{
	public static MainOptRoleUICtrl instance;

	private StRoleInfo[] stroleInfos;

	private DyRoleInfo[] dyroleInfos;

	/// <summary>
	/// Number of the centred card. 4 is the first role and dyroleInfos.Length + 3 is the last, and
	/// these are the limits OptRoleInfo checks.
	/// </summary>
	public int roleId = 4;

	/// <summary>
	/// Slot x positions run from +1000 down to -1000. A card numbered index sits in slot index -
	/// roleId + 4.
	/// </summary>
	private List<Vector3> lPos;

	/// <summary>
	/// Scales that match each lPos slot: full size at the centre and at both off-screen ends,
	/// smaller towards the sides.
	/// </summary>
	private List<Vector3> lSos;

	public float initPosX;

	public bool isOptRole;

	/// <summary>
	/// Kept equal to roleId - 4 by InitOptSelectRole and OptRoleInfo. The left-step loop uses it as
	/// its lowest card.
	/// </summary>
	private int moveNum;

	public static GameObject OpenMainOptRoleUICtrl(GameObject parent)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainRoleUI/MainOptRoleUIPanel"));
		go.name = "MainOptRoleUIPanel";
		MainOptRoleUICtrl ctrl = go.GetComponent<MainOptRoleUICtrl>();
		ctrl.onDismiss = new Action(ctrl.MainOptRoleUIDismiss);
		UIManager.panels.Add(go);
		ctrl.Init();
		return go;
	}

	protected override void Init()
	{
		MainOptRoleUICtrl.instance = this;
		this.stroleInfos = LocalDataService.GetAllStRoleInfo();
		this.dyroleInfos = LocalDataService.GetAllDyRoleInfo();
		this.lPos = new List<Vector3>();
		this.lSos = new List<Vector3>();
		this.lPos.Add(Vector3.right * 1000f);
		this.lPos.Add(Vector3.right * 610f);
		this.lPos.Add(Vector3.right * 400f);
		this.lPos.Add(Vector3.right * 215f);
		this.lPos.Add(Vector3.zero);
		this.lPos.Add(Vector3.right * -215f);
		this.lPos.Add(Vector3.right * -400f);
		this.lPos.Add(Vector3.right * -610f);
		this.lPos.Add(Vector3.right * -1000f);
		this.lSos.Add(Vector3.one);
		this.lSos.Add(new Vector3(0.65f, 0.65f, 0.65f));
		this.lSos.Add(new Vector3(0.75f, 0.75f, 0.75f));
		this.lSos.Add(new Vector3(0.85f, 0.85f, 0.85f));
		this.lSos.Add(Vector3.one);
		this.lSos.Add(new Vector3(0.85f, 0.85f, 0.85f));
		this.lSos.Add(new Vector3(0.75f, 0.75f, 0.75f));
		this.lSos.Add(new Vector3(0.65f, 0.65f, 0.65f));
		this.lSos.Add(Vector3.one);
		// The slot lists must be filled before this call, because InitOptSelectRole lays the cards
		// out from them. It also sets roleId, which UpdateRoleInfo then reads.
		this.OpenMainOptRoleUI();
		this.UpdateRoleClosed();
		this.UpdateRoleInfo(this.roleId);
		base.Init();
	}

	private void Update()
	{
		if (Input.touchCount == 0)
		{
			return;
		}
		if (Input.GetTouch(0).phase == TouchPhase.Began && this.isOptRole)
		{
			this.initPosX = Input.mousePosition.x;
		}
		if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
		{
			if (this.isOptRole)
			{
				// Only a move of more than 30 pixels counts as a swipe. Moving right by 80 calls
				// OptRoleInfo("1") and moving left calls "-1"; shorter moves just reset initPosX.
				if (Mathf.Abs(Input.mousePosition.x - this.initPosX) > 30f)
				{
					if (Input.mousePosition.x - this.initPosX > 0f)
					{
						this.OptRoleInfo("1");
					}
					else if (Input.mousePosition.x - this.initPosX < 0f)
					{
						this.OptRoleInfo("-1");
					}
				}
				this.initPosX = 0f;
			}
		}
	}

	public void OptRoleInfo(string id)
	{
		if (int.Parse(id) < 0)
		{
			if (this.roleId > 4)
			{
				// roleId is lowered before the loop because LMoveRoleInfo measures slots from the
				// new centre. Going from 6 to 5 moves cards 9 down to 2: card 2 goes from slot 0
				// to 1 and card 9 from slot 7 to 8.
				this.roleId += int.Parse(id);
				for (int i = this.roleId + 4; i > this.moveNum - 1; i--)
				{
					this.LMoveRoleInfo(i);
					if (i == this.roleId)
					{
						this.UpdateRoleInfo(this.roleId);
						this[(i >= 10) ? string.Format("role{0}", i) : string.Format("role0{0}", i)].Set(5);
					}
					else
					{
						this[(i >= 10) ? string.Format("role{0}", i) : string.Format("role0{0}", i)].Set(3);
					}
				}
				if (this.roleId == 4)
				{
					this["rarrow"].Set(false);
				}
				else
				{
					if (!this["larrow"].target.gameObject.activeSelf)
					{
						this["larrow"].Set(true);
					}
					if (!this["rarrow"].target.gameObject.activeSelf)
					{
						this["rarrow"].Set(true);
					}
				}
				this.moveNum--;
			}
		}
		else if (this.roleId < this.dyroleInfos.Length + 3)
		{
			// Here roleId is raised only after the loop, since RMoveRoleInfo measures from the old
			// centre. From 4, cards 1 to 8 each move one slot towards +x, and card 5 reaches the
			// centre slot.
			for (int j = this.roleId - 3; j < this.roleId + 5; j++)
			{
				this.RMoveRoleInfo(j);
				if (j == this.roleId + 1)
				{
					this.UpdateRoleInfo(j);
					this[(j >= 10) ? string.Format("role{0}", j) : string.Format("role0{0}", j)].Set(5);
				}
				else
				{
					this[(j >= 10) ? string.Format("role{0}", j) : string.Format("role0{0}", j)].Set(3);
				}
			}
			this.roleId += int.Parse(id);
			if (this.roleId == this.dyroleInfos.Length + 3)
			{
				this["larrow"].Set(false);
			}
			else
			{
				if (!this["rarrow"].target.gameObject.activeSelf)
				{
					this["rarrow"].Set(true);
				}
				if (!this["larrow"].target.gameObject.activeSelf)
				{
					this["larrow"].Set(true);
				}
			}
			this.moveNum++;
		}
	}

	public void RMoveRoleInfo(int index)
	{
		this["mask"].Set(true);
		string name = (index >= 10) ? string.Format("role{0}", index) : string.Format("role0{0}", index);
		// The card moves one slot towards lPos[0], that is towards +x, over 0.3 seconds. The mask
		// stays set until the position tween's completion callback clears it.
		UIManager.PanelTweenPosition(this[name].target.gameObject, 0.3f, this.lPos[index - this.roleId + 4], this.lPos[index - this.roleId + 3], delegate()
		{
			this["mask"].Set(false);
		});
		UIManager.PanelTweenScale(this[name].target.gameObject, 0.3f, this.lSos[index - this.roleId + 4], this.lSos[index - this.roleId + 3], null);
	}

	public void LMoveRoleInfo(int index)
	{
		this["mask"].Set(true);
		string name = (index >= 10) ? string.Format("role{0}", index) : string.Format("role0{0}", index);
		// This is the reverse of RMoveRoleInfo: the card goes from slot index - roleId + 3 to the
		// next slot towards -x. It expects roleId to have been lowered already.
		UIManager.PanelTweenPosition(this[name].target.gameObject, 0.3f, this.lPos[index - this.roleId + 3], this.lPos[index - this.roleId + 4], delegate()
		{
			this["mask"].Set(false);
		});
		UIManager.PanelTweenScale(this[name].target.gameObject, 0.3f, this.lSos[index - this.roleId + 3], this.lSos[index - this.roleId + 4], null);
	}

	private void UpdateRoleInfo(int roleId)
	{
		// Card 4 reads element 0. The stats are divided by 19, 19 and 21, so an ap of 19 gives 1.
		this["rolecolor"].Set(this.dyroleInfos[roleId - 4].color);
		this["apexp"].Set(this.stroleInfos[roleId - 4].ap / 19f);
		this["atexp"].Set(this.stroleInfos[roleId - 4].at / 19f);
		this["ashexp"].Set(this.stroleInfos[roleId - 4].ash / 21f);
	}

	public void MainOptRoleUIDismiss()
	{
		UIManager.PanelTweenPosition(base.gameObject, 0f, Vector3.zero, new Vector3(0f, 1500f, 0f), null);
	}

	public void OpenMainOptRoleUI()
	{
		UIManager.PanelTweenPosition(base.gameObject, 0f, new Vector3(0f, 1500f, 0f), Vector3.zero, null);
		MainMenuUICtrl.instance.CloseMainMenuUI();
		this.InitOptSelectRole();
	}

	public void InitOptSelectRole()
	{
		// Menu role ids are shifted by 3 to get card numbers. The id comes from MainMenuUICtrl
		// while the main menu is active and from MainRoleUICtrl otherwise.
		this.roleId = ((!MainMenuUICtrl.instance.isMainMenu) ? (MainRoleUICtrl.instance.roleId + 3) : (MainMenuUICtrl.instance.roleId + 3));
		this.moveNum = this.roleId - 4;
		for (int i = 0; i < this["optrole"].target.transform.childCount; i++)
		{
			Transform card = this["optrole"].target.transform.GetChild(i);
			// Children at or before roleId - 4 park in slot 0, the next seven fill slots 1 to 7,
			// and later ones park in slot 8. With roleId 4, child 4 lands in the centre slot and
			// gets depth 5.
			if (i <= this.roleId - 4)
			{
				card.localPosition = this.lPos[0];
				card.localScale = this.lSos[0];
			}
			else if (i > this.roleId - 4 && i < this.roleId + 4)
			{
				card.localPosition = this.lPos[i - (this.roleId - 4)];
				card.localScale = this.lSos[i - (this.roleId - 4)];
				if (i == this.roleId)
				{
					card.GetComponent<UIPanel>().depth = 5;
				}
			}
			else
			{
				card.localPosition = this.lPos[8];
				card.localScale = this.lSos[8];
			}
		}
		if (this.roleId == 4)
		{
			this["rarrow"].Set(false);
		}
		else
		{
			if (!this["rarrow"].target.gameObject.activeSelf)
			{
				this["rarrow"].Set(true);
			}
			if (!this["larrow"].target.gameObject.activeSelf)
			{
				this["larrow"].Set(true);
			}
		}
		this.isOptRole = true;
	}

	private void UpdateRoleClosed()
	{
		this.dyroleInfos = LocalDataService.GetAllDyRoleInfo();
		for (int i = 0; i < this.dyroleInfos.Length; i++)
		{
			// For each owned role (gain 1), sprites 1 and 4 of the card named i + 4 are turned
			// off, but only when that card holds exactly six sprites.
			if (this.dyroleInfos[i].gain == 1)
			{
				string name = ((i + 4 >= 10) ? string.Format("role{0}", i + 4) : string.Format("role0{0}", i + 4));
				UISprite[] sprites = this[name].target.gameObject.GetComponentsInChildren<UISprite>();
				if (sprites.Length == 6)
				{
					sprites[4].gameObject.SetActive(false);
					sprites[1].gameObject.SetActive(false);
				}
			}
		}
	}

	public void CloseedMainOptRoleUI()
	{
		UIManager.PanelTweenPosition(base.gameObject, 0f, new Vector3(0f, 1500f, 0f), Vector3.zero, null);
	}

	public void CloseMainOptRoleUI()
	{
		this.isOptRole = false;
		UIManager.PanelTweenPosition(base.gameObject, 0f, Vector3.zero, new Vector3(0f, 1500f, 0f), null);
		MainMenuUICtrl.instance.OpenMainMenuUI();
		MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
		MainMenuUICtrl.instance.UpdateCombatnum();
	}

	public void OpenRoleUI(string name)
	{
		// The parsed number becomes roleId directly, without the +3 shift that InitOptSelectRole
		// applies.
		this.roleId = int.Parse(name);
		this.isOptRole = false;
		if (MainRoleUICtrl.instance != null)
		{
			base.Dismiss();
			MainRoleUICtrl.instance.OpenMainRoleUI();
		}
		else
		{
			base.Dismiss();
			MainRoleUICtrl.OpenMainRoleUICtrl(UIManager.instance.ui, null);
		}
		base.StartCoroutine(UIManager.instance.CutoverBg());
	}
}
