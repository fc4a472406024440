/*
 * Maps animal ids to English names, which double as prefab names, and to Chinese names, which
 * double as voice names. Both lookups return an empty string for an id that is not in the tables.
 * The head-prefab and sound-name helpers build their names from these lookups. The prefab-based
 * sound lookup searches the English table backwards to find the id.
 */
using System.Collections.Generic;

/// <summary>
/// 动物编号定义：编号对应的英文名（预制体名）、中文名（配音名）和叫声音效名
/// 1~14 是动物头像都有的动物（AnimalLogic 从 1~14 里选），17 小鸡（biddy），19 小狗
/// </summary>
public static class MDefine
{
    static Dictionary<int, string> gAnimalNameEN = new Dictionary<int, string>()
    {
        { 1, "bruin" }, { 2, "chook" }, { 3, "cow" }, { 4, "duck" }, { 5, "goose" }, { 6, "horse" }, { 7, "leopard" },
        { 8, "owl" }, { 9, "pig" }, { 10, "pigeon" }, { 11, "rabbit" }, { 12, "sheep" }, { 13, "swallow" }, { 14, "tiger" },
        { 17, "biddy" }, { 19, "dog" },
    };

    static Dictionary<int, string> gAnimalNameCH = new Dictionary<int, string>()
    {
        { 1, "熊" }, { 2, "公鸡" }, { 3, "奶牛" }, { 4, "鸭子" }, { 5, "鹅" }, { 6, "马" }, { 7, "豹子" },
        { 8, "猫头鹰" }, { 9, "猪" }, { 10, "鸽子" }, { 11, "兔子" }, { 12, "羊" }, { 13, "燕子" }, { 14, "老虎" },
        { 17, "小鸡" }, { 19, "小狗" },
    };

    public static string GetAnimalNameByID_EN(int id)
    {
        string name;
        // An id that is not in the table, such as 15, gives an empty string instead of throwing.
        return gAnimalNameEN.TryGetValue(id, out name) ? name : string.Empty;
    }

    public static string GetAnimalNameByID_CH(int id)
    {
        string name;
        return gAnimalNameCH.TryGetValue(id, out name) ? name : string.Empty;
    }

    /// <summary>
    /// 动物头像预制体名（animalhead_prefab 里的 center_英文名）
    /// </summary>
    public static string GetAnimalHeadResNameByID(int id)
    {
        // An unknown id yields just "center_".
        return "center_" + GetAnimalNameByID_EN(id);
    }

    /// <summary>
    /// 动物叫声音效名（aa_animal_effect_sound），type 为 "yes"（高兴）或 "no"（不高兴）
    /// </summary>
    public static string GetAnimalEffectSoundNameByID_CH(int id, string type)
    {
        // For example, id 9 with "yes" gives "猪_yes"; an unknown id gives "_yes".
        return GetAnimalNameByID_CH(id) + "_" + type;
    }

    /// <summary>
    /// 按预制体名（英文名）取叫声音效名
    /// </summary>
    public static string GetAnimalEffectSoundNameByPrefab_CH(string prefab, string type)
    {
        // A linear search over the English names; the first id whose name equals the prefab is
        // used, and no match returns an empty string.
        foreach (KeyValuePair<int, string> kv in gAnimalNameEN)
        {
            if (kv.Value == prefab)
                return GetAnimalEffectSoundNameByID_CH(kv.Key, type);
        }
        return string.Empty;
    }
}
