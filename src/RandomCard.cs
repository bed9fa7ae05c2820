/*
 * Shows one summoned card that scales in, then flies to a given slot. OpenRandomCardUICtrl creates
 * the prefab under the parent, stores the role data, and calls Init, which fills the card and
 * starts the scale tween. When that tween ends, the closing coroutine raises the panel depth,
 * moves the card to the slot and calls SummonUICtrl.instance.RandomCtr(). Closed starts the same
 * coroutine directly.
 */
using UnityEngine;
using System.Collections;

public class RandomCard : GameCtrlBase
{
    /// <summary>
    /// Points to the card that ran Init last; each new card overwrites it.
    /// </summary>
    public static RandomCard instance;
    int roleId;
    string rolename;
    string color;
    int full;
    Vector3 slot;

    /// <summary>
    /// Fields are set before Init, since Init reads them at once to fill the card; _slot is the local
    /// position the card flies to.
    /// </summary>
    public static GameObject OpenRandomCardUICtrl(GameObject parent, int _roleId, string _name, string _color, int _full,Vector3 _slot)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("SummonUI/RandomCard"));
        go.name = "RandomCardUI";
        go.gameObject.transform.localPosition = new Vector3(0, -150, 0);
        RandomCard ctrl = go.GetComponent<RandomCard>();
        ctrl.roleId = _roleId;
        ctrl.rolename = _name;
        ctrl.color = _color;
        ctrl.full = _full;
        ctrl.slot = _slot;
        ctrl.Init();
        return go;
    }

    protected override void Init()
    {
        instance = this;
        UpdateInfo();
        base.Init();
    }
    void Start()
    {
    }

    void UpdateInfo()
    {
        // The head sprite name comes from roleId, so 12 gives "rolehead12".
        this["rolehead"].Set(string.Format("rolehead{0}", roleId));
        // Only a value of 1 shows the whole role; any other value shows a fragment, with the
        // suffix added to the name and the mask turned on.
        if (full == 1)
        {
            this["rolecolor"].Set(string.Format("frame_{0}", color));
            this["rolename"].Set(string.Format("{0}", rolename));
        }
        else
        {
        this["rolename"].Set(string.Format("{0}碎片", rolename));
        this["rolecolor"].Set(string.Format("frame_{0}", color));
        this["mask"].Set(true);
        }
        // Scales the card from zero to full size over 0.3 seconds; the closing step starts only
        // from this callback.
        UIManager.PanelTweenScale(this["randomcard"].target.gameObject, 0.3f, Vector3.zero, Vector3.one, () =>
        {
            StartCoroutine(ClosedRandomCard());
        });
    }
    IEnumerator ClosedRandomCard()
    {
        yield return new WaitForSeconds(0.2f);
        transform.GetComponent<UIPanel>().depth = 13;
        UIManager.PanelTweenPosition(gameObject, 0.2f, gameObject.transform.localPosition, slot, null);
        // Called as soon as the move starts; it does not wait for the 0.2 second move to finish.
        SummonUICtrl.instance.RandomCtr();
    }

    public void Closed()
    {
        StartCoroutine(ClosedRandomCard());
    }
}
