/// <summary>
/// Copies three cells of a positional object array, two ints then a string, into the age, level and
/// lesson fields.
/// </summary>
public class config_class_table : UnityEngine.Object
{
    public config_class_table(object[] p)
    {
        m_age = (int)p[0];
        m_level = (int)p[1];
        m_lesson = (string)p[2];
    }

    public int m_age;
    public int m_level;
    public string m_lesson;
}
