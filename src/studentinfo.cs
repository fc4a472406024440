/// <summary>
/// Plain record for one student row, filled field by field by the constructor; DBTest inserts
/// instances through DBManager.
/// </summary>
public class studentinfo
{
    public int id;
    public string name;
    public string password;
    public string sex;
    public string birthday;

    public studentinfo(int _id, string _name, string _password, string _sex, string _birthday)
    {
        id = _id;
        name = _name;
        password = _password;
        sex = _sex;
        birthday = _birthday;
    }
}
