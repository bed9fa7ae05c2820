/*
 * Turns each analytics event into one debug log line named after the public method that was
 * called. Every method forwards to Record, and the compiler fills Record's evt parameter with the
 * caller's name. Methods with figures pass them as one space-joined string, while the others pass
 * nothing, so their line carries the name alone. No state is kept between calls and no call order
 * is needed.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The game's analytics events (button clicks, panels shown, coins and diamonds spent), written to
/// the log as "DataRecorder Event [values]".
/// </summary>
public static class DataRecorder
{
    /// <summary>
    /// Callers must leave evt out so that the compiler supplies the calling member's name, e.g.
    /// OnPauseClick; passing a second argument would replace that name.
    /// </summary>
    static void Record(string values = null, [CallerMemberName] string evt = "")
    {
        // A null values gives "DataRecorder OnPauseClick"; otherwise the values follow after one
        // space, e.g. OnCoinUsing(50, "shop") logs "DataRecorder OnCoinUsing 50 shop". An empty
        // string still adds the trailing space.
        Debug.Log(values == null ? "DataRecorder " + evt : "DataRecorder " + evt + " " + values);
    }

    /// <summary>
    /// The amount comes first and the reason after it, joined by one space; a reason with spaces of
    /// its own runs on unmarked in the line.
    /// </summary>
    public static void OnCoinUsing(int amount, string reason) { Record(amount + " " + reason); }
    public static void OnDiamondUsing(int amount, string reason) { Record(amount + " " + reason); }
    /// <summary>
    /// Index events log only the number, e.g. OnPropUsing(2) gives "DataRecorder OnPropUsing 2".
    /// </summary>
    public static void OnPropPayment(int index) { Record(index.ToString()); }
    public static void OnPropUsing(int index) { Record(index.ToString()); }
    public static void OnSkillPayment(int index) { Record(index.ToString()); }
    public static void OnShopPanel(int index) { Record(index.ToString()); }
    public static void OnRoleHeadClick(string name) { Record(name); }

    /// <summary>
    /// Events with no figures log just their own method name, so renaming one of these methods
    /// changes the logged event name.
    /// </summary>
    public static void CarportUI() { Record(); }
    public static void OnCNYExploreClick() { Record(); }
    public static void OnCNYExplorePanel() { Record(); }
    public static void OnCoinExploreClick() { Record(); }
    public static void OnCoinExplorePanel() { Record(); }
    public static void OnCoinPayment() { Record(); }
    public static void OnCoinTrainingClick() { Record(); }
    public static void OnCompoundClick() { Record(); }
    public static void OnDiamondExploreClick() { Record(); }
    public static void OnDiamondExplorePanel() { Record(); }
    public static void OnDiamondPayment() { Record(); }
    public static void OnDiamondTrainingClick() { Record(); }
    public static void OneKeyFullPayment() { Record(); }
    public static void OnEnemyInfoClick() { Record(); }
    public static void OnEngineClick() { Record(); }
    public static void OnExpertLotteryOnceClick() { Record(); }
    public static void OnExpertLotteryTenTimesClick() { Record(); }
    public static void OnExploreClick() { Record(); }
    public static void OnHangerClick() { Record(); }
    public static void OnLevelUpClick() { Record(); }
    public static void OnNextStepClick() { Record(); }
    public static void OnNextStepInPrepare() { Record(); }
    public static void OnNormalLotteryOnceClick() { Record(); }
    public static void OnNormalLotteryTenTimesClick() { Record(); }
    public static void OnOneKeyTrainingClick() { Record(); }
    public static void OnPauseClick() { Record(); }
    public static void OnPlayerSkillClick() { Record(); }
    public static void OnPrepare() { Record(); }
    public static void OnRematchClick() { Record(); }
    public static void OnReturnClick() { Record(); }
    public static void OnReturnToCarportClick() { Record(); }
    public static void OnRoleSelectClick() { Record(); }
    public static void OnShopClick() { Record(); }
    public static void OnSoulClick() { Record(); }
    public static void OnStartMatch() { Record(); }
    public static void OnStrengthPayment() { Record(); }
    public static void OnSummonDriverClick() { Record(); }
    public static void OnSummonDriverFromMapClick() { Record(); }
    public static void OnSuperLotteryOnceClick() { Record(); }
    public static void OnSuperLotteryTenTimesClick() { Record(); }
    public static void OnUnderpanClick() { Record(); }
    public static void Payment() { Record(); }
}
