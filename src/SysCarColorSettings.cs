using UnityEngine;

/// <summary>
/// Maps one row of sys_carcolorsettings in the static database, with id as primary key. Paint
/// colours pair by number with button colours, so colorN and btncolorN belong together. All colours
/// are stored as text, and a sixth option would need two new properties, each with its own
/// columnName.
/// </summary>
[Table(tableName = TableName.sys_carcolorsettings, database = DataBaseName.staticdb)]
public class SysCarColorSettings
{
	/// <summary>
	/// 自增id
	/// </summary>
	[Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
	public int id{get;set;}
	/// <summary>
	/// 颜色1
	/// </summary>
	[Column(columnName = "color1", columnType = ColumnType.TEXT)]
	public string color1{get;set;}
    /// <summary>
    /// 按钮颜色1
    /// </summary>
    [Column(columnName = "btncolor1", columnType = ColumnType.TEXT)]
    public string btncolor1 { get; set; }
    /// <summary>
    /// 颜色2
    /// </summary>
    [Column(columnName = "color2", columnType = ColumnType.TEXT)]
	public string color2{get;set;}
    /// <summary>
    /// 颜色2按钮颜色
    /// </summary>
    [Column(columnName = "btncolor2", columnType = ColumnType.TEXT)]
    public string btncolor2 { get; set; }
    /// <summary>
    /// 颜色3
    /// </summary>
    [Column(columnName = "color3", columnType = ColumnType.TEXT)]
	public string color3{get;set;}
    /// <summary>
    /// 颜色3按钮颜色
    /// </summary>
    [Column(columnName = "btncolor3", columnType = ColumnType.TEXT)]
    public string btncolor3 { get; set; }
    /// <summary>
    /// 颜色4
    /// </summary>
    [Column(columnName = "color4", columnType = ColumnType.TEXT)]
	public string color4{get;set;}
    /// <summary>
    /// 颜色4按钮颜色
    /// </summary>
    [Column(columnName = "btncolor4", columnType = ColumnType.TEXT)]
    public string btncolor4 { get; set; }
    /// <summary>
    /// 颜色5
    /// </summary>
    [Column(columnName = "color5", columnType = ColumnType.TEXT)]
	public string color5{get;set;}
    /// <summary>
    /// 颜色5按钮颜色
    /// </summary>
    [Column(columnName = "btncolor5", columnType = ColumnType.TEXT)]
    public string btncolor5 { get; set; }
}
