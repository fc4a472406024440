/*
 * A food item for sale. setData records the id, fixes its price with getValue and builds its
 * picture. When isCreateValue is true it also builds a price tag from a background, a digit sprite
 * and a unit sign. setPos moves the item and remembers that spot for setDefPos, and setState adds
 * a marker image at a fixed corner offset.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class shoppingFood : MonoBehaviour
{
	static public shoppingFood gSelect{ get; set; }
	public int mFoodId { get; set;}
	public int mValue { get; set;}
	private Vector3 mDefPo { get; set;}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void setData(int foodid, bool isCreateValue = false)
	{
		mFoodId = foodid;
		mValue = getValue();

		Image food = UguiMaker.newImage("food", this.transform, "shopping_sprite", "food_"+mFoodId, true);

		// Without isCreateValue only the picture is built, though mValue is still set.
		if(!isCreateValue) return;

		Image valuebg = UguiMaker.newImage("valuebg", this.transform, "shopping_sprite", "paynumbg", true);
		valuebg.transform.localPosition = new Vector3(0.0f, -100.0f, 0.0f);

		// The digit sprite name comes from the price, so price 4 uses "default4" from the "public"
		// atlas.
		Image value = UguiMaker.newImage("value", this.transform, "public", "default"+mValue, true);
		value.transform.localScale = Vector3.one * 0.25f;
		value.transform.localPosition = new Vector3(-25.0f, -95.0f, 0.0f);
		// Tints the digit brown: 85, 52 and 36 out of 255 for red, green and blue.
		Color col = new Color(0.33333334f, 0.20392157f, 0.14117648f, 1);
		value.color = col;

		Image valueImagedanwei = UguiMaker.newImage("valueImagedanwei", this.transform, "shopping_sprite", "danweifu", true);
		valueImagedanwei.transform.localPosition = new Vector3(15.0f, -95.0f, 0.0f);
	}

	private Image state { get; set; }
	public void setState()
	{
		state = UguiMaker.newImage("state", this.transform, "shopping_sprite", "state", true);
		state.transform.localPosition = new Vector3(42.0f, -56.0f, 0.0f);
	}

	public void setDefPos()
	{
		this.transform.localPosition = mDefPo;
	}

	public void setPos(Vector3 pos)
	{
		this.transform.localPosition = pos;

		mDefPo = pos;
	}

	/// <summary>
	/// Ids 1 to 10 have fixed prices, so id 3 costs 4 and id 8 costs 5. Any other id keeps the
	/// value from Common.GetRandValue(1, 5), which is drawn even for listed ids.
	/// </summary>
	private int getValue()
	{
		int _value = Common.GetRandValue(1, 5);
		switch(mFoodId)
		{
			case 1:
			_value = 2;
			break;

			case 2:
			_value = 1;
			break;
			
			case 3:
			_value = 4;
			break;

			case 4:
			_value = 3;
			break;

			case 5:
			_value = 2;
			break;
			
			case 6:
			_value = 4;
			break;

			case 7:
			_value = 3;
			break;

			case 8:
			_value = 5;
			break;

			case 9:
			_value = 1;
			break;
			
			case 10:
			_value = 4;
			break;
		}

		return _value;
	}
}
