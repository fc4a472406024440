/*
 * Holds one question row read from a positional object array of 16 cells: a string id, an int
 * type, a string score, ten bool flags, then three strings. Each cell is unboxed with a direct
 * cast, so the array must match these types exactly or the constructor throws.
 */
using System;

public class config_mathftest_data : UnityEngine.Object
{
    public config_mathftest_data(object[] p)
    {
        m_question_id = (string)p[0];
        m_type_id = (int)p[1];
        m_type_score = (string)p[2];
        // Cells 3 to 12 are bool flags, taken in this order; a boxed non-bool value in any of them
        // throws.
        m_attention = (bool)p[3];
        m_thing = (bool)p[4];
        m_space_direction = (bool)p[5];
        m_space_feel = (bool)p[6];
        m_reason = (bool)p[7];
        m_generalize = (bool)p[8];
        m_judgment = (bool)p[9];
        m_analytical = (bool)p[10];
        m_compare = (bool)p[11];
        m_observe = (bool)p[12];
        m_question_name = (string)p[13];
        m_describe = (string)p[14];
        m_remmond_game = (string)p[15];
    }
    public string m_question_id;
    public int m_type_id;
    public string m_type_score;
    public bool m_attention;
    public bool m_thing;
    public bool m_space_direction;
    public bool m_space_feel;
    public bool m_reason;
    public bool m_generalize;
    public bool m_judgment;
    public bool m_analytical;
    public bool m_compare;
    public bool m_observe;
    public string m_question_name;
    public string m_describe;
    public string m_remmond_game;
}
