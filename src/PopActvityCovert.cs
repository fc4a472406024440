/*
 * Popup that fills a title and a column of text children from a fixed course list, then grows from
 * zero to full scale. Closing is requested from PopUIManager, and Close destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopActvityCovert : PopBase
{
	public Text m_TitleTxt;
	public Transform m_ContantTxtsPart;
	private List<string> courseNames = new List<string>()
	{
		"蔬菜分一分",
		"蔬菜分一分",
		"蔬菜分一分",
		"蔬菜分一分",
		"蔬菜分一分",
		"蔬菜分一分",
	};
	
	// Use this for initialization
	IEnumerator Start()
	{
		CourseData courseData = new CourseData("L1基础课程", courseNames);

		m_TitleTxt.text = courseData.title;
		// Children are matched to courseNames by index, so m_ContantTxtsPart must have no more
		// children than the list's six entries, and each child must carry a Text.
		for(int i=0;i<m_ContantTxtsPart.childCount;i++)
		{
			Text t = m_ContantTxtsPart.GetChild(i).transform.GetComponent<Text>();
			t.text = courseData.courseNames[i];
		}



		// i advances by three times the frame time, so the grow lasts about a third of a second.
		// sin(π/2·i) rises fast at first and flattens near 1.
		for (float i=0;i<1f;i+=UnityEngine.Time.deltaTime*3f)
		{
			this.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(1.5707964f * i));
			yield return new WaitForEndOfFrame();
		}
		// The loop exits before i reaches exactly 1, so the scale is snapped to one here.
		this.transform.localScale = Vector3.one;
	}
	
	public void ClkClose()
	{
		SoundManager.instance.PlayShort("开关切换驾驶舱1", 1f);
		PopUIManager.Close(PopEnum.ActivityConvert);
	}

	public override void Open()
	{
	
	}

	public override void Close()
	{
		Destroy(this.gameObject);
	}

	private struct CourseData
	{
		public string title;
		public List<string> courseNames;

		public CourseData(string _title, List<string> _courses)
		{
			this.title = _title;
			this.courseNames = _courses;
		}
	}
}
