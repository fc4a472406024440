/*
 * Runs one writing round for the figure whose texture is loaded by mNum. That texture starts grey.
 * The player taps mNum pen figures, each tap showing a running count, and then drags the last one
 * along each stroke's chain of numbered points while ink is blended into the texture under the
 * pointer. Start builds the per-stroke point lists and pixel snapshots, and TStart plays the intro
 * and the tapping phase and then calls Play(0). In the stroke loop, Play restores a snapshot and
 * re-grows the points, TShowPath enables input, and Update checks the touched points in order,
 * replaying the stroke on a miss. TWrite paints while the pen is held, and TOver finishes the
 * round and destroys the object.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using UnityEngine.SceneManagement;

/// <summary>
/// mBiHuaCoherent needs at least mNumBihua entries, and the children named in Start and TStart must
/// exist. Update does nothing until TStart sets canUpdate.
/// </summary>
public class HappyFarmWrite : MonoBehaviour
{
	/// <summary>
	/// Count of pen figures bitou0 to bitou(mNum-1) to tap, and the key for the texture and sounds.
	/// A value of 0 skips tapping and uses bitou0 directly.
	/// </summary>
	public int mNum;
	/// <summary>
	/// Number of strokes; Start reads the children "0-bihua" up to "(mNumBihua-1)-bihua".
	/// </summary>
	public int mNumBihua;
	/// <summary>
	/// If it contains "spine", it names a prefab and carries the idle and select animation names,
	/// which TShowNum parses from its '-' and '=' parts; otherwise it is a sprite name.
	/// </summary>
	public string mBitouSpriteName = string.Empty;
	/// <summary>
	/// Added to a stroke's first point when the pen is placed there.
	/// </summary>
	public Vector3 mOffset_bitou = Vector3.zero;
	public Vector3 mAngle_bitou = Vector3.zero;
	/// <summary>
	/// Radians added each frame to the pen's wobble phase in Update.
	/// </summary>
	public float mAngleSpeed_bitou = 0.15f;
	public Vector3 mBiTouScale = new Vector3(0.7f, 0.7f, 1f);
	/// <summary>
	/// One entry per stroke: true keeps the held pen when Play moves to that stroke, so the drag
	/// can run on; false drops it.
	/// </summary>
	public List<bool> mBiHuaCoherent = new List<bool>();
	/// <summary>
	/// One list per stroke, holding its point transforms in index order. Point 0 is where the pen
	/// starts; points from 1 on must be touched in order.
	/// </summary>
	List<List<Transform>> mBiPath = new List<List<Transform>>();

	int mCurent;//比划index
	/// <summary>
	/// One pixel snapshot per stroke. Play(n) restores snapshot n-1 (or snapshot 0 for n 0), and
	/// SaveResetColor writes a finished stroke's pixels into that stroke's own slot.
	/// </summary>
	List<Color[]> mCorReset = new List<Color[]>();
	public RawImage mRaw;
	/// <summary>
	/// Digit colour in the tip bubbles and tint for images whose sprite is "mirror_1".
	/// </summary>
	public Color32 mCorWrite = new Color32(00, 79, 234, 255);
	/// <summary>
	/// Tint of the RawImage in Start, and, once normalised into mCorWriteCopy2, the ink colour.
	/// </summary>
	public Color32 mCorWrite2 = new Color32(255, 255, 255, 255);
	Color mCorWriteCopy2 = new Color(1f, 1f, 1f, 1f);
	Color mCorDefault = new Color(0.9f, 0.9f, 0.9f, 1f);
	Transform mBiTou;
	SkeletonGraphic spine_bitou;

	List<Image> mBiTous = new List<Image>();
	/// <summary>
	/// Pens in the order their number bubble finished; the last entry is the pen the player writes
	/// with.
	/// </summary>
	List<Image> mBiTousTemp = new List<Image>();
	/// <summary>
	/// Next point index to touch; Play sets it to 1.
	/// </summary>
	int mTempWriteIndex;//执行到index的路径




	float p_bitou_angle = 0;
	/// <summary>
	/// Set by TShowPath once a stroke's points have grown; Update only reads input while it is
	/// true.
	/// </summary>
	bool canSelectBiTou;
	bool canUpdate;
	float anglespeed_temp = 0;
	float anglesoffset_temp = 0;

	string spine_bitou_idle_name = string.Empty;
	string spine_bitou_select_name = string.Empty;

	bool effect_forward;
	Texture2D rawtex2D;
	Color[] currColors;

	/// <summary>
	/// Largest distance, in this object's local units, the pointer may be from the next expected
	/// point before the stroke fails.
	/// </summary>
	public float error_dis = 120;

	int write_w;
	int write_h;
	Vector3 drag_offset = Vector3.zero;
	Vector3 offset = Vector3.zero;
	Vector3 offset_bitou = Vector3.zero;

	/// <summary>
	/// Recolours every pixel's rgb to the grey default but keeps alpha, so the texture's shape
	/// stays and TWrite later blends ink over the grey.
	/// </summary>
	void Start()
	{
		rawtex2D = ResManager.GetTexture2D("happyfarm_texture", mNum + string.Empty);
		currColors = rawtex2D.GetPixels();
		for (var i = 0; i < currColors.Length; i++)
		{
			currColors[i].r = mCorDefault.r;
			currColors[i].g = mCorDefault.g;
			currColors[i].b = mCorDefault.b;
		}
		rawtex2D.SetPixels(currColors);
		rawtex2D.Apply();
		mRaw.texture = rawtex2D;
		mRaw.color = mCorWrite2;
		mRaw.SetNativeSize();
		write_w = rawtex2D.width;
		write_h = rawtex2D.height;
		// Color32 holds bytes 0..255, so each channel is divided by 255 to get the 0..1 ink
		// colour; alpha is forced to 1.
		mCorWriteCopy2 = new Color(mCorWrite2.r / 255.0f, mCorWrite2.g / 255.0f, mCorWrite2.b / 255.0f, 1f);
		//遍历比划
		for (var i = 0; i < mNumBihua; i++)
		{
			List<Transform> _t = new List<Transform>();
			int j = 0;
			// Collects children 0, 1, 2 ... under "i-bihua" until the first missing index, so a
			// gap in the numbering ends the list.
			while (true)
			{
				var _component = transform.Find(i + "-bihua/" + j);
				j++;

				if (null != _component) _t.Add(_component);
				else break;
			}
			mBiPath.Add(_t);
			// Every snapshot starts as the grey texture; keeping a copy per stroke lets each slot
			// later hold that stroke's finished pixels.
			Color[] _mCorReset = new Color[currColors.Length];
			for (var j2 = 0; j2 < _mCorReset.Length; j2++)
			{
				_mCorReset[j2] = currColors[j2];
			}
			mCorReset.Add(_mCorReset);
		}


		StartCoroutine(TStart());
	}

	/// <summary>
	/// Intro and tapping sequence. It ends by choosing the writing pen, calling Play(0), starting
	/// TWrite by name so Update can stop it by name, and enabling Update.
	/// </summary>
	System.Collections.IEnumerator TStart()
	{
		var offset_scale = 0f;
		yield return new WaitForSeconds(1f);
		var model = transform.Find("model");

		var mask = transform.Find("model/mask");

		HappyFarmCtl.instance.mSound.PlayShort("number_sound", mNum + ApkInfo.GetTipsLastName());

		for (var i = 0; i < 1; i++)
		{
			for (var f = 0f; f < 1f; f += 0.04f)
			{
				// Over 25 steps the scale dips to 0.8 at f 0.25, returns to 1 at 0.5 and swells to
				// 1.2 at 0.75.
				offset_scale = 1 + Mathf.Sin(2f * Mathf.PI * f) * -0.2f;
				mask.localScale = new Vector3(offset_scale, offset_scale, 1f);
				yield return new WaitForSeconds(0.01f);
			}
		}
		mask.localScale = Vector3.one;
		yield return new WaitForSeconds(1f);

		Vector3 pos0 = transform.Find("model").localPosition;
		List<Vector3> poss1 = new List<Vector3>();

		if (mNum == 0)
		{
			var _tmp = transform.Find("bitou0").gameObject.GetComponent<Image>();
			mBiTous.Add(_tmp);
		}
		else
		{
			for (var i = 0; i < mNum; i++)
			{
				var _tmp = transform.Find("bitou" + i).gameObject.GetComponent<Image>();
				mBiTous.Add(_tmp);
				poss1.Add(_tmp.transform.localPosition);
			}
			for (var f = 0f; f < 1f; f += 0.06f)
			{
				mask.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, f);
				yield return new WaitForSeconds(0.01f);
			}
			mask.localScale = Vector3.zero;
			yield return new WaitForSeconds(0.1f);
			List<float> params_rand = new List<float>();
			List<bool> params_isplaysound = new List<bool>();
			for (var i = 0; i < mBiTous.Count; i++)
			{
				// Start values are -0.1, -0.2 ... one per pen, passed through Common.BreakRank.
				// Each tick adds 0.05, and Lerp clamps below 0, so a pen at -0.3 waits at the
				// model for 6 ticks and then travels for 20.
				params_rand.Add((i + 1) * -0.1f);
				params_isplaysound.Add(false);
			}
			params_rand = Common.BreakRank(params_rand);
			var progress = 0f;
			while (true)
			{
				bool canbreak = true;
				for (var i = 0; i < mBiTous.Count; i++)
				{
					params_rand[i] += 0.05f;
					// Plays the appear sound once, on the first tick this pen's value is above 0.
					if (!params_isplaysound[i] && params_rand[i] > 0f)
					{
						HappyFarmCtl.instance.mSound.PlayShort("素材出现通用音效");
						params_isplaysound[i] = true;
					}
					if (params_rand[i] < 1)
					{
						canbreak = false;
					}
				}
				yield return new WaitForSeconds(0.01f);
				for (var i = 0; i < mBiTous.Count; i++)
				{
					if (!mBiTous[i].gameObject.activeSelf) mBiTous[i].gameObject.SetActive(true);
					mBiTous[i].transform.localPosition = Vector3.Lerp(pos0, poss1[i], params_rand[i]);
					// Scale uses 1.5 times the value, so a pen reaches full size two thirds of the
					// way out.
					mBiTous[i].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, params_rand[i] * 1.5f);
				}
				// The mask regrows with sine easing over 20 ticks while the RawImage fades from
				// the ink tint to white.
				if (progress < 1f)
				{
					progress += 0.05f;
					float _offset = Mathf.Sin(Mathf.PI / 2f * progress);
					mask.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _offset);
					mRaw.color = Color.Lerp(mCorWriteCopy2, Color.white, _offset);
				}
				else
				{
					mask.localScale = Vector3.one;
					mRaw.color = Color.white;
				}
				// Leaves only once every pen's value has reached 1, that is, every pen sits at its
				// own position.
				if (canbreak) break;
			}
		}
		mRaw.color = Color.white;
		if (mNum != 0)
		{
			List<float> run_param = new List<float>();
			for (var i = 0; i < mBiTous.Count; i++)
			{

				mBiTous[i].transform.localPosition = poss1[i];
				// The collider is sized to the image rect so the raycasts in the tap loop can hit
				// it.
				var _temp = mBiTous[i].gameObject.AddComponent<BoxCollider>();
				_temp.size = new Vector3(mBiTous[i].rectTransform.sizeDelta.x, mBiTous[i].rectTransform.sizeDelta.y, 1);
				run_param.Add(UnityEngine.Random.Range(0f, 3f));
			}
			int count_click = 0;
			while (true)
			{
				// TShowNum adds a pen to mBiTousTemp about a second after its tap, so this loop
				// waits for the last bubble, not the last tap.
				if (mBiTousTemp.Count == mNum) break;
				for (var i = 0; i < mBiTous.Count; i++)
				{
					if (mBiTousTemp.Contains(mBiTous[i])) continue;
					mBiTous[i].transform.localPosition = poss1[i] + new Vector3(Mathf.Sin(run_param[i]) * 10f, Mathf.Cos(run_param[i]) * 10f, 0f);
					run_param[i] += 0.1f;
				}
				// Holding the button is enough. A pen is not counted twice because TShowNum
				// disables its collider before its first yield. Only the first pen hit in each
				// tick counts.
				if (Input.GetMouseButton(0) && count_click < mNum)
				{
					var _GameCameraHit = Common.getMouseRayHits();
					foreach (var _blockHit in _GameCameraHit)
					{
						if (_blockHit.collider.gameObject.name.Contains("bitou"))
						{
							var _image = _blockHit.collider.gameObject.GetComponent<Image>();
							count_click++;
							HappyFarmCtl.instance.mSound.PlayShort("按钮2");
							HappyFarmCtl.instance.mSound.PlayShort("number_sound", count_click + ApkInfo.GetTipsLastName());
							StartCoroutine(TShowNum(_image, count_click));
							break;
						}
					}
				}
				yield return new WaitForSeconds(0.01f);
			}
			yield return new WaitForSeconds(0.8f);
			List<Vector3> possmove0 = new List<Vector3>();
			List<Vector3> possmove1 = new List<Vector3>();

			// The last pen in mBiTousTemp goes to stroke 0's first point plus mOffset_bitou; the
			// others fly 800 units outward along their direction from the origin.
			for (int i = 0; i < mBiTousTemp.Count; i++)
			{
				possmove0.Add(mBiTousTemp[i].transform.localPosition);
				if (i == mBiTousTemp.Count - 1)
				{
					possmove1.Add(mBiPath[0][0].localPosition + mOffset_bitou);
				}
				else possmove1.Add(mBiTousTemp[i].transform.localPosition + 800f * (mBiTousTemp[i].transform.localPosition - Vector3.zero).normalized);
			}
			HappyFarmCtl.instance.mSound.PlayTipDefaultAb("tip" + mNum + ApkInfo.GetTipsLastName());
			yield return new WaitForSeconds(0.5f);
			for (var f = 0f; f < 1f; f += 0.06f)
			{
				Vector3 offset_pos = new Vector3(0, (Mathf.Sin(Mathf.PI * f) * 80f), 0);
				// All pens hop up to 80 units and back, over about 17 steps.
				for (int _index = 0; _index < mNum; _index++)
				{
					mBiTousTemp[_index].transform.localPosition = possmove0[_index] + offset_pos;
				}
				yield return new WaitForSeconds(0.01f);
			}
			yield return new WaitForSeconds(0.8f);
			HappyFarmCtl.instance.mSound.PlayShort("move_reset");
			//模型回到预约
			var bihuas = new Transform[mNumBihua];
			// Over 25 steps, each stroke container shifts by minus the model position while the
			// model moves to the origin; meanwhile the pens spin from 360 to 0 degrees and shrink
			// to mBiTouScale.
			var model_pos = model.localPosition;
			var bihuas_pos0 = new Vector3[mNumBihua];
			var bihuas_pos1 = new Vector3[mNumBihua];

			for (var i = 0; i < mNumBihua; i++)
			{
				bihuas[i] = transform.Find(i + "-bihua");
				bihuas_pos0[i] = bihuas[i].localPosition;
				bihuas_pos1[i] = bihuas[i].localPosition - model_pos;
			}
			for (var f = 0f; f < 1f; f += 0.04f)
			{
				for (int i = 0; i < mBiTousTemp.Count; i++)
				{
					mBiTousTemp[i].transform.localPosition = Vector3.Lerp(possmove0[i], possmove1[i], f);
					mBiTousTemp[i].transform.localEulerAngles = Vector3.Lerp(new Vector3(0f, 0f, 360f), Vector3.zero, f);
					mBiTousTemp[i].transform.localScale = Vector3.Lerp(Vector3.one, mBiTouScale, f);
				}
				for (var mBihua = 0; mBihua < mNumBihua; mBihua++)
				{
					bihuas[mBihua].localPosition = Vector3.Lerp(bihuas_pos0[mBihua], bihuas_pos1[mBihua], f);
				}
				model.transform.localPosition = Vector3.Lerp(model_pos, Vector3.zero, f);
				yield return new WaitForSeconds(0.01f);
			}
			// Snaps everything to its end values, since the loop stops before f reaches 1.
			for (var i = 0; i < mBiTousTemp.Count; i++)
			{
				mBiTousTemp[i].transform.localPosition = possmove1[i];
				mBiTousTemp[i].transform.localEulerAngles = Vector3.zero;
				mBiTousTemp[i].transform.localScale = mBiTouScale;
			}
			for (var mBihua = 0; mBihua < mNumBihua; mBihua++)
			{
				bihuas[mBihua].localPosition = bihuas_pos1[mBihua];
			}
			model.transform.localPosition = Vector3.zero;

		}
		else
		{
			// With mNum 0 there is nothing to tap; bitou0 becomes the writing pen at once.
			mBiTousTemp.Add(mBiTous[0]);
			mBiTousTemp[0].gameObject.SetActive(true);
		}

		mBiTou = null;

		// Enables the writing pen's collider for Update's raycasts. For mNum 0, bitou0 must carry
		// a BoxCollider of its own, since none is added on that path.
		mBiTousTemp[mBiTousTemp.Count - 1].GetComponent<BoxCollider>().enabled = true;

		HappyFarmCtl.instance.mSound.PlayShort("素材出现通用音效");
		Play(0);
		StartCoroutine("TWrite");
		canUpdate = true;
	}

	/// <summary>
	/// Turns a tapped pen into its final look, grows it, and shows a bubble with its count before
	/// adding it to mBiTousTemp.
	/// </summary>
	System.Collections.IEnumerator TShowNum(Image img, int number)
	{
		if (mBitouSpriteName.Contains("spine"))
		{
			img.enabled = false;
			var _tmp = UguiMaker.InitGameObj(ResManager.GetPrefab("happyfarm_prefab", mBitouSpriteName), img.transform, mBitouSpriteName, Vector3.zero, Vector3.one);
			spine_bitou = _tmp.transform.Find("spine").GetComponent<SkeletonGraphic>();
			spine_bitou.timeScale = UnityEngine.Random.Range(spine_bitou.timeScale - 0.2f, spine_bitou.timeScale);
			// Example: a name "x-idle=walk-select=jump" gives idle "walk" and select "jump".
			// spine_bitou is overwritten on each call, so it ends as the last call's skeleton.
			var _ani_names = mBitouSpriteName.Split('-');
			spine_bitou_idle_name = _ani_names[1].Split('=')[1];
			spine_bitou_select_name = _ani_names[2].Split('=')[1];
			spine_bitou.AnimationState.SetAnimation(1, spine_bitou_idle_name, true);
		}
		else
		{
			img.sprite = ResManager.GetSprite("happyfarm_sprite", mBitouSpriteName, LoadResourcesEnum.Ab);
			img.SetNativeSize();
		}

		// Disabled before the first yield, so the held-button tap loop in TStart cannot count this
		// pen again.
		img.gameObject.GetComponent<BoxCollider>().enabled = false;
		for (var f = 0f; f < 1f; f += 0.1f)
		{
			img.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, f);
			yield return new WaitForSeconds(1f / 100);
		}
		var bg = UguiMaker.newImage("tipbg", img.transform, "happyfarm_sprite", "tipsbg", false, LoadResourcesEnum.Ab);

		RectTransform numparent = UguiMaker.newGameObject(number + string.Empty, bg.transform).GetComponent<RectTransform>();

		bg.rectTransform.pivot = new Vector2(0, 0.6f);
		bg.rectTransform.anchoredPosition = Vector2.zero;

		// Vector3.Angle is unsigned (0..180), so the sign is taken from y, turning the bubble to
		// point from the pen toward the origin.
		var angle = Vector3.Angle(Vector3.right, Vector3.zero - img.transform.localPosition);

		if (img.transform.localPosition.y > 0) bg.rectTransform.localEulerAngles = new Vector3(0, 0, -angle);
		else bg.rectTransform.localEulerAngles = new Vector3(0, 0, angle);

		List<Image> nums = new List<Image>();
		nums.Add(UguiMaker.newImage("num", numparent, "public", "default0", false, LoadResourcesEnum.Ab));
		nums.Add(UguiMaker.newImage("num", numparent, "public", "default0", false, LoadResourcesEnum.Ab));

		Common.FlushImageNum(nums, number, Vector3.zero, "public", "default");

		numparent.localScale = new Vector3(0.35f, 0.35f, 1f);
		numparent.anchoredPosition3D = new Vector3(12.3f, 0, 0);
		nums[0].color = mCorWrite;
		nums[1].color = mCorWrite;

		nums[0].transform.localEulerAngles = Vector3.zero;
		nums[1].transform.localEulerAngles = Vector3.zero;

		// A pen on the right turns the bubble close to 180 degrees, so the digits are flipped back
		// to stay upright.
		if (img.transform.localPosition.x > 0) numparent.transform.localEulerAngles = new Vector3(0, 0, 180);
		else numparent.transform.localEulerAngles = new Vector3(0, 0, 0);

		for (var f = 0f; f < 1f; f += 0.15f)
		{
			//0.14s完毕
			bg.transform.localScale = Vector2.Lerp(Vector2.zero, Vector2.one, Mathf.Sin(f * Mathf.PI / 2)); ;
			yield return new WaitForSeconds(0.01f);
		}
		bg.transform.localScale = Vector3.one;
		yield return new WaitForSeconds(1f);
		// Adding the pen here is what lets TStart's tap loop finish; the bubble then shrinks and
		// is destroyed.
		mBiTousTemp.Add(img);
		for (var f = 0f; f < 1f; f += 0.15f)
		{
			//0.14s完毕
			bg.transform.localScale = Vector2.Lerp(Vector2.one, Vector2.zero, Mathf.Sin(f * Mathf.PI / 2)); ;
			yield return new WaitForSeconds(1f / 100);
		}
		Destroy(bg.gameObject);
	}

	/// <summary>
	/// Circles the image 10 units around its start for 70 steps, just over one turn; it ends at the
	/// last offset, not back at the start.
	/// </summary>
	System.Collections.IEnumerator TPlayQuan(Image img)
	{
		var ty = 0f;
		var pos = img.transform.localPosition;
		for (ty = 0; ty < 7f; ty += 0.1f)
		{
			img.transform.localPosition = pos + new Vector3(Mathf.Sin(ty) * 10f, Mathf.Cos(ty) * 10f, 0f);
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Pops in the child "tipbg" over 7 steps, holds it 0.5 s, shrinks it, then destroys it.
	/// </summary>
	System.Collections.IEnumerator TShowBgTip(Image img)
	{
		var tipbg = img.transform.Find("tipbg");
		tipbg.gameObject.SetActive(true);
		for (var f = 0f; f < 1f; f += 0.15f)
		{
			//0.14s完毕
			tipbg.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(f * Mathf.PI / 2));
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(0.5f);
		tipbg.transform.localScale = Vector3.one;
		for (var f = 0f; f < 1f; f += 0.15f)
		{
			//0.14s完毕
			tipbg.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, Mathf.Sin(f * Mathf.PI / 2));
			yield return new WaitForSeconds(1f / 100);
		}
		Destroy(tipbg.gameObject);
	}

	void Update()
	{
		if (!canUpdate) return;
		// The wobble extras are zero unless a valid drag this frame raises them.
		anglespeed_temp = 0;
		anglesoffset_temp = 0;
		if (canSelectBiTou)
		{
			// Press: the first hit whose name contains "bitou" becomes the held pen.
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);  //射向屏幕点击位置的射线
				RaycastHit[] hits = Physics.RaycastAll(ray, 100.0f);
				foreach (RaycastHit hit in hits)
				{
					if (hit.collider.gameObject.name.Contains("bitou"))
					{

						HappyFarmCtl.instance.mSound.PlayShort("select0");
						mBiTou = hit.collider.gameObject.transform;
						// Keeps the grab point, so the pen does not jump to the pointer.
						drag_offset = mBiTou.transform.localPosition - Common.getMouseLocalPos(transform);
						if (null != spine_bitou)
						{
							spine_bitou.AnimationState.SetAnimation(1, spine_bitou_select_name, true);
						}
						// Hides the demo ghost while the pen is held. The ghost already exists,
						// because TShowPath calls PlayAplhaBitou right after enabling input.
						StopAplhaBitou();
						break;
					}
				}
			}
			else if (null != mBiTou && Input.GetMouseButton(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);  //射向屏幕点击位置的射线
				RaycastHit[] hits = Physics.RaycastAll(ray, 100.0f);
				bool flag_in_error = false;
				// Pen hits are skipped and only the first other hit is judged: a point named with
				// the expected index is consumed, anything else fails the stroke.
				foreach (RaycastHit hit in hits)
				{
					if (hit.collider.gameObject.name.Contains("bitou")) continue;
					if (hit.collider.gameObject.name.Equals(mTempWriteIndex + string.Empty))
					{
						hit.collider.gameObject.SetActive(false);
						StartCoroutine(TWriteEffect(hit.collider.gameObject));
						mTempWriteIndex++;
					}
					else
					{
						Debug.LogError("error mTempWriteIndex=" + mTempWriteIndex);
						flag_in_error = true;
					}
					break;
				}
				var offset = Common.getMouseLocalPos(transform);
				if (mTempWriteIndex < mBiPath[mCurent].Count)
				{
					// The expected point is converted into this object's local space to compare
					// with the pointer. Being more than error_dis away fails the stroke even when
					// nothing was hit.
					if (Vector3.Distance(offset, transform.worldToLocalMatrix.MultiplyPoint(mBiPath[mCurent][mTempWriteIndex].position)) > error_dis)
					{
						Debug.LogError("error mTempWriteIndex=" + mTempWriteIndex);
						flag_in_error = true;
					}
				}


				// During a correct drag the wobble grows to ±20 degrees and runs 0.2 faster per
				// frame, and the pen follows the pointer plus the grab offset.
				if (!flag_in_error)
				{
					anglespeed_temp = 0.2f;
					anglesoffset_temp = 10f;
					mBiTou.localPosition = offset + drag_offset;
					// An index past the last point means the stroke is done.
					if (mTempWriteIndex >= mBiPath[mCurent].Count)
					{
						StopAplhaBitou();
						if (1 + mCurent < mBiPath.Count)
						{
							// Must run before Play, which restores from the slot of the stroke
							// just finished.
							SaveResetColor();

							HappyFarmCtl.instance.mSound.PlayShort("素材出现通用音效");
							Play(1 + mCurent);
						}
						else
						{
							HappyFarmCtl.instance.mSound.PlayShort("select1");
							canSelectBiTou = false;
							// Stops the painting loop by name before the finish sequence.
							StopCoroutine("TWrite");
							StartCoroutine(TOver());
							Debug.LogError("游戏结束");
						}
					}
				}
				else
				{
					// Play(mCurent) restores the previous stroke's snapshot, erasing only this
					// stroke's ink, and re-grows its points. The pen is dropped, so the player
					// must press again.
					HappyFarmCtl.instance.mSound.PlayShort("按钮点击错误");
					Play(mCurent); //重置本次笔划
					mBiTou = null;
					if (null != spine_bitou)
					{
						spine_bitou.AnimationState.SetAnimation(1, spine_bitou_idle_name, true);
					}
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				// Releasing a held pen restarts the ghost demo.
				if (null != mBiTou)
				{
					mBiTou = null;
					PlayAplhaBitou();
				}
				if (null != spine_bitou)
				{
					spine_bitou.AnimationState.SetAnimation(1, spine_bitou_idle_name, true);
				}
				mBiTou = null;
			}

		}
		// Idle, the angle is sin(p) * 10 plus mAngle_bitou, with p advancing 0.15 rad per frame;
		// during a valid drag it is sin(p) * 20 at 0.35 rad per frame.
		mBiTousTemp[mBiTousTemp.Count - 1].transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(p_bitou_angle) * (anglesoffset_temp + 10f)) + mAngle_bitou;
		p_bitou_angle += mAngleSpeed_bitou + anglespeed_temp;
	}

	//开始绘制笔划
	public void Play(int bihua)
	{
		// Starts or restarts stroke bihua. The first point to touch is 1, because the pen is
		// placed on point 0.
		mCurrentWritePathIndex = 0;
		mTempWriteIndex = 1;

		mCurent = bihua;
		// On a stroke that is not coherent, the player has to grab the pen again.
		if (!mBiHuaCoherent[mCurent]) mBiTou = null;
		// For bihua above 0, this restores the snapshot saved when stroke bihua-1 finished, so
		// earlier strokes keep their ink; stroke 0 gets the initial grey.
		if (bihua - 1 >= 0)
		{
			for (var i = 0; i < currColors.Length; i++)
			{
				currColors[i] = mCorReset[bihua - 1][i];
			}
			rawtex2D.SetPixels(currColors);
			rawtex2D.Apply();
		}
		else
		{
			for (var i = 0; i < currColors.Length; i++)
			{
				currColors[i] = mCorReset[0][i];
			}
			rawtex2D.SetPixels(currColors);
			rawtex2D.Apply();
		}
		//更改比划的颜色

		var _bihua = transform.Find(bihua + "-bihua");
		// Shows the stroke container and tints its "mirror_1" images with mCorWrite.
		_bihua.gameObject.SetActive(true);
		foreach (Transform child in _bihua)
		{
			var _image = child.GetComponent<Image>();
			if (null == _image) continue;
			if (_image.sprite.name.Equals("mirror_1")) _image.color = mCorWrite;
		}

		// The point's position in this object's space is computed as its container's local
		// position plus its own local position.
		mBiTousTemp[mBiTousTemp.Count - 1].transform.localPosition = mBiPath[mCurent][0].parent.localPosition + mBiPath[mCurent][0].transform.localPosition + mOffset_bitou;
		// Restarted by name, so a retry during the grow-in starts over instead of running twice.
		StopCoroutine("TShowPath");
		StartCoroutine("TShowPath");
	}

	/// <summary>
	/// Copies the live pixels into the current stroke's slot, which the next Play and any retry of
	/// the next stroke restore from.
	/// </summary>
	void SaveResetColor()
	{
		for (var i = 0; i < currColors.Length; i++)
		{
			mCorReset[mCurent][i] = currColors[i];
		}
	}

	/// <summary>
	/// Grows points from 1 on in a stagger: point i starts at -0.3i, gains 0.08 per frame, and
	/// scales by a sine ease while between 0 and 1. Example: point 2 starts at -0.6, begins growing
	/// at about frame 8 and finishes at about frame 20.
	/// </summary>
	System.Collections.IEnumerator TShowPath()
	{
		bool flag_break = true;
		List<float> f = new List<float>();

		for (var i = 0; i < mBiPath[mCurent].Count; i++)
		{
			f.Add(i * -0.3f);
			mBiPath[mCurent][i].gameObject.SetActive(true);
			// Point 0 is scaled to zero too but never grown back, since the loops below start at
			// 1.
			mBiPath[mCurent][i].localScale = Vector3.zero;
		}
		while (true)
		{
			flag_break = true;
			for (var i = 1; i < mBiPath[mCurent].Count; i++)
			{
				if (f[i] > 0)
				{
					if (f[i] <= 1)
					{
						flag_break = false;
						mBiPath[mCurent][i].localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI / 2f * f[i]));
					}
				}
				else flag_break = false;
				f[i] += 0.08f;
			}
			// yield return 1 waits one frame, so this timing is per frame, not per second.
			yield return 1;
			if (flag_break) break;

		}
		for (var i = 1; i < mBiPath[mCurent].Count; i++)
		{
			mBiPath[mCurent][i].localScale = Vector3.one;
		}
		// Only from here can Update take input, and the ghost demo begins.
		canSelectBiTou = true;
		PlayAplhaBitou();
	}

	/// <summary>
	/// Index of the last touched point in the current stroke. Play resets it to 0, and
	/// TPlayAplhaBitou starts its route there.
	/// </summary>
	int mCurrentWritePathIndex;
	System.Collections.IEnumerator TWriteEffect(GameObject img)
	{
		// Records the touched point's index, then flies a copy of it off in an arc while the
		// original stays hidden.
		mCurrentWritePathIndex = mBiPath[mCurent].IndexOf(img.transform);
		var clone = Instantiate(img).GetComponent<Image>();
		// The copy's collider is off, so Update's raycasts cannot take it for a path point.
		clone.gameObject.GetComponent<SphereCollider>().enabled = false;
		clone.gameObject.SetActive(true);
		clone.transform.SetParent(img.transform.parent);
		clone.transform.localPosition = img.transform.localPosition;
		clone.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

		// Alternates direction per effect: one goes right, the next goes left.
		effect_forward = !effect_forward;
		var pos = clone.transform.localPosition;
		Color32 cor1 = new Color32(255, 255, 255, 0);
		bool isMirror = clone.sprite.name.Equals("mirror_1");
		HappyFarmCtl.instance.mSound.PlayShort("消除小星星");
		if (effect_forward)
		{
			for (var f = 0f; f < 1f; f += 0.04f)
			{
				// Moves 130 units sideways over 25 steps; the arc peaks at 130 high at f 0.625
				// because of the 0.8 factor.
				clone.transform.localPosition = pos + new Vector3(f * 130f, (Mathf.Sin(Mathf.PI * 0.8f * f) * 130f), 0f);
				// The lerp weight is 1 - cos(πf/2), so the fade starts slowly and speeds up.
				if (isMirror) clone.color = Color.Lerp(mCorWrite, cor1, Mathf.Sin(Mathf.PI / 2f * f - Mathf.PI / 2f) + 1);
				yield return new WaitForSeconds(1f / 100f);
			}
		}
		else
		{

			for (var f = 0f; f < 1f; f += 0.04f)
			{
				clone.transform.localPosition = pos + new Vector3(-f * 130f, (Mathf.Sin(Mathf.PI * 0.8f * f) * 130f), 0f);
				if (isMirror) clone.color = Color.Lerp(mCorWrite, cor1, Mathf.Sin(Mathf.PI / 2f * f - Mathf.PI / 2f) + 1);
				yield return new WaitForSeconds(1f / 100f);
			}

		}
		Destroy(clone.gameObject);
	}

	/// <summary>
	/// Painting loop, started by TStart and stopped by name when the last stroke ends. It loads the
	/// "bitou" texture's alpha once as a brush mask.
	/// </summary>
	System.Collections.IEnumerator TWrite()
	{
		Texture2D bitou2D = ResManager.GetTexture2D("happyfarm_texture", "bitou");
		offset_bitou = new Vector3(bitou2D.width * 0.5f, bitou2D.height * 0.5f, 0);
		float[,] color_bitou_tex = new float[bitou2D.width, bitou2D.height];
		for (var m_x = 0; m_x < bitou2D.width; m_x++)
		{
			for (var m_y = 0; m_y < bitou2D.height; m_y++)
			{
				color_bitou_tex[m_x, m_y] = bitou2D.GetPixel(m_x, m_y).a;
			}
		}
		// Half the brush width is used as the radius on both axes, so the stamp is a square of the
		// brush width; rows beyond the brush height are skipped by the check below.
		int x_r = (int)(bitou2D.width * 0.5f);

		// Adding half the texture size turns a local position into pixel coordinates: local (0,0)
		// lands on the centre pixel.
		offset = new Vector3(write_w * 0.5f, write_h * 0.5f, 0);
		int templen = 0, width = 0, height = 0;
		int temp_w = 0, temp_h = 0, temp_bitou_w = 0, temp_bitou_h;
		float temp_alpha0, temp_alpha1;
		while (true)
		{
			yield return new WaitForSeconds(1f / 100f);
			if (Input.GetMouseButton(0) && null != mBiTou)
			{
				var _offset = Common.getMouseLocalPos(transform);
				_offset += offset;
				width = Mathf.RoundToInt(_offset.x);
				height = Mathf.RoundToInt(_offset.y);
				for (var m_x = -x_r; m_x < x_r; m_x++)
				{
					for (int m_y = -x_r; m_y < x_r; m_y++)
					{
						temp_w = width + m_x;
						temp_h = height + m_y;
						// Skips brush pixels that fall outside the writing texture.
						if (temp_w < 0 || temp_h < 0 || temp_w >= write_w || temp_h >= write_h) continue;
						temp_bitou_w = m_x + x_r;
						temp_bitou_h = m_y + x_r;
						if (temp_bitou_w < 0 || temp_bitou_h < 0 || temp_bitou_w >= bitou2D.width || temp_bitou_h >= bitou2D.height) continue;

						// Row-major index matching GetPixels order: y rows of write_w pixels, plus
						// x.
						templen = temp_h * write_w +
							temp_w;
						if (templen < currColors.Length)
						{
							temp_alpha0 = color_bitou_tex[temp_bitou_w, temp_bitou_h];
							temp_alpha1 = 1 - temp_alpha0;
							// Blends toward the ink by the brush alpha: with alpha 0.5, old 0.9
							// and ink 1.0 the result is 0.95, and repeated passes keep approaching
							// the ink. The alpha channel is left as loaded.
							currColors[templen].r = mCorWriteCopy2.r * temp_alpha0 + currColors[templen].r * temp_alpha1;
							currColors[templen].g = mCorWriteCopy2.g * temp_alpha0 + currColors[templen].g * temp_alpha1;
							currColors[templen].b = mCorWriteCopy2.b * temp_alpha0 + currColors[templen].b * temp_alpha1;

							rawtex2D.SetPixel(temp_w,
								temp_h,
								currColors[templen]);

						}


					}
				}
				// One Apply per tick uploads all the stamped pixels at once.
				rawtex2D.Apply();

			}
		}
	}




	/// <summary>
	/// Finish sequence: awards the star, completes the figure, removes the pen, plays effects and
	/// hands control back to HappyFarmCtl.
	/// </summary>
	System.Collections.IEnumerator TOver()
	{
		HappyFarmCtl.instance.mSound.PlayShort("number_sound", mNum + ApkInfo.GetTipsLastName());
		HappyFarmCtl.instance.AddStar(mNum);
		// Fills every pixel's rgb with the ink, showing the finished figure whatever was painted.
		for (var i = 0; i < currColors.Length; i++)
		{
			currColors[i].r = mCorWriteCopy2.r;
			currColors[i].g = mCorWriteCopy2.g;
			currColors[i].b = mCorWriteCopy2.b;
		}
		rawtex2D.SetPixels(currColors);
		rawtex2D.Apply();
		// mBiTou is the held pen here, because this runs only from Update's drag branch.
		var pos = mBiTou.transform.localPosition;
		UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star3"), transform, "effect_star3", pos, Vector3.one).GetComponent<ParticleSystem>().Play();
		for (var f = 0f; f < 1f; f += 0.05f)
		{
			mBiTou.transform.localPosition = pos + new Vector3(0f, Mathf.Sin(Mathf.PI * f) * 80f, 0f);
			yield return new WaitForSeconds(0.01f);
		}
		// Stops Update, so the pen no longer wobbles and input is ignored.
		canUpdate = false;
		// A sprite pen fades out; a spine pen has its image hidden, so its object is destroyed
		// instead.
		if (null == spine_bitou)
		{
			var image = mBiTou.GetComponent<Image>();
			for (var f = 0f; f < 1f; f += 0.05f)
			{
				image.color = Color.Lerp(mCorDefault, new Color(mCorDefault.r, mCorDefault.g, mCorDefault.b, 0), f);
				yield return new WaitForSeconds(0.01f);
			}
			image.color = new Color(1f, 1f, 1f, 0);
		}
		else
		{
			Destroy(mBiTou.gameObject);
		}

		var efNum = UguiMaker.InitGameObj(ResManager.GetPrefab("happyfarm_prefab", "effect_number" + mNum), transform, "effect_number", transform.Find("model").localPosition, Vector3.one).GetComponent<ParticleSystem>();
		efNum.Play();
		float offset_scale = 0f;
		var mask = transform.Find("model/mask");
		// Six pulses of ±0.1 around scale 1, 25 steps each.
		for (var i = 0; i < 6; i++)
		{
			for (var f = 0f; f < 1f; f += 0.04f)
			{
				offset_scale = 1 + Mathf.Sin(2f * Mathf.PI * f) * -0.1f;
				mask.localScale = new Vector3(offset_scale, offset_scale, 1f);
				yield return new WaitForSeconds(0.01f);
			}
		}
		mask.localScale = Vector3.one;
		// Reports the end to HappyFarmCtl before this object is destroyed.
		HappyFarmCtl.instance.callbackOver();
		Destroy(gameObject);
	}
	/// <summary>
	/// Semi-transparent copy of mBiTous[0] that demonstrates the route; it is created on the first
	/// PlayAplhaBitou and then reused.
	/// </summary>
	Transform mAplhaBitou;

	void PlayAplhaBitou()
	{
		// No demo while the player holds the pen.
		if (null != mBiTou) return;
		if (null == mAplhaBitou)
		{
			mAplhaBitou = Instantiate(mBiTous[0]).transform;
			UguiMaker.InitGameObj(mAplhaBitou.gameObject, transform, "mAplhaBitou", Vector3.zero, mBiTous[0].transform.localScale);

			// A pen without children is a sprite and is tinted to 40% alpha. Otherwise its first
			// child is the spine prefab added by TShowNum, and that skeleton is tinted.
			if (0 == mAplhaBitou.childCount)
				mAplhaBitou.GetComponentInChildren<Image>().color = new Color(1, 1, 1, 0.4f);
			else
			{
				Debug.LogError(mAplhaBitou.childCount);
				mAplhaBitou.GetChild(0).transform.Find("spine").GetComponentInChildren<Spine.Unity.SkeletonGraphic>().color = new Color(1, 1, 1, 0.4f);
			}

		}
		mAplhaBitou.gameObject.SetActive(true);
		// Moving it to the last sibling draws it on top.
		mAplhaBitou.transform.SetAsLastSibling();
		StopCoroutine("TPlayAplhaBitou");
		StartCoroutine("TPlayAplhaBitou");
	}

	/// <summary>
	/// Needs the ghost to exist; it is created by the first TShowPath, which runs before any grab
	/// is possible.
	/// </summary>
	void StopAplhaBitou()
	{
		mAplhaBitou.gameObject.SetActive(false);
		StopCoroutine("TPlayAplhaBitou");
	}
	/// <summary>
	/// Moves the ghost 2 units per 0.01 s from the pen toward point index+1, moving on to the next
	/// point once within 2 units. After the last point it pauses 0.5 s and starts over from the
	/// pen. The stroke needs at least two points.
	/// </summary>
	System.Collections.IEnumerator TPlayAplhaBitou()
	{
		float speed = 2;
		// Starts from the last touched point, so after a release mid-stroke the demo continues
		// from there.
		int index = mCurrentWritePathIndex;
		mAplhaBitou.localPosition = mBiTousTemp[mBiTousTemp.Count - 1].transform.localPosition;
		while (true)
		{
			mAplhaBitou.transform.localPosition += (mBiPath[mCurent][index + 1].parent.localPosition + mBiPath[mCurent][index + 1].localPosition - mAplhaBitou.localPosition).normalized * speed;
			yield return new WaitForSeconds(1f / 100f);
			if (speed > Vector3.Distance(mAplhaBitou.transform.localPosition, mBiPath[mCurent][index + 1].parent.localPosition + mBiPath[mCurent][index + 1].localPosition))
			{
				if (index + 1 == mBiPath[mCurent].Count - 1)
				{
					index = mCurrentWritePathIndex;
					mAplhaBitou.localPosition = mBiTousTemp[mBiTousTemp.Count - 1].transform.localPosition;
					yield return new WaitForSeconds(0.5f);

				}
				else index++;
			}
		}
	}
}
