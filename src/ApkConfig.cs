/*
 * Reads config.txt from the folder above Assets and returns, from its first or second line, the
 * text between the first '=' and any next '='.
 */
using UnityEngine;
using System.IO;

public class ApkConfig
{
    //获取Excel读取路径
    public static string GetApkBuildPath()
    {
        string path = Application.dataPath.Replace("Assets", "config.txt");
        string[] str_arr = File.ReadAllLines(path);
        return str_arr[0].Split('=')[1];
    }

    //获取图片截图保存路径
    public static string GetScreenTextureSavePath()
    {
        string path = Application.dataPath.Replace("Assets", "config.txt");
        string[] str_arr = File.ReadAllLines(path);
        return str_arr[1].Split('=')[1];
    }
}
