/*
 * Runs the guided rounds of the size lesson. Each round shows a big and a small copy of the same
 * object, plays narration, then waits for the player to tap both. InitAwake must run first,
 * because it resolves mCtrl and builds the skip button. SetData starts a round, and ClickObjCall
 * hands off to SetNextObj, which starts ieForNext. ieForNext either calls SetData again or fires
 * mGuideFinishCall once nCount reaches nToCount. All coroutines run on mCtrl and are stored as
 * IEnumerators so they can be stopped there. The skip button ends the guide at any point.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// KnowTheSize 模块代码，引导层
/// </summary>
public class KnowSizeGuide : MonoBehaviour
{
	#region 外部属性

	/// <summary>
	/// Counts completed rounds, and is also the index into mObjIDList for the next round.
	/// </summary>
	public int nCount = 0;			// 测试的次数
	private int nToCount = 3;		// 引导到第几次
	#endregion

	#region 内部属性
	private KnowTheSizeCtrl mCtrl;
	/// <summary>
	/// ieSetData reads the entry at nCount, so the list must have more entries than the number of
	/// rounds played.
	/// </summary>
	public List<int> mObjIDList = new List<int>();

	/// <summary>
	/// Wait in seconds before a finished round slides out. SetNextObj resets it to 3.
	/// </summary>
	private float setDelay = 3;
	/// <summary>
	/// Length of each on or off phase of the frame flash.
	/// </summary>
	private float fFlashTime = 0.3f;
	#endregion

	#region 引用属性
	private KnowSizeObj mBigObj;
	private KnowSizeObj mSmallObj;
	private Image imgBig;
	private Image imgSmall;

	private bool bCanClick = false;
	#endregion

	#region 回调属性
	private Action mGuideFinishCall;
	#endregion

	#region 界面属性
	private Button btnPass;
	#endregion

	#region 协程
	/// <summary>
	/// These coroutines are started on mCtrl, not on this object, so they must be stopped through
	/// mCtrl with the same IEnumerator.
	/// </summary>
	private IEnumerator theSetData;
	private IEnumerator theIEForNext;
	private IEnumerator theIEFlashBig;
	private IEnumerator theIEFlashSmall;
	private IEnumerator theIEScale;
	#endregion

	#region 缓动
	private Tween tweenBig;
	private Tween tweenSmall;
	#endregion

	#region 组件方法

	/// <summary>
	/// 初始化资源
	/// </summary>
	public void InitAwake()
	{
		// The current scene must be a KnowTheSizeCtrl, because `as` gives null otherwise.
		mCtrl = (SceneMgr.Instance.GetNowScene()) as KnowTheSizeCtrl;
		mObjIDList = Common.GetIDList(1, 5, 4, 1);

		Image imgBtn = UguiMaker.newImage ("imgBtn", this.transform, "knowthesize_sprite", "btn_skip", true);
		btnPass = imgBtn.gameObject.AddComponent<Button>();
		btnPass.transform.localPosition = new Vector3(530, -300, 0);
		btnPass.onClick.AddListener(BtnPassClick);

	}

	/// <summary>
	/// 设置游戏引导是否已经完成
	/// </summary>
	public void SetGuideOKCall(Action _call)
	{
		mGuideFinishCall = _call;
	}

	/// <summary>
	/// 销毁资源
	/// </summary>
	private void DesResources()
	{
		// Clears the previous round. It stops mCtrl's coroutines, pauses the tweens, destroys the
		// four objects and nulls them. The null checks in BtnPassClick and ieForNext depend on
		// those references being cleared.
		if (theSetData != null) {
			mCtrl.StopCoroutine (theSetData);
		}

		bCanClick = false;
		if (tweenBig != null) {
			tweenBig.Pause ();
		}
		if (tweenSmall != null) {
			tweenSmall.Pause ();
		}
		if (theIEScale != null) {
			mCtrl.StopCoroutine(theIEScale);
		}
		if (theIEFlashBig != null) {
			mCtrl.StopCoroutine(theIEFlashBig);
		}
		if (theIEFlashSmall != null) {
			mCtrl.StopCoroutine(theIEFlashSmall);
		}

		if (mBigObj != null) {
			Destroy (mBigObj.gameObject);
		}
		if (mSmallObj != null) {
			Destroy (mSmallObj.gameObject);
		}
		if (imgBig != null) {
			Destroy (imgBig.gameObject);
		}
		if (imgSmall != null) {
			Destroy (imgSmall.gameObject);
		}

		mBigObj = null;
		mSmallObj = null;
		imgBig = null;
		imgSmall = null;
	}

	/// <summary>
	/// 设置游戏数据
	/// </summary>
	public void SetData()
	{
		// Reactivates the guide, clears the last round, shows the skip button and starts ieSetData
		// on mCtrl.
		this.gameObject.SetActive (true);
		DesResources ();
		PassBtnActive (true);
		theSetData = ieSetData ();
		mCtrl.StartCoroutine (theSetData);
	}

	IEnumerator ieSetData()
	{
		int theType = mObjIDList [nCount];

		float fX = 250;
		float fY0 = -115;
		float fY1 = -220;

		mCtrl.bPlayOtherTip = true;
		// Picks a random side for the big object. The big copy goes right (x 250) or left (x
		// −250), and the small one takes the other side. Each object and its label frame start
		// 1100 units to the left and slide in over 0.5 s. The second pair starts 0.2 s after the
		// first, and the small copy keeps a 0.8 scale.
		if (UnityEngine.Random.value > 0.5f) {
			mBigObj = mCtrl.CreateTheObj (theType,Vector2.one * 300, this.transform);
			mBigObj.SetBtnClickCallBack (ClickObjCall);
			mBigObj.transform.localPosition = new Vector3(fX, fY0, 0) + new Vector3(-1100, 0, 0);
			mBigObj.transform.DOLocalMove(new Vector3(fX, fY0, 0),0.5f);
			imgBig = UguiMaker.newImage ("imgBig", this.transform, "knowthesize_sprite", "rect0");
			UguiMaker.newImage ("txt", imgBig.transform, "knowthesize_sprite", "size0" + mCtrl.strEN);
			imgBig.transform.localPosition = new Vector3(fX, fY1, 0) + new Vector3(-1100, 0, 0);
			imgBig.transform.DOLocalMove(new Vector3(fX, fY1, 0),0.5f);

			yield return new WaitForSeconds (0.2f);

			mSmallObj = mCtrl.CreateTheObj (theType,Vector2.one * 300 , this.transform);
			mSmallObj.SetBtnClickCallBack (ClickObjCall);
			mSmallObj.transform.localScale = Vector3.one * 0.8f;
			mSmallObj.transform.localPosition = new Vector3(-fX, fY0, 0) + new Vector3(-1100, 0, 0);
			mSmallObj.transform.DOLocalMove(new Vector3(-fX, fY0, 0),0.5f);
			imgSmall = UguiMaker.newImage ("imgSmall", this.transform, "knowthesize_sprite", "rect0");
			UguiMaker.newImage ("txt", imgSmall.transform, "knowthesize_sprite", "size1" + mCtrl.strEN);
			imgSmall.transform.localPosition = new Vector3(-fX, fY1, 0) + new Vector3(-1100, 0, 0);
			imgSmall.transform.DOLocalMove(new Vector3(-fX, fY1, 0),0.5f);

		} else {
			mSmallObj = mCtrl.CreateTheObj (theType,Vector2.one * 300 , this.transform);
			mSmallObj.SetBtnClickCallBack (ClickObjCall);
			mSmallObj.transform.localScale = Vector3.one * 0.8f;
			mSmallObj.transform.localPosition = new Vector3(fX, fY0, 0) + new Vector3(-1100, 0, 0);
			mSmallObj.transform.DOLocalMove(new Vector3(fX, fY0, 0),0.5f);
			imgSmall = UguiMaker.newImage ("imgSmall", this.transform, "knowthesize_sprite", "rect0");
			UguiMaker.newImage ("txt", imgSmall.transform, "knowthesize_sprite", "size1" + mCtrl.strEN);
			imgSmall.transform.localPosition = new Vector3(fX, fY1, 0) + new Vector3(-1100, 0, 0);
			imgSmall.transform.DOLocalMove(new Vector3(fX, fY1, 0),0.5f);

			yield return new WaitForSeconds (0.2f);

			mBigObj = mCtrl.CreateTheObj (theType,Vector2.one * 300 , this.transform);
			mBigObj.SetBtnClickCallBack (ClickObjCall);
			mBigObj.transform.localPosition = new Vector3(-fX, fY0, 0) + new Vector3(-1100, 0, 0);
			mBigObj.transform.DOLocalMove(new Vector3(-fX, fY0, 0),0.5f);
			imgBig = UguiMaker.newImage ("imgBig", this.transform, "knowthesize_sprite", "rect0");
			UguiMaker.newImage ("txt", imgBig.transform, "knowthesize_sprite", "size0" + mCtrl.strEN);
			imgBig.transform.localPosition = new Vector3(-fX, fY1, 0) + new Vector3(-1100, 0, 0);
			imgBig.transform.DOLocalMove(new Vector3(-fX, fY1, 0),0.5f);
		}

		yield return new WaitForSeconds (0.5f);

		AudioClip mcp0 = ResManager.GetClip ("knowthesize_sound", "学习大和小" + mCtrl.strEN);
		mCtrl.SoundCtrl.PlaySound (mcp0);
		// Waits for each clip's length, so the narration lines play one after another.
		yield return new WaitForSeconds (mcp0.length);

		PassBtnActive (true);


		// Four yoyo loops of 0.2 s grow the object to 1.3 and back twice, in about 0.8 s. The
		// small copy uses 1.3 × 0.8 = 1.04, which keeps its size ratio.
		tweenBig = mBigObj.transform.DOScale (Vector3.one * 1.3f, 0.2f).SetLoops(4,LoopType.Yoyo);
		RectFlashBig (true);

		AudioClip mcp1 = ResManager.GetClip ("knowthesize_sound", "这个更大" + mCtrl.strEN);
		mCtrl.SoundCtrl.PlaySound (mcp1);
		yield return new WaitForSeconds (mcp1.length);

		tweenSmall  = mSmallObj.transform.DOScale (Vector3.one * 1.3f * 0.8f, 0.2f).SetLoops(4,LoopType.Yoyo);
		RectFlashSmall (true);
		AudioClip mcp2 = ResManager.GetClip ("knowthesize_sound", "这个更小" + mCtrl.strEN);
		mCtrl.SoundCtrl.PlaySound (mcp2);
		yield return new WaitForSeconds (mcp2.length);

		bCanClick = true;
		ToDoScale (true);
	}

	/// <summary>
	/// 重置信息
	/// </summary>
	public void ResetInfos()
	{
		DesResources ();
		nCount = 0;
		nToCount = 3;
	}

	/// <summary>
	/// 跳过按钮能否点击
	/// </summary>
	public void PassBtnActive(bool _active)
	{
		// Both disables the button and hides its object.
		btnPass.enabled = _active;
		btnPass.gameObject.SetActive (_active);
	}

	/// <summary>
	/// 跳过按钮点击
	/// </summary>
	public void BtnPassClick()
	{
		// Setting 3 makes nCount reach the default nToCount. The skip stops the round, silences
		// the sound, disables both objects and stops the hint. It then slides the whole guide to x
		// 1500 and calls the finish callback when the move completes.
		nCount = 3;
		if (theSetData != null) {
			mCtrl.StopCoroutine (theSetData);
		}
		mCtrl.SoundCtrl.StopSound ();
		mCtrl.SoundCtrl.PlaySortSound (ResManager.GetClip ("a_default_sound", "button_down"));
		if (mBigObj != null) {
			mBigObj.ButtonActive (false);
		}
		if (mSmallObj != null) {
			mSmallObj.ButtonActive (false);
		}
		if (mBigObj != null && mSmallObj != null) {
			ToDoScale (false);
		}
		if (theIEForNext != null) {
			mCtrl.StopCoroutine (theIEForNext);
		}
		this.transform.DOLocalMoveX (1500,0.5f).OnComplete (() => {
			if (mGuideFinishCall != null) {
				mGuideFinishCall ();
			}
			
		});
	}
	#endregion

	#region 逻辑属性
	/// <summary>
	/// 每一个可点击的格子，点击回调
	/// </summary>
	private void ClickObjCall(KnowSizeObj _obj)
	{
		// Ignores taps before narration ends and while the object's own bClickCD is set. A valid
		// tap marks the object, stops the hint and lets SetNextObj decide what comes next. It then
		// pulses the matching frame to 1.2 and back, and plays the word for that object.
		if (bCanClick) {
			if (_obj.bClickCD) {
				return;
			}
			_obj.bHadClick = true;

			ToDoScale (false);

			_obj.PlayAnimation ("Click");
			SetNextObj ();

			if (_obj == mBigObj) {
				imgBig.transform.DOScale (Vector3.one * 1.2f, 0.2f).OnComplete (() => {
					imgBig.transform.DOScale (Vector3.one, 0.2f);

				});

				mCtrl.SoundCtrl.PlaySortSound (ResManager.GetClip ("knowthesize_sound", "大" + mCtrl.strEN));
			} else if (_obj == mSmallObj) {
				imgSmall.transform.DOScale (Vector3.one * 1.2f, 0.2f).OnComplete (() => {
					imgSmall.transform.DOScale (Vector3.one, 0.2f);
				});

				mCtrl.SoundCtrl.PlaySortSound (ResManager.GetClip ("knowthesize_sound", "小" + mCtrl.strEN));
			}

		}
	}

	/// <summary>
	/// 进入下一组
	/// </summary>
	private void SetNextObj()
	{
		// A round ends only when both objects have been tapped. Otherwise the idle hint restarts.
		if (mBigObj.bHadClick && mSmallObj.bHadClick) {
			mBigObj.ButtonActive (false);
			mSmallObj.ButtonActive (false);

			ToDoScale (false);

			nCount++;
			// On the last round, the skip button is hidden so it cannot fire the finish callback a
			// second time.
			if(nCount >= nToCount)
			{
				PassBtnActive (false);
			}
			setDelay = 3;
			theIEForNext = ieForNext ();
			mCtrl.StartCoroutine (theIEForNext);
		} else {
			ToDoScale (true);
		}
	}

	IEnumerator ieForNext()
	{
		yield return new WaitForSeconds (setDelay);

		// Objects and frames move right by 1100 from their current x. Frames share their object's
		// x, so both move to the same target, for example 250 becomes 1350.
		float fTo0 = mBigObj.transform.localPosition.x + 1100;
		float fTo1 = mSmallObj.transform.localPosition.x + 1100;
		if (mBigObj != null) {
			mBigObj.transform.DOLocalMoveX (fTo0, 0.5f);
		}
		if (mSmallObj != null) {
			mSmallObj.transform.DOLocalMoveX (fTo1, 0.5f);
		}
		if (imgBig != null) {
			imgBig.transform.DOLocalMoveX (fTo0, 0.5f);
		}
		if (imgSmall != null) {
			imgSmall.transform.DOLocalMoveX (fTo1, 0.5f);
		}

		yield return new WaitForSeconds (0.6f);

		// With nToCount at 3, the callback fires after the third round. Earlier rounds call
		// SetData, which reuses this object.
		if (nCount >= nToCount) {
			if (mGuideFinishCall != null) {
				mGuideFinishCall ();
			}
		} else if (nCount < 3) {
			SetData ();
		}

	}

	/// <summary>
	/// 长框闪烁
	/// </summary>
	private void RectFlashBig(bool _active)
	{
		// Passing true starts a fresh flash. Passing false stops it and restores the plain frame.
		if (_active) {
			theIEFlashBig = ieFlashBig ();
			mCtrl.StartCoroutine (theIEFlashBig);
		} else {
			if (theIEFlashBig != null) {
				mCtrl.StopCoroutine(theIEFlashBig);
			}
			imgBig.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect0");
		}
	}

	IEnumerator ieFlashBig()
	{
		// Shows rect1, rect0, rect1, rect0, with fFlashTime between each. That totals 0.9 s at
		// 0.3, and the frame ends plain.
		imgBig.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect1");
		yield return new WaitForSeconds (fFlashTime);
		imgBig.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect0");
		yield return new WaitForSeconds (fFlashTime);

		imgBig.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect1");
		yield return new WaitForSeconds (fFlashTime);
		imgBig.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect0");
	}

	private void RectFlashSmall(bool _active)
	{
		if (_active) {
			theIEFlashSmall = ieFlashSmall ();
			mCtrl.StartCoroutine (theIEFlashSmall);
		} else {
			if (theIEFlashSmall != null) {
				mCtrl.StopCoroutine(theIEFlashSmall);
			}
			imgSmall.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect0");
		}
	}

	IEnumerator ieFlashSmall()
	{
		imgSmall.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect1");
		yield return new WaitForSeconds (fFlashTime);
		imgSmall.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect0");
		yield return new WaitForSeconds (fFlashTime);

		imgSmall.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect1");
		yield return new WaitForSeconds (fFlashTime);
		imgSmall.sprite = ResManager.GetSprite ("knowthesize_sprite", "rect0");
	}

	public void ToDoScale(bool _doScale)
	{
		// Passing true resets the base scales (1 and 0.8) and starts the 10 s hint timer. Passing
		// false pauses the pulses, stops the timer and eases both objects back to their base
		// scales over 0.2 s.
		if (_doScale) {
			theIEScale = ieToDoScale ();
			mBigObj.transform.localScale = Vector3.one;
			mSmallObj.transform.localScale = Vector3.one * 0.8f;
			mCtrl.StartCoroutine (theIEScale);
		} else {
			if (tweenBig != null) {
				tweenBig.Pause ();
			}
			if (tweenSmall != null) {
				tweenSmall.Pause ();
			}
			if (theIEScale != null) {
				mCtrl.StopCoroutine (theIEScale);
			}
			mBigObj.DoScale (Vector3.one, 0.2f);
			mSmallObj.DoScale (Vector3.one * 0.8f, 0.2f);
		}
	}

	IEnumerator ieToDoScale ()
	{
		yield return new WaitForSeconds (10f);
		tweenBig = mBigObj.transform.DOScale (Vector3.one * 1.3f, 0.2f).SetLoops(4,LoopType.Yoyo);
		tweenSmall  = mSmallObj.transform.DOScale (Vector3.one * 1.3f * 0.8f, 0.2f).SetLoops(4,LoopType.Yoyo);
		ToDoScale (true);
	}
	#endregion
}
