/// <summary>
/// DyProp.appear: whether the chest's guaranteed prize has already come out.
/// </summary>
public enum AppearState
{
    未出现 = 0,
    已出现 = 1
}
