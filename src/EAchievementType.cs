/// <summary>
/// Achievement ids (achievement table, index id - 1) named after what counts toward them.
/// </summary>
public enum EAchievementType
{
    解锁人物 = 44,  // an S driver is owned
    消费钻石 = 64,  // diamonds spent
    一键作弊 = 66   // a new driver is owned (the cheat pack grants one)
}
