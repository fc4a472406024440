using UnityEngine;

/// <summary>
/// Version is text, so ordering two versions needs parsing rather than a string comparison.
/// </summary>
public class toc_data_updateapk {
    /// <summary>
    /// FilePath
    /// </summary>
    public string FilePath;
    /// <summary>
    /// Md5
    /// </summary>
    public string Md5;
    /// <summary>
    /// Version
    /// </summary>
    public string Version;
    /// <summary>
    /// Introduction
    /// </summary>
    public string Introduction;
    /// <summary>
    /// Size
    /// </summary>
    public int Size;
    /// <summary>
    /// Forcedupdating
    /// </summary>
    public bool ForcedUpdating;
}
