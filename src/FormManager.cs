/*
 * Builds two lookup tables on demand from text assets: game settings keyed by SceneEnum and medal
 * settings keyed by integer id. On first access each property calls ReadTable, which turns every
 * data row into a typed object array through ConfigForm.GetPropertyObjects. The property passes
 * each array to the config_game or config_medal constructor and caches the finished dictionary for
 * every later access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置表：游戏配置（txt/config_games）与勋章配置（txt/config_medals）。
/// 第一次使用时从 Resources 读取，格式与 ConfigForm 相同：字段用 '&amp;' 分隔，第0行是类型，第1行是列名，数据从第2行开始。
/// </summary>
public static class FormManager
{
    private static Dictionary<SceneEnum, config_game> _config_games = null;
    private static Dictionary<int, config_medal> _config_medals = null;

    /// <summary>
    /// 游戏配置，键为游戏枚举（m_game_enum）
    /// </summary>
    public static Dictionary<SceneEnum, config_game> config_games
    {
        get
        {
            if (null == _config_games)
            {
                // The table is filled in a local variable and assigned to the field only at the
                // end. If an exception stops the load, the field stays null and the next access
                // reads the whole table again.
                Dictionary<SceneEnum, config_game> dic = new Dictionary<SceneEnum, config_game>();
                // Enum.Parse and Dictionary.Add both throw, on an unknown name or a repeated game,
                // and either one aborts the whole load.
                foreach (object[] p in ReadTable("txt/config_games"))
                {
                    config_game data = new config_game(p);
                    // 枚举名写错会抛异常，表里的名字必须是 SceneEnum 的成员
                    dic.Add((SceneEnum)Enum.Parse(typeof(SceneEnum), data.m_game_enum), data);
                }
                _config_games = dic;
            }
            return _config_games;
        }
    }

    /// <summary>
    /// 勋章配置，键为勋章编号（m_id，0 开始，与 medal_sprite 里的图片名一致）
    /// </summary>
    public static Dictionary<int, config_medal> config_medals
    {
        get
        {
            if (null == _config_medals)
            {
                Dictionary<int, config_medal> dic = new Dictionary<int, config_medal>();
                foreach (object[] p in ReadTable("txt/config_medals"))
                {
                    config_medal data = new config_medal(p);
                    // Add throws when a medal id appears twice, which stops the load with the
                    // cache still empty.
                    dic.Add(data.m_id, data);
                }
                _config_medals = dic;
            }
            return _config_medals;
        }
    }

    /// <summary>
    /// 读取一张表，返回每一行数据（已按第0行的类型转换）
    /// </summary>
    private static List<object[]> ReadTable(string path)
    {
        List<object[]> rows = new List<object[]>();
        // Splitting on '\n' and then trimming '\r' from each line accepts both Unix and Windows
        // line endings. Row 0 gives the type of each column.
        string[] lines = Resources.Load<TextAsset>(path).text.Split('\n');
        string[] property_types = lines[0].TrimEnd('\r').Split('&');
        // Starting at 2 skips the type row and the column-name row. Blank lines, such as the one
        // left by a trailing newline, are skipped.
        for (int i = 2; i < lines.Length; ++i)
        {
            string line = lines[i].TrimEnd('\r');
            if (string.IsNullOrEmpty(line))
                continue;
            rows.Add(ConfigForm.GetPropertyObjects(line.Split('&'), property_types));
        }
        return rows;
    }
}
