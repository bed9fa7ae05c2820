/// <summary>
/// 动态赛车信息
/// </summary>
[Table (tableName = TableName.dy_car, database = DataBaseName.staticdb)]
public class DyCarInfo
{
    /// <summary>
    /// Primary key: updates of this record find its row by this id.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// Id of the static car this owned copy belongs to.
    /// </summary>
    [Column (columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    [Column (columnName = "star", columnType = ColumnType.INTEGER)]
    public int star { get; set; }

    /// <summary>
    /// Index 0 to 4 of the paint colour.
    /// </summary>
    [Column (columnName = "color", columnType = ColumnType.INTEGER)]
    public int color { get; set; }

    /// <summary>
    /// Read as the player's maxSpeed in speedometer units; zero or less becomes 100 when the car is
    /// set up.
    /// </summary>
    [Column (columnName = "speed", columnType = ColumnType.REAL)]
    public float speed { get; set; }

    [Column (columnName = "turto", columnType = ColumnType.REAL)]
    public float turto { get; set; }

    /// <summary>
    /// Truncated to an int for the car's power in a race.
    /// </summary>
    [Column (columnName = "power", columnType = ColumnType.REAL)]
    public float power { get; set; }

    [Column (columnName = "smart", columnType = ColumnType.REAL)]
    public float smart { get; set; }

    /// <summary>
    /// Becomes the race's maxHp and starting HP; zero or less becomes 100.
    /// </summary>
    [Column (columnName = "hp", columnType = ColumnType.INTEGER)]
    public int hp { get; set; }

    /// <summary>
    /// Divided by 50 for the power point slots and clamped to 1 to 5: 120 gives 2, 30 gives 1, 400
    /// gives 5.
    /// </summary>
    [Column (columnName = "mana", columnType = ColumnType.INTEGER)]
    public int mana { get; set; }
}
