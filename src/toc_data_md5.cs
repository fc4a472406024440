/// <summary>
/// Pairs a file path with an MD5 code string.
/// </summary>
public class toc_data_md5 {
    public int Id;
    /// <summary>
    ///FilePath
    /// </summary>
    public string FilePath;
    /// <summary>
    ///Md5Code
    /// </summary>
    public string Md5Code;
}
