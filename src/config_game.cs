/// <summary>
/// Holds one game config row: seven cells of a positional object array, six strings then an int,
/// cast into the fields in order; a cell of another type throws on its cast.
/// </summary>
public class config_game : UnityEngine.Object
{

    public config_game(object[] p)
    {
        m_game_enum = (string)p[0];
        m_game_name = (string)p[1];
        m_icon_name = (string)p[2];
        m_class = (string)p[3];
        m_module = (string)p[4];
        m_module_en = (string)p[5];
        m_all_guanka = (int)p[6];
    }
    public string m_game_enum;
    public string m_game_name;
    public string m_icon_name;
    public string m_class;
    public string m_module;
    public string m_module_en;
    public int m_all_guanka;
}
