/*
 * Represents one coin or note that can be stacked. setData turns its face-value string into a
 * number, builds its picture and, when isCut is set, a cut overlay, then adds a 206 by 113
 * collider. addMoney lays a second copy of the picture over the first and slides it in with
 * TIntoMoney, showing the overlay open during the slide and closed at the end. setPos stores a
 * home position that setDefPos can restore. setData must run first, since closeBox and openBox use
 * the collider it adds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class ShoppingMoney : MonoBehaviour
{
	public string mType = string.Empty;//类型
	static public ShoppingMoney gSelect { get; set;}
	public string mValue { get; set;}//数值
	private Vector3 mDefPos { get; set;}
	public bool mIsCut { get; set;}
	private Image cut { get; set;}
	private BoxCollider2D mBox { get; set;}

	public float mValueNum { get; set;}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Maps the face-value string to its amount; "05" means 0.5 and "01" means 0.1, and any other
	/// string, including null or empty, gives 0.
	/// </summary>
	private float getNalueNum()
	{
		float num = 0.0f;
		switch(mValue)
		{
				case "10":
				num = 10.0f;
				break;
				case "5":
				num = 5.0f;
				break;
				case "1":
				num = 1.0f;
				break;
				case "05":
				num = 0.5f;
				break;
				case "01":
				num = 0.1f;
				break;
		}
		return num;
	}

	public void setType(string _type)
	{
		mType = _type;
	}

	public void setData(string velue, bool isCut, string _type)
	{
		mValue = velue;

		// getNalueNum reads mValue, so mValue has to be assigned on the line above first.
		mValueNum = getNalueNum();

		mIsCut = isCut;

		mType = _type;

		Image money = UguiMaker.newImage("money_"+velue, this.transform, "shopping_sprite", "money_"+mValue, true);

		// A value of "1" never gets the cut overlay, even when isCut is true.
		if(mIsCut && mValue != "1")
		{
			cut = UguiMaker.newImage("cut", this.transform, "shopping_sprite", "cut_close", true);
			cut.transform.localPosition = new Vector3(0, 35, 0);
		}

		mBox = this.gameObject.AddComponent<BoxCollider2D>();
		mBox.size = new Vector2(206, 113);
	}


	public void closeBox()
	{
		mBox.enabled = false;
	}
	
	public void openBox()
	{
		mBox.enabled = true;
	}

	public void addMoney()
	{
		if(null != cut)
		{
			cut.sprite = ResManager.GetSprite("shopping_sprite", "cut_open");
			// The overlay is raised to the last sibling before and again after the new picture is
			// made, so it stays drawn above that picture.
			cut.rectTransform.SetAsLastSibling();
		}

		Image money = UguiMaker.newImage("money_"+mValue, this.transform, "shopping_sprite", "money_"+mValue, true);
		money.transform.localPosition = new Vector3(20.0f, -20.0f, 0.0f);

		if(null != cut)
		{
			cut.rectTransform.SetAsLastSibling();
		}

		StartCoroutine(TIntoMoney(money));
	}

	IEnumerator TIntoMoney(Image money)
	{
		Vector3 startPos = new Vector3(20.0f, -20.0f, 0.0f);
		Vector3 endPos = new Vector3(5.0f, -5.0f, 0.0f);
		// The steps go i = 0, 0.1, 0.2 and so on, waiting 0.01 s between them, and the last one
		// lands just short of 1, so the next line snaps the picture exactly onto endPos.
		for(float i = 0.0f; i<1.0f; i+=0.1f)
		{
			money.transform.localPosition = Vector3.Lerp(startPos, endPos, i);

			yield return new WaitForSeconds(0.01f);
		}

		money.transform.localPosition = endPos;

		if(null != cut)
		{
			cut.sprite = ResManager.GetSprite("shopping_sprite", "cut_close");
		}
	}



	public void setPos(Vector3 _pos)
	{
		mDefPos  = _pos;
		setDefPos();
	}

	public void setDefPos()
	{
		this.transform.localPosition = mDefPos;
	}
}
