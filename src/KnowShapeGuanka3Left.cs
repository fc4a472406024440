/*
 * Holds one left picture of the third level and judges drops onto it. Under the children named
 * place, box and show it keeps same-named entries for each slot. mValueEqual lists extra "a=b"
 * name pairs that also count as matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KnowShapeGuanka3Left: MonoBehaviour {
	public RectTransform mRtran;
	public int mIndex;
	public SkeletonGraphic mSpine;
	public List<string> mValueEqual = new List<string>();
	void Start () {
	}

	public bool IsFinish()
	{
		// True when one child remains under "box", because the box IsCorrect destroyed this frame
		// is still counted.
		return this.transform.Find("box").childCount - 1 == 0;
	}

	public bool IsCorrect(string left_box_name, string right_box_name)
	{
		bool isSuccess = false;
		string temp_value_name = left_box_name + "=" + right_box_name;
		string temp_value_name_reverse = right_box_name + "=" + left_box_name;
		// A drop matches if the names are equal or the pair appears in mValueEqual in either
		// order.
		if (left_box_name.Equals(right_box_name))
		{
			//一样
			isSuccess = true;
		}
		else if (this.mValueEqual.Contains(temp_value_name))
		{
			isSuccess = true;
		}
		else if (this.mValueEqual.Contains(temp_value_name_reverse))
		{
			isSuccess = true;
		}
		else
		{
			isSuccess = false;
		}
		if(isSuccess)
		{
            // On a match the slot's place and box are removed and its show is turned on.
            Destroy(transform.Find("place/" + left_box_name).gameObject);
            Destroy(transform.Find("box/" + left_box_name).gameObject);
            transform.Find("show/" + left_box_name).gameObject.SetActive(true);
        }
        return isSuccess;
	}

	public void PlayCorrect()
	{
		Destroy(this.transform.Find("show").gameObject);
        mSpine.gameObject.SetActive(true);
    }
}
