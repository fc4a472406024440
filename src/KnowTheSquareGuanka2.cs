/*
 * Runs a square-tracing exercise in which the player drags an arrow along the four sides of a
 * square, and each side's texture is painted with a pen stamp as the arrow moves. Start loads the
 * pen texture and starts TInit. TInit builds the outline container, the four side images, the
 * corner markers p0–p3 and the draggable arrow, then turns on Update. Update moves through the
 * sides with m_progress (the square) and m_progress_write (the side). After the fourth side it
 * hands off to TNextPng. After three idle seconds TPlayJiantouAphla shows a ghost-arrow hint, and
 * StopAnimation cancels it by name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class KnowTheSquareGuanka2 : MonoBehaviour {
	/// <summary>
	/// Corner marker where the current side starts. It needs mWrite[m_progress] to exist, so TInit
	/// must add the container before using it.
	/// </summary>
	Transform mCurPoint { get { return mWrite[m_progress].Find("mask/p" + m_progress_write); } }
	/// <summary>
	/// End of the current side. The % 4 wraps side 3 back to p0, so the last side closes the
	/// square.
	/// </summary>
	Transform mNextPoint { get { return mWrite[m_progress].Find("mask/p" + ((m_progress_write + 1) % 4)); } }
	RawImage mSquareSmall; //小正方形
	Image mJiantou; //箭头
	Image mJiantouAphla; //红色半透箭头
	List<Transform> mWrite = new List<Transform>(); //书写各个部分
	RawImage[] mWritePng = new RawImage[4]; //正方形的各个边
	Texture2D mTex2D;
	Texture2D mTexPen;
	AudioSource mAudioXie; //拉动弓弩的声音
	Color m_color = new Color(255 / 255f, 83 / 255f, 83 / 255f, 255 / 255f); //书写颜色
	float m_draglen; //当前边已拖拽的距离
	int m_progress; //写到了正方形的第几条边
	int m_progress_write; //正方形的第几条边写到了第几个点
	/// <summary>
	/// Gates all of Update. TInit sets it true; it is false during square transitions.
	/// </summary>
	bool m_update;
	/// <summary>
	/// True only while a press that began on the arrow's collider is held.
	/// </summary>
	bool m_select;
	/// <summary>
	/// timeSinceLevelLoad of the last release or setup. The hint starts when more than 3 seconds
	/// have passed since this value.
	/// </summary>
	float m_jiantou_time; //箭头暂停点击了多久
	bool m_jiangtou_playing; //红色半透箭头在不在播放引导帮助
	/// <summary>
	/// Same colour with alpha 0 and 255: the outline background is hidden until its square is
	/// finished.
	/// </summary>
	Color32 cSquare0 = new Color32(129, 255, 203, 0);
	Color32 cSquare1 = new Color32(129, 255, 203, 255);
	void Start () {
		UguiMaker.newRawImage("mBg", transform, "knowthesquare_texture", "bg0", true);
		mTexPen = ResManager.GetTexture2D("knowthesquare_texture", "pen");
		StartCoroutine(TInit()); //开始逻辑
		mAudioXie = gameObject.AddComponent<AudioSource>();
		mAudioXie.clip = ResManager.GetClip("knowthesquare_sound", "拉动弓弩的声音");
		mAudioXie.loop = true;
		mAudioXie.volume = 1;
	}

	void Update () {
		if(!m_update) {
			return;
		}
		var cur = mCurPoint;
		var next = mNextPoint;
		var localpos = Common.getMouseLocalPos(mWrite[m_progress]);
		if(Input.GetMouseButtonDown(0)) { //鼠标点击
			m_select = false;
			// Selection counts only if a hit collider is named "mJiantou", the BoxCollider added
			// to the arrow in TInit.
			foreach(var v in Common.getMouseRayHits()) {
				if(v.collider.gameObject.name.Equals("mJiantou")) {
					m_select = true;
				}
			}
			if(m_select) { //选中箭头可以开始拖拽
				mTex2D = mWritePng[m_progress_write].texture as Texture2D;
				FillColor();
				KnowTheSquareCtl.Get().mSound.PlayShort("同步硝化反硝化1", 1);
				StopAnimation();
			}
		} else if(Input.GetMouseButton(0)  && m_select) { //鼠标拖拽
			// Straight-line distance from the side's start corner, not a projection onto the side.
			// The angle test below keeps it roughly along the side.
			float len = Vector3.Distance(localpos,mCurPoint.localPosition);
			float angledis = GetAngle(cur.localPosition, localpos).z - GetAngle(cur.localPosition, next.localPosition).z; //鼠标拖拽方向与直线方向的角度差
			// Example: drag at 170° and side at -170° gives 340, which wraps to -20, so the drag
			// is accepted.
			while(angledis > 180) { //将角度差限制在 ± 180范围内
				angledis -= 360;
			}
			while(angledis < -180) {
				angledis += 360;
			}
			// Progress happens only when the pointer is farther out than before and within 60° of
			// the side direction. Backward or sideways moves stop the sound instead.
			if(0 < (len - m_draglen) && 60 > Mathf.Abs(angledis)) {
				if(!mAudioXie.isPlaying) {
					mAudioXie.Play();
				}
				len = Mathf.Min(len, 50 + m_draglen); //防止鼠标快速移动导致跳过了50距离块的问题
				m_draglen = len;
				// The arrow always sits on the side's line at distance len, whatever the pointer's
				// exact position.
				var pos = cur.localPosition + (len * (mNextPoint.localPosition - mCurPoint.localPosition).normalized); //小箭头的位置
				mJiantou.transform.localPosition = pos;
				FillColor();
				// Corners are 360 or 362 units apart, so a side completes at a drag length of
				// about 310.
				if(m_draglen >= Vector3.Distance(next.localPosition,cur.localPosition) - 50) { //按此方向的拖拽距离 大于 两格点的距离 此段书写完成
					mJiantou.transform.localPosition = next.localPosition; //强行将箭头拖拽到最后位置
					KnowTheSquareCtl.Get().mSound.PlayShort("按钮点击正确", 1);
					var cs = mTex2D.GetPixels();
					for(int i = 0; i < cs.Length; i++) { //画笔画出来是粉色的 通过此方法变成白色
						cs[i].r = 1;
						cs[i].g = 1;
						cs[i].b = 1;
					}
					mTex2D.SetPixels(cs);
					mTex2D.Apply();
					// Once the RGB is white, this tint makes the whole side one uniform colour.
					// Only the texture's alpha still shapes it.
					mWritePng[m_progress_write].color = m_color; //将此段最后的画笔颜色设置为固定颜色
					m_progress_write++; //此次正方形写到下一个点位
					if(m_progress_write == 4) { //当此正方形写完之后
						if(mAudioXie.isPlaying) { //关闭拉动弓弩的声音
							mAudioXie.Stop();
						}
						KnowTheSquareCtl.Get().mSound.PlayShort("消除小星星", 1);
						// The particle effect is parented to the finished square's container.
						UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star3"), mWrite[m_progress].transform, "effect_star3", Vector3.zero, Vector3.one).GetComponent<ParticleSystem>().Play(); //正方形特效
						DOTween.To(() => {
							return mSquareSmall.GetComponent<RawImage>().color;
						}, c => {
							mSquareSmall.GetComponent<RawImage>().color = c;
						}, new Color(1, 1, 1, 0), 0.5f);
						for(int i=0;i<mWritePng.Length;i++) {
							mWritePng[i].gameObject.SetActive(false);
						}
						mWrite[m_progress].transform.Find("bg").GetComponent<RawImage>().color = cSquare1;
						m_update = false;
						mJiantou.transform.DOScale(Vector3.zero, 0.3f);
						// m_progress is advanced before TNextPng runs, so TNextPng refers to the
						// finished square as m_progress - 1.
						m_progress++;
						StartCoroutine(TNextPng()); //切换下一个正方形
					} else { //切换正方形的另外一条边
						m_draglen = 0;
						mTex2D = mWritePng[m_progress_write].texture as Texture2D;
						// At this point mCurPoint is the corner just reached (same as next), and
						// mNextPoint is the corner after it. The two unit vectors point from the
						// corner along both sides; their sum points inward, and negating it points
						// outward. Example: cur (-181,180), next (-181,-180), following corner
						// (181,-180) give (0,1)+(1,0), negated to (-1,-1).
						Vector3 addpos = ((cur.localPosition - next.localPosition).normalized + (mNextPoint.localPosition - next.localPosition).normalized) * -1f;
						addpos = addpos.normalized * 20;
						addpos = addpos + next.localPosition;
						// Continuing the example, the stamp lands near (-195,-194), 20 units
						// outside the corner. This paints the outer corner on the new side's
						// texture.
						FillColor((int)addpos.x, (int)addpos.y);
						mJiantou.transform.localPosition = mCurPoint.localPosition;
						StartCoroutine(TRotJiantou(GetAngle(cur.localPosition, next.localPosition), GetAngle(mCurPoint.localPosition, mNextPoint.localPosition)));
					}
				}
			} else {
				if(mAudioXie.isPlaying) {
					mAudioXie.Stop();
				}
			}
		} else if(Input.GetMouseButtonUp(0)) { //鼠标抬起
			mJiantou.transform.localScale = Vector3.one;
			mJiantou.transform.localEulerAngles = GetAngle(cur.localPosition, next.localPosition);
			m_select = false;
			if(mAudioXie.isPlaying) {
				mAudioXie.Stop();
			}
			m_jiantou_time = Time.timeSinceLevelLoad; //鼠标抬起之后开始计时
		} else if(!m_jiangtou_playing && Time.timeSinceLevelLoad - m_jiantou_time > 3) { //点击箭头暂停后大于三秒之后
			// Started by name so that StopAnimation's StopCoroutine("TPlayJiantouAphla") can stop
			// it.
			StartCoroutine("TPlayJiantouAphla"); //引导提示
		}
	}
	/// <summary>
	/// Returns the signed angle from +x to end - begin as a z rotation. Vector3.Angle gives 0–180,
	/// and the cross product's z supplies the sign. Example: (-181,180) to (-181,-180) gives 90
	/// with sign -1, so -90. Pointing left gives 180.
	/// </summary>
	Vector3 GetAngle(Vector3 begin,Vector3 end) {
		var length = end - begin;
		var angle = Vector3.Angle(Vector3.right, length);
		var sign = Mathf.Sign(Vector3.Cross(Vector3.right, length).z);
		return new Vector3(0, 0, angle * sign);
	}

	//按照当前箭头位置向画布中填充当前固定颜色带透明度的笔刷区域
	void FillColor() {
		for(int y = 0; y < mTexPen.height; y++) {
			for(int x = 0; x < mTexPen.width; x++) {
				// The pen's alpha only decides which pixels are stamped. Its colour is ignored.
				if(0.01f > (mTexPen.GetPixel(x, y).a)) {
					continue;
				}
				// Maps a pen pixel to texture coordinates, taking the texture's centre as the
				// container's local origin at one texture pixel per unit.
				var tmpx = (int)(mJiantou.transform.localPosition.x + (x - mTexPen.width * 0.5f) + mTex2D.width * 0.5f);
				var tmpy = (int)(mJiantou.transform.localPosition.y + (y - mTexPen.height * 0.5f) + mTex2D.height * 0.5f);
				if(tmpx >= 0 && tmpx < mTex2D.width && tmpy >= 0 && tmpy < mTex2D.height) {
					var c = mTex2D.GetPixel(tmpx, tmpy);
					var tmp = m_color;
					// Keeps the side texture's existing alpha, so paint appears only where the
					// side shape is already opaque.
					tmp.a = c.a;
					mTex2D.SetPixel(tmpx, tmpy, tmp);
				}
			}
		}
		mTex2D.Apply();
	}
	//按照当前中心点为原点区域左下角向画布中填充当前固定颜色带透明度的笔刷区域
	void FillColor(int centerx, int centery)
	{
		for (int y = 0; y < mTexPen.height; y++)
		{
			for (int x = 0; x < mTexPen.width; x++)
			{
				if (0.01f > (mTexPen.GetPixel(x, y).a))
				{
					continue;
				}
				// Same mapping as the other overload, but centred on the given point instead of
				// the arrow.
				var tmpx = (int)(centerx + (x - mTexPen.width * 0.5f) + mTex2D.width * 0.5f);
				var tmpy = (int)(centery + (y - mTexPen.height * 0.5f) + mTex2D.height * 0.5f);
				if (tmpx >= 0 && tmpx < mTex2D.width && tmpy >= 0 && tmpy < mTex2D.height)
				{
					var c = mTex2D.GetPixel(tmpx, tmpy);
					var tmp = m_color;
					tmp.a = c.a;
					mTex2D.SetPixel(tmpx, tmpy, tmp);
				}
			}
		}
		mTex2D.Apply();
	}

	void StopAnimation()
	{
		m_jiangtou_playing = false;
		// The hint coroutine loops forever, so this call is what ends it.
		StopCoroutine("TPlayJiantouAphla");
		if (null != mJiantouAphla)
		{
			mJiantouAphla.gameObject.SetActive(false);
		}
	}

	IEnumerator TInit() {
		KnowTheSquareCtl.Get().PlayKbao("greet", "wait");
		KnowTheSquareCtl.Get().mSound.PlayTipDefaultAb("顺着箭头方向，我们一起来画正方形吧", 1, true);
		m_update = false;
		m_progress_write = 0;
		// Earlier arrow, preview and ghost objects are destroyed before rebuilding. The container
		// of the finished square is kept in mWrite.
		if(null != mSquareSmall) {
			Destroy(mSquareSmall.gameObject);
		}
		if(null != mJiantou) {
			Destroy(mJiantou.gameObject);
		}
		if(null != mJiantouAphla) {
			Destroy(mJiantouAphla.gameObject);
		}
		mSquareSmall = UguiMaker.newRawImage("mBg", transform, "knowthesquare_texture", "bg_square" + m_progress, true);
		// Scales the preview so its longer side is 100 units. For example, a 400×380 image is
		// scaled by 0.25.
		mSquareSmall.transform.localScale = Vector3.one * (mSquareSmall.rectTransform.sizeDelta.x < mSquareSmall.rectTransform.sizeDelta.y ? 100 / mSquareSmall.rectTransform.sizeDelta.y : 100 / mSquareSmall.rectTransform.sizeDelta.x);
		mSquareSmall.transform.localPosition = new Vector3(-266, 211, 0);
		mSquareSmall.color = cSquare1;
		Transform writeprefab = UguiMaker.newGameObject("mWrite", transform).transform;
		writeprefab.localPosition = new Vector3(104, 50, 0);
		RawImage mBgWrite = UguiMaker.newRawImage("bg", writeprefab, "knowthesquare_texture", "bg_square" + m_progress, true);
		mBgWrite.color = cSquare0;
		for(int i = 0; i < 4; i++) {
			string name = "bg_square" + m_progress + "-" + i;
			mWritePng[i] = UguiMaker.newRawImage(name, writeprefab, "knowthesquare_texture", name, true);
			mWritePng[i].color = Color.white;
		}
		// With showMaskGraphic off, this mask clips its children without drawing itself. The p
		// markers under it are also set to Color.clear and serve only as positions.
		Mask mask = UguiMaker.newRawImage("mask", writeprefab, "knowthesquare_texture", "bg_square" + m_progress, true).gameObject.AddComponent<Mask>();
		mask.showMaskGraphic = false;
		// Indexed by m_progress; it holds one square's corners, in the order p0 to p3 that the
		// arrow follows.
		Vector3[][] points = new Vector3[][] { new Vector3[] { new Vector3(-181, 180, 0), new Vector3(-181, -180, 0), new Vector3(181, -180, 0), new Vector3(181, 180, 0) } }; //存放正方形四个顶点
		for(int i = 0; i < 4; i++) {
			Image p = UguiMaker.newImage("p" + i, mask.transform, "public", "shadow", true, LoadResourcesEnum.Ab);
			p.color = Color.red;
			p.transform.localPosition = points[m_progress][i];
			p.rectTransform.sizeDelta = new Vector2(38, 35);
			p.color = Color.clear;
		}
		writeprefab.GetComponent<RectTransform>().sizeDelta = mBgWrite.rectTransform.sizeDelta;
		mWrite.Add(writeprefab);
		mJiantou = UguiMaker.newImage("mJiantou", writeprefab, "knowthesquare_sprite", "jiangtou", true, LoadResourcesEnum.Ab); //箭头
		mJiantou.transform.localPosition = points[m_progress][0]; //将箭头设定到第一个点上
		mJiantou.transform.localEulerAngles = GetAngle(mCurPoint.localPosition, mNextPoint.localPosition); //设置箭头朝向
		BoxCollider bc = mJiantou.gameObject.AddComponent<BoxCollider>();
		// A 130×130 collider gives a larger grab area for the mouse-down hit test in Update.
		bc.size = new Vector3(130, 130, 1);
		m_draglen = 0;
		m_update = true;
		m_jiantou_time = Time.timeSinceLevelLoad;
		yield break;
	}

	IEnumerator TRotJiantou(Vector3 begin_angle,Vector3 end_angle) {
		Debug.LogError("TRotJiantou");
		while(begin_angle.z > 180) {
			begin_angle.z -= 180;
		}
		while(begin_angle.z < -180) {
			begin_angle.z += 180;
		}
		while(end_angle.z > 180) {
			end_angle.z -= 180;
		}
		while(end_angle.z < -180) {
			end_angle.z += 180;
		}
		// t grows by 8 × deltaTime per frame, so the turn takes about an eighth of a second.
		for(float t = 0; t < 1; t += Time.deltaTime * 8) {
			mJiantou.transform.localEulerAngles = Vector3.Lerp(begin_angle,end_angle,t);
			yield return new WaitForEndOfFrame();
		}
		mJiantou.transform.localEulerAngles = end_angle;
	}

	IEnumerator TNextPng() {
		TopTitleCtl.instance.mSoundTipData.Clean();
		KnowTheSquareCtl.Get().PlayKbao("Somersault", "wait");
		// Builds the corner image for the finished square, placed first among its siblings so it
		// renders behind them.
		RawImage png_jiao = UguiMaker.newRawImage("png_jiao", mWrite[m_progress - 1].transform, "knowthesquare_texture", "bg_san" + (m_progress - 1) + "_jiao",false);
		png_jiao.transform.SetAsFirstSibling();
		Color c0 = new Vector4(1, 0, 0, 0);
		Color c1 = new Vector4(1, 0, 0, 1);
		png_jiao.color = c0;
		switch(m_progress) {
		case 1:
			KnowTheSquareCtl.Get().mSound.PlayTipDefaultAb("这是正方形1", 1, false);
			yield return new WaitForSeconds(4);
			break;
		}
		// The first finished square ends this stage: it awards a star and starts stage 3, with no
		// further TInit.
		if(m_progress == 1) {
			TopTitleCtl.instance.AddStar();
			TopTitleCtl.instance.mSoundTipData.Clean();
			KnowTheSquareCtl.Get().PlayKbao("greet", "read", "read", "read", "read", "wait");
			KnowTheSquareCtl.Get().StartGuanka(3);
		} else {
			KnowTheSquareCtl.Get().mSound.PlayShort("素材出现通用音效", 1);
			RectTransform png = mWrite[m_progress - 1].GetComponent<RectTransform>();
			// Shrinks the finished outline so its longer side is 100, matching the preview scale
			// used in TInit.
			Vector3 endScale = (Vector3.one * (png.sizeDelta.x < png.sizeDelta.y ? 100 / png.sizeDelta.y : 100 / png.sizeDelta.x));
			Vector3 begPos = png.anchoredPosition3D;
			// Each finished square gets a slot 110 units to the right of the previous one, in a
			// row at y -142.
			Vector3 endPos = new Vector3(-299 + (m_progress - 1) * 110, -142, 0);
			for(float t = 0; t < 1; t += Time.deltaTime) {
				// Sine easing over about one second: fast at the start, slowing at the end.
				float t2 = Mathf.Sin(Mathf.PI / 2 * t);
				png.anchoredPosition3D = Vector3.Lerp(begPos, endPos, t2);
				png.transform.localScale = Vector3.Lerp(Vector3.one, endScale, t2);
				yield return new WaitForEndOfFrame();
			}
			png.anchoredPosition3D = endPos;
			png.transform.localScale = endScale;
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(TInit());
		}
	}

	/// <summary>
	/// The ghost arrow is created once at 40% opacity and reused. m_jiangtou_playing stops Update
	/// from restarting it.
	/// </summary>
	IEnumerator TPlayJiantouAphla() {
		m_jiangtou_playing = true;
		if(null == mJiantouAphla) {
			mJiantouAphla = UguiMaker.newImage("mJiantouAphla", transform, "knowthesquare_sprite", "jiangtou", true, LoadResourcesEnum.Ab);
			mJiantouAphla.color = new Color(1, 1, 1, 0.4f);
		}
		mJiantouAphla.gameObject.SetActive(true);
		mJiantouAphla.transform.SetParent(mWrite[m_progress]);
		// Taking the arrow's sibling index pushes the arrow up one place, so the ghost draws
		// beneath it.
		mJiantouAphla.transform.SetSiblingIndex(mJiantou.transform.GetSiblingIndex());
		mJiantouAphla.transform.localPosition = mJiantou.transform.localPosition;
		mJiantouAphla.transform.localEulerAngles = mJiantou.transform.localEulerAngles;
		while(true) {
			mJiantouAphla.transform.localPosition = mJiantou.transform.localPosition;
			mJiantouAphla.transform.localEulerAngles = mJiantou.transform.localEulerAngles;
			// Each pass starts at the real arrow and walks through the remaining corners up to p3.
			for(int i = m_progress_write; i < 3; i++) {
				var begin = mJiantouAphla.transform.localPosition;
				var end = mWrite[m_progress].Find("mask/p" + ((1 + i) % 4)).localPosition;
				// Moves 6 units per frame (yield return 1 waits one frame), so the hint's speed
				// depends on frame rate.
				Vector3 speed = (end - begin).normalized * 6;
				mJiantouAphla.transform.localEulerAngles = GetAngle(begin, end);
				// Once within one step of the corner, the ghost snaps onto it so it never
				// overshoots.
				while(Vector3.Distance(end, mJiantouAphla.transform.localPosition) > 6) {
					mJiantouAphla.transform.localPosition += speed;
					yield return 1;
				}
				mJiantouAphla.transform.localPosition = end;
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
