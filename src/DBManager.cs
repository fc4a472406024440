/*
 * Keeps a local SQLite file in the persistent data folder and maps plain classes to tables. Every
 * public method builds SQL text from quoted identifiers, collects the values in a list, and runs
 * the SQL through a fresh connection that is closed when the call ends. Values are bound as @p0,
 * @p1… in the order they were added to that list, so the code that builds the text and the code
 * that fills the list must append in step.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 本地数据库（SQLite，文件在 persistentDataPath 下）：按类建表、插入、删除、更新、查询。
/// 表名、列名来自类型和调用处；值都作为参数传入。
/// </summary>
public class DBManager
{
    public static DBManager dbInstance = new DBManager();

    string DbPath
    {
        get { return Application.persistentDataPath + "/local.db"; }
    }

    SqliteConnection Open()
    {
        SqliteConnection conn = new SqliteConnection(ConstantPath.dbContectPathHead + DbPath);
        conn.Open();
        return conn;
    }

    /// <summary>
    /// Wraps an identifier in double quotes and doubles any inner quote, so my"col becomes
    /// "my""col".
    /// </summary>
    static string Name(string name)
    {
        return "\"" + name.Replace("\"", "\"\"") + "\"";
    }

    int Execute(string sql, List<object> values)
    {
        using (SqliteConnection conn = Open())
        using (SqliteCommand cmd = conn.CreateCommand())
        {
            cmd.CommandText = sql;
            for (int i = 0; i < values.Count; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// 以类名建表，公有字段为列（int 为 INTEGER，其余 TEXT）
    /// </summary>
    public void CreateTable<T>()
    {
        List<string> cols = new List<string>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            cols.Add(Name(f.Name) + (f.FieldType == typeof(int) ? " INTEGER" : " TEXT"));
        Execute("CREATE TABLE IF NOT EXISTS " + Name(typeof(T).Name) + " (" + string.Join(", ", cols.ToArray()) + ")", new List<object>());
    }

    public void Insert<T>(T row)
    {
        List<string> cols = new List<string>();
        List<string> names = new List<string>();
        List<object> values = new List<object>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            cols.Add(Name(f.Name));
            names.Add("@p" + values.Count);
            // The placeholder is named from values.Count before the add, so field 0 gets @p0 and
            // field 1 gets @p1.
            values.Add(f.GetValue(row));
        }
        Execute("INSERT INTO " + Name(typeof(T).Name) + " (" + string.Join(", ", cols.ToArray()) + ") VALUES (" + string.Join(", ", names.ToArray()) + ")", values);
    }

    /// <summary>
    /// 条件是 列名,值,列名,值… 成对给出，全部满足才删除
    /// </summary>
    public void DeleteValues(string table, string[] colVal)
    {
        List<object> values = new List<object>();
        Execute("DELETE FROM " + Name(table) + Where(colVal, values), values);
    }

    /// <summary>
    /// set 与 where 都是 列名,值 成对给出
    /// </summary>
    public void UpdataData(string table, string[] set, string[] where)
    {
        List<object> values = new List<object>();
        List<string> sets = new List<string>();
        // Pairs are read two at a time, and a trailing unpaired name is skipped.
        for (int i = 0; i + 1 < set.Length; i += 2)
        {
            sets.Add(Name(set[i]) + " = @p" + values.Count);
            values.Add(set[i + 1]);
        }
        // Where continues numbering from the same list, so one SET pair and one WHERE pair produce
        // @p0 and then @p1.
        Execute("UPDATE " + Name(table) + " SET " + string.Join(", ", sets.ToArray()) + Where(where, values), values);
    }

    static string Where(string[] colVal, List<object> values)
    {
        List<string> conds = new List<string>();
        for (int i = 0; i + 1 < colVal.Length; i += 2)
        {
            conds.Add(Name(colVal[i]) + " = @p" + values.Count);
            values.Add(colVal[i + 1]);
        }
        // With no complete pair no WHERE clause is added, so the statement applies to every row of
        // the table.
        return conds.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", conds.ToArray());
    }

    /// <summary>
    /// 查询各行的这些列，一行一个字符串（多列以逗号分隔）
    /// </summary>
    public IEnumerable<string> GetDataBySqlQuery(string table, string[] cols)
    {
        List<string> names = new List<string>();
        foreach (string c in cols)
            names.Add(Name(c));
        List<string> rows = new List<string>();
        using (SqliteConnection conn = Open())
        using (SqliteCommand cmd = conn.CreateCommand())
        {
            cmd.CommandText = "SELECT " + string.Join(", ", names.ToArray()) + " FROM " + Name(table);
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    string[] row = new string[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[i] = Convert.ToString(reader.GetValue(i));
                    rows.Add(string.Join(",", row));
                }
            }
        }
        // The rows are read in full before the connection closes, so the caller gets a finished
        // list.
        return rows;
    }
}
