using UnityEngine;

/// <summary>
/// One question and answer pair shown in the FAQ list.
/// </summary>
public class toc_data_faq
{
	/// <summary>
	///Question
	/// </summary>
	public string Question;
	/// <summary>
	///Answer
	/// </summary>
	public string Answer;
}
