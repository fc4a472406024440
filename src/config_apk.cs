/*
 * Holds one config row built from a positional object array; each cell is cast to its field's
 * type, so a mismatched type or short array throws.
 */
using System;

public class config_apk : UnityEngine.Object
{
    public config_apk(object[] p)
    {
        m_apk_define = (int)p[0];
        m_desc1 = (string)p[1];
        m_sound_name = (string)p[2];
        m_last_guanka = (int)p[3];
        m_backup = (string)p[4];
    }

    public int m_apk_define;
    public string m_desc1;
    public string m_sound_name;
    public int m_last_guanka;
    public string m_backup;
}
