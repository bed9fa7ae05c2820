/// <summary>
/// 动态零件信息
/// </summary>
[Table (tableName = TableName.dy_component, database = DataBaseName.staticdb)]
public class ComponentInfo
{
    [Column (columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// Count owned.
    /// </summary>
    [Column (columnName = "num", columnType = ColumnType.INTEGER)]
    public int num { get; set; }

    /// <summary>
    /// Grade letter: the part's, or for a soul the grade of its car.
    /// </summary>
    [Column (columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    [Column (columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// 0 for a part, the static car id for a soul, -1 for the other items.
    /// </summary>
    [Column (columnName = "car_stid", columnType = ColumnType.INTEGER)]
    public int car_stid { get; set; }
}
