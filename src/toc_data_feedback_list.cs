/// <summary>
/// One message in a feedback chat; CreateTime stays as text.
/// </summary>
public class toc_data_feedback_list {
	//管理员(>无所谓) true 学生false
	public bool IsService;
	/// <summary>
	///Context
	/// </summary>
	public string Context;
	/// <summary>
	///PictureUrl
	/// </summary>
	public string PictureUrl;
	/// <summary>
	///CreateTime
	/// </summary>
	public string CreateTime;
}
