/*
 * Runs a sorting round in which ten items are dragged from the layout area into a left and a right
 * input station, and the OK button appears only once the layout is empty. On OK, each of seven
 * item attributes not yet credited is checked: it counts when every left item shares one value,
 * every right item shares another, and the two values differ. Each credited attribute raises the
 * on-screen counter, records a correct answer and lights its icon through CutColor. When all seven
 * are credited the score is saved and the next game starts; otherwise TFlushGame puts every item
 * back in the layout and re-enables dragging, keeping the flags already earned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class Game5_1 : MonoBehaviour {
	Transform tranLayout;
	DragItem mSelect;
	Vector3 offset = Vector3.zero;
	/// <summary>
	/// Filled in Start with the ten layout items, so TFlushGame can pull every item back no matter
	/// which station holds it.
	/// </summary>
	List<DragItem> mAll = new List<DragItem>();

	OKBtnCtl mOK;
	Text mCountPass;

	InputStation mLeft;
	InputStation mRight;

	GuideHand mHand;

	GameStatistics mGameStatistics = new GameStatistics(7);

	/// <summary>
	/// Each flag marks one attribute whose split has already been credited; nothing clears them, so
	/// ClkOKBtn skips credited attributes and ClkNextGame charges no error for them.
	/// </summary>
	bool xing_xing;
	bool ling_zi;
	bool xiu_zi;
	bool mao_zi;
	bool yan_se;
	bool da_xiao;
	bool tiao_wen;

	/// <summary>
	/// Gates drag input in Update; ClkOKBtn clears it and only the end of TFlushGame sets it back.
	/// </summary>
	bool canUpdate = true;

	void Start()
	{
		tranLayout = transform.Find ("layout");
		mCountPass = transform.Find ("mCountPass/Text").GetComponent<Text> ();

		mLeft = transform.Find ("input_left").GetComponent<InputStation> ();
		mRight = transform.Find ("input_right").GetComponent<InputStation> ();

		mOK = OKBtnCtl.Create (transform,new Vector3(919f,-758,0),new Vector3 (919f, -968, 0), ClkOKBtn);

		Debug.LogError ("GameSortGroupCtl Start()");

		// Layout children must be named "0" through "9"; if one is missing, Find returns null and
		// the GetComponent call throws.
		for (int i = 0; i <= 9; i++) {
			mAll.Add(tranLayout.Find(i.ToString()).GetComponent<DragItem>());
		}

		mGameStatistics.BeginRecordTime ();

		// Passing true for the last argument gives each icon its own material, so later calls that
		// pass false toggle that icon alone; all seven start with _IsCut set to 1.
		CutColor ("maozi", true, true);
		CutColor ("xingxing", true, true);
		CutColor ("lingzi", true, true);
		CutColor ("xiuzi", true, true);
		CutColor ("yanse", true, true);
		CutColor ("daxiao", true,true);
		CutColor ("tiaowen", true,true);

		//语音朗读
		transform.Find ("title").GetComponent<TitleSound>().InvokePlaySound(1f);
		// Moving the layout to the last sibling draws it, and any item being dragged inside it,
		// above the stations.
		transform.Find ("layout").SetAsLastSibling ();

		var btnNext = transform.Find("next_game").GetComponent<Button>();
		btnNext.onClick.RemoveAllListeners();
		btnNext.onClick.AddListener(ClkNextGame);

		mHand = GuideHand.Create (transform);
		// Demonstrates dragging item "8" to the right station; the hand is hidden the first time
		// an item is picked.
		mHand.PlayDrag (transform.Find ("layout/8").localPosition, mRight.transform.localPosition, 1f);

	}

	void Update()
	{	
		if (!canUpdate) {
			return;
		}

		if (Input.GetMouseButtonDown (0)) {
			// Centering the pivot and anchors makes localPosition refer to the item's center,
			// which is what the offset from getMouseHitObj is added to while dragging.
			CommonTrain.getMouseHitObj<DragItem> (out mSelect,ref offset);
			if (null != mSelect) {
				mSelect.transform.SetParent (tranLayout);
				mSelect.transform.SetAsLastSibling ();
				mSelect.mRtran.pivot = new Vector2 (0.5f, 0.5f);
				mSelect.mRtran.anchorMin = new Vector2 (0.5f, 0.5f);
				mSelect.mRtran.anchorMax = new Vector2 (0.5f, 0.5f);
				// The item was just put under the layout, so this count is at least one and the OK
				// button hides on every pick.
				if (0 < tranLayout.childCount) {
					mOK.Hide ();
				}
				SoundManager.Get ().PlayShort ("select0", 0.4f);
				mHand.gameObject.SetActive (false);
			}
		} else if (Input.GetMouseButton (0)) {
			if (null != mSelect) {
				mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + offset;
			}
		} else if (Input.GetMouseButtonUp (0)) {
			if (null != mSelect) {

				InputStation input = null;

				// The first hit whose object name contains "input" and that carries an
				// InputStation is used; the remaining hits are ignored.
				RaycastHit[] hits = CommonTrain.getMouseRayHits ();
				foreach (var raycast in hits) {
					if (raycast.collider.gameObject.name.Contains ("input")) {
						input =raycast.collider.gameObject.GetComponent<InputStation> ();
						if (input!=null) {
							break;
						}
					}
				}

				if (null != input) {	
						mSelect.transform.SetParent (input.transform);
						// OK appears only once no item is left in the layout, which means all ten
						// are spread across the two stations.
						if (tranLayout.childCount == 0) {
							mOK.Show ();
						}

					SoundManager.Get ().PlayShort ("进去");

				} else {
					// A drop outside any station restores the item under the layout with centered
					// anchors and sends it back with ResetPos(40).
					mSelect.transform.SetParent (tranLayout);
					mSelect.mRtran.pivot = new Vector2 (0.5f, 0.5f);
					mSelect.mRtran.anchorMin = new Vector2 (0.5f, 0.5f);
					mSelect.mRtran.anchorMax = new Vector2 (0.5f, 0.5f);
					mSelect.ResetPos (40);
				}
			}
		}
	}

	void CutColor(string icon_name,bool cut,bool create_maerial)
	{
		Image image = transform.Find ("icon/icon_" + icon_name).GetComponent<Image> ();
		if (create_maerial) {
			// Material is created only when asked; calls that pass false reuse the icon's existing
			// material and only flip _IsCut, which is 1 when cut is true and 0 otherwise.
			image.material = new Material(Shader.Find("UI/CutColor"));			
		}
		image.material.SetFloat ("_IsCut", cut == true ? 1 : 0);
	}

	bool ClkOKBtn()
	{	
		// Clearing this first blocks dragging during the check and makes the closing branch below
		// run on every press.
		canUpdate = false;

		TitleSound[] titleSounds=GetComponentsInChildren<TitleSound> ();
		foreach (TitleSound t in titleSounds) {
			t.SetCanPlay (false);
		}

		//left
		List<Item5_1> left_items = new List<Item5_1> ();
		List<Item5_1> right_items = new List<Item5_1> ();
		for (int i = 0; i < mLeft.transform.childCount; i++) {
			left_items.Add (mLeft.transform.GetChild (i).GetComponent<Item5_1> ());
		}

		for (int i = 0; i < mRight.transform.childCount; i++) {
			right_items.Add (mRight.transform.GetChild (i).GetComponent<Item5_1> ());
		}

		// If either station is empty, no attribute can be credited and the round goes straight to
		// the reset.
		if (0 < left_items.Count && 0 < right_items.Count) {

			// Example: left values 2,2 and right values 1,1,1 leave b true, and 2 differs from 1,
			// so the attribute is credited; right values 1,2 set b false, and left 1,1 against
			// right 1,1 fails the inequality.
			if (!xing_xing) {
				int mark_left=left_items [0].xing_xing;
				int mark_right=right_items [0].xing_xing;
				bool b = true;
				for (int i = 1; i < left_items.Count; i++) {
					if (mark_left != left_items [i].xing_xing) {
						b = false;
					}
				}
				for (int i = 1;    i < right_items.Count;    i++) {
					if (mark_right != right_items [i].xing_xing) {
						b = false;
					}
				}
				if (b && mark_left != mark_right) {
					xing_xing = true;
					// The counter's text is parsed as an int and rewritten; several attributes can
					// be credited in a single press.
					this.mCountPass.text = (int.Parse (this.mCountPass.text) + 1).ToString ();
					mGameStatistics.AddCorrect ();
					CutColor ("xingxing", false,false);
				}
			}

			if (!ling_zi) {
				int mark_left=left_items [0].ling_zi;
				int mark_right=right_items [0].ling_zi;
				bool b = true;
				for (int i = 1; i < left_items.Count; i++) {
					if (mark_left != left_items [i].ling_zi) {
						b = false;
					}
				}
				for (int i = 1;    i < right_items.Count;    i++) {
					if (mark_right != right_items [i].ling_zi) {
						b = false;
					}
				}
				if (b && mark_left != mark_right) {
					ling_zi = true;
					canUpdate = false;
					this.mCountPass.text = (int.Parse (this.mCountPass.text) + 1).ToString ();
					mGameStatistics.AddCorrect ();
					CutColor ("lingzi", false,false);
				}
			}

			if (!xiu_zi) {
				int mark_left=left_items [0].xiu_zi;
				int mark_right=right_items [0].xiu_zi;
				bool b = true;
				for (int i = 1; i < left_items.Count; i++) {
					if (mark_left != left_items [i].xiu_zi) {
						b = false;
					}
				}
				for (int i = 1;    i < right_items.Count;    i++) {
					if (mark_right != right_items [i].xiu_zi) {
						b = false;
					}
				}
				if (b && mark_left != mark_right) {					
					xiu_zi = true;
					canUpdate = false;
					this.mCountPass.text = (int.Parse (this.mCountPass.text) + 1).ToString ();
					mGameStatistics.AddCorrect ();
					CutColor ("xiuzi", false,false);
				}
			}

			if (!mao_zi) {
				int mark_left =left_items [0].mao_zi;
				int mark_right=right_items [0].mao_zi;
				bool b = true;
				for (int i = 1; i < left_items.Count; i++) {
					if (mark_left != left_items [i].mao_zi) {
						b = false;
					}
				}
				for (int i = 1;    i < right_items.Count;    i++) {
					if (mark_right != right_items [i].mao_zi) {
						b = false;
					}
				}
				if (b && mark_left != mark_right) {
					mao_zi = true;
					this.mCountPass.text = (int.Parse (this.mCountPass.text) + 1).ToString ();
					mGameStatistics.AddCorrect ();
					CutColor ("maozi", false, false);
				}
			}

			if (!yan_se) {
				int mark_left =left_items [0].yan_se;
				int mark_right=right_items [0].yan_se;
				bool b = true;
				for (int i = 1; i < left_items.Count; i++) {
					if (mark_left != left_items [i].yan_se) {
						b = false;
					}
				}
				for (int i = 1;i < right_items.Count;	i++) {
					if (mark_right != right_items [i].yan_se) {
						b = false;
					}
				}
				if (b && mark_left != mark_right) {
					yan_se = true;
					canUpdate = false;
					this.mCountPass.text = (int.Parse (this.mCountPass.text) + 1).ToString ();
					mGameStatistics.AddCorrect ();
					CutColor ("yanse", false, false);
				}
			}

			if (!da_xiao) {
				int mark_left =left_items [0].da_xiao;
				int mark_right=right_items [0].da_xiao;
				bool b = true;
				for (int i = 1; i < left_items.Count; i++) {
					if (mark_left != left_items [i].da_xiao) {
						b = false;
					}
				}
				for (int i = 1; i < right_items.Count; i++) {
					if (mark_right != right_items [i].da_xiao) {
						b = false;
					}
				}
				if (b && mark_left != mark_right) {
					da_xiao = true;
					canUpdate = false;
					this.mCountPass.text = (int.Parse (this.mCountPass.text) + 1).ToString ();
					mGameStatistics.AddCorrect ();
					CutColor ("daxiao", false, false);
				}
			}

			if (!tiao_wen) {
				int mark_left =left_items [0].tiao_wen;
				int mark_right=right_items [0].tiao_wen;
				bool b = true;
				for (int i = 1; i < left_items.Count; i++) {
					if (mark_left != left_items [i].tiao_wen) {
						b = false;
					}
				}
				for (int i = 1;	   i < right_items.Count;      i++) {
					if (mark_right != right_items [i].tiao_wen) {
						b = false;
					}
				}
				if (b && mark_left != mark_right) {
					tiao_wen = true;
					canUpdate = false;
					this.mCountPass.text = (int.Parse (this.mCountPass.text) + 1).ToString ();
					mGameStatistics.AddCorrect ();
					CutColor ("tiaowen", false, false);
				}
			}
		}

		//end

		if (!canUpdate) {

			// Only all seven flags together end the game; for example, with six credited the items
			// are reset and the player tries again.
			if (xing_xing && ling_zi && xiu_zi && 
				mao_zi && yan_se && da_xiao && tiao_wen) {
				mGameStatistics.StopRecordTime ();
				mGameStatistics.SaveScore_IgnoreError ();
				ChildSceneCtl.Get ().PlayNextGame (mGameStatistics);
			} else {
				StartCoroutine (TFlushGame ());
			}
		}

		return true;
	}

	public void ClkNextGame()
	{
		// Skipping records one error per uncredited attribute; with five credited this adds two
		// errors before saving.
		if (!xing_xing) {
			mGameStatistics.AddError ();
		}
		if (!ling_zi) {
			mGameStatistics.AddError ();
		}
		if (!xiu_zi) {
			mGameStatistics.AddError ();
		}
		if (!mao_zi) {
			mGameStatistics.AddError ();
		}
		if (!yan_se) {
			mGameStatistics.AddError ();
		}
		if (!da_xiao) {
			mGameStatistics.AddError ();
		}
		if (!tiao_wen) {
			mGameStatistics.AddError ();
		}
		mGameStatistics.StopRecordTime ();
		mGameStatistics.SaveScore_IgnoreError ();

		ChildSceneCtl.Get ().PlayNextGame (mGameStatistics);
		SoundManager.Get ().PlayShort ("按钮0", 1f);
	}

	IEnumerator TFlushGame()
	{
		// All three containers slide to CommonTrain.gHeight over one second before the items are
		// moved, so the reset happens out of view.
		tranLayout.DOLocalMoveY (CommonTrain.gHeight, 1);
		mLeft.transform.DOLocalMoveY (CommonTrain.gHeight, 1);
		mRight.transform.DOLocalMoveY (CommonTrain.gHeight, 1);

		yield return new WaitForSeconds (1);

		for (int i = 0; i < mAll.Count; i++) {
			mAll [i].transform.SetParent (tranLayout);
			// Each item returns to the layout at its stored mDataResetPos, regardless of which
			// station it was in.
			mAll [i].transform.localPosition = mAll [i].mDataResetPos;
		}

		tranLayout.DOLocalMoveY (0, 1);
		// Both stations return to a local Y of -433 while the layout returns to 0, and dragging
		// resumes only after this second one-second wait.
		mLeft.transform.DOLocalMoveY (-433f, 1);
		mRight.transform.DOLocalMoveY (-433f, 1);

		yield return new WaitForSeconds (1);

		canUpdate = true;

	}
}
