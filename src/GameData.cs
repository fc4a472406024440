/*
 * Caches per-scene game data that is read once from a text asset: a version code, Chinese and
 * English names, and a list of asset bundle paths. GetData calls Load on its first use, then looks
 * up the scene and returns null when the table has no row for it. Load reads the columns by fixed
 * position: 0 is the scene name, 1 the version, 2 and 3 the names, and 4 the cell of paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每个游戏的版本与资源包数据，第一次使用时从 Resources 的 txt/config_gamedata 读取
/// （格式同 ConfigForm：'&amp;' 分隔，第0行类型，第1行列名，数据从第2行开始；ab_paths 一格里多个路径用 '|' 分隔）。
/// </summary>
public class GameData
{
    /// <summary>
    /// 游戏资源版本号
    /// </summary>
    public int version_code;
    /// <summary>
    /// 中文名，也是 aa_game_name 包里读游戏名的声音名
    /// </summary>
    public string game_name_zh;
    public string game_name_en;
    /// <summary>
    /// 游戏自己的资源包，如 "Assets/ResSprite/collectmedal_sprite"，调用处换成 "sprite/collectmedal_sprite" 去下载
    /// </summary>
    public List<string> ab_paths = new List<string>();

    private static Dictionary<SceneEnum, GameData> gDatas = null;

    /// <summary>
    /// 表里没有的场景（OnePack、None、Training）返回 null
    /// </summary>
    public static GameData GetData(SceneEnum scene)
    {
        if (null == gDatas)
        {
            Load();
        }
        GameData data = null;
        gDatas.TryGetValue(scene, out data);
        return data;
    }

    private static void Load()
    {
        Dictionary<SceneEnum, GameData> dic = new Dictionary<SceneEnum, GameData>();
        string[] lines = Resources.Load<TextAsset>("txt/config_gamedata").text.Split('\n');
        string[] property_types = lines[0].TrimEnd('\r').Split('&');
        // Starting at 2 skips the type row and the column-name row. Blank lines are ignored.
        for (int i = 2; i < lines.Length; ++i)
        {
            string line = lines[i].TrimEnd('\r');
            if (string.IsNullOrEmpty(line))
                continue;
            object[] p = ConfigForm.GetPropertyObjects(line.Split('&'), property_types);
            GameData data = new GameData();
            data.version_code = (int)p[1];
            data.game_name_zh = (string)p[2];
            data.game_name_en = (string)p[3];
            // One cell can hold several paths. For "a|b|" the split gives a, b and an empty entry,
            // and only a and b are kept.
            string paths = (string)p[4];
            if (!string.IsNullOrEmpty(paths))
            {
                string[] temp = paths.Split('|');
                for (int j = 0; j < temp.Length; ++j)
                    if (!string.IsNullOrEmpty(temp[j]))
                        data.ab_paths.Add(temp[j]);
            }
            // Enum.Parse throws for a name that is not in SceneEnum, and Add throws for a repeated
            // scene. Either one leaves gDatas null, so the next GetData tries the load again.
            dic.Add((SceneEnum)Enum.Parse(typeof(SceneEnum), (string)p[0]), data);
        }
        gDatas = dic;
    }
}
