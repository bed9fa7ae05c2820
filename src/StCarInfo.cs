/// <summary>
/// 静态赛车信息
/// </summary>
[Table (tableName = TableName.st_car, database = DataBaseName.staticdb)]
public class StCarInfo
{
    /// <summary>
    /// The key used by ById and for the ORDER BY of every car query. GameManager also builds the
    /// model name "CarModel" + id from it.
    /// </summary>
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column (columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// Grade letter "S", "A", "B" or "C".
    /// </summary>
    [Column (columnName = "quality", columnType = ColumnType.TEXT)]
    public string quality { get; set; }

    /// <summary>
    /// 2000 and above: coins; 1 to 1999: diamonds; 0: composed from parts only; -1: paid purchase.
    /// </summary>
    [Column (columnName = "money", columnType = ColumnType.INTEGER)]
    public int money { get; set; }

    /// <summary>
    /// Sprite name of the car's picture.
    /// </summary>
    [Column (columnName = "soul", columnType = ColumnType.TEXT)]
    public string soul { get; set; }

    /// <summary>
    /// REAL columns come back from SQLite as double, and FromDb narrows them to float.
    /// </summary>
    [Column (columnName = "speed", columnType = ColumnType.REAL)]
    public float speed { get; set; }

    [Column (columnName = "turto", columnType = ColumnType.REAL)]
    public float turto { get; set; }

    [Column (columnName = "power", columnType = ColumnType.REAL)]
    public float power { get; set; }

    [Column (columnName = "smart", columnType = ColumnType.REAL)]
    public float smart { get; set; }

    /// <summary>
    /// INTEGER columns come back as long and are narrowed to int. A NULL leaves the property at 0.
    /// </summary>
    [Column (columnName = "hp", columnType = ColumnType.INTEGER)]
    public int hp { get; set; }

    [Column (columnName = "mana", columnType = ColumnType.INTEGER)]
    public int mana { get; set; }

    /// <summary>
    /// Read like the other REAL columns; a NULL leaves the value at 0.
    /// </summary>
    [Column (columnName = "cameradistance", columnType = ColumnType.REAL)]
    public float cameradistance { get; set; }

    [Column (columnName = "cameraheight", columnType = ColumnType.REAL)]
    public float cameraheight { get; set; }

    [Column (columnName = "camerafov", columnType = ColumnType.REAL)]
    public float camerafov { get; set; }
}
