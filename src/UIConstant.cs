/// <summary>
/// Constants of the interface.
/// </summary>
public static class UIConstant
{
    /// <summary>
    /// DyMapInfo.state: 0 is a level already open or passed, CURRENT the level to play next,
    /// CAN_POINT a level still locked.
    /// </summary>
    public enum MapState
    {
        CURRENT = 1,
        CAN_POINT = 2
    }
}
