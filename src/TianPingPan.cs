/*
 * Runs one pan of the balance. setData rebuilds its weights and an equation under two fresh
 * containers, then TShowTuoPan drops the weights in from 500 units above and bobs the pan. With
 * type 1 it places three weights at x -142, 0 and 142; otherwise it places a single weight under
 * wenContain. After that the pan keeps placed weights in pandic by key and a running total in mNum
 * through addPanNum, setPanNum, getOldFama, DrogPanNum and cleanNum. Several steps switch on the
 * current guanka read from NumberBalanceCtr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
/// <summary>
/// 天平盘子
/// </summary>
public class TianPingPan : MonoBehaviour
{
	#region 法码放置数据
	public int mNum = 0; //这个盘子里面总共有多少数量
	private Color numColor = new Color (1, 1, 1, 1);
	/// <summary>
	/// Holds the weights currently placed in the pan, keyed by the caller's string; getFull counts
	/// the entries, and cleanNum, getOldFama and DrogPanNum shrink it.
	/// </summary>
	private Dictionary<string,TianPingFaMa> pandic = new Dictionary<string,TianPingFaMa> ();
	/// <summary>
	/// 存放法码的盒子
	/// </summary>
	/// <value>The fama contain.</value>
	private GameObject famaContain {
		get;
		set;
	}

	/// <summary>
	/// Holds the _type given to setData; for 1, setPanNum and cleanNum leave the wen container
	/// alone.
	/// </summary>
	private int mType {
		get;
		set;
	}
	/// <summary>
	/// 陀盘
	/// </summary>
	/// <value>The tuopan.</value>
	public RawImage tuopan {
		get;
		set;
	}
	public bool issetFama {
		get;
		set;
	}
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	private GameObject wenContain {
		get;
		set;
	}

	private GameObject suanshiContaon {
		get;
		set;
	}
	/// <summary>
	/// 托盘上给孩子
	/// </summary>
	/// <param name="_num">Number.</param>
	/// <param name="_type">Type.1是算式2是问号</param>
	public void setData (int _num, int _type)
	{
		// Each round starts from an empty pandic and destroys the previous containers before
		// making new ones, so calling setData again replaces the old round.
		pandic.Clear ();
		mType = _type;
		if (null != famaContain) {
			Destroy (famaContain);
			Destroy (suanshiContaon);
		}
		famaContain = UguiMaker.newGameObject ("famaContain", transform);
		// Starts 500 units above the rest height of 205, the same start point TShowTuoPan lerps
		// from.
		famaContain.transform.localPosition = new Vector3(0,205,0) + new Vector3 (0, 500, 0);
		suanshiContaon = UguiMaker.newGameObject ("suanshiContaon", transform);
		suanshiContaon.transform.localPosition = new Vector3 (0, 300, 0);
		if (mType == 1) {
			//处理算式
			int winNum1 = Common.GetRandValue (1, _num - 1);
			int winNum2 = _num - winNum1;
			string flag = "wen";
			bool iswen = false;
			if (NumberBalanceCtr.mTransform.mGuanka.guanka == 1) {
				flag = string.Empty;
				GameObject num1 = UguiMaker.newGameObject ("num1Go", suanshiContaon.transform);
				num1.transform.localPosition = new Vector3 (-154, 0, 0);
				// The tens sprite is fixed to 1, so this two-digit layout matches values from 10
				// to 19 only.
				if (winNum1 > 9) {
					Image numsprit1 = UguiMaker.newImage ("numimg11", num1.transform, "public", "default" + 1, true, LoadResourcesEnum.Ab);
					numsprit1.transform.localScale = Vector3.one * 0.35f;
					numsprit1.transform.localPosition = new Vector3 (-20, 0, 0);
					numsprit1.color = numColor;
					int ge = winNum1 % 10;
					Image numsprit2 = UguiMaker.newImage ("numimg12", num1.transform, "public", "default" + ge, true, LoadResourcesEnum.Ab);
					numsprit2.transform.localScale = Vector3.one * 0.35f;
					numsprit2.transform.localPosition = new Vector3 (20, 0, 0);
					numsprit2.color = numColor;
				} else {
					Image numsprit1 = UguiMaker.newImage ("numimg1", num1.transform, "public", "default" + winNum1, true, LoadResourcesEnum.Ab);
					numsprit1.transform.localScale = Vector3.one * 0.35f;
					numsprit1.transform.localPosition = new Vector3 (0, 0, 0);
					numsprit1.color = numColor;
				}
				GameObject type = UguiMaker.newGameObject ("typeGo", suanshiContaon.transform);
				type.transform.localPosition = new Vector3 (-84, 0, 0);
				Image jiahao = UguiMaker.newImage ("type", type.transform, "numberbalance_sprite", "s_add", true, LoadResourcesEnum.Ab);
				jiahao.transform.localPosition = new Vector3 (0, 0, 0);
				jiahao.color = numColor;

				GameObject num2 = UguiMaker.newGameObject ("num2Go", suanshiContaon.transform);
				num2.transform.localPosition = new Vector3 (-11, 0, 0);
				if (winNum2 > 9) {
					Image numsprit1 = UguiMaker.newImage ("numimg31", num2.transform, "public", "default" + 1, true, LoadResourcesEnum.Ab);
					numsprit1.transform.localScale = Vector3.one * 0.35f;
					numsprit1.transform.localPosition = new Vector3 (-20, 0, 0);
					numsprit1.color = numColor;
					int ge = winNum2 % 10;
					Image numsprit2 = UguiMaker.newImage ("numimg32", num2.transform, "public", "default" + ge, true, LoadResourcesEnum.Ab);
					numsprit2.transform.localScale = Vector3.one * 0.35f;
					numsprit2.transform.localPosition = new Vector3 (20, 0, 0);
					numsprit2.color = numColor;
				} else {
					Image numsprit1 = UguiMaker.newImage ("numimg3", num2.transform, "public", "default" + winNum2, true, LoadResourcesEnum.Ab);
					numsprit1.transform.localScale = Vector3.one * 0.35f;
					numsprit1.transform.localPosition = new Vector3 (0, 0, 0);
					numsprit1.color = numColor;
				}
				GameObject type2 = UguiMaker.newGameObject ("type2Go", suanshiContaon.transform);
				type2.transform.localPosition = new Vector3 (66, 0, 0);
				Image dengyu = UguiMaker.newImage ("type", type2.transform, "numberbalance_sprite", "s_deng", true, LoadResourcesEnum.Ab);
				dengyu.transform.localPosition = new Vector3 (0, 0, 0);
				dengyu.color = numColor;

				GameObject num3 = UguiMaker.newGameObject ("num3Go", suanshiContaon.transform);
				num3.transform.localPosition = new Vector3 (146, 0, 0);
				if (_num > 9) {
					Image numsprit1 = UguiMaker.newImage ("numimg51", num3.transform, "public", "default" + 1, true, LoadResourcesEnum.Ab);
					numsprit1.transform.localScale = Vector3.one * 0.35f;
					numsprit1.transform.localPosition = new Vector3 (-20, 0, 0);
					numsprit1.color = numColor;
					int ge = _num % 10;
					Image numsprit2 = UguiMaker.newImage ("numimg52", num3.transform, "public", "default" + ge, true, LoadResourcesEnum.Ab);
					numsprit2.transform.localScale = Vector3.one * 0.35f;
					numsprit2.transform.localPosition = new Vector3 (20, 0, 0);
					numsprit2.color = numColor;
				} else {
					Image numsprit1 = UguiMaker.newImage ("numimg5", num3.transform, "public", "default" + _num, true, LoadResourcesEnum.Ab);
					numsprit1.transform.localScale = Vector3.one * 0.35f;
					numsprit1.transform.localPosition = new Vector3 (0, 0, 0);
					numsprit1.color = numColor;
				}
			} else {
				// In other guanka the two side weights become "wen" weights with colliders, since
				// iswen is also passed as isBox, and the pan total starts at 0.
				iswen = true;
				mNum = 0;
				_num = 0;
			}
			TianPingFaMa fama1 = UguiMaker.newGameObject ("fama0", famaContain.transform).AddComponent<TianPingFaMa> ();
			fama1.setData (winNum1, iswen, false, flag);
			fama1.setPos (new Vector3 (-142, 0, 0));
			fama1.setDefPos (new Vector3 (-142, 0, 0));

			TianPingFaMa fama = UguiMaker.newGameObject ("fama1", famaContain.transform).AddComponent<TianPingFaMa> ();
			// Built with value 0, so it shows the 0 body sprite and no digit; it gets a rest
			// position but no setPos call.
			fama.setData (0, false,false,string.Empty); //0个的时候显示这个占位的
			fama.setDefPos (Vector3.zero);

			TianPingFaMa fama2 = UguiMaker.newGameObject ("fama2", famaContain.transform).AddComponent<TianPingFaMa> ();
			fama2.setData (winNum2, iswen, false, flag);
			fama2.setPos (new Vector3 (142, 0, 0));
			fama2.setDefPos (new Vector3 (142, 0, 0));
		} else {
			// Only this branch creates wenContain, and getfamaPos, showWen and closeWen all read
			// it.
			wenContain = UguiMaker.newGameObject ("wenContain", famaContain.transform);
			int q = _num;
			string flag = string.Empty;
			// In guanka 1 the single weight is a "wen" weight with a zero total, and famaContain
			// gets a 440 by 210 collider raised 43 units; otherwise the weight shows _num and has
			// no collider.
			if (NumberBalanceCtr.mTransform.mGuanka.guanka == 1) {
				q = 0;
				_num = 0;
				flag = "wen";
			}
			TianPingFaMa fama = UguiMaker.newGameObject ("fama_wen", wenContain.transform).AddComponent<TianPingFaMa> ();
			fama.setData (q, false, false, flag);
			fama.setPos (new Vector3 (0, 0, 0));
			fama.setDefPos (new Vector3 (0, 0, 0));

			if (NumberBalanceCtr.mTransform.mGuanka.guanka == 1) {
				BoxCollider2D box = famaContain.gameObject.AddComponent<BoxCollider2D> ();
				box.size = new Vector2 (440, 210);
				box.offset = new Vector2 (0, 43);
			}
		}
		//显示陀盘

		mNum = _num;
		// mNum was just taken from _num, which is 0 whenever a branch swapped in a "wen" weight;
		// issetFama stays false until a weight is placed.
		issetFama = false;

		// The tray image is made once and then reused; on later rounds SetAsLastSibling moves it
		// after the new containers, so UGUI draws it on top of them.
		if (null == tuopan) {
			tuopan = UguiMaker.newRawImage ("tuopan", transform, "numberbalance_texture", "tuopan", true);
		} else {
			tuopan.transform.SetAsLastSibling ();
		}
		// The equation is hidden as soon as it is built; flashShow is what toggles it afterwards.
		closeSuanshi ();
		// Started by name; the drop begins after a 0.5 s delay.
		StartCoroutine ("TShowTuoPan");




	}
	/// <summary>
	/// 是否在盘子里满足总和
	/// </summary>
	/// <returns><c>true</c>, if full was gotten, <c>false</c> otherwise.</returns>
	public bool getFull ()
	{
		bool isfull = true;
		// Full means two or more entries in pandic, whatever their values.
		if (pandic.Count < 2) {
			isfull = false;
		}
		return isfull;
	}

	public Vector3 getfamaPos ()
	{
		return wenContain.transform.position;
	}

	public void closeWen ()
	{
		if (null != wenContain) {
			wenContain.active = false;
		}
	}

	public void showWen ()
	{
		wenContain.active = true;
	}

	private GameObject num1Go {
		get;
		set;
	}

	private void setSuanshi (int _num)
	{
		
	}
	/// <summary>
	/// 播放法码错误的动作
	/// </summary>
	public void playFamaErr ()
	{
		// Only weights with mNum above 0 wobble, which leaves out the 0 placeholder and every
		// "wen" weight.
		for (int i = 0; i < famaContain.transform.childCount; i++) {
			TianPingFaMa fama = famaContain.transform.GetChild (i).gameObject.GetComponent<TianPingFaMa> ();
			if (null != fama && fama.mNum > 0) {
				fama.playErr ();
			}
		}
	}

	public void cleanwen ()
	{
		// Destroy takes effect at the end of the frame, so childCount and the indices stay stable
		// during this loop.
		for (int i = 0; i < famaContain.transform.childCount; i++) {
			TianPingFaMa fama = famaContain.transform.GetChild (i).gameObject.GetComponent<TianPingFaMa> ();

			if (null != fama && fama.mType == "wen") {
				Destroy (fama.gameObject);
			}
		}
	}

	public void stopFamaErr ()
	{
		for (int i = 0; i < famaContain.transform.childCount; i++) {
			TianPingFaMa fama = famaContain.transform.GetChild (i).gameObject.GetComponent<TianPingFaMa> ();
			if (null != fama && fama.mNum > 0) {
				fama.stopErr ();
			}
		}
	}
	/// <summary>
	/// show算式盒子
	/// </summary>
	public void showSuanshi ()
	{

	}
	/// <summary>
	/// 关闭算式盒子
	/// </summary>
	public void closeSuanshi ()
	{
		suanshiContaon.active = false;	
	}

	public void flashShow ()
	{
		StartCoroutine (TFlashShow ());
	}

	private IEnumerator TFlashShow ()
	{
		showSuanshi ();
		yield return new WaitForSeconds (0.2f);
		closeSuanshi ();
		yield return new WaitForSeconds (0.2f);
		showSuanshi ();
		yield return new WaitForSeconds (0.2f);
		closeSuanshi ();
		yield return new WaitForSeconds (0.2f);
		showSuanshi ();
		yield return new WaitForSeconds (1f);
		closeSuanshi ();
	}
		
	/// <summary>
	/// 在盘子里面添加法码，增加总值
	/// </summary>
	/// <param name="_fama">Fama.</param>
	public void addPanNum (TianPingFaMa _fama, string famaKey)
	{
		// Dictionary.Add throws if famaKey is already present, so each key can be in the pan only
		// once; the weight's value is added to the total.
		pandic.Add (famaKey, _fama);
		issetFama = true;
		mNum += _fama.mNum;
	}

	public void DrogPanNum (TianPingFaMa _fama, Vector3 pos)
	{
		issetFama = true;
		// The total drops first; then only the first child weight within 5 units of pos is cleared
		// and removed, keyed by its GameObject name.
		mNum -= _fama.mNum;
		for (int i = 0; i < famaContain.transform.childCount; i++) {
			TianPingFaMa fama = famaContain.transform.GetChild (i).gameObject.GetComponent<TianPingFaMa> ();
			if (null != fama && Vector3.Distance (fama.transform.localPosition, pos) < 5) {
				fama.setStage = false;
				pandic.Remove (fama.name);
				break;
			}
		}
	}

	public TianPingFaMa getOldFama (string famaKey)
	{
		TianPingFaMa _fama = null;
		// A missing key returns null and leaves mNum as it is; a found weight is removed and its
		// value subtracted, e.g. mNum 9 minus a weight of 4 leaves 5.
		if (pandic.ContainsKey (famaKey)) {
			_fama = pandic [famaKey];
			pandic.Remove (famaKey);
			mNum -= _fama.mNum;
		}
		return _fama;
	}

	/// <summary>
	/// 盘子里面法码总值变化
	/// </summary>
	/// <param name="_fama">Fama.</param>
	public void setPanNum (TianPingFaMa _fama, string famaKey, bool isown = false)
	{
		pandic.Add (famaKey, _fama);
		issetFama = true;
		// Replaces the total with this weight's value instead of adding to it as addPanNum does.
		mNum = _fama.mNum;
		if (mType != 1) {
			// Unless isown is set, placing a weight on a pan whose type is not 1 hides its wen
			// container.
			if (!isown) {
				closeWen ();
			}
			setSuanshi (mNum);
		}

	}
	/// <summary>
	/// 清空合算的问
	/// </summary>
	public void cleanNum ()
	{
		issetFama = false;
		pandic.Clear ();
		mNum = 0;
		// Pans whose type is not 1 show their wen container again after the reset.
		if (mType != 1) {
			showWen ();
			setSuanshi (mNum);
		}

	}
	/// <summary>
	/// 让法码盒子缓慢下移
	/// </summary>
	/// <returns>The de pan.</returns>
	private IEnumerator TShowTuoPan ()
	{
		yield return new WaitForSeconds (0.5f);
		Vector3 pos1 = new Vector3(0,205,0) + new Vector3 (0, 500, 0);
		Vector3 pos2 = new Vector3(0,205,0);
		// About ten steps of 0.01 s bring the weights down from 705 to 205; the assignment after
		// the loop fixes the exact end point.
		for (float i = 0; i < 1; i += 0.1f) {
			famaContain.transform.localPosition = Vector3.Lerp (pos1, pos2, i);
			yield return new WaitForSeconds (0.01f);
		}

		famaContain.transform.localPosition = pos2;
		Vector3 pos = transform.localPosition;


		// Bobs by sin(i·3π)·3 over about 20 steps, one and a half sine cycles of at most 3 units,
		// then returns the pan to the position read before the bob.
		for (float i = 0; i < 1; i += 0.05f) {
			float mathtime = Mathf.Sin (i * Mathf.PI * 3);
			this.transform.localPosition = pos + new Vector3 (0, mathtime * 3, 0);
			yield return new WaitForSeconds (0.01f);
		}
		this.transform.localPosition = pos;
	}
	#endregion
}
