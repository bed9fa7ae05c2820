/// <summary>
/// Tuning of the scene's pick-ups.
/// </summary>
public static class SceneItemManager
{
    /// <summary>
    /// Coins within this distance of a car using the magnet fly to it (SceneItemCtrl).
    /// </summary>
    public static float adsorbDistance = 15f;
}
