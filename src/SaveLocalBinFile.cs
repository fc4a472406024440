/*
 * A small key-value store saved as a JSON array of "key=value" strings. CreateFile loads the array
 * if the file exists and falls back to an empty list when parsing fails. The SetValue overloads
 * edit only the in-memory list, and SaveValue writes the whole list back over the file. Lookups
 * match entries whose text starts with the key followed by '='. The getters return a zero value
 * (an empty string, 0, false or a zero vector) when the key is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

public class SaveLocalBinFile
{
    private string m_path = string.Empty;
    /// <summary>
    /// Each entry is "key=value" and entries stay in insertion order. A key written only through
    /// SetValue appears once, because SetValue replaces the first match.
    /// </summary>
    private List<string> m_textValue = new List<string>();

    /// <summary>
    /// Instances come only from CreateFile.
    /// </summary>
    private SaveLocalBinFile() { }

    public static SaveLocalBinFile CreateFile(string path)
    {
        SaveLocalBinFile saveLocalBin = new SaveLocalBinFile();
        saveLocalBin.m_path = path;
        // A missing file is not created here; the first SaveValue creates it.
        if (File.Exists(path))
        {
            try
            {
                saveLocalBin.m_textValue = JsonMapper.ToObject<List<string>>(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString() + "\n" + e.Message);
                saveLocalBin.m_textValue = new List<string>();
            }
        }
        return saveLocalBin;
    }

    public void SaveValue()
    {
        string js = JsonMapper.ToJson(m_textValue);
        // Rewrites the whole file from the list on every call.
        File.WriteAllText(m_path, js);
    }

    public bool HasKey(string key)
    {
        // Appending '=' stops key "a" from matching an entry for "ab", because "ab=1" does not
        // start with "a=".
        key += "=";
        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                return true;
            }
        }

        return false;
    }

    public void SetValue(string key, bool value)
    {
        key += "=";
        bool b = false;

        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                // Concatenating a bool writes "True" or "False", which bool.TryParse in
                // GetValueBool reads back.
                m_textValue[i] = key + value;
                b = true;
                break;
            }
        }

        if (b == false)
        {
            m_textValue.Add(key + value);

        }
    }

    public void SetValue(string key, string value)
    {
        key += "=";
        bool b = false;

        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                m_textValue[i] = key + value;
                b = true;
                break;
            }
        }

        if (b == false)
        {
            m_textValue.Add(key + value);

        }
    }

    public void SetValue(string key, int value)
    {
        key += "=";
        bool b = false;

        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                m_textValue[i] = key + value;
                b = true;
                break;
            }
        }

        if (b == false)
        {
            m_textValue.Add(key + value);

        }
    }

    public void SetValue(string key, float value)
    {
        key += "=";
        bool b = false;

        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                // The float is written in the current culture, so a comma-decimal culture writes
                // "1,5". GetValueFloat also parses in the current culture, so the two match only
                // if the culture does not change.
                m_textValue[i] = key + value;
                b = true;
                break;
            }
        }

        if (b == false)
        {
            m_textValue.Add(key + value);

        }
    }

    public void SetValue(string key, Vector3 value)
    {
        key += "=";
        bool b = false;

        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                // Invariant culture keeps '.' as the decimal point, so the commas can separate the
                // components. For example, (1.5, 0, -2) becomes "key=1.5,0,-2".
                m_textValue[i] = key + value.x.ToString(CultureInfo.InvariantCulture) + "," + value.y.ToString(CultureInfo.InvariantCulture) + "," + value.z.ToString(CultureInfo.InvariantCulture);
                b = true;
                break;
            }
        }

        if (b == false)
        {
            m_textValue.Add(key + value.x.ToString(CultureInfo.InvariantCulture) + "," + value.y.ToString(CultureInfo.InvariantCulture) + "," + value.z.ToString(CultureInfo.InvariantCulture));

        }
    }

    public string GetValueString(string key)
    {
        key += "=";
        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                // Returns the first match. A stored empty value and a missing key both give an
                // empty string.
                return m_textValue[i].Substring(key.Length);
            }
        }

        return string.Empty;
    }

    public int GetValueInt(string key)
    {
        key += "=";
        int resultValue = 0;
        for (int i = 0; i < m_textValue.Count; i++)
        {
            // There is no break, so if several entries match, the last one decides. A failed
            // TryParse sets resultValue to 0.
            if (m_textValue[i].StartsWith(key))
            {
                int.TryParse(m_textValue[i].Substring(key.Length), out resultValue);
            }
        }

        return resultValue;
    }

    public bool GetValueBool(string key)
    {
        key += "=";
        bool resultValue = false;
        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                // As in GetValueInt, the last match wins, and unparsable text gives false.
                bool.TryParse(m_textValue[i].Substring(key.Length), out resultValue);
            }
        }

        return resultValue;
    }

    public float GetValueFloat(string key)
    {
        key += "=";
        float ff = 0;
        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                float.TryParse(m_textValue[i].Substring(key.Length), out ff);
            }
        }

        return ff;
    }

    public Vector3 GetValueVector3(string key)
    {
        key += "=";
        Vector3 vv = Vector3.zero;
        for (int i = 0; i < m_textValue.Count; i++)
        {
            if (m_textValue[i].StartsWith(key))
            {
                float x;
                float y;
                float z;
                // Expects three comma-separated parts. With fewer parts, va[1] or va[2] throws
                // IndexOutOfRangeException.
                string[] va = m_textValue[i].Substring(key.Length).Split(',');

                float.TryParse(va[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                float.TryParse(va[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                float.TryParse(va[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z);
                vv.x = x;
                vv.y = y;
                vv.z = z;
            }
        }

        return vv;
    }
}
