/*
 * Shows up to seven fruit images as a group for one side (left, mid or right) of an add-numbers
 * level and animates that group. Init stores the count and side, builds the layout for that count,
 * creates the seven images on first use, passes them through Common.BreakRank and shows the first
 * num of them. PushInPlace slides and shrinks the group to a fixed slot while moving its fruits to
 * the packed layout; Select grows a shrunk group back; ResetPos slides it home to mResetPos. The
 * later animations read mdata_num, mdata_side and mResetPoss, which Init sets, so Init must run
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class AddNumbersGuanka1FruitGrop : MonoBehaviour 
{
	
	
	/// <summary>
	/// How many fruits are shown; GetResetPoss and GetInPoss also trim their layouts to this count.
	/// </summary>
	public int                    mdata_num;
	public SideEnum               mdata_side = SideEnum.down;
	public RectTransform          mRtran;

	/// <summary>
	/// Home position that ResetPos slides the group back to.
	/// </summary>
	public Vector3                mResetPos  = Vector3.zero;//不用变
	List<Image>                   mFruits  	= new List<Image>();//不用变
	List<Vector3>                 mResetPoss = new List<Vector3>();//不用变

	public void Init(int num, SideEnum side, int fruit_id)
	{
		mdata_num       = num;
		mdata_side      = side;
		// GetResetPoss trims by mdata_num, so the count must be stored on the line above before
		// this call.
		mResetPoss      = GetResetPoss (side);

		if (null == mRtran)  mRtran     = this.gameObject.GetComponent<RectTransform> ();
		// The images are built only on the first Init, so a later call with another fruit_id keeps
		// the old sprites.
		if ( mFruits.Count==0)
		{
			for (int i = 0; i <7; i++) 
			{
				Image fruit    = UguiMaker.newImage(i.ToString(), this.transform, "addnumbers_sprite","1_thing"+fruit_id,
					false,LoadResourcesEnum.Ab);
				BoxCollider bc = fruit.gameObject.AddComponent<BoxCollider> ();
				// The collider is 20 units wider and 20 units taller than the image, which gives
				// the fruit a larger hit area.
				bc.size        = new Vector3 (fruit.rectTransform.sizeDelta.x+20, 20+fruit.rectTransform.sizeDelta.y, 1);

				mFruits.Add (fruit);
			}

		}
		// Which images become visible depends on the order this call returns, since only the first
		// num entries are shown.
		mFruits=Common.BreakRank(mFruits);
		// mResetPoss holds at most seven points and is trimmed to num, so num must lie between 0
		// and 7 for this indexing to hold.
		for (int i = 0; i < num; i++) 
		{
			mFruits [i].gameObject.SetActive (true);
			mFruits [i].rectTransform.anchoredPosition3D = mResetPoss[i];
		}
		for (int i = num; i < 7; i++) 
		{
			mFruits [i].gameObject.SetActive (false);
		}

		StartCoroutine (TShow ());

	}
	IEnumerator TShow()
	{
		yield break;
	}


	#region action
	public void ResetPos()
	{
		StartCoroutine (TResetPos ());
	}
	IEnumerator TResetPos()
	{
		AddNumbersCtl.instance.mSound.PlayShort ("move_reset", 1f);
		this.mRtran.localScale = Vector3.one;
		while(true)
		{
			// Each step moves 40 units toward home, once per 0.01 s wait. For example, from 100
			// units away the group steps to 60 and then to 20, where the loop stops and the line
			// after it snaps the group exactly home.
			this.mRtran.anchoredPosition3D +=(mResetPos-this.mRtran.anchoredPosition3D).normalized*40;
			if (40>Vector3.Distance (this.mRtran.anchoredPosition3D, mResetPos)) 
			{
				break;
			}
			yield return new WaitForSeconds (0.01f);
		}
		this.mRtran.anchoredPosition3D = mResetPos;
	}
	#endregion

	#region 自带坐标
	/// <summary>
	/// 获取ResetPos
	/// </summary>
	public List<Vector3> GetResetPoss(SideEnum side)
	{
		List<Vector3> poss = new List<Vector3>();
		switch (side) 
		{
		case SideEnum.left:
			#region 不用动
			List<Vector3> vls = new List<Vector3> ();
			vls.Add (new Vector3 (-10, 127, 0));
			vls.Add (new Vector3 (50, 105, 0));
			vls.Add (new Vector3 (-43, 40, 0));
			vls.Add (new Vector3 (34, 22, 0));

			vls.Add (new Vector3 (-43, -63, 0));
			vls.Add (new Vector3 (37, -62, 0));
			vls.Add (new Vector3 (-3, -149, 0));
			poss = vls;
			#endregion
			break;
		case SideEnum.mid:
			#region 不用动
			vls = new List<Vector3> ();
			vls.Add (new Vector3 (-278, 14, 0));
			vls.Add (new Vector3 (-176, 6, 0));
			vls.Add (new Vector3 (-87, 2, 0));
			vls.Add (new Vector3 (0, 0, 0));
			vls.Add (new Vector3 (91, -2, 0));
			vls.Add (new Vector3 (186, 4, 0));
			vls.Add (new Vector3 (292, 10, 0));
			poss = vls;
			#endregion
			break;
		case SideEnum.right:
			#region 不用动
			vls = new List<Vector3> ();
			vls.Add (new Vector3 (-14, 159, 0));
			vls.Add (new Vector3 (-50, 74, 0));
			vls.Add (new Vector3 (32, 65, 0));
			vls.Add (new Vector3 (-37, -12, 0));
			vls.Add (new Vector3 (44, -46, 0));
			vls.Add (new Vector3 (-48, -92, 0));
			vls.Add (new Vector3 (37, -135, 0));
			poss = vls;
			#endregion
			break;
		default:
			break;
		}
		bool flag = true;
		// Trimming drops the last point, then the first, and keeps alternating, so the middle of
		// the layout stays. With mdata_num 4, the points at indexes 6, 0 and 5 are dropped,
		// leaving 1 to 4. An unknown side gives an empty list.
		while (poss.Count > this.mdata_num)
		{
			if (flag) 
			{
				poss.RemoveAt (poss.Count - 1);
			} 
			else 
			{
				poss.RemoveAt (0);
			}
			flag = !flag;
		}
		return poss;

	}

	/// <summary>
	/// 获取InPoss
	/// </summary>
	public List<Vector3> GetInPoss(SideEnum side)
	{
		List<Vector3> poss = new List<Vector3>();
		switch (side) 
		{
		case SideEnum.left:
			#region 不用动
			List<Vector3> vls = new List<Vector3> ();
			vls.Add(new Vector3(-27.1f,103.6f,0));
			vls.Add(new Vector3(25.9f,41.7f,0));
			vls.Add(new Vector3(31.1f,-78,0));
			vls.Add(new Vector3(63.4f,96,0));

			vls.Add(new Vector3(-43,-63,0));
			vls.Add(new Vector3(-38.5f,28.3f,0));
			vls.Add(new Vector3(68.5f,-26.1f,0));
			poss = vls;
			#endregion
			break;
		case SideEnum.mid:
			#region 不用动
			vls = new List<Vector3> ();
			vls.Add(new Vector3(60,86,0));
			vls.Add(new Vector3(4,47,0));
			vls.Add(new Vector3(-61,90,0));

			vls.Add(new Vector3(76,-7,0));
			vls.Add(new Vector3(-79,1,0));
			vls.Add(new Vector3(40,-74,0));
			vls.Add(new Vector3(-28,-69,0));
			poss = vls;
			#endregion
			break;
		case SideEnum.right:
			#region 不用动
			vls = new List<Vector3> ();
			vls.Add(new Vector3(36,-12,0));
			vls.Add(new Vector3(-31,100,0));
			vls.Add(new Vector3(-65,-73,0));

			vls.Add(new Vector3(36,75,0));
			vls.Add(new Vector3(-37,17,0));
			vls.Add(new Vector3(-1,-78,0));

			vls.Add(new Vector3(-89,84,0));
			poss = vls;
			#endregion
			break;
		default:
			break;
		}
		bool flag = true;
		while (poss.Count > this.mdata_num)
		{
			if (flag) 
			{
				poss.RemoveAt (poss.Count - 1);
			} 
			else 
			{
				poss.RemoveAt (0);
			}
			flag = !flag;
		}
		return poss;

	}
	#endregion

	public void PushInPlace()
	{
		StartCoroutine ("TPushInPlace");
	}

	private IEnumerator TPushInPlace()
	{
		Vector3 pos0   = this.mRtran.anchoredPosition3D;
		Vector3 pos1   = Vector3.zero;
		Vector3 scale1 = new Vector3(0.75f, 0.75f, 1);
		// Trimmed to mdata_num, so it lines up index for index with mResetPoss.
		List<Vector3> poss1 = GetInPoss(mdata_side);
		switch (mdata_side) 
		{
		case SideEnum.left:
			pos1 = new Vector3 (-162, -70, 0);
			break;
		case SideEnum.mid:
			pos1 = new Vector3 (0, -72, 0);
			break;
		case SideEnum.right:
			pos1 = new Vector3 (162, -70, 0);
			break;
		default:
			break;
		}

		string log = string.Empty;
		for (int i = 0; i < poss1.Count; i++) 
		{
			log += mResetPoss[i].ToString() + "  " + poss1[i].ToString()+" \n";
		}
		Debug.Log (log);
		float num = 0;
		// Sine easing over about ten steps moves fast at first and slows near the end; at i = 0.5
		// the lerp factor is sin(π/4) ≈ 0.71.
		for (float i = 0f; i < 1f; i += 0.1f)
		{
			num = Mathf.Sin (Mathf.PI * 0.5f * i);
			mRtran.anchoredPosition3D = Vector3.Lerp (pos0, pos1, num);
			this.mRtran.localScale = Vector3.Lerp(Vector3.one, scale1, num);
			for (int j = 0; j < mdata_num; j++) 
			{
				this.mFruits [j].rectTransform.anchoredPosition3D = Vector3.Lerp (mResetPoss [j], poss1 [j], num);
			}
			yield return new WaitForSeconds (0.01f);
		
		}

	}


	public void Select()
	{
		// Only a group shrunk below 0.9, such as one that has run PushInPlace, is grown back.
		if(this.mRtran.localScale.x<0.9f)
		{
			StartCoroutine ("TSelect");
		}
	}
	/// <summary>
	/// 放大还原，fruit回到原位置
	/// </summary>
	private IEnumerator TSelect()
	{
		Vector3 scale1 = new Vector3(0.5f, 0.5f, 1);
		List<Vector3> poss1 = GetResetPoss(mdata_side);
		float num = 0;
		// Steps of 0.2 give about five frames, so this runs faster than the ten-step push.
		for (float i = 0f; i < 1f; i += 0.2f)
		{
			num = Mathf.Sin (Mathf.PI * 0.5f * i);
			this.mRtran.localScale = Vector3.Lerp(scale1, Vector3.one, num);
			for (int j = 0; j < mdata_num; j++) 
			{
				this.mFruits [j].rectTransform.anchoredPosition3D = Vector3.Lerp (poss1 [j], mResetPoss [j], num);
			}
			yield return new WaitForSeconds (0.01f);

		}
	}

}
