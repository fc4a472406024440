/*
 * Runs a matching round with three containers, each holding a number of eggs, and three number
 * titles that the player drags onto them. TBegin builds the objects, slides them in and then sets
 * m_update, which enables the drag handling in Update. Raycasts identify objects by name: a
 * title's name is its number, and a container's name contains "lanzi". A drop is correct when the
 * title's number equals the child count of that container's mRtranSpace. After three correct
 * drops, TGameOver adds a star, slides everything out and shows the game-over panel with
 * CatchEggsCtl.instance.Reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CatchEggsGuanka3Ctl: MonoBehaviour
{
	/// <summary>
	/// Preset egg counts for the three containers. If g_data_num0 is 0, TBegin ignores all three
	/// and asks Common.GetMutexValue(1,10,3) for them.
	/// </summary>
	public static int g_data_num0 = 0;
	public static int g_data_num1 = 0;
	public static int g_data_num2 = 0;
	
	RawImage mBg;
	RectTransform[] mRtranLanzi = new RectTransform[3];
	RectTransform[] mRtranTitle = new RectTransform[3];
	/// <summary>
	/// The title being dragged, or null. It is cleared on every release.
	/// </summary>
	RectTransform mSelectTitle;
	/// <summary>
	/// Holds the gap between the title and the pointer at press time, so the title does not jump to
	/// the cursor.
	/// </summary>
	Vector3 temp_offset = Vector3.zero;
	/// <summary>
	/// Stays false until the slide-ins in TBegin finish, so Update ignores input until then.
	/// </summary>
	bool m_update = false;
	/// <summary>
	/// Counts correct drops. The third one starts TGameOver.
	/// </summary>
	int m_correct_count = 0;

	void Start () 
	{
	
	}

	void Update()
	{
		if(!m_update)
		{
			return;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			foreach(RaycastHit hit in Common.getMouseRayHits())
			{
				int index = 0;
				// Only titles have names that parse as integers, so the first such hit is taken as
				// the grabbed title.
				if(int.TryParse(hit.collider.gameObject.name,out index))
				{
					mSelectTitle = hit.collider.gameObject.GetComponent<RectTransform>();
					break;
				}
			}
			if(null!=mSelectTitle)
			{
				CatchEggsCtl.instance.mSound.PlayShort("select0");
				
				// Moves the title last among its siblings, so it draws above the others while
				// dragged.
				mSelectTitle.transform.SetAsLastSibling();
				temp_offset = mSelectTitle.anchoredPosition3D - Common.getMouseLocalPos(transform);
			}
		}
		if(Input.GetMouseButton(0) && null!=mSelectTitle)
		{
			mSelectTitle.anchoredPosition3D = Common.getMouseLocalPos(transform)+temp_offset;
		}
		else if(Input.GetMouseButtonUp(0) && null!=mSelectTitle)
		{
			// Result of the drop: 0 means no container was hit and the title slides back, 1 is
			// correct, and 2 is wrong, which slides the title back and shakes it.
			int code = 0;
			foreach(RaycastHit hit in Common.getMouseRayHits())
			{
				if(hit.collider.gameObject.name.Contains("lanzi"))
				{
					int index = int.Parse(mSelectTitle.gameObject.name);
					// For example, title "4" dropped on a container whose mRtranSpace holds four
					// eggs gives code 1.
					if(index==hit.collider.gameObject.transform.Find("mRtranSpace").childCount)
					{
						code = 1;
						// Disabling both colliders stops the matched title from being grabbed
						// again and the container from taking another drop.
						hit.collider.gameObject.GetComponent<BoxCollider>().enabled = false;
						mSelectTitle.gameObject.GetComponent<BoxCollider>().enabled = false;
						
						StartCoroutine(TSetTitle(hit.collider.gameObject.GetComponent<RectTransform>(),
						                         mSelectTitle));
						UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0","effect_star5"), hit.collider.gameObject.transform, "effect", new Vector3(0.0f,86.8f,0.0f), Vector3.one).GetComponent<ParticleSystem>().Play();
						m_correct_count++;
						GlobalParam.AddQuesCorrect();

						if(3==m_correct_count)
						{
							StartCoroutine("TGameOver");
						}
					}
					else
					{
						code = 2;
						StartCoroutine(TResetSelect(mSelectTitle));
						StartCoroutine(TError(mSelectTitle));

						GlobalParam.AddQuesError();
					}
					break;
				}
			}
			if(code.Equals(0))
			{
				StartCoroutine(TResetSelect(mSelectTitle));
			}
			mSelectTitle = null;
		}
	}
	
	public void Init()
	{
		if(null==mBg)
		{
			// Built only on the first Init; later calls only reset the counter.
			mBg = UguiMaker.newRawImage("mBg",transform,"catcheggs_texture","bg3");
			mBg.rectTransform.sizeDelta = new Vector2(1734.0f,960.0f);
		}

		m_correct_count = 0;
	}

	public void Begin()
	{
		StartCoroutine("TBegin");
	}
	IEnumerator TBegin()
	{
		List<int> num_eggs = new List<int>()
		{
			g_data_num0,g_data_num1,g_data_num2
		};
		if(0 == num_eggs[0])
		{
			// Replaces all three presets whenever the first one is 0.
			num_eggs = Common.GetMutexValue(1,10,3);
		}
		List<Vector3> poss0 = Common.PosSortByWidth(1200,3,500);
		// Egg slots inside a container. Egg j uses poss1[j], so the list has room for ten eggs.
		List<Vector3> poss1 = new List<Vector3>()
		{
			new Vector3(-44.90f,84.60f,0.0f),//1
			new Vector3(39.90f,88.40f,0.0f),//2
			new Vector3(-4.10f,71.80f,0.0f),//3
			
			new Vector3(-95.90f,58.40f,0.0f),//1
			new Vector3(-41.10f,48.20f,0.0f),//2
			new Vector3(40.50f,57.10f,0.0f),//3
			new Vector3(101.7f,45.60f,0.0f),//4
			
			new Vector3(-59.50f,14.40f,0.0f),//1
			new Vector3(10.60f,16.30f,0.0f),//2
			new Vector3(69.90f,4.80f,0.0f),//3
		};

		for(int i=0; 3>i; ++i)
		{
			mRtranLanzi[i] = UguiMaker.newGameObject("lanzi"+i.ToString(), transform).GetComponent<RectTransform>();
			// This placement only supplies the x positions. The slide-in below starts each
			// container from y 500.
			mRtranLanzi[i].anchoredPosition3D = poss0[i]+new Vector3(20,0,0);

			Image mLan0 = UguiMaker.newImage("mLan0",mRtranLanzi[i],"catcheggs_sprite","guanka2_lanzi0");
			RectTransform mRtranSpace = UguiMaker.newGameObject("mRtranSpace",mRtranLanzi[i]).GetComponent<RectTransform>();
			Image mLan1 = UguiMaker.newImage("mLan1",mRtranLanzi[i],"catcheggs_sprite","guanka2_lanzi1");
			mLan0.rectTransform.anchoredPosition = new Vector2(0.0f,34.19f);
			BoxCollider bc = mRtranLanzi[i].gameObject.AddComponent<BoxCollider>();
			bc.size = new Vector3(297.52f,200f,1.0f);
			bc.center = new Vector3(0.0f,40.3f,0.0f);
			// Hidden by TSetTitle through the path "mLan1/xuxian" once the container is matched.
			Image mXuXian = UguiMaker.newImage("xuxian",mLan1.transform,"catcheggs_sprite","guanka3_xuxian");
			mXuXian.rectTransform.anchoredPosition = new Vector2(0.0f,-34.48f);

			for(int j=0; num_eggs[i]>j; ++j)
			{
				Image egg = UguiMaker.newImage("egg",mRtranSpace,"catcheggs_sprite","guanka3_egg");
				egg.rectTransform.anchoredPosition3D = poss1[j];
			}
		}
		CatchEggsCtl.instance.mSound.PlayShort("素材出现通用音效");

		poss0 = new List<Vector3>()
		{
			mRtranLanzi[0].anchoredPosition,
			mRtranLanzi[1].anchoredPosition,
			mRtranLanzi[2].anchoredPosition
		};
		poss1 = new List<Vector3>()
		{
			new Vector3(poss0[0].x,33,0.0f),
			new Vector3(poss0[1].x,33,0.0f),
			new Vector3(poss0[2].x,33,0.0f)
		};
		// The outer containers start 150 units closer to the middle and fall to y 33. sin(pi/2*t)
		// eases the motion, fast at first and slowing at the end.
		List<Vector3> pos0 = new List<Vector3>()
		{
			new Vector3(poss0[0].x+150f,500,0.0f),
			new Vector3(poss0[1].x,500,0.0f),
			new Vector3(poss0[2].x-150f,500,0.0f)
		};
		for(float t=0.0f; 1.0f>t; t+=0.05f)
		{
			mRtranLanzi[0].anchoredPosition = Vector3.Lerp(pos0[0],poss1[0],Mathf.Sin(1.5707964f*t));
			mRtranLanzi[1].anchoredPosition = Vector3.Lerp(pos0[1],poss1[1],Mathf.Sin(1.5707964f*t));
			mRtranLanzi[2].anchoredPosition = Vector3.Lerp(pos0[2],poss1[2],Mathf.Sin(1.5707964f*t));
			yield return new WaitForSeconds(0.01f);
		}
		CatchEggsCtl.instance.mSound.PlayShort("素材出现通用音效");
		
		// Titles are built from what Common.BreakRank returns.
		num_eggs = Common.BreakRank(num_eggs);
		List<Vector3> poss2 = new List<Vector3>()
		{
			new Vector3(poss0[0].x-150,-500.0f,0.0f),
			new Vector3(poss0[1].x,-500.0f,0.0f),
			new Vector3(poss0[2].x+150,-500.0f,0.0f)
		};
		List<Vector3> poss3 = new List<Vector3>()
		{
			new Vector3(poss0[0].x,-223.0f,0.0f),
			new Vector3(poss0[1].x,-223.0f,0.0f),
			new Vector3(poss0[2].x,-223.0f,0.0f)
		};
		for(int i=0; 3>i; ++i)
		{
			// The object name is the number string, which Update parses. The number sprite is
			// looked up by the same string.
			mRtranTitle[i] = UguiMaker.newGameObject(num_eggs[i].ToString(), transform).GetComponent<RectTransform>();
			mRtranTitle[i].anchoredPosition3D = poss2[i];
			Image mTitle = UguiMaker.newImage("bg",mRtranTitle[i],"catcheggs_sprite","guanka3_title");
			Image mNum = UguiMaker.newImage("num",mRtranTitle[i],"catcheggs_sprite",num_eggs[i].ToString());
			mNum.rectTransform.anchoredPosition = new Vector2(-19.6f,.0f);
			BoxCollider bc = mRtranTitle[i].gameObject.AddComponent<BoxCollider>();
			bc.size = new Vector3(184f,77f,1f);
		}
		for(float t=0.0f; 1.0f>t; t+=0.05f)
		{
			mRtranTitle[0].anchoredPosition = Vector3.Lerp(poss2[0],poss3[0],Mathf.Sin(1.5707964f*t));
			mRtranTitle[1].anchoredPosition = Vector3.Lerp(poss2[1],poss3[1],Mathf.Sin(1.5707964f*t));
			mRtranTitle[2].anchoredPosition = Vector3.Lerp(poss2[2],poss3[2],Mathf.Sin(1.5707964f*t));
			yield return new WaitForSeconds(0.01f);
		}

		// Input is enabled only after both slide-ins have finished.
		m_update = true;
		CatchEggsCtl.instance.mSound.PlayTipDefaultAb("tip关卡3规则0"+ApkInfo.GetTipsLastName(),1f,true);
	}
	IEnumerator TResetSelect(RectTransform select)
	{
		CatchEggsCtl.instance.mSound.PlayShort("move_reset");
		for(; -96f<select.anchoredPosition.y; )
		{
			// Each step drops y by 20 and cuts |x| by one fiftieth toward 0, until y is at or
			// below -96. For example, (200,100) becomes (196,80). A title already at or below -96
			// does not move.
			select.anchoredPosition += new Vector2(Mathf.Abs(select.anchoredPosition.x)/50f * (select.anchoredPosition.x>0.0f ? -1 : 1),-20f);
			yield return new WaitForSeconds(0.01f);
		}
	}
	IEnumerator TSetTitle(RectTransform lanzi,RectTransform title)
	{
		lanzi.transform.Find("mLan1/xuxian").gameObject.SetActive(false);
		CatchEggsCtl.instance.mSound.PlayShort("按钮点击正确");

		// After reparenting, anchoredPosition is read relative to the container, so the lerp ends
		// at a fixed slot inside it, at half scale.
		title.transform.SetParent(lanzi);
		Vector2 pos0 = title.anchoredPosition;
		Vector2 pos1 = new Vector2(-5.8f,-37.3f);
		Vector3 size1 = new Vector3(0.5f,0.5f,1.0f);
		for(float t=0.0f; 1.0f>t; t+=0.09f)
		{
			title.anchoredPosition = Vector2.Lerp(pos0,pos1,
			                                      Mathf.Sin(1.5707964f*t));
			title.transform.localScale = Vector2.Lerp(Vector2.one,size1,
				                                         Mathf.Sin(1.5707964f*t));
			yield return new WaitForSeconds(0.01f);
		}
		// Steps of 0.09 stop before t reaches 1, so the final pose is set exactly here.
		title.anchoredPosition = pos1;
		title.transform.localScale = size1;
	}
	IEnumerator TError(RectTransform title)
	{
		CatchEggsCtl.instance.mSound.PlayShort("按钮点击错误");
		for(float t=0.0f; 1.0f>t; t+=0.08f)
		{
			// sin(4*pi*t) makes two full swings of up to 15 degrees across the loop; the angle is
			// reset afterwards.
			title.localEulerAngles = new Vector3(0.0f,0.0f,Mathf.Sin(4.0f*3.1415927f*t)*15);
			yield return new WaitForSeconds(0.01f);
		}
		title.localEulerAngles = Vector3.zero;
	}
	IEnumerator TGameOver()
	{
		TopTitleCtl.instance.AddStar();
		yield return new WaitForSeconds(2.0f);
		CatchEggsCtl.instance.mSound.PlayShort("素材出去通用");
		// Matched titles are children of the containers by now, so they slide down with them.
		List<Vector3> poss0 = new List<Vector3>()
		{
			mRtranLanzi[0].anchoredPosition3D,
			mRtranLanzi[1].anchoredPosition3D,
			mRtranLanzi[2].anchoredPosition3D
		};
		// All three containers drop to y -690, and the outer ones also spread 100 units outward.
		List<Vector3> poss1 = new List<Vector3>()
		{
			new Vector3(poss0[0].x-100.0f,-690,0.0f),
			new Vector3(poss0[1].x,-690,0.0f),
			new Vector3(poss0[2].x+100.0f,-690,0.0f)
		};
		for(float t=0.0f; 1.0f>t; t+=0.04f)
		{
			mRtranLanzi[0].anchoredPosition3D = Vector3.Lerp(poss0[0],poss1[0],Mathf.Sin(1.5707964f*t));
			mRtranLanzi[1].anchoredPosition3D = Vector3.Lerp(poss0[1],poss1[1],Mathf.Sin(1.5707964f*t));
			mRtranLanzi[2].anchoredPosition3D = Vector3.Lerp(poss0[2],poss1[2],Mathf.Sin(1.5707964f*t));
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(1.0f);
		
		// The callback passed to Show is CatchEggsCtl.instance.Reset.
		GameOverCtl.GetInstance().Show(3,CatchEggsCtl.instance.Reset);
	}
}
