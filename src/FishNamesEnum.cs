/*
 * Enumerates the 22 sea animals, which are also their prefab names, numbered 1 to 22.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 海洋动物名(也是预制体名),序号1~22
/// </summary>
public enum FishNamesEnum
{
    /// <summary>
    /// Each later member is one higher than the one before, so fish_dai is 22. Inserting a member
    /// shifts the value of every member after it.
    /// </summary>
    fish_ankang = 1,
    fish_diao,
    fish_fei,
    fish_haixing,
    fish_ht,
    fish_hudie,
    fish_jianyu,
    fish_jin,
    fish_kongque,
    fish_li,
    fish_penhuo,
    fish_qinzui,
    fish_shading,
    fish_shizi,
    fish_shuimu,
    fish_wuzei,
    fish_zhang,
    fish_yingwu,
    lobster,
    tortoise,
    crab,
    fish_dai,
}
