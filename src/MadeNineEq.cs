/*
 * Builds one equation row: two number items with an equals-sign image between them, where the
 * second item's value is derived from the first according to the type.
 */
using UnityEngine;
using UnityEngine.UI;

public class MadeNineEq : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private Image denghao
	{
		get;
		set;
	}

	public MadeNineNumItem handItem
	{
		get;
		set;
	}

	public void setData(string _type, int _num1)
	{
		MadeNineNumItem madeNineNumItem = UguiMaker.newGameObject("num1", base.transform).AddComponent<MadeNineNumItem>();
		madeNineNumItem.setData(_num1, true, string.Empty);
		madeNineNumItem.transform.localPosition = new Vector3(98f, 0f, 0f);
		madeNineNumItem.transform.localScale = Vector3.one * 0.6f;
		// "add" gives 1 plus the first number. "drog" gives 9 minus it and shifts the second item
		// right. For 3 that is 4 or 6.
		int num = 1 + _num1;
		float x = 221f;
		if (_type == "drog")
		{
			num = 9 - _num1;
			x = 245f;
		}
		this.denghao = UguiMaker.newImage("denghao", base.transform, "madenine_sprite", "denghao", true, LoadResourcesEnum.Ab);
		this.denghao.color = new Color(0.40784314f, 0.050980393f, 0.2509804f, 1f);
		this.denghao.transform.localScale = Vector3.one * 0.6f;
		this.denghao.transform.localPosition = new Vector3(143f, 0f, 0f);
		MadeNineNumItem madeNineNumItem2 = UguiMaker.newGameObject("num2", base.transform).AddComponent<MadeNineNumItem>();
		madeNineNumItem2.setData(num, false, "3_frame");
		madeNineNumItem2.transform.localPosition = new Vector3(x, 0f, 0f);
		madeNineNumItem2.transform.localScale = Vector3.one * 0.8f;
		// Only the row whose first number is 1 exposes its second item as handItem.
		if (_num1 == 1)
		{
			this.handItem = madeNineNumItem2;
		}
	}

	/// <summary>
	/// Hides the equals sign; setData must have run first.
	/// </summary>
	public void closeDenghao()
	{
		this.denghao.enabled = false;
	}
}
