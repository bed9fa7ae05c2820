/*
 * Every public accessor goes through the generic helpers: Select, SelectOne and ById build a
 * SELECT, while Update, Insert and Execute write. Each call opens its own connection through Open
 * and disposes it at the end, so calls share no connection or transaction. The reflected column
 * list fixes the order of names in the SQL text, of the reader's fields and of the positional @pN
 * parameters, and all three must stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The game's data: every record is read and written through its [Table]/[Column] attributes, in
/// one SQLite file per database under Application.persistentDataPath. A file that does not exist
/// yet is created from StreamingAssets/&lt;database&gt;.sql (schema and static rows).
/// </summary>
public static class LocalDataService
{
    #region core

    /// <summary>
    /// Pooling is turned off, so disposing the connection at the end of each helper really closes
    /// the database file.
    /// </summary>
    static SqliteConnection Open(DataBaseName db)
    {
        string file = Path.Combine(Application.persistentDataPath, db + ".db");
        // Checked before conn.Open, because opening creates an empty file; checked afterwards, the
        // schema script would never run.
        bool create = !File.Exists(file);
        SqliteConnection conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
        conn.Open();
        if (create)
        {
            // The whole script is sent as one command text, and the SQLite provider runs its
            // statements in sequence; inside the transaction, a failing statement skips Commit and
            // the rows are rolled back.
            string sql = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, db + ".sql"));
            using (SqliteTransaction tr = conn.BeginTransaction())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.Transaction = tr;
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                tr.Commit();
            }
        }
        return conn;
    }

    static TableAttribute Table(Type t)
    {
        return t.GetCustomAttribute<TableAttribute>();
    }

    /// <summary>
    /// Only properties carrying ColumnAttribute take part. The list order comes from GetProperties
    /// and is reused as the SELECT order and the reader index, so both sides see the same sequence.
    /// </summary>
    static List<KeyValuePair<ColumnAttribute, PropertyInfo>> Columns(Type t)
    {
        List<KeyValuePair<ColumnAttribute, PropertyInfo>> list = new List<KeyValuePair<ColumnAttribute, PropertyInfo>>();
        foreach (PropertyInfo p in t.GetProperties())
        {
            ColumnAttribute c = p.GetCustomAttribute<ColumnAttribute>();
            if (c != null)
                list.Add(new KeyValuePair<ColumnAttribute, PropertyInfo>(c, p));
        }
        return list;
    }

    /// <summary>
    /// First throws when the type has no column marked PrimaryKey, so every record type used with
    /// these helpers needs one.
    /// </summary>
    static KeyValuePair<ColumnAttribute, PropertyInfo> Key(Type t)
    {
        return Columns(t).First(c => c.Key.PrimaryKey);
    }

    /// <summary>
    /// SQLite has no bool or single-precision type: true is stored as 1 and false as 0, and a float
    /// is widened to double. A null becomes DBNull, which stores SQL NULL.
    /// </summary>
    static object ToDb(object v)
    {
        if (v == null) return DBNull.Value;
        if (v is bool) return (bool)v ? 1 : 0;
        if (v is float) return (double)(float)v;
        return v;
    }

    /// <summary>
    /// The reader returns long, double or string. A bool column is true for any nonzero number, so
    /// 1 and 2.0 both read as true. ChangeType narrows the rest, for example long 3 to int 3 or
    /// double 0.5 to float 0.5, using the invariant culture.
    /// </summary>
    static object FromDb(object v, Type type)
    {
        if (type == typeof(bool)) return Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0;
        if (type == typeof(string)) return Convert.ToString(v, CultureInfo.InvariantCulture);
        return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
    }

    static void AddParams(SqliteCommand cmd, object[] values)
    {
        for (int i = 0; i < values.Length; i++)
            cmd.Parameters.AddWithValue("@p" + i, ToDb(values[i]));
    }

    /// <summary>
    /// Rows of T ordered by key; where is a condition on columns with values @p0, @p1...
    /// </summary>
    static T[] Select<T>(string where = null, params object[] values) where T : new()
    {
        // The where text is pasted into the SQL, and only the values are bound. For example,
        // GetConversations(3, 2) runs SELECT with the Conversation columns, WHERE map_id = @p0 AND
        // state = @p1 with @p0 = 3 and @p1 = 2, ordered by the key column.
        Type t = typeof(T);
        TableAttribute table = Table(t);
        List<KeyValuePair<ColumnAttribute, PropertyInfo>> cols = Columns(t);
        List<T> rows = new List<T>();
        using (SqliteConnection conn = Open(table.database))
        using (SqliteCommand cmd = conn.CreateCommand())
        {
            cmd.CommandText = string.Format("SELECT {0} FROM {1}{2} ORDER BY {3}",
                string.Join(", ", cols.Select(c => c.Key.columnName)), table.tableName,
                where == null ? "" : " WHERE " + where, Key(t).Key.columnName);
            AddParams(cmd, values);
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    T item = new T();
                    for (int i = 0; i < cols.Count; i++)
                    {
                        // A NULL field is skipped, so the property keeps what the parameterless
                        // constructor gave it, such as null or 0.
                        if (!r.IsDBNull(i))
                            cols[i].Value.SetValue(item, FromDb(r.GetValue(i), cols[i].Value.PropertyType));
                    }
                    rows.Add(item);
                }
            }
        }
        return rows.ToArray();
    }

    /// <summary>
    /// All matching rows are read, and the first in key order is returned. The result is null when
    /// none match.
    /// </summary>
    static T SelectOne<T>(string where = null, params object[] values) where T : class, new()
    {
        return Select<T>(where, values).FirstOrDefault();
    }

    /// <summary>
    /// Matches on the key column named by the attribute, whatever the property is called.
    /// </summary>
    static T ById<T>(int id) where T : class, new()
    {
        return SelectOne<T>(Key(typeof(T)).Key.columnName + " = @p0", id);
    }

    /// <summary>
    /// Opens and closes its own connection, so it is not part of any caller's transaction.
    /// </summary>
    static void Execute(DataBaseName db, string sql, object[] values)
    {
        using (SqliteConnection conn = Open(db))
        using (SqliteCommand cmd = conn.CreateCommand())
        {
            cmd.CommandText = sql;
            AddParams(cmd, values);
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Writes every column of the row with the item's key.
    /// </summary>
    static void Update<T>(T item)
    {
        // The non-key columns take @p0 to @p(n-1), and the key takes @pn. With three non-key
        // columns a, b and c this gives SET a = @p0, b = @p1, c = @p2 WHERE id = @p3. When no row
        // has that key, nothing is written and no error is raised.
        Type t = typeof(T);
        TableAttribute table = Table(t);
        List<KeyValuePair<ColumnAttribute, PropertyInfo>> cols = Columns(t).Where(c => !c.Key.PrimaryKey).ToList();
        KeyValuePair<ColumnAttribute, PropertyInfo> key = Key(t);
        List<object> values = cols.Select(c => c.Value.GetValue(item)).ToList();
        values.Add(key.Value.GetValue(item));
        Execute(table.database, string.Format("UPDATE {0} SET {1} WHERE {2} = @p{3}", table.tableName,
            string.Join(", ", cols.Select((c, i) => c.Key.columnName + " = @p" + i)), key.Key.columnName, cols.Count),
            values.ToArray());
    }

    /// <summary>
    /// Stores a new row; an int key left at 0 gets the next free id, written back to the item.
    /// </summary>
    static void Insert<T>(T item)
    {
        // The new id is read on a separate connection before the INSERT runs. An empty table gives
        // IFNULL(NULL, 0) + 1 = 1, and a largest id of 7 gives 8. A key that is already nonzero,
        // or that is not an int, is inserted as it stands.
        Type t = typeof(T);
        TableAttribute table = Table(t);
        KeyValuePair<ColumnAttribute, PropertyInfo> key = Key(t);
        if (key.Value.PropertyType == typeof(int) && (int)key.Value.GetValue(item) == 0)
        {
            using (SqliteConnection conn = Open(table.database))
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT IFNULL(MAX({0}), 0) + 1 FROM {1}", key.Key.columnName, table.tableName);
                key.Value.SetValue(item, Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }
        // Every column, the key included, is listed and bound in the same order.
        List<KeyValuePair<ColumnAttribute, PropertyInfo>> cols = Columns(t);
        Execute(table.database, string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table.tableName,
            string.Join(", ", cols.Select(c => c.Key.columnName)), string.Join(", ", cols.Select((c, i) => "@p" + i))),
            cols.Select(c => c.Value.GetValue(item)).ToArray());
    }

    #endregion

    #region player

    /// <summary>
    /// With no condition, this returns the row with the lowest key, or null when the table is
    /// empty.
    /// </summary>
    public static PlayerInfo GetPlayerInfo() { return SelectOne<PlayerInfo>(); }

    /// <summary>
    /// Matches the row by the key the info object carries, and rewrites all other columns.
    /// </summary>
    public static void UpdatePlayerInfo(PlayerInfo info) { Update(info); }

    /// <summary>
    /// Same single-row read as GetPlayerInfo, lowest key first.
    /// </summary>
    public static Teachstep GetTeachstep() { return SelectOne<Teachstep>(); }

    public static void UpdateTeachstep(Teachstep info) { Update(info); }

    public static Search GetSearchInfoId() { return SelectOne<Search>(); }

    public static void UpdateSearchInfo(Search info) { Update(info); }

    #endregion

    #region cars

    /// <summary>
    /// Returns null when no car has that id.
    /// </summary>
    public static StCarInfo GetStCarInfoById(int id) { return ById<StCarInfo>(id); }

    /// <summary>
    /// All cars, in id order.
    /// </summary>
    public static StCarInfo[] GetAllStCarInfo() { return Select<StCarInfo>(); }

    /// <summary>
    /// The first car (by id) of that grade.
    /// </summary>
    public static StCarInfo GetStCarInfoByQuality(string quality) { return SelectOne<StCarInfo>("quality = @p0", quality); }

    public static DyCarInfo GetDyCarInfoById(int id) { return ById<DyCarInfo>(id); }

    /// <summary>
    /// The player's copy of the static car, or null when the car is not owned.
    /// </summary>
    public static DyCarInfo GetDyCarInfoByStId(int stId) { return SelectOne<DyCarInfo>("st_id = @p0", stId); }

    public static DyCarInfo[] GetAllDyCarInfo() { return Select<DyCarInfo>(); }

    /// <summary>
    /// A DyCarInfo whose key is 0 gets the next free id, which is written back into the object.
    /// </summary>
    public static void InsertDyCarInfo(DyCarInfo info) { Insert(info); }

    public static void UpdateDyCar(DyCarInfo info) { Update(info); }

    /// <summary>
    /// The lookup is by the settings table's key column, which is given the car id here.
    /// </summary>
    public static SysCarHighModelColorSettings GetSysCarHighModelColorSettingsById(int carId) { return ById<SysCarHighModelColorSettings>(carId); }

    public static SysCarLowModelColorSettings GetSysCarLowModelColorSettingsById(int carId) { return ById<SysCarLowModelColorSettings>(carId); }

    #endregion

    #region components

    public static ComponentInfo GetComponentInfoById(int id) { return ById<ComponentInfo>(id); }

    public static ComponentInfo[] GetAllComponentInfo() { return Select<ComponentInfo>(); }

    /// <summary>
    /// The three parts (底盘, 引擎, 悬挂) of that grade.
    /// </summary>
    public static ComponentInfo[] GetComponentInfosByType(string quality) { return Select<ComponentInfo>("car_stid = 0 AND type = @p0", quality); }

    /// <summary>
    /// The soul of the static car.
    /// </summary>
    public static ComponentInfo GetObjectComponentInfoBycarStId(int carId) { return SelectOne<ComponentInfo>("car_stid = @p0", carId); }

    /// <summary>
    /// Souls are the component rows tied to a car (car_stid &gt; 0), filtered here by the type
    /// column, which is compared with the grade passed in.
    /// </summary>
    public static ComponentInfo[] GetAllSoulCInfosByType(string quality) { return Select<ComponentInfo>("car_stid > 0 AND type = @p0", quality); }

    /// <summary>
    /// Parts not tied to any car, every grade.
    /// </summary>
    public static ComponentInfo[] GetComponentPAllInfos() { return Select<ComponentInfo>("car_stid = 0"); }

    public static ComponentInfo[] GetSoulAllInfos() { return Select<ComponentInfo>("car_stid > 0"); }

    /// <summary>
    /// Sets the count owned of one component.
    /// </summary>
    public static void UpdateComponentInfoById(int id, int num)
    {
        // Only num changes and the other columns keep their stored values, whereas Update would
        // rewrite the whole row. An id with no row changes nothing.
        Execute(Table(typeof(ComponentInfo)).database, string.Format("UPDATE {0} SET num = @p0 WHERE id = @p1", Table(typeof(ComponentInfo)).tableName), new object[] { num, id });
    }

    #endregion

    #region maps

    /// <summary>
    /// Null when the map id has no row.
    /// </summary>
    public static StMapInfo GetStMapInfoById(int id) { return ById<StMapInfo>(id); }

    public static StMapInfo[] GetAllStMapInfo() { return Select<StMapInfo>(); }

    public static DyMapInfo GetDyMapInfoById(int id) { return ById<DyMapInfo>(id); }

    /// <summary>
    /// Writes back every non-key column of the map's row.
    /// </summary>
    public static void UpdateDyMap(DyMapInfo info) { Update(info); }

    public static SysMiniMapSettings GetSysMiniMapSettingsById(int id) { return ById<SysMiniMapSettings>(id); }

    /// <summary>
    /// The lines of a map's conversation for one state (0 before the race, 1 after), in order.
    /// </summary>
    public static Conversation[] GetConversations(int mapId, int state) { return Select<Conversation>("map_id = @p0 AND state = @p1", mapId, state); }

    #endregion

    #region roles

    public static StRoleInfo GetStRoleById(int id) { return ById<StRoleInfo>(id); }

    public static StRoleInfo[] GetAllStRoleInfo() { return Select<StRoleInfo>(); }

    public static DyRoleInfo GetDyRoleById(int id) { return ById<DyRoleInfo>(id); }

    public static DyRoleInfo[] GetAllDyRoleInfo() { return Select<DyRoleInfo>(); }

    /// <summary>
    /// Writes back every non-key column, matched by the role's key.
    /// </summary>
    public static void UpdateDyRole(DyRoleInfo info) { Update(info); }

    public static RoleSkillInfo GetRoleSkillInfoById(int id) { return ById<RoleSkillInfo>(id); }

    #endregion

    #region props and achievements

    /// <summary>
    /// All prop rows, in key order.
    /// </summary>
    public static DyProp[] GetDyPropAllInfos() { return Select<DyProp>(); }

    public static void UpdatePropInfo(DyProp info) { Update(info); }

    public static StProp GetStPropInfoId(int id) { return ById<StProp>(id); }

    public static Achievement[] GetAllAchievements() { return Select<Achievement>(); }

    /// <summary>
    /// Matched by the achievement's key; all its other columns are rewritten.
    /// </summary>
    public static void UpdateAchievement(Achievement info) { Update(info); }

    #endregion
}
