/*
 * Builds and runs a sticker-matching tutorial scene. Start lays out a road background, a frame of
 * sticker options that slides up, and matching target stations, then starts the OK-button and
 * guide coroutines. TGuide plays voice tips and moves a hand that drags each sticker onto the
 * station with the same id. It then presses OK, which runs TOKCorrect to drive the stickers off
 * screen and start level 1 through NextGuanka. Update holds the player's drag-and-drop, gated by
 * m_update; both paths share mlistStation, mlistOption and each station's mMapOption. The next
 * button skips straight to level 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class MagicStickersGuide : MonoBehaviour {
	private Image mOK;
	private Button mNext;
	/// <summary>
	/// Stations and options are added in pairs with the same id, so TGuide can find a station for
	/// every option.
	/// </summary>
	private List<MagicStickersStation> mlistStation = new List<MagicStickersStation>();
	private List<MagicStickersOption> mlistOption = new List<MagicStickersOption>();
	private MagicStickersFrame mFrame;
	/// <summary>
	/// Sticker held by the pointer between button down and button up; reset to null on every press.
	/// </summary>
	private MagicStickersOption mSelect;

	//开关点击
	private bool m_update = false;

	// Use this for initialization
	void Start () {
		RawImage img_bg = UguiMaker.newRawImage("mBg", transform, "magicstickers_texture", "bg0",false);
		mFrame = UguiMaker.newGameObject("mFrame", transform).AddComponent<MagicStickersFrame>();
		List<Vector3> list_pos = new List<Vector3>() {	//题目桌子上的坐标
			new Vector3(406,-139,0),
			new Vector3(-105,-136,0),
			new Vector3(-460,-135,0),
			new Vector3(429,-20,0),
			new Vector3(51,34,0),
			new Vector3(-443,-11,0),
		};
		// Scale each option shows at while resting in the frame, indexed by id minus one.
		float[] small_scales = new float[]{0.8f,0.8f,1f,1f,0.55f,1f};
		// After this adjustment id 4 is always in the hidden set: if it is absent, the first
		// returned id is swapped out for it, so id 4 never gets a station or option.
		List<int> hide_ids = Common.GetMutexValue(1,6,3);
		if(!hide_ids.Contains(4)){
			hide_ids.RemoveAt(0);
			hide_ids.Add(4);
		}
		for (int i = 1; i < 7; i++) {
			if(hide_ids.Contains(i))
				continue;
			// Ids 1 to 3 keep their art as drawn; ids 4 to 6 are mirrored horizontally.
			Vector3 img_scale = i<4?Vector3.one:new Vector3(-1,1,1);
			MagicStickersStation s = MagicStickersStation.Create(i,transform).Init(i,img_scale);
			MagicStickersOption o = MagicStickersOption.Create(i,transform).Init(i,img_scale,small_scales[i-1]);
			mlistStation.Add(s);
			mlistOption.Add(o);
			//小汽车放到接近底部
			s.transform.SetSiblingIndex(1);
			o.transform.SetAsLastSibling();
			s.transform.localPosition = list_pos[i-1];
		}
		mFrame.Init(2,mlistOption);
		// The frame starts 220 units below the bottom edge and slides up to the edge over one
		// second.
		mFrame.transform.localPosition = new Vector3(0,Common.gHeight*-0.5f - 220,0);
		mFrame.transform.DOLocalMoveY(Common.gHeight*-0.5f,1);
		MagicStickersCtl.Get().mSound.PlayShort("素材出现通用音效");
		mOK = UguiMaker.newImage("mOK", transform, "public", "checkup");
		mOK.rectTransform.pivot = new Vector2(0.5f,0);
		EventTriggerListener.Get(mOK.gameObject).onUp = OKUp;
		EventTriggerListener.Get(mOK.gameObject).onDown = OKDown;
		StartCoroutine(TOKShow());
		StartCoroutine(TGuide());
		mNext = UguiMaker.newButton("mNext", transform, "public", "button_next");
		mNext.onClick.AddListener(ClickNext);
		mNext.transition = Selectable.Transition.None;
		mNext.transform.localPosition = new Vector3(Common.gWidth*0.5f - 70,Common.gHeight*-0.5f + 70);
	}

		void Update () {
			if(!m_update)
				return;
			if(Input.GetMouseButtonDown(0)){	//点击到的单位
				mSelect = null;
				foreach(RaycastHit hit in Common.getMouseRayHits()){
					if(null==mSelect){
						mSelect = hit.collider.gameObject.GetComponent<MagicStickersOption>();
					}
				}
				// The first raycast hit carrying an option becomes the held sticker and is lifted
				// out of its parent at full scale, drawn on top. If a station had it stuck on,
				// that link is cleared, so the station counts as empty during the drag.
				if(null!=mSelect){
					mSelect.transform.SetParent(transform);
					mSelect.transform.localScale = Vector3.one;
					mSelect.transform.SetAsLastSibling();	//最大显示
					bool isOutShow = false;
					for (int i = 0; i < mlistStation.Count; i++) {	//如果来自站台
						if(mSelect == mlistStation[i].mMapOption){
							isOutShow = true;
							mlistStation[i].mMapOption = null;
							MagicStickersCtl.Get().mSound.PlayShort("magicstickers_sound","胶纸_撕");
						}
					}
					if(!isOutShow){	//如果来自菜单
						MagicStickersCtl.Get().mSound.PlayShort("select0");
					}
				}
			}else if(Input.GetMouseButton(0) && null!=mSelect){	//移动
				mSelect.transform.localPosition = Common.getMouseLocalPos(transform);
			}else if(Input.GetMouseButtonUp(0) && null!=mSelect){	//松手
				MagicStickersStation _none = null;
				foreach(RaycastHit hit in Common.getMouseRayHits()){
					if(null==_none){
						_none = hit.collider.gameObject.GetComponent<MagicStickersStation>();
					}
				}
				if(_none==null){
					mSelect.transform.SetParent(mFrame.mImg.transform);
					mSelect.transform.DOLocalMove(mSelect.mResetPos,0.5f);
					mSelect.transform.localScale = mSelect.m_small_scale*Vector3.one;
					MagicStickersCtl.Get().mSound.PlayShort("move_reset");
				}else{
					mSelect.transform.localPosition = _none.transform.localPosition;
					// A station holds one sticker at most: the one already there is sent back to
					// the frame before the new one takes its place.
					if(null!=_none.mMapOption){
						_none.mMapOption.transform.SetParent(mFrame.mImg.transform);
						_none.mMapOption.transform.DOLocalMove(_none.mMapOption.mResetPos,0.5f);
						_none.mMapOption.transform.localScale = _none.mMapOption.m_small_scale*Vector3.one;
					}
					_none.mMapOption = mSelect;
					MagicStickersCtl.Get().mSound.PlayShort("magicstickers_sound","胶纸_贴");
				}
			}
		}

		/// <summary>
		/// Restores the released sprite; TGuide also calls both handlers directly to mimic a press.
		/// </summary>
		void OKUp(GameObject obj){
			mOK.sprite = ResManager.GetSprite("public", "checkup");
			MagicStickersCtl.Get().mSound.PlayShort("button_up");
		}

		void OKDown(GameObject obj){
			mOK.sprite = ResManager.GetSprite("public", "checkdown");
			MagicStickersCtl.Get().mSound.PlayShort("button_down");
		}

	private void PlayTipSound(string tip_soundName){
		Debug.Log(tip_soundName);
		MagicStickersCtl.Get().mSound.PlayTip("magicstickers_sound",tip_soundName);
	}

	void ClickNext(){
		MagicStickersCtl.Get().mSound.PlayShort("按钮0");
		// Turning off the raycast target stops repeat clicks during the one-second delay;
		// NextGuanka is invoked by name, so renaming it breaks this call.
		mNext.image.raycastTarget = false;
		Global.instance.PlayBtnClickAnimation(mNext.transform);
		Invoke("NextGuanka",1);
	}

		void NextGuanka(){	//下一关
			MagicStickersCtl.Get().mSound.StopTip();
			// Starts level 1 after the guide.
			MagicStickersCtl.Get().StartGuanka(1);
		}

	//ok按钮提出
	IEnumerator TOKShow(){
		// Raises OK by 100 units, from 90 below the bottom edge to 10 above, eased with sin: at i
		// = 0.5 it has covered sin(pi/4), about 71 percent. The loop stops just short of i = 1
		// after 13 frames, so the final assignment snaps it exactly to pos1.
		Vector2 pos0 = new Vector2(Common.gWidth*0.5f - 200,Common.gHeight*-0.5f - 90);
		Vector2 pos1 = new Vector2(Common.gWidth*0.5f - 200,Common.gHeight*-0.5f + 10);
		for(float i=0;i<1;i+=0.08f){
			mOK.rectTransform.anchoredPosition =  Vector2.Lerp(pos0,pos1,Mathf.Sin(i*Mathf.PI*0.5f));
			yield return 1;
		}
		mOK.rectTransform.anchoredPosition = pos1;
	}

	//ok按钮收回
	IEnumerator TOKHide(){
		// Reverse of TOKShow, but linear over ten frames, then snapped to pos0.
		Vector2 pos0 = new Vector2(Common.gWidth*0.5f - 200,Common.gHeight*-0.5f - 90);
		Vector2 pos1 = new Vector2(Common.gWidth*0.5f - 200,Common.gHeight*-0.5f + 10);
		for(float i=0;i<1;i+=0.1f){
			mOK.rectTransform.anchoredPosition =Vector2.Lerp(pos1,pos0,i);
			yield return 1;
		}
		mOK.rectTransform.anchoredPosition = pos0;
	}

	//ok按钮错误
	IEnumerator TOKError(){
		// i*6*pi spans three sine periods, so the button swings ±15 degrees three times before its
		// rotation resets.
		for(float i=0;i<1;i+=0.08f){
			mOK.rectTransform.localEulerAngles = new Vector3(0,0,Mathf.Sin(i*Mathf.PI*6)*15);
			yield return 1;
		}
		mOK.rectTransform.localEulerAngles = Vector3.zero;
	}

	//ok按钮正确
	IEnumerator TOKCorrect(){
		UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star1"), mOK.transform, "effect_star1", Vector3.zero, Vector3.one).GetComponent<ParticleSystem>().Play();
		MagicStickersCtl.Get().mSound.PlayShort("正确按钮喷发星星");
		MagicStickersCtl.Get().mSound.PlayShort("magicstickers_sound","汽车");
		// The frame slides back below the screen while the stars play.
		mFrame.transform.DOLocalMoveY(Common.gHeight*-0.5f-220,1);
		yield return new WaitForSeconds(1.5f);
		//OK收回
		StartCoroutine(TOKHide());
		for (int i = 0; i < mlistStation.Count; i++) {
			mlistStation[i].gameObject.SetActive(false);
		}
		//根据y轴排序，确保汽车前排覆盖后排
		mlistOption.Sort(delegate(MagicStickersOption x, MagicStickersOption y) {
			// Sorted by ascending y; the reversed loop below then makes each one last sibling in
			// turn, so the lowest sticker, nearest the viewer, is drawn over the higher ones.
			if(x.mRtran.anchoredPosition.y<y.mRtran.anchoredPosition.y) return -1; 
			else if(x.mRtran.anchoredPosition.y>y.mRtran.anchoredPosition.y) return 1;
			return 0;
		});
		//重新改变显示层级，由远及近
		for (int i = mlistOption.Count-1; i >= 0; i--) {
			mlistOption[i].transform.SetAsLastSibling();
		}
		//关闭下一步
		mNext.image.raycastTarget = false;
		mNext.transform.DOScale(Vector3.zero,0.5f);
		// Each frame ids 1 to 3 drive right and ids 4 to 6 drive left at fixed speeds. mindis is
		// the smallest horizontal distance from centre among all stickers, so the loop ends only
		// once every sticker is beyond 1200 units. With an empty list mindis stays 999999 and the
		// loop exits after one frame.
		while(true){	//中间过渡
			float mindis = 999999;
			for (int i = 0; i < mlistOption.Count; i++) {
				MagicStickersOption o = mlistOption[i];
				switch(o.m_id){
					case 1:o.mRtran.anchoredPosition+=new Vector2( 17,0);break;
					case 2:o.mRtran.anchoredPosition+=new Vector2( 14,0);break;
					case 3:o.mRtran.anchoredPosition+=new Vector2( 9,0);break;
					case 4:o.mRtran.anchoredPosition+=new Vector2( -16,0);break;
					case 5:o.mRtran.anchoredPosition+=new Vector2( -12,0);break;
					case 6:o.mRtran.anchoredPosition+=new Vector2( -17,0);break;
				}
				if(mindis>Mathf.Abs(o.mRtran.anchoredPosition.x)){
					mindis = Mathf.Abs(o.mRtran.anchoredPosition.x);
				}
			}
			yield return 1;
			if(mindis>1200){
				break;
			}
		}
		NextGuanka();
	}

	IEnumerator TGuide(){
		PlayTipSound("马路上有很多车，找出对应的贴纸，贴一贴吧！");
		Image guide_title = UguiMaker.newImage("guide_title",transform,"public", "guide_title",false);
		// The title is left-aligned with a 10-unit margin and sits 60 units below the top edge; it
		// starts just above the screen and drops in over 0.5 s.
		Vector3 guide_pos = new Vector3(Common.gWidth*-0.5f + guide_title.rectTransform.sizeDelta.x*0.5f + 10,Common.gHeight*0.5f - guide_title.rectTransform.sizeDelta.y*0.5f - 60f);
		guide_title.transform.localPosition = new Vector3(guide_pos.x,Common.gHeight*0.5f + guide_title.rectTransform.sizeDelta.y*0.5f + 10);
		guide_title.transform.DOLocalMove(guide_pos,0.5f);
		// Waits for the opening tip before the hand demo starts.
		yield return new WaitForSeconds(5.5f);
		HandCtl hand = HandCtl.Create(transform);
		hand.transform.localPosition = new Vector3(0,Common.gHeight*-0.5f);
		Vector3 pos_end = Vector3.zero;
		for (int i = 0; i < mlistOption.Count; i++) {
			MagicStickersOption o = mlistOption[i];
			switch(o.m_id){
				case 1:PlayTipSound("救护车贴这儿，它们的外形一摸一样！");break;
				case 2:PlayTipSound("摩托车贴这儿，它们的外形一摸一样！");break;
				case 3:PlayTipSound("自行车贴这儿，它们的外形一摸一样！");break;
				case 4:PlayTipSound("");break;
				case 5:PlayTipSound("公交车贴这儿，它们的外形一摸一样！");break;
				case 6:PlayTipSound("小轿车贴这儿，它们的外形一摸一样！");break;
				default:Debug.LogError("数据额错误，没有id="+o.m_id);break;
			}
			// Options sit inside the frame, so their world position is converted into this
			// object's local space, where the hand moves.
			pos_end = transform.worldToLocalMatrix.MultiplyPoint(o.transform.position);
			Debug.LogError(Vector3.Distance(pos_end,hand.transform.localPosition));
			// The hand steps 10 units every 0.01 s until it is within 10 units, then snaps to the
			// target.
			while(10f<Vector3.Distance(pos_end,hand.transform.localPosition)){
				hand.transform.localPosition += (pos_end - hand.transform.localPosition).normalized*10;
				yield return new WaitForSeconds(0.01f);
			}
			hand.transform.localPosition = pos_end;
			hand.Down();
			yield return new WaitForSeconds(0.2f);
			// Same lift a player press gets in Update.
			o.transform.SetParent(transform);
			o.transform.localScale = Vector3.one;
			o.transform.SetAsLastSibling();	//最大显示
			hand.transform.SetAsLastSibling();
			MagicStickersCtl.Get().mSound.PlayShort("select0");
			MagicStickersStation s = null;
			// Finds the station with the option's id; a later match would overwrite an earlier
			// one.
			for (int j = 0; j < mlistStation.Count; j++) {
				if(mlistStation[j].m_id==o.m_id){
					s = mlistStation[j];
				}
			}
			pos_end = s.transform.localPosition;
			while(10f<Vector3.Distance(pos_end,hand.transform.localPosition)){
				hand.transform.localPosition += (pos_end - hand.transform.localPosition).normalized*10;
				o.transform.localPosition = hand.transform.localPosition;
				yield return 1;
			}
			hand.transform.localPosition = pos_end;
			o.transform.localPosition = hand.transform.localPosition;
			yield return new WaitForSeconds(0.2f);
			hand.Up();
			// The sticker is placed at the station's position; the station's mMapOption is left
			// unchanged here.
			o.transform.localPosition = s.transform.localPosition;
			MagicStickersCtl.Get().mSound.PlayShort("magicstickers_sound","胶纸_贴");
			yield return new WaitForSeconds(2f);
		}
		// Heads for a point 80 units above the OK button's anchored position, moving 20 units per
		// frame.
		pos_end = (Vector3)(mOK.rectTransform.anchoredPosition + new Vector2(0,80));
		while(20f<Vector3.Distance(pos_end,hand.transform.localPosition)){
			hand.transform.localPosition += (pos_end - hand.transform.localPosition).normalized*20;
			yield return 1;
		}
		hand.transform.localPosition = pos_end;
		hand.Down();
		// A simulated click, then the correct-answer sequence, which ends by starting level 1.
		OKDown(mOK.gameObject);
		yield return new WaitForSeconds(0.3f);
		OKUp(mOK.gameObject);
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(TOKCorrect());
	}

}
