/*
 * Holds one row of five positional cells: an int id, then name, icon, text and sound strings, cast
 * in that order.
 */
using System;

public class config_tujian : UnityEngine.Object
{
    public config_tujian(object[] p)
    {
        m_nID = (int)p[0];
        m_strName = (string)p[1];
        m_strIcon = (string)p[2];
        m_strTxt = (string)p[3];
        m_strSound1 = (string)p[4];
    }

    public int m_nID;
    public string m_strName;
    public string m_strIcon;
    public string m_strTxt;
    public string m_strSound1;
}
