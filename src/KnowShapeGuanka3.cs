/*
 * Runs the third level as three rounds of drag and drop: the player drags pieces on the right onto
 * matching boxes in a picture on the left. Begin fixes the round order, and Flush spawns each
 * round's left and right prefabs. Their slide-in in TFlush ends by turning on input. Update
 * handles press, drag and release, shares the dragged piece through the static
 * KnowShapeGuanka3Right.gSelect and asks the left picture whether a drop matches. When the picture
 * reports it is finished, TNext plays the star effect and then starts the next round or shows the
 * game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KnowShapeGuanka3: MonoBehaviour {
	Image mBg;
	Image mLine;
	ParticleSystem mEffectStar;
	GameObject mRight;
	KnowShapeGuanka3Left mLeft;
	int mdata_process = 0;	//当前关卡进度
	List<int> mdata_indexs = new List<int>();
	int mdata_index { get { return mdata_indexs[mdata_process]; } }

	public void Init()
	{
		this.mBg = UguiMaker.newImage("mBg", transform, "public", "white", true, LoadResourcesEnum.Ab);
		this.mBg.rectTransform.sizeDelta = new Vector2(1734, 960);
		this.mBg.color = new Color32(56, 175, 233, 255);
	}

	public void Begin()
	{
		KnowShapeCtl.instance.mSound.PlayTipDefaultAb("规则3" + ApkInfo.GetTipsLastName(), 1, true);
		// Fixed order, not shuffled: prefab ids 1, then 2, then 0.
		this.mdata_indexs = new List<int> { 1, 2, 0, };
		mdata_process = -1;
		this.Flush();
	}

	public void Flush()
	{
		KnowShapeCtl.instance.mSound.PlayShort("素材出现通用音效", 1);
		this.mdata_process++;
		this.mLeft = UguiMaker.InitGameObj(ResManager.GetPrefab("knowshape_prefab", "guanka3left" + mdata_index), transform, "guanka3left" + mdata_index, new Vector3(-10000, -27, 0), Vector3.one)
			.GetComponent<KnowShapeGuanka3Left>();
		this.mRight = UguiMaker.InitGameObj(ResManager.GetPrefab("knowshape_prefab", "guanka3right" + mdata_index), transform, "guanka3right" + mdata_index, new Vector3(800, -27, 0), Vector3.one);
		StartCoroutine("TFlush");
	}
	/// <summary>
	/// Ease-out over about 20 steps. The picture moves to a quarter of the screen width left of
	/// centre, and the pieces move from x 800 to 0; both snap to their exact ends afterwards.
	/// </summary>
	IEnumerator TFlush()
	{
		for (float i = 0; i < 1; i += 0.05f)
		{
			mLeft.mRtran.anchoredPosition3D = Vector3.Lerp(new Vector3(-800, -50, 0), new Vector3(Common.gWidth * -0.25f, -50, 0), Mathf.Sin(Mathf.PI * 0.5f * i));
			this.mRight.transform.localPosition = Vector3.Lerp(new Vector3(800, 0, 0), Vector3.zero, Mathf.Sin(Mathf.PI * 0.5f * i));
			yield return new WaitForSeconds(0.01f);
		}
		mLeft.mRtran.anchoredPosition3D = new Vector3(Common.gWidth * -0.25f, -50, 0);
		this.mRight.transform.localPosition = Vector3.zero;

		// Input is accepted only from here on; Update returns at once while this is false.
		this.temp_update = true;
	}

	bool temp_update;
	Vector3 temp_offset = Vector3.zero;
	void Update()
	{
		if(!this.temp_update)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] temp_raycast = Physics.RaycastAll(ray, 100f);
			// gSelect is overwritten for each hit, so it ends as the first hit that carries a
			// piece, or null if none does.
			foreach (RaycastHit hit in temp_raycast)
			{
				KnowShapeGuanka3Right.gSelect = hit.collider.gameObject.GetComponent<KnowShapeGuanka3Right>();
				if (null != KnowShapeGuanka3Right.gSelect)
				{
					break;
				}
			}
			if (null != KnowShapeGuanka3Right.gSelect)
			{
				KnowShapeCtl.instance.mSound.PlayShort("select0", 1);
				// Remembers where the drag started. The offset between piece and mouse keeps the
				// piece from jumping to the cursor.
				KnowShapeGuanka3Right.gSelect.mAnim.SetResetPos(KnowShapeGuanka3Right.gSelect.mRtran.anchoredPosition3D);
				KnowShapeGuanka3Right.gSelect.transform.SetAsLastSibling();
				temp_offset = KnowShapeGuanka3Right.gSelect.mRtran.anchoredPosition3D - Common.getMouseLocalPos(transform);
			}
		}
		// On the release frame GetMouseButton is false, so control falls through to the release
		// branch.
		if(Input.GetMouseButton(0) && null != KnowShapeGuanka3Right.gSelect)
		{
			KnowShapeGuanka3Right.gSelect.mRtran.anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_offset;
		}
		else if (Input.GetMouseButtonUp(0) && null != KnowShapeGuanka3Right.gSelect)
		{
			bool isHitBox = false;
			bool isSuccess = false;
			foreach (RaycastHit hit in Common.getMouseRayHits())
			{
				// A drop counts as on a box when the hit collider's parent name contains "box";
				// only the first such hit is checked.
				if (hit.collider.gameObject.transform.parent.name.Contains("box"))
				{
					isHitBox = true;
					isSuccess = mLeft.IsCorrect(hit.collider.gameObject.name, KnowShapeGuanka3Right.gSelect.gameObject.name);
					break;
				}
			}
			if (isHitBox)
			{
				if (isSuccess)
				{
					KnowShapeCtl.instance.mSound.PlayShort("select1", 1);
					Destroy(KnowShapeGuanka3Right.gSelect.gameObject);
					// IsCorrect has just destroyed the matched box, and Unity removes it only at
					// the end of the frame, so IsFinish still counts it.
					if (mLeft.IsFinish())
					{
						if (ApkInfo.IsChinese())
						{
							string s = new string[] { "你好厉害呀", "你真棒" }[Random.Range(0, 1000) % 2];
							KnowShapeCtl.instance.mSound.PlayShortDefaultAb(s, 1);
						}
						else
						{
							KnowShapeCtl.instance.mSound.PlayShortDefaultAb("你真棒_en", 1);
						}
						StartCoroutine("TNext");
						mLeft.PlayCorrect();
						// Input stays off until the next round's TFlush turns it back on.
						this.temp_update = false;
						GlobalParam.AddQuesCorrect();
					}
					else
					{
						this.temp_update = true;
					}
				}
				else
				{
					KnowShapeCtl.instance.mSound.PlayShort("错误", 1);
					KnowShapeGuanka3Right.gSelect.PlayError();
					KnowShapeCtl.instance.mSound.PlayTipDefaultAb("不对哦" + (Random.Range(0, 1000) % 2) + ApkInfo.GetTipsLastName(), 1, false);
					GlobalParam.AddQuesError();
				}
			}
			else if (KnowShapeGuanka3Right.gSelect.mRtran.anchoredPosition3D.x - KnowShapeGuanka3Right.gSelect.mBox.size.x * 0.5f < 0)
			{
				KnowShapeGuanka3Right.gSelect.ResetPos();
			}
			KnowShapeGuanka3Right.gSelect = null;
		}
	}

    IEnumerator TNext()
	{
		if(null == this.mEffectStar)
		{
			mEffectStar = UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star3"), transform, "effect_star3", Vector3.zero, Vector3.one)
				.GetComponent<ParticleSystem>();
		}
		this.mEffectStar.transform.localPosition = mLeft.mRtran.anchoredPosition3D;
		this.mEffectStar.Play();
		// mdata_process runs 0 to 2, so 2 is the last round.
		if(2 <= this.mdata_process)
		{
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(3);
			GameOverCtl.GetInstance().Show(3, KnowShapeCtl.instance.Reset);
			yield break;
		}
        yield return new WaitForSeconds(3);
        KnowShapeCtl.instance.mSound.PlayShort("素材出去通用", 1);
        Vector3 pos0 = new Vector3(Common.gWidth * -0.25f, -50, 0);
        // Slides the picture 800 units further left with ease-in, then replaces it through Flush.
        Vector3 pos1 = new Vector3(pos0.x - 800, -27, 0);
        for (float i = 0; i < 1; i += 0.03f)
        {
            float move_rate = Mathf.Sin(Mathf.PI * 0.5f * i - Mathf.PI * 0.5f) + 1;
            mLeft.mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, move_rate);
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(mLeft.gameObject);
        Flush();
    }      
}
