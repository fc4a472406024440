/*
 * Holds one medal row: an int id, then name and description strings, cast from positional cells.
 */
using System;

public class config_medal : UnityEngine.Object
{
    public config_medal(object[] p)
    {
        m_id = (int)p[0];
        m_name = (string)p[1];
        m_des = (string)p[2];
    }

    public int m_id;
    public string m_name;
    public string m_des;
}
