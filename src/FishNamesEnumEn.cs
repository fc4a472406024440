/*
 * Holds the English display name of each sea animal as a string constant. There is one constant
 * for each FishNamesEnum member, and it uses the same identifier as the matching FishNamesEnumCH
 * constant.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 海洋动物英文名
/// </summary>
public class FishNamesEnumEn
{
    /// <summary>
    /// The identifiers must match FishNamesEnum and FishNamesEnumCH exactly, because nothing in the
    /// code checks that the three lists stay in step.
    /// </summary>
    public const string fish_ankang = "Anglerfish";
    public const string fish_diao = "Sea bream";
    public const string fish_fei = "Flying fish";
    public const string fish_haixing = "Starfish";
    public const string fish_ht = "Puffer fish";
    public const string fish_hudie = "Butterfly fish";
    public const string fish_jianyu = "Swordfish";
    public const string fish_jin = "Goldfish";
    public const string fish_kongque = "Guppy";
    public const string fish_li = "Carp";
    public const string fish_penhuo = "Fire fish";
    public const string fish_qinzui = "Needlefish";
    public const string fish_shading = "Sardine";
    public const string fish_shizi = "Lionfish";
    public const string fish_shuimu = "Jellyfish";
    public const string fish_wuzei = "Cuttlefish";
    public const string fish_zhang = "Octopus";
    public const string fish_yingwu = "Parrotfish";
    public const string lobster = "Lobster";
    public const string tortoise = "Sea turtle";
    public const string crab = "Crab";
    public const string fish_dai = "Hairtail";
}
