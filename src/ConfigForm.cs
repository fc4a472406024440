/*
 * Loads two text tables from Resources once and keeps them in static collections: lesson names
 * grouped by age and level, and test rows keyed by question id. Each file is split into lines and
 * '&'-separated fields. Its first line gives the field types, which GetPropertyObjects uses to
 * turn every later row into objects for the row classes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public static class ConfigForm
{
    /// <summary>
    /// Indexed as [m_age][m_level]; InitClassData first builds it as 3 outer lists of 6 inner
    /// lists, then fills it.
    /// </summary>
    public static List<List<List<string>>> gClassTable = new List<List<List<string>>>();
    public static Dictionary<string, config_mathftest_data> gLessonData = new Dictionary<string, config_mathftest_data>();

    /// <summary>
    /// The array is sized by the types but the loop runs over the data, so extra data fields throw
    /// and missing ones stay null. int, float and bool throw on text they cannot parse, and an
    /// unknown type name gives string.Empty.
    /// </summary>
    public static object[] GetPropertyObjects(string[] property_data, string[] property_types)
    {
        object[] property_objects = new object[property_types.Length];
        for (int i = 0; i < property_data.Length; i++)
        {
            switch (property_types[i])
            {
                case "int":
                    property_objects[i] = int.Parse(property_data[i]);
                    break;
                case "float":
                    property_objects[i] = float.Parse(property_data[i]);
                    break;
                case "bool":
                    property_objects[i] = bool.Parse(property_data[i]);
                    break;
                case "string":
                    property_objects[i] = property_data[i];
                    break;
                default:
                    property_objects[i] = string.Empty;
                    break;
            }
        }
        return property_objects;
    }

    public static void InitClassData()
    {
        // Once the table has been built, later calls do nothing.
        if (gClassTable.Count <= 0)
        {
            for (int i = 0; i < 3; ++i)
            {
                List<List<string>> aList = new List<List<string>>();
                for (int j = 0; j <= 5; ++j)
                    aList.Add(new List<string>());
                gClassTable.Add(aList);
            }

            // Lines are split on '\n' only, so a '\r' line ending stays on the last field of each
            // line.
            string[] lines = Resources.Load<TextAsset>("txt/config_class_table").text.Split('\n');
            string[] property_types = lines[0].Split('&');
            // Row 0 holds the types, row 1 is skipped, and data starts at row 2.
            for (int i = 2; i < lines.Length; ++i)
            {
                if (string.IsNullOrEmpty(lines[i]))
                    continue;
                string[] line_data = lines[i].Split('&');
                object[] property_objects = GetPropertyObjects(line_data, property_types);
                config_class_table data = new config_class_table(property_objects);
                // For example "a|b||" adds a and b. m_age must be 0 to 2 and m_level 0 to 5, or
                // the indexing below throws.
                string[] tempLesson = data.m_lesson.Split('|');
                for (int j = 0; j < tempLesson.Length; ++j)
                    if (!string.IsNullOrEmpty(tempLesson[j]))
                        gClassTable[data.m_age][data.m_level].Add(tempLesson[j]);
            }

            lines = Resources.Load<TextAsset>("txt/config_mathftest_data").text.Split('\n');
            property_types = lines[0].Split('&');
            for (int i = 2; i < lines.Length; ++i)
            {
                if (string.IsNullOrEmpty(lines[i]))
                    continue;

                string[] line_data = lines[i].Split('&');
                object[] property_objects = GetPropertyObjects(line_data, property_types);
                config_mathftest_data data = new config_mathftest_data(property_objects);

                // Add throws if a question id is repeated.
                gLessonData.Add(data.m_question_id, data);
            }
        }

    }
}
