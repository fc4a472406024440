/// <summary>
/// Registration reply: state, id, phone, name and creation time string.
/// </summary>
public class toc_register {
    public int Stuate;
    public int Id;
    public string Phone;
    public string Name;
    public string CreateTime;
}
