/*
 * Holds app-wide static settings: the starting scene, a version string built from today's date
 * plus that scene's GameData version_code, the resource loading mode, and a language flag. The
 * flag defaults to Chinese, and GetTipsLastName turns it into a file-name suffix for tips: "_en"
 * for English, empty otherwise.
 */
using System;
using UnityEngine;

public class ApkInfo
{
    public static SceneEnum g_begin_scene = SceneEnum.OnePack;

    public static string GetVersion(SceneEnum scene_enum)
    {
        // Month and day are padded to two digits, so the date segment is always six digits; month
        // 3, day 5 gives "...0305". The version_code is also padded to two digits, so 7 becomes
        // "07".
        return "V1.0.3."+DateTime.Now.Year.ToString().Substring(2, 2)+DateTime.Now.Month.ToString().PadLeft(2, '0')+DateTime.Now.Day.ToString().PadLeft(2, '0')+ "." + GameData.GetData(scene_enum).version_code.ToString().PadLeft(2, '0');
    }

    public static string g_version_single { get { return ApkInfo.GetVersion(g_begin_scene); } }


    public static LoadResourcesEnum g_load_res_type; 

    public static GameData GetCurrentGameData()
    {
        return GameData.GetData(g_begin_scene);
    }

    public static bool g_is_language_en = false;

    static int language_type = -1;

    public static bool IsChinese()
    {
        return !g_is_language_en;   
   
    }

    public static string GetTipsLastName()
    {
        string name = string.Empty;
        if(!IsChinese())
        {
            name = "_en";
        }
        return name;
    }
}
