using System;

/// <summary>
/// Maps a record class to its table and to the database file that holds it.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class TableAttribute : Attribute
{
    public TableName tableName { get; set; }

    public DataBaseName database { get; set; }
}
