/*
 * Builds one comparison panel with a goods box on the left, a slot for a comparison symbol in the
 * centre and a goods box on the right. It fills the boxes with goods counts derived from the
 * expected type and animates the symbol. Init must run first, since every other method uses the
 * images it creates, and setFoodContainBox must run before playEffect, which disables those
 * colliders. mType holds the expected answer and currType the player's choice, and getTypeState
 * compares the two. The hidden typeImage is shown by setCurrType, showType, or setData with
 * isshowtype.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class NumberCompareEqu : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Expected comparison answer, tested in setData as "dayu", "dengyu" or "xiaoyu"; Init also
	/// uses it as the symbol's initial sprite name.
	/// </summary>
	public string mType {
		get;
		set;
	}

	Image typeImage{ get; set; }
	RawImage bg_1{ get; set; }

	public RawImage bg_2{ get; set; }

	RawImage bg_3{ get; set; }

	public void Init (string _type)
	{
		mType = _type;
		// Left box at x -386 mirrors bg_3 at +386 on the right, and all three pieces share y 80.
		bg_1 = UguiMaker.newRawImage ("bg_1", transform, "numbercompare_texture", "goods_bg");
		bg_1.rectTransform.sizeDelta = new Vector2 (443, 296);
		bg_1.transform.localPosition = new Vector3 (-386, 80, 0);

		bg_2 = UguiMaker.newRawImage ("bg_2", transform, "numbercompare_texture", "type_bg");
		bg_2.transform.localPosition = new Vector3 (0, 80, 0);

		typeImage = UguiMaker.newImage ("type", transform, "numbercompare_sprite", mType, true);  
		typeImage.transform.localPosition = new Vector3 (0, 80, 0);  
 		// Stays hidden until the player picks a symbol or a reveal animation runs.
 		typeImage.enabled=false;
		bg_3 = UguiMaker.newRawImage ("bg_3", transform, "numbercompare_texture", "goods_bg");
		bg_3.rectTransform.sizeDelta = new Vector2 (443, 296);
		bg_3.transform.localPosition = new Vector3 (386, 80, 0);
	}

	BoxCollider2D box1{ get; set; }

	BoxCollider2D box3{ get; set; }

	public void setFoodContainBox ()
	{


		// Each collider matches its box image's 443 by 296 size, so the whole box area receives
		// hits; closeBox13 later disables both.
		box1 = bg_1.gameObject.AddComponent<BoxCollider2D> ();
		box1.size = new Vector2 (443, 296);

		box3 = bg_3.gameObject.AddComponent<BoxCollider2D> ();
		box3.size = new Vector2 (443, 296);

	}

	void closeBox13 ()
	{
		box1.enabled = false;
		box3.enabled = false;

	}

	BoxCollider2D box2{ get; set; }

	public void setTypeBox ()
	{
		// This guard means repeated calls add only one collider to the centre slot.
		if (null == box2) {
			box2 = bg_2.gameObject.AddComponent<BoxCollider2D> ();
			box2.size = new Vector2 (222, 222);

		}


	}
	public void playDemo(){
		StartCoroutine (TplayDemo ());
	}

	/// <summary>
	/// Pulses the symbol from scale 1 up to 1.2 and back, with j stepping by 0.1 and a 0.01 s wait
	/// per step, then snaps to each end value.
	/// </summary>
	IEnumerator TplayDemo(){
		Vector3 scale1=Vector3.one;
		Vector3 scale2=Vector3.one*1.2f;
		for (float j=0; j<1f; j+=0.1f) {
			
			typeImage.transform.localScale=Vector3.Lerp(scale1,scale2,j);
			yield return new WaitForSeconds (0.01f);
				
		}
		typeImage.transform.localScale=scale2;

		for (float j=0; j<1f; j+=0.1f) {

			typeImage.transform.localScale=Vector3.Lerp(scale2,scale1,j);
			yield return new WaitForSeconds (0.01f);

		}
		typeImage.transform.localScale=scale1;
	}

	public string currType{ get; set; }

	public void setCurrType (string _type)
	{

		currType = _type;
		// The sprite is looked up by the type string itself, so type names also serve as sprite
		// names.
		typeImage.sprite = ResManager.GetSprite ("numbercompare_sprite", currType);  
		typeImage.transform.localPosition = new Vector3 (0, 80, 0);  
		typeImage.SetNativeSize ();
		typeImage.enabled = true;

	}

	/// <summary>
	/// Returns true only when the chosen string equals the expected one, so it stays false while
	/// currType is still null.
	/// </summary>
	public bool getTypeState(){
		bool result=false;
		if (currType == mType) {
			result=true;
		}
		return result;
	}

	public void playEffect ()
	{
		// Disables the box colliders before the reward effect, so the goods boxes take no more
		// hits.
		closeBox13 ();

		GameObject obj=ResManager.GetPrefab("numbercompare_prefab","effect_star2");
		ParticleSystem particle=obj.GetComponent<ParticleSystem>();
		// The star effect is placed at the left box's position, not at the centre.
		UguiMaker.InitGameObj(particle.gameObject,transform,"okbtn_effect",bg_1.transform.localPosition, Vector3.one);
		particle.Play();

		showType ();
	}

	/// <summary>
	/// The right box always gets _num goods. The left box gets _num+1 for "dayu", _num-1 for
	/// "xiaoyu" and _num for "dengyu"; for example, _num 4 with "xiaoyu" gives 3 on the left and 4
	/// on the right.
	/// </summary>
	public void setData (int _num, bool isshowtype = false)
	{
		GameObject contain = UguiMaker.newGameObject ("contain1", transform);
		List<int> list;
		List<int> l = new List<int> (){ 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
		// The first num1 entries of the list returned by Common.BreakRank choose the sprite names,
		// so list[i] needs num1 and num2 to be at most 11.
		list = Common.BreakRank (l);

		int num1 = _num + 1;
		int num2 = _num;
		if (mType == "xiaoyu") {
			num1 = _num - 1;
		} else if (mType == "dengyu") {
			num1 = _num;
		}
		Vector3 startPos = new Vector3 (-537, 177, 0);
		float DIC = 100;
		for (int i=0; i<num1; i++) {
			int markNum = list [i];
			Image obj = UguiMaker.newImage ("goods_" + markNum, contain.transform, "numbercompare_sprite", "goods_" + markNum, true);  
			obj.transform.localScale = Vector3.one * 0.8f;
			// Goods sit four per row, 100 units apart horizontally and 90 vertically; for example,
			// i=5 gives column 1, row 1 and an offset of (100, -90).
			obj.transform.localPosition = startPos + new Vector3 (i % 4 * DIC, -(i / 4) * (DIC - 10), 0);  
		}

		// A fresh 1 to 11 list is built and passed through again, so the right box picks its
		// sprites separately from the left.
		l = new List<int> (){ 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
		list = Common.BreakRank (l);

		Vector3 startPos2 = new Vector3 (232, 177, 0);
		for (int i=0; i<num2; i++) {
			int markNum = list [i];
			Image obj = UguiMaker.newImage ("goods_" + markNum, contain.transform, "numbercompare_sprite", "goods_" + markNum, true);  
			obj.transform.localScale = Vector3.one * 0.8f;
			obj.transform.localPosition = startPos2 + new Vector3 (i % 4 * DIC, -(i / 4) * (DIC - 10), 0);  
		}
		if (isshowtype == true) {
			typeImage.enabled=true;
			// Shows the symbol at once, then runs the delayed dip-and-return animation.
			StartCoroutine (TShowHarfType ());
		}
	}

	public void showType ()
	{
		typeImage.transform.localPosition = new Vector3 (0, 80, 0);

		StartCoroutine (TShowType ());
	}

	/// <summary>
	/// After a 2 s delay, grows the symbol from 0 to 1, dips to 0.8 and returns to 1, with each
	/// stage stepping j by 0.05.
	/// </summary>
	IEnumerator TShowType ()
	{
		yield return new WaitForSeconds (2);
		typeImage.transform.localScale = Vector3.zero;
		typeImage.enabled = true;
		Vector3 scale1 = Vector3.zero;
		Vector3 scale2 = Vector3.one;
		for (float j=0; j<1f; j+=0.05f) {
			
			typeImage.transform.localScale = Vector3.Lerp (scale1, scale2, j);
			yield return new WaitForSeconds (0.01f);
				
		}
		typeImage.transform.localScale = scale2;

		scale1 = Vector3.one * 0.8f;

		for (float j=0; j<1f; j+=0.05f) {
			
			typeImage.transform.localScale = Vector3.Lerp (scale2, scale1, j);
			yield return new WaitForSeconds (0.01f);
				
		}
		typeImage.transform.localScale = scale1;

		scale1 = Vector3.one * 0.8f;
		scale2 = Vector3.one;
		for (float j=0; j<1f; j+=0.05f) {
			
			typeImage.transform.localScale = Vector3.Lerp (scale1, scale2, j);
			yield return new WaitForSeconds (0.01f);
				
		}
		typeImage.transform.localScale = scale2;
	}

	/// <summary>
	/// Same delayed dip to 0.8 and back as TShowType, but without the grow from zero, because
	/// setData has already made the symbol visible.
	/// </summary>
	IEnumerator TShowHarfType ()
	{
		yield return new WaitForSeconds (2);
		Vector3 scale1 = Vector3.one;
		Vector3 scale2 = Vector3.one;

		scale1 = Vector3.one * 0.8f;

		for (float j=0; j<1f; j+=0.05f) {
			
			typeImage.transform.localScale = Vector3.Lerp (scale2, scale1, j);
			yield return new WaitForSeconds (0.01f);
				
		}
		typeImage.transform.localScale = scale1;

		scale1 = Vector3.one * 0.8f;
		scale2 = Vector3.one;
		for (float j=-0; j<1f; j+=0.05f) {
			
			typeImage.transform.localScale = Vector3.Lerp (scale1, scale2, j);
			yield return new WaitForSeconds (0.01f);
				
		}
		typeImage.transform.localScale = scale2;
	}
}
