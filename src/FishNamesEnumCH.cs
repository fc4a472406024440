/*
 * Holds the Chinese display name of each sea animal as a string constant. There is one constant
 * for each FishNamesEnum member, under the same identifier.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 海洋动物中文名
/// </summary>
public class FishNamesEnumCH
{
    /// <summary>
    /// Only the matching identifiers tie these constants to FishNamesEnum, so a new animal must be
    /// added in both places under the same name.
    /// </summary>
    public const string fish_ankang = "鮟鱇鱼";
    public const string fish_diao = "鲷鱼";
    public const string fish_fei = "飞鱼";
    public const string fish_haixing = "海星";
    public const string fish_ht = "河豚";
    public const string fish_hudie = "蝴蝶鱼";
    public const string fish_jianyu = "剑鱼";
    public const string fish_jin = "金鱼";
    public const string fish_kongque = "孔雀鱼";
    public const string fish_li = "鲤鱼";
    public const string fish_penhuo = "喷火鱼";
    public const string fish_qinzui = "钳嘴鱼";
    public const string fish_shading = "沙丁鱼";
    public const string fish_shizi = "狮子鱼";
    public const string fish_shuimu = "水母";
    public const string fish_wuzei = "乌贼";
    public const string fish_zhang = "章鱼";
    public const string fish_yingwu = "鹦鹉鱼";
    public const string lobster = "龙虾";
    public const string tortoise = "海龟";
    public const string crab = "螃蟹";
    public const string fish_dai = "带鱼";
}
