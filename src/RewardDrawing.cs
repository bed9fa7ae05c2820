/*
 * Plays a star sweep before summon results appear, then removes itself. Init moves two objects in
 * opposite directions over one second. When the bstar move ends, the callback shows the result,
 * calls RandomCtr and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class RewardDrawing : GameCtrlBase
{
    public static RewardDrawing instance;
    public static GameObject OpenRandomCardsUICtrl(GameObject parent)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("SummonUI/RandomCards"));
        go.name = "RandomCardsUI";
        RewardDrawing ctrl = go.GetComponent<RewardDrawing>();
        ctrl.Init();
        return go;
    }
    protected override void Init()
    {
        instance = this;
        // bstar rises from y -650 to 650 while tstar falls the same distance. Only bstar's
        // callback acts, and both last one second.
        UIManager.PanelTweenPosition(this["bstar"].target.gameObject, 1f, new Vector3(0, -650, 0), new Vector3(0, 650, 0), () =>
        {
            SummonUICtrl.instance.ShowResult();
            SummonUICtrl.instance.RandomCtr();
            ClosedGoodCard();
        });
        UIManager.PanelTweenPosition(this["tstar"].target.gameObject, 1f, new Vector3(0, 650, 0), new Vector3(0, -650, 0), null);
        base.Init();
    }
    void Start()
    {
        
    }
    public void ClosedGoodCard()
    {
        StartCoroutine(ClosedRandomCard());
    }
    IEnumerator ClosedRandomCard()
    {
        yield return new WaitForSeconds(0.01f);
        // Destroys the whole instantiated object, not just this component.
        Destroy(this.gameObject);
    }
}
