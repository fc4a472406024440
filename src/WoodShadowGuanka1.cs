/*
 * Runs a two-stage wood-block level. Begin spawns the requested number of block groups and slides
 * them into view. The player types a count for each group, and the first OK button checks every
 * group with IsCorrect. A wrong answer rebuilds the round with new prefabs. Full success starts
 * TGuanka2, which darkens the scene, moves each group's shadow to a rearranged lower row and
 * creates a pair of connection points per group. Update then lets the player drag lines between
 * points while the update flag is set. The second OK button checks that each visible line joins a
 * group to its own shadow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

// 第一关
public class WoodShadowGuanka1 : MonoBehaviour {
	RawImage bg;
	/// <summary>
	/// Group count passed to Begin. It sizes the rebuild loop, IsFinish's point count (two per
	/// group) and the final check that shows the game-over screen when it equals 4.
	/// </summary>
	int mdata_num = 0;
	List<WoodShadowGroup> mGroups = new List<WoodShadowGroup>();
	/// <summary>
	/// Only receives numbers from the input tool in callbackFlushNum. It is never assigned here, so
	/// nothing is forwarded unless another object sets it.
	/// </summary>
	public WoodShadowGroup mInputGroup;
	public Image mOK;
	ParticleSystem mFxStar;
	bool can_click_ok = true;
	/// <summary>
	/// Gates Update. It is false while groups are spawned and checked, and becomes true only at the
	/// end of TGuanka2 once the connection points exist.
	/// </summary>
	bool update = false;
	List<OnLinePoint> mPoints = new List<OnLinePoint>();
	/// <summary>
	/// Pool of line objects. Hidden lines stay in the list and are reactivated by GetFreeLines
	/// instead of being recreated.
	/// </summary>
	List<OnLine> mLines = new List<OnLine>();
	/// <summary>
	/// The line being dragged from mouse-down to mouse-up, or null when no drag is active.
	/// </summary>
	OnLine mSelectLine = null;
	public Image mOK2;
	bool can_click_ok2 = true;
	ParticleSystem mFxStar2;
	/// <summary>
	/// Resets the level for reuse: creates the background once or swaps its texture back to bg1,
	/// then destroys every point, line and group left from an earlier run. Call it before Begin so
	/// stale objects are not mixed into mGroups.
	/// </summary>
	public void Init(){
		if(null == bg){
			bg = UguiMaker.newRawImage("bg",transform,"woodshadow_texture","bg1",false);
			bg.rectTransform.sizeDelta = new Vector2(1734,960);
		}else{
			bg.texture = ResManager.GetTexture("woodshadow_texture","bg1");
		}
		for(int i=0;i<mPoints.Count;++i){
			Destroy(mPoints[i].gameObject);
		}
		mPoints.Clear();
		for(int i=0;i<mLines.Count;++i){
			Destroy(mLines[i].gameObject);
		}
		mLines.Clear();
		for(int i=0;i<mGroups.Count;++i){
			Destroy(mGroups[i].gameObject);
		}
		mGroups.Clear();
	}
	/// <summary>
	/// Entry point for a round. The animated setup runs as a coroutine, so it returns before the
	/// groups are in place.
	/// </summary>
	public void Begin(int number){
		StartCoroutine(TBegin(number));
	}
	IEnumerator TBegin (int number){
		// Stops line input while groups are rebuilt, including when a failed check restarts the
		// round.
		update = false;
		mdata_num = number;
		List<string> Ranks = new List<string>();
		Ranks.Add("2-0");
		Ranks.Add("2-1");
		Ranks.Add("2-2");
		Ranks.Add("3-0");
		Ranks.Add("3-1");
		Ranks.Add("3-2");
		Ranks.Add("4-0");
		Ranks.Add("4-1");
		Ranks.Add("4-2");
		// The first number entries of the returned list name the prefabs. A rebuild calls this
		// again, so a retried round can get different groups.
		List<string> data = Common.BreakRank(Ranks);
		for(int i=0;i<number;++i){
			GameObject prefab = ResManager.GetPrefab("woodshadow_prefab",data[i]);
			WoodShadowGroup group = UguiMaker.InitGameObj(prefab.gameObject,transform,data[i],new Vector3(400*i,0,0),Vector3.one).GetComponent<WoodShadowGroup> ();
			mGroups.Add(group);
			mGroups[i].ShowShadow(false,0.2f);
		}
		// Two rows across a 1080 width: y 450 as the start and y -50 as the resting place, so each
		// group slides 500 units down.
		List<Vector3> poss0 = Common.PosSortByWidth (1080, number,450);
		List<Vector3> poss1 = Common.PosSortByWidth (1080, number,-50);
		WoodShadowCtl.instance.mSound.PlayShort("素材出现通用音效");
		// With a 0.035 step the loop runs about 29 frames and stops short of t = 1 (the last value
		// is about 0.98). The loop after it snaps every group exactly onto poss1.
		for(float t = 0;t<1;t+=0.035f){
			for(int i=0;i<number;++i){
				mGroups[i].transform.localPosition = Vector3.Lerp(poss0[i],poss1[i],t);
			}
			yield return new WaitForSeconds(0.01f);
		}
		for(int i=0;i<number;++i){
			mGroups[i].transform.localPosition = poss1[i];
			// mPosReset records the resting spot. TGuanka2 later animates from here to the lower
			// row.
			mGroups[i].mPosReset = poss1[i];
			mGroups[i].ShowInput();
			mGroups[i].ShowShadow(true,0.2f);
		}
		WoodShadowCtl.instance.mSound.PlayTipDefaultAb("条朋友数一数每组有多少块积木" + ApkInfo.GetTipsLastName(), 1f, true);
		InputToolCtl.Init(2,callbackFlushNum,null);
		InputToolCtl.SetNumberMax(9);
		ShowOKBtn(true);
		can_click_ok = true;
	}
	/// <summary>
	/// Called by InputToolCtl when a number is entered. It hides the tool's panel and passes the
	/// value to whichever group is held in mInputGroup.
	/// </summary>
	public void callbackFlushNum(int number){
		InputToolCtl.instance.OnClkHideBtn();
		if(null != mInputGroup){
			mInputGroup.FlushNum (number);
		}
	}
	/// <summary>
	/// Builds the button and its down/up listeners only on the first call, with a bottom-centre
	/// pivot so the slide positions in TShowOKBtn refer to its base. Later calls only reset the
	/// sprite and animate.
	/// </summary>
	public void ShowOKBtn(bool isShow){
		if(null == mOK){
			mOK = UguiMaker.newImage ("mOK", transform, "woodshadow_sprite", "btn_ok_up",true);
			EventTriggerListener.Get (mOK.gameObject).onDown = OnClkDown;
			EventTriggerListener.Get (mOK.gameObject).onUp = OnClkUp;
			mOK.rectTransform.pivot = new Vector2(0.5f,0);
		}
		mOK.sprite = ResManager.GetSprite("woodshadow_sprite","btn_ok_up");
		StartCoroutine (TShowOKBtn(isShow));
	}
	/// <summary>
	/// Ignored while can_click_ok is false, so presses during a check or a hidden phase do nothing.
	/// </summary>
	public void OnClkDown (GameObject go){
		if(!can_click_ok){
			return;
		}
		mOK.sprite = ResManager.GetSprite("woodshadow_sprite","btn_ok_down");
		mOK.SetNativeSize ();
		WoodShadowCtl.instance.mSound.PlayShort("button_down");
	}
	public void OnClkUp (GameObject go){
		if(!can_click_ok){
			return;
		}
		WoodShadowCtl.instance.mSound.PlayShort("button_up");
		mOK.sprite = ResManager.GetSprite("woodshadow_sprite","btn_ok_up");
		mOK.SetNativeSize ();
		StartCoroutine ("TOnClkUp");
	}
	/// <summary>
	/// Clearing can_click_ok first makes repeated taps ignored until TShowOKBtn(true) or TBegin
	/// sets it again.
	/// </summary>
	IEnumerator TOnClkUp (){
		can_click_ok = false;
		List<WoodShadowGroup> errors = new List<WoodShadowGroup>();
		for(int i=0;i<mGroups.Count;++i){
			if(!mGroups[i].IsCorrect()){
				errors.Add(mGroups[i]);
			}
		}
		// Every group answered correctly: record the score, hide the inputs and burst stars from
		// the button before moving to the shadow stage.
		if(0 == errors.Count){
			GlobalParam.AddQuesCorrect ();
			WoodShadowCtl.instance.mSound.PlayTipRandomDefaultAb(new List<string>(){"你真厉害全中"+ApkInfo.GetTipsLastName(),"全对了太棒啦"+ApkInfo.GetTipsLastName()}, 1f, false);
			TopTitleCtl.instance.mSoundTipData.Clean ();
			for(int i=0;i<mGroups.Count;++i){
				mGroups[i].HideInput();
			}
			// The star effect is created once as a child of the OK button and replayed on later
			// successes.
			if(null == mFxStar){
				mFxStar = ResManager.GetPrefab ("effect_star0","effect_star1").GetComponent<ParticleSystem>();
				UguiMaker.InitGameObj (mFxStar.gameObject,mOK.transform,"mFxStar",Vector3.zero,Vector3.one);
			}
			mFxStar.Play ();
			WoodShadowCtl.instance.mSound.PlayShort ("正确按钮喷发星星");
			yield return new WaitForSeconds (3f);
			ShowOKBtn(false);
			StartCoroutine("TGuanka2");
		}else{
			GlobalParam.AddQuesError ();
			// 错误
			WoodShadowCtl.instance.mSound.PlayShort("按钮点击错误");
			yield return new WaitForSeconds (0.2f);
			WoodShadowCtl.instance.mSound.PlayTipRandomDefaultAb( new List<string>(){"不对呢再看看" + ApkInfo.GetTipsLastName(),"没有数对哦再试一次吧" + ApkInfo.GetTipsLastName()}, 1f, false);
			WoodShadowCtl.instance.mSound.PlayShortDefaultAb("ef木块与静音");
			// Wrong groups fall, and their inputs shrink from full size to zero in about ten 0.1
			// steps. The loop after snaps the scale to exactly zero.
			for(int i=0;i<errors.Count;++i){
				errors[i].FallDown ();
			}
			for(float t=0;t<1;t+=0.1f){
				for(int i=0;i<errors.Count;++i){
					errors[i].mInput.transform.localScale = Vector3.Lerp(Vector3.one,Vector3.zero,t);
				}
				yield return new WaitForSeconds (0.01f);
			}
			for(int i=0;i<errors.Count;++i){
				errors[i].mInput.transform.localScale = Vector3.zero;
			}
			yield return new WaitForSeconds (1f);
			ShowOKBtn(false);
			yield return new WaitForSeconds (3f);
			for(int i=0;i<mGroups.Count;++i){
				mGroups[i].HideAllCellShadow ();
			}
			// Every group, right or wrong, is lifted 600 units out of view before being destroyed.
			List<Vector3> poss0 = new List<Vector3>();
			List<Vector3> poss1 = new List<Vector3>();
			for(int i=0;i<mGroups.Count;++i){
				poss0.Add(mGroups[i].transform.localPosition);
				poss1.Add(mGroups[i].transform.localPosition+new Vector3(0,600,0));
			}
			WoodShadowCtl.instance.mSound.PlayShort("素材出去通用");
			for(float t = 0;t<1;t+=0.06f){
				for(int i=0;i<mGroups.Count;++i){
					mGroups[i].transform.localPosition = Vector3.Lerp(poss0[i],poss1[i],t);
				}
				yield return new WaitForSeconds (0.01f);
			}
			// 换图换积木
			for(int i=0;i<mdata_num;++i){
				Destroy(mGroups[i].gameObject);
			}
			// Destroying up to mdata_num matches mGroups.Count, because TBegin created exactly
			// that many. The list is emptied so TBegin can refill it from index 0.
			mGroups.Clear();
			yield return new WaitForSeconds (0.5f);
			StartCoroutine(TBegin(mdata_num));
		}
	}
	/// <summary>
	/// pos0 is 180 units below the bottom edge and pos1 is 25 above it. Showing eases with
	/// sin(pi/2·t) from 0 to 1. Hiding uses sin(pi/2·t + pi/2), which runs from 1 down to 0, so the
	/// button travels from pos1 back to pos0. At t = 0 that factor is 1, so the hide starts at the
	/// shown spot.
	/// </summary>
	IEnumerator TShowOKBtn(bool isShow){
		Vector3 pos0 = new Vector3 (0, Common.gHeight * -0.5f - 180,0);
		Vector3 pos1 = new Vector3 (0, Common.gHeight * -0.5f + 25, 0);
		if(isShow){
			WoodShadowCtl.instance.mSound.PlayShort("素材出现通用音效");
			can_click_ok = true;
			for(float t=0;t<1;t+=0.08f){
				mOK.rectTransform.anchoredPosition3D = Vector3.Lerp (pos0,pos1,Mathf.Sin(Mathf.PI * 0.5f * t));
				yield return new WaitForSeconds (0.01f);
			}
			mOK.rectTransform.anchoredPosition3D = pos1;
		}else{
			WoodShadowCtl.instance.mSound.PlayShort("素材出去通用");
			for(float t=0;t<1;t+=0.08f){
				mOK.rectTransform.anchoredPosition3D = Vector3.Lerp (pos0,pos1, Mathf.Sin(Mathf.PI * 0.5f * t + Mathf.PI * 0.5f));
				yield return new WaitForSeconds (0.01f);
			}
			mOK.rectTransform.anchoredPosition3D = pos0;
		}
	}
	/// <summary>
	/// Second stage. Reveals the shadows, shrinks the groups onto a row at y 110 while dimming the
	/// background from white to grey 53, then detaches and rearranges the shadows and adds the
	/// connection points.
	/// </summary>
	IEnumerator TGuanka2 (){
		bg.texture = ResManager.GetTexture ("woodshadow_texture","bg2");
		// 出现影子
		for(int i=0;i<mGroups.Count;++i){
			mGroups[i].ShowShadow (true,1f);
		}
		yield return new WaitForSeconds(1.5f);

		List<Vector3> poss1 = Common.PosSortByWidth (1280, mGroups.Count,110);
		for(float t=0;t<1;t+=0.07f){
			bg.color = Color32.Lerp(new Color32(255,255,255,255),new Color32(53,53,53,255),t);
			for(int i=0;i<mGroups.Count;++i){
				mGroups[i].transform.localPosition = Vector3.Lerp(mGroups[i].mPosReset,poss1[i],t);
				mGroups[i].transform.localScale = Vector2.Lerp(Vector3.one,new Vector3(0.8f,0.8f,1),t);
			}
			yield return new WaitForSeconds (0.01f);
		}
		for(int i=0;i<mGroups.Count;++i){
			mGroups[i].transform.localPosition = poss1[i];
			mGroups[i].transform.localScale = new Vector3(0.8f,0.8f,1);
			// SetParent keeps world position by default, so the shadow stays in place while
			// leaving its group. Sibling index 1 draws it behind every later child of this object.
			mGroups[i].mShadow.transform.SetParent(transform);
			mGroups[i].mShadow.transform.SetSiblingIndex(1);
		}
		yield return new WaitForSeconds(0.5f);

		// Builds six position sets. Set 0 is where the shadows are now. Sets 1 to 5 keep those x
		// values at y -150, each passed through BreakRank, giving five animated moves that end on
		// set 5.
		List<List<Vector3>> poss = new List<List<Vector3>>();
		for(int i=0;i<6;++i){
			List<Vector3> data = new List<Vector3>();
			for(int j=0;j<mGroups.Count;++j){
				Vector3 vec = mGroups[j].mShadow.transform.localPosition;
				if(i > 0){
					vec.y = -150;
				}
				data.Add(vec);
			}
			if(i != 0){
				data = Common.BreakRank(data);
			}
			poss.Add(data);
		}
		WoodShadowCtl.instance.mSound.PlayShortDefaultAb("03-随机");
		for(int i=0;i<poss.Count-1;++i){
			for(float t=0;t<1;t+=0.07f){
				for(int j=0;j<mGroups.Count;++j){
					mGroups[j].mShadow.transform.localPosition = Vector3.Lerp(poss[i][j],poss[i+1][j],t);
				}
				yield return new WaitForSeconds (0.01f);
			}
		}
		// 影子
		for(int i=0;i<mGroups.Count;++i){
			mGroups[i].mShadow.transform.localPosition = poss[poss.Count-1][i];
			// Each group gets two points: p0 50 units below the block and p1 50 units above its
			// shadow. Obj links each point back to what it marks.
			OnLinePoint p0 = UguiMaker.newImage ("mPoint", transform, "public", "point",false).gameObject.AddComponent<OnLinePoint>();
			OnLinePoint p1 = UguiMaker.newImage ("mPoint", transform, "public", "point",false).gameObject.AddComponent<OnLinePoint>();
			p0.transform.localPosition = mGroups[i].transform.localPosition + new Vector3(0,-50,0);
			p1.transform.localPosition = mGroups[i].mShadow.transform.localPosition + new Vector3(0,50,0);
			p0.Obj = mGroups[i].transform;
			p1.Obj = mGroups[i].mShadow.transform;

			// Physics.Raycast in Update only hits 3D colliders, so each point gets a BoxCollider.
			// With height 300 the centre offset is 300·0.5 - 20 = 130, so p0's box extends up over
			// the block and p1's box extends down over the shadow.
			p0.mBox = p0.gameObject.AddComponent<BoxCollider> ();
			p1.mBox = p1.gameObject.AddComponent<BoxCollider> ();
			p0.mBox.size = new Vector3(200,300,0);
			p1.mBox.size = new Vector3(200,300,0);
			p0.mBox.center = new Vector3(0,p0.mBox.size.y * 0.5f-20,0);
			p1.mBox.center = new Vector3(0,-p1.mBox.size.y * 0.5f+20,0);
			mPoints.Add(p0);
			mPoints.Add(p1);
		}
		WoodShadowCtl.instance.mSound.PlayTipDefaultAb("影子真调皮快点帮积木找到对应的影子"+ApkInfo.GetTipsLastName(), 1f, true);
		// 开启可控制
		update = true;
	}
	/// <summary>
	/// Returns the first inactive pooled line, reactivated, or null when every line is in use so
	/// the caller must create one.
	/// </summary>
	OnLine GetFreeLines(){
		for(int i=0;i<mLines.Count;++i){
			if(!mLines[i].gameObject.activeSelf){
				mLines[i].gameObject.SetActive (true);
				return mLines[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Mouse-down on a point starts a line, holding the button stretches it, and release on a point
	/// ends it. Release anywhere else hides the line.
	/// </summary>
	void Update (){
		if(!update){
			return;
		}
		// 控制连线
		if(Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			OnLinePoint point = null;
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,100)){
				point = hit.collider.gameObject.GetComponent<OnLinePoint>();
			}
			// A point belongs to at most one line: any line already using it is hidden, and the
			// second OK button is moved off-screen because the answer has changed.
			if (point != null) {
				for (int i = 0; i < mLines.Count; ++i) {
					if (mLines [i].mPoints.Contains (point)) {
						mLines [i].Hide (); 
						if(null != mOK2){
							mOK2.transform.localPosition = new Vector3(0,-9999,0);
						}
					}
				}
				mSelectLine = GetFreeLines ();
				if (null == mSelectLine) {
					mSelectLine = OnLine.Create (transform,"public","line1");
					mLines.Add (mSelectLine);
				}
				mSelectLine.SetPosBegin (point);
				WoodShadowCtl.instance.mSound.PlayShortDefaultAb ("07- 拖动连线");
			}
		}
		if(null != mSelectLine && Input.GetMouseButton(0)){
			mSelectLine.UpdateLenthAngle ();
		}
		// RaycastAll is used on release so a point can be found even when another collider, such
		// as the dragged line, is hit first. The first hit carrying an OnLinePoint wins.
		if(null != mSelectLine && Input.GetMouseButtonUp(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits = Physics.RaycastAll(ray,100);
			OnLinePoint point = null;
			foreach(RaycastHit hit in hits){
				point = hit.collider.gameObject.GetComponent<OnLinePoint>();
				if(null != point){
					break;
				}
			}
			if (point != null) {
				for (int i = 0; i < mLines.Count; ++i) {
					if (mLines [i].mPoints.Contains (point)) {
						mLines [i].Hide ();
					}
				}
				mSelectLine.SetPosEnd (point);
				WoodShadowCtl.instance.mSound.PlayShort("进去");
				// The second OK button appears only once IsFinish reports every point joined.
				if(IsFinish()){
					ShowOKBtn2 (true);
				}
			}else{
				mSelectLine.Hide ();
			}
			mSelectLine = null;
		}
	}
	/// <summary>
	/// Collects the points of every line in mLines. A point seen twice fails at once. Otherwise the
	/// count must equal two per group, for example 3 groups need 6 distinct points.
	/// </summary>
	public bool IsFinish(){
		List<OnLinePoint> mlist = new List<OnLinePoint>();
		// 遍历没有遗漏项
		for(int i=0;i<mLines.Count;++i){
			for(int j=0;j<mLines[i].mPoints.Count;++j){
				if(mlist.Contains(mLines[i].mPoints[j])){
					return false;
				}else{
					mlist.Add (mLines[i].mPoints[j]);
				}
			}
		}
		// 数量不符合
		if(mdata_num * 2 != mlist.Count){
			return false;
		}
		return true;
	}
	/// <summary>
	/// Built and wired once. Its BoxCollider is 144 tall, centred at 72 to match the bottom pivot.
	/// SetAsLastSibling draws it above the lines and points created after it.
	/// </summary>
	public void ShowOKBtn2(bool is_show){
		if(null == mOK2){
			mOK2 = UguiMaker.newImage ("mOK2", transform, "woodshadow_sprite", "btn_ok_up",true);
			EventTriggerListener.Get (mOK2.gameObject).onDown = OnClkDown2;
			EventTriggerListener.Get (mOK2.gameObject).onUp = OnClkUp2;
			mOK2.rectTransform.pivot = new Vector2(0.5f,0);
			BoxCollider box = mOK2.gameObject.AddComponent<BoxCollider> ();
			box.size = new Vector3 (110,144,10);
			box.center = new Vector3(0,72,0);
		}
		mOK2.sprite = ResManager.GetSprite("woodshadow_sprite","btn_ok_up");
		mOK2.transform.SetAsLastSibling ();
		StartCoroutine (TShowOKBtn2(is_show));
	}
	public void OnClkDown2 (GameObject go){
		if(!can_click_ok2){
			return;
		}
		mOK2.sprite = ResManager.GetSprite("woodshadow_sprite","btn_ok_down");
		mOK2.SetNativeSize ();
		WoodShadowCtl.instance.mSound.PlayShort("button_down");
	}
	public void OnClkUp2 (GameObject go){
		if(!can_click_ok2){
			return;
		}
		WoodShadowCtl.instance.mSound.PlayShort("button_up");
		mOK2.sprite = ResManager.GetSprite("woodshadow_sprite","btn_ok_up");
		mOK2.SetNativeSize ();
		StartCoroutine ("TOnClkUp2");
	}
	/// <summary>
	/// can_click_ok2 stays false after a failed check until TShowOKBtn2(true) runs again, which
	/// only happens after IsFinish succeeds once more.
	/// </summary>
	IEnumerator TOnClkUp2(){
		can_click_ok2 = false;
		bool correct = true;
		// 遍历是否正确
		for(int i=0;i<mLines.Count;++i){
			// Hidden pool lines are skipped. For each visible line, the end whose Obj has an Image
			// supplies imgT and the end with a WoodShadowGroup supplies groupT, with the second
			// end overriding the first.
			if(!mLines[i].gameObject.activeSelf){
				continue;
			}
			Image imgT = null;
			WoodShadowGroup groupT = null;
			if(null != mLines[i].mPoints[0].Obj.GetComponent<Image>()){
				imgT = mLines[i].mPoints[0].Obj.GetComponent<Image>();
			}if(null != mLines[i].mPoints[1].Obj.GetComponent<Image>()){
				imgT = mLines[i].mPoints[1].Obj.GetComponent<Image>();
			}if(null != mLines[i].mPoints[0].Obj.GetComponent<WoodShadowGroup>()){
				groupT = mLines[i].mPoints[0].Obj.GetComponent<WoodShadowGroup>();
			}if(null != mLines[i].mPoints[1].Obj.GetComponent<WoodShadowGroup>()){
				groupT = mLines[i].mPoints[1].Obj.GetComponent<WoodShadowGroup>();
			}
			// The line passes only when both were found and the Image is that group's own mShadow.
			// Any other visible line marks the whole answer wrong.
			if(null != imgT &&
				null != groupT &&
				imgT == groupT.mShadow){
				continue;
			}
			correct = false;
		}
		if(correct){
			TopTitleCtl.instance.AddStar ();
			GlobalParam.AddQuesCorrect ();
			WoodShadowCtl.instance.mSound.PlayTipDefaultAb("你太棒啦找到所有影子"+ApkInfo.GetTipsLastName(), 1f, false);
			TopTitleCtl.instance.mSoundTipData.Clean ();
			if(null == mFxStar2){
				mFxStar2 = ResManager.GetPrefab ("effect_star0","effect_star1").GetComponent<ParticleSystem>();
				UguiMaker.InitGameObj (mFxStar2.gameObject,mOK2.transform,"mFxStar2",Vector3.zero,Vector3.one);
			}
			mFxStar2.Play ();
			WoodShadowCtl.instance.mSound.PlayShort ("正确按钮喷发星星");
			// 成功
			for(int i=0;i<mLines.Count;++i){
				// Success clears the board: every line is hidden and the points are destroyed,
				// while the pooled lines remain in mLines.
				mLines [i].Hide (); 
			}
			// 隐藏连接点
			for(int i=0;i<mPoints.Count;++i){
				Destroy(mPoints[i].gameObject);
			}
			mPoints.Clear();
			// 积木复位
			for(int i=0;i<mGroups.Count;++i){
				// The groups return to their positions while the background fades from its
				// darkened colour back to white over about 20 steps of 0.05.
				mGroups[i].ResetPos ();
			}
			Color cor = bg.color;
			for(float t=0;t<1;t+=0.05f){
				bg.color = Color.Lerp (cor,Color.white,t);
				yield return new WaitForSeconds (0.01f);
			}
			bg.color = Color.white;
			yield return new WaitForSeconds(2.5f);
			ShowOKBtn2(false);
			yield return new WaitForSeconds(2);
			// A 4-group round ends the game with WoodShadowCtl.Reset as the callback. Any other
			// count lifts the groups 700 units and loads the guanka2 scene.
			if(mdata_num == 4){
				GameOverCtl.GetInstance ().Show (2,WoodShadowCtl.instance.Reset);
			}else{
				List<Vector3> poss_beg = new List<Vector3>();
				List<Vector3> poss_end = new List<Vector3>();
				for(int i=0;i<mGroups.Count;++i){
					poss_beg.Add(mGroups[i].transform.localPosition);
					poss_end.Add(mGroups[i].transform.localPosition+new Vector3(0,700,0));
				}
				// 积木走一个
				WoodShadowCtl.instance.mSound.PlayShort("素材出去通用");
				for(float t=0;t<1;t+=0.05f){
					for(int i=0;i<mGroups.Count;++i){
						mGroups[i].transform.localPosition = Vector3.Lerp(poss_beg[i],poss_end[i],t);
					}
					yield return new WaitForSeconds (0.01f);
				}
				yield return new WaitForSeconds(1f);
				// 下一关
				WoodShadowCtl.instance.GotoScene("guanka2");
			}
		}else{
			GlobalParam.AddQuesError ();
			WoodShadowCtl.instance.mSound.PlayShort("按钮点击错误");
			WoodShadowCtl.instance.mSound.PlayTipDefaultAb("有些调皮影子没抓到再仔细观察一下"+ApkInfo.GetTipsLastName(), 1f, false);
			// Shakes the button by 5·sin(6·pi·t) degrees, which is three swings over about 13
			// frames. It then parks the button at y -9999 until the next complete set of lines
			// shows it again.
			for(float t=0;t<1;t+=0.08f){
				mOK2.transform.localEulerAngles = new Vector3(0,0,5 * Mathf.Sin(Mathf.PI * 6 * t));
				yield return new WaitForSeconds (0.01f);
			}
			mOK2.transform.localEulerAngles = Vector3.zero;
			yield return new WaitForSeconds(0.5f);
			mOK2.transform.localPosition = new Vector3(0,-9999,0);
		}
	}
	/// <summary>
	/// The same ease as TShowOKBtn, but 80 units in from the right edge, sliding between 150 below
	/// and 10 above the bottom edge.
	/// </summary>
	IEnumerator TShowOKBtn2(bool isShow){
		Vector3 pos0 = new Vector3 (Common.gWidth *0.5f - 80,Common.gHeight * -0.5f - 150,0);
		Vector3 pos1 = new Vector3 (Common.gWidth *0.5f - 80,Common.gHeight * -0.5f + 10, 0);
		if(isShow){
			WoodShadowCtl.instance.mSound.PlayShort("素材出现通用音效");
			can_click_ok2 = true;
			for(float t=0;t<1;t+=0.08f){
				mOK2.rectTransform.anchoredPosition3D = Vector3.Lerp (pos0,pos1,Mathf.Sin(Mathf.PI * 0.5f * t));
				yield return new WaitForSeconds (0.01f);
			}
			mOK2.rectTransform.anchoredPosition3D = pos1;
		}else{
			WoodShadowCtl.instance.mSound.PlayShort("素材出去通用");
			for(float t=0;t<1;t+=0.08f){
				mOK2.rectTransform.anchoredPosition3D = Vector3.Lerp (pos0,pos1, Mathf.Sin(Mathf.PI * 0.5f * t+Mathf.PI * 0.5f));
				yield return new WaitForSeconds (0.01f);
			}
			mOK2.rectTransform.anchoredPosition3D = pos0;
		}
	}
}
