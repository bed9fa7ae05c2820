using System;

/// <summary>
/// Maps a record property to a column and its SQLite storage class; PrimaryKey marks the key that
/// updates use.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ColumnAttribute : Attribute
{
    public string columnName { get; set; }

    public ColumnType columnType { get; set; }

    public bool PrimaryKey { get; set; }
}
