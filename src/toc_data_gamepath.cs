/// <summary>
/// Reply form of tos_data_gamepath with capitalised names. XiaoBan, ZhongBan and DaBan each have
/// their own path and play index.
/// </summary>
public class toc_data_gamepath {

	/// <summary>
	///UserId
	/// </summary>
	public int UserId;
  /// <summary>
  ///MapFullXiaoBan
  /// </summary>
  public int MPathFullXiaoBan;
  /// <summary>
  ///MapFullZhongBan
  /// </summary>
  public int MPathFullZhongBan;
  /// <summary>
  ///MapFullDaBan
  /// </summary>
  public int MPathFullDaBan;
  /// <summary>
  ///MapPlayIndexXiaoBan
  /// </summary>
  public int MPlayIndexXiaoBan;
  /// <summary>
  ///MapPlayIndexZhongBan
  /// </summary>
  public int MPlayIndexZhongBan;
  /// <summary>
  ///MapPlayIndexDaBan
  /// </summary>
  public int MPlayIndexDaBan;
}
