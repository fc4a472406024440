/*
 * Holds the names of this game's asset bundles, sounds, effect and animals as string constants so
 * callers share one spelling; each value matches its constant's name.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 相等与不等:资源包名和资源名
/// </summary>
public class EnumItemName_Equalandunequal
{
    //资源包
    public const string equalandunequal_prefab = "equalandunequal_prefab";
    public const string equalandunequal_sound = "equalandunequal_sound";
    public const string equalandunequal_sprite = "equalandunequal_sprite";
    public const string equalandunequal_texture = "equalandunequal_texture";
    //音效
    public const string animalenter = "animalenter";
    public const string error = "error";
    public const string fall = "fall";
    //特效
    public const string chook_tanxi = "chook_tanxi";
    //动物(小写)
    public const string duckling = "duckling";
    public const string frog = "frog";
    public const string goose = "goose";
}
