/*
 * Converts JSON text to objects with LitJson after registering conversions between numbers,
 * strings and booleans, so a field declared with one type still loads when the JSON holds another.
 * The static constructor registers every importer once, before Json2Object is first used.
 * Json2Object turns empty input, or any exception, into default(T).
 */
using System;
using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>
/// json 转对象（LitJson）。
/// 服务器的数字可能是 int / long / double，字段类型不一定对得上，这里注册了互相转换，避免 LitJson 直接抛异常。
/// </summary>
public class JsonManager
{
    static JsonManager()
    {
        // 数字之间
        JsonMapper.RegisterImporter<double, int>(delegate (double v) { return (int)Math.Round(v); });
        // Math.Round here rounds halves to the even number, so 2.5 becomes 2 and 3.5 becomes 4.
        // Values outside the target range are not clamped.
        JsonMapper.RegisterImporter<double, long>(delegate (double v) { return (long)Math.Round(v); });
        JsonMapper.RegisterImporter<double, float>(delegate (double v) { return (float)v; });
        // These are plain casts: a long outside int range is not clamped, and large longs lose
        // precision as float.
        JsonMapper.RegisterImporter<long, int>(delegate (long v) { return (int)v; });
        JsonMapper.RegisterImporter<long, double>(delegate (long v) { return (double)v; });
        JsonMapper.RegisterImporter<long, float>(delegate (long v) { return (float)v; });
        JsonMapper.RegisterImporter<int, long>(delegate (int v) { return (long)v; });
        JsonMapper.RegisterImporter<int, double>(delegate (int v) { return (double)v; });
        JsonMapper.RegisterImporter<int, float>(delegate (int v) { return (float)v; });
        // Any non-zero int reads as true.
        JsonMapper.RegisterImporter<int, bool>(delegate (int v) { return v != 0; });

        // 数字写成了字符串
        JsonMapper.RegisterImporter<string, int>(delegate (string v) { return (int)Math.Round(ParseDouble(v)); });
        // Numeric strings go through ParseDouble and are then rounded as above, so "2.6" loads
        // into an int field as 3 and unparsable text loads as 0.
        JsonMapper.RegisterImporter<string, long>(delegate (string v) { return (long)Math.Round(ParseDouble(v)); });
        JsonMapper.RegisterImporter<string, double>(delegate (string v) { return ParseDouble(v); });
        JsonMapper.RegisterImporter<string, float>(delegate (string v) { return (float)ParseDouble(v); });
        // Only "1" and "true" in any letter case give true; "yes", "0" and null give false.
        JsonMapper.RegisterImporter<string, bool>(delegate (string v) { return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase); });

        // 字符串字段收到了数字或布尔
        JsonMapper.RegisterImporter<int, string>(delegate (int v) { return v.ToString(CultureInfo.InvariantCulture); });
        JsonMapper.RegisterImporter<long, string>(delegate (long v) { return v.ToString(CultureInfo.InvariantCulture); });
        // The invariant culture keeps a dot as the decimal separator whatever the device locale.
        JsonMapper.RegisterImporter<double, string>(delegate (double v) { return v.ToString(CultureInfo.InvariantCulture); });
        JsonMapper.RegisterImporter<bool, string>(delegate (bool v) { return v ? "true" : "false"; });
    }

    static double ParseDouble(string v)
    {
        double d;
        // Surrounding spaces are trimmed and the dot is the decimal mark. Null, empty or text such
        // as "1,5" returns 0, so a bad value silently becomes zero.
        if (string.IsNullOrEmpty(v) || !double.TryParse(v.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
        {
            return 0;
        }
        return d;
    }

    /// <summary>
    /// json 转对象；空串或解析失败返回 default(T)
    /// </summary>
    public static T Json2Object<T>(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            // For a class type this is null, so callers must check the result.
            return default(T);
        }
        try
        {
            return JsonMapper.ToObject<T>(json);
        }
        catch (Exception e)
        {
            // The full JSON is logged with the error to show what failed to parse.
            Debug.LogError("Json2Object<" + typeof(T).Name + "> 解析失败：" + e.Message + "\n" + json);
            return default(T);
        }
    }
}
