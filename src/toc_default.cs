/// <summary>
/// Response envelopes: code, message and data, either raw string or typed T; the test-system
/// variant uses different field names.
/// </summary>
public class toc_default
{
    public int Code;
    public string Message;
    public string Data;
    public string Value;
}

public class toc_default<T>
{
    public int Code;
    public string Message;
    public T Data;
    public string Value;
}

public class toc_default_testsystem
{
    public int Code;
    public string Msg;
    public string JsonValue;
    public string TextValue;
}
