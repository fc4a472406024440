/*
 * Builds one equation sign and checks answers typed into it. setData loads the background, the two
 * addends, the operator sprites and a hidden two-digit result, then tilts the whole sign by an
 * angle. setResult shows the digits entered so far, compares them with max and stores the outcome
 * in isInputOk, which checkReasult reads later. A right answer swaps the background and plays a
 * sound through the shared Within20AdditionCtr, while a wrong one runs TScale. setData must run
 * first, because the other methods use the images it creates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class RoadEq : MonoBehaviour {

	public static RoadEq gSlect { get; set; }
	
	/// <summary>
	/// The two addends: setData picks part1 at random and sets part2 so that the two always add up
	/// to max.
	/// </summary>
	public int part1 {  get; set; }
	public int part2 { get; set; }
	public int max { get; set; }
	/// <summary>
	/// Whether this sign is on the correct road. A right sum on a wrong road still sets isInputOk
	/// but plays the wrong-road sound.
	/// </summary>
	public bool isOkRoad { get; set; }
	/// <summary>
	/// Result of the latest comparison in setResult; checkReasult reads it and cleanResult resets
	/// it.
	/// </summary>
	public bool isInputOk { get; set; }
	/// <summary>
	/// Resting rotation about z in degrees, kept so that TScale can shake around it and then
	/// restore it.
	/// </summary>
	float mAngle{ get; set; }
	Image max1Image{ get; set; }
	Image max2Image{ get; set; }
	Image bg{ get; set; }
	int mMap{ get; set; }
	public int mID{ get; set; }
	void Start () {
	}

	void Update () {
			
	}
	//设置数据
	public void setData (int map, float angle, int maxNum, bool _isOkRoad, int id) {
		
		bg = UguiMaker.newImage ("bg", this.transform, "within20addition_sprite", "eqbg_" + map, true, LoadResourcesEnum.Ab);
		mMap = map;
		max = maxNum;
		isOkRoad = _isOkRoad;
		// part2 takes the remainder, so for maxNum 14 and part1 9 it becomes 5.
		part1 = Common.GetRandValue (5, maxNum-1);
		part2 = maxNum - part1;
		mAngle = angle;
		mID = id;
		float scale = 0.25f;
		// A number of ten or more is drawn as two digit sprites, and the tens sprite is always
		// default1, so this layout covers only values below 20. For part1 13 it places default1
		// and default3.
		if (part1 >= 10) {
			Image p1 = UguiMaker.newImage ("part11", this.transform, "public", "default" + 1, true, LoadResourcesEnum.Ab);
			p1.rectTransform.localScale = Vector3.one * scale;
			p1.rectTransform.localPosition = new Vector3 (-87, 0, 0);
			Image p2 = UguiMaker.newImage ("part12", this.transform, "public", "default" + part1 % 10, true, LoadResourcesEnum.Ab);
			p2.rectTransform.localScale = Vector3.one * scale;
			p2.rectTransform.localPosition = new Vector3 (-67, 0, 0);
		} else {
			Image p1 = UguiMaker.newImage ("part1", this.transform, "public", "default" + part1, true, LoadResourcesEnum.Ab);
			p1.rectTransform.localPosition = new Vector3 (-72, 0, 0);
			p1.rectTransform.localScale = Vector3.one * scale;
		}
		Image t1 = UguiMaker.newImage ("type1", this.transform, "within20addition_sprite", "add", true, LoadResourcesEnum.Ab);
		t1.rectTransform.localPosition = new Vector3 (-40, 0, 0);
		t1.rectTransform.localScale = Vector3.one * 0.8f;

		if (part2 >= 10) {
			Image p1 = UguiMaker.newImage ("part21", this.transform, "public", "default" + 1, true, LoadResourcesEnum.Ab);
			p1.rectTransform.localScale = Vector3.one * scale;
			p1.rectTransform.localPosition = new Vector3 (-18, 0, 0);
			Image p2 = UguiMaker.newImage ("part22", this.transform, "public", "default" + part2 % 10, true, LoadResourcesEnum.Ab);
			p2.rectTransform.localScale = Vector3.one * scale;
			p2.rectTransform.localPosition = new Vector3 (1, 0, 0);
		} else {
			Image p1 = UguiMaker.newImage ("part2", this.transform, "public", "default" + part2, true, LoadResourcesEnum.Ab);
			p1.rectTransform.localPosition = new Vector3 (-5, 0, 0);
			p1.rectTransform.localScale = Vector3.one * scale;
		}

		Image t2 = UguiMaker.newImage ("type2", this.transform, "within20addition_sprite", "deng", true, LoadResourcesEnum.Ab);
		t2.rectTransform.localPosition = new Vector3 (32, 0, 0);
		t2.rectTransform.localScale = Vector3.one * 0.8f;

		// The answer slots are built from max's digits but start hidden; setResult later swaps in
		// the player's digits. The first slot is fixed at 1, which assumes max has two digits.
		max1Image = UguiMaker.newImage ("max1", this.transform, "public", "default1", true, LoadResourcesEnum.Ab);
		max1Image.rectTransform.localScale = Vector3.one * scale;
		max1Image.rectTransform.localPosition = new Vector3 (60, 0, 0);
		max2Image = UguiMaker.newImage ("max2", this.transform, "public", "default" + maxNum % 10, true, LoadResourcesEnum.Ab);
		max2Image.rectTransform.localScale = Vector3.one * scale;
		max2Image.rectTransform.localPosition = new Vector3 (81, 0, 0);
		max1Image.enabled = false;
		max2Image.enabled = false;
		this.transform.localEulerAngles = new Vector3(0,0, angle);
	}
	//设置结果
	public void setResult(string numstr, bool isFinish=false){
		// Two or more characters show the first and last character; a single character fills only
		// the first slot and hides the second.
		if (numstr.Length > 1) {
			max1Image.sprite = ResManager.GetSprite ("public", "default" + numstr.Substring (0, 1), LoadResourcesEnum.Ab);
			max1Image.SetNativeSize ();
			max2Image.sprite = ResManager.GetSprite ("public", "default" + numstr.Substring (numstr.Length - 1, 1), LoadResourcesEnum.Ab);
			max2Image.SetNativeSize ();
			max1Image.enabled = true;
			max2Image.enabled = true;
		} else {
			max1Image.sprite = ResManager.GetSprite ("public", "default" + numstr, LoadResourcesEnum.Ab);
			max1Image.SetNativeSize ();
			max1Image.enabled = true;
			max2Image.enabled = false;
		}
		// numstr must parse as an integer here, so callers should pass digits only.
		if (int.Parse (numstr) == max) {
			if(isOkRoad)
				bg.sprite = ResManager.GetSprite ("within20addition_sprite", "eqbg_up_"+mMap, LoadResourcesEnum.Ab);
			isInputOk = true;

			if(isFinish){
				if(isOkRoad)
					Within20AdditionCtr.mtransform.playChooseSucSound(mID);
				else
					Within20AdditionCtr.mtransform.playChooseErrRoadSound();
			}
		} else {
			isInputOk = false;
			bg.sprite = ResManager.GetSprite ("within20addition_sprite", "eqbg_"+mMap, LoadResourcesEnum.Ab);
			// A wrong single digit counts as unfinished input and shakes only when isFinish is
			// set; any wrong two-digit entry shakes at once.
			if (numstr.Length > 1) {
				StartCoroutine (TScale ());
			}
			else if (isFinish) {
				StartCoroutine (TScale ());
			}
		}
	}
	//清除结果
	public void cleanResult(){
		isInputOk = false;
		bg.sprite = ResManager.GetSprite ("within20addition_sprite", "eqbg_"+mMap, LoadResourcesEnum.Ab);
		max1Image.enabled = false;
		max2Image.enabled = false;
	}

	//验算结果
	public void checkReasult(){
		// Uses the flag left by the latest setResult call, so it must come after one.
		if (isInputOk) {
			if(isOkRoad)
				Within20AdditionCtr.mtransform.playChooseSucSound(mID);
			else
				Within20AdditionCtr.mtransform.playChooseErrRoadSound();
		}else{
			StartCoroutine (TScale ());
		}
	}

	//结果错误提示协程
	IEnumerator TScale(){
		Within20AdditionCtr.mtransform.playChooseErrSound();
		Vector3 startAngle = new Vector3(0,0, mAngle);
		// i runs from 0 to just under 1 in steps of 0.1, so the sine makes about three full swings
		// of up to 10 degrees on either side of mAngle, one step every 0.01 seconds.
		for (float i = 0; i < 1; i+=0.1f) {
			transform.localEulerAngles = startAngle + new Vector3(0,0,Mathf.Sin(Mathf.PI * 6 * i)*10);
			yield return new WaitForSeconds (0.01f);
		}
		transform.localEulerAngles = startAngle;
		// Hiding the digits clears the wrong answer from view; isInputOk stays false.
		max1Image.enabled = false;
		max2Image.enabled = false;
	}

}
