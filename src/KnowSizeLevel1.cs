/*
 * A two-choice size round: InitAwake builds the character, a ring image and a star effect once.
 * SetData then picks whether the bigger or the smaller object is wanted, and ieSetData slides in a
 * full-size copy and a 0.8-scaled copy of the same object. ClickObjCall checks each click against
 * bBiger. A wrong click shakes that object and plays error voice lines. A right click runs
 * ieForNext, which draws the ring and star around the answer, then either hands off to
 * LevelCheckNext or slides the pair away and calls SetData again. InitAwake must run before
 * SetData, because ResetInfos uses mKBoy, mfx and imgGuangquan, and all coroutines run on the
 * controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class KnowSizeLevel1 : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// ieSetData reads mObjIDList[nCount], so the list needs at least nToCount entries or the index
	/// goes out of range.
	/// </summary>
	public List<int> mObjIDList = new List<int>();
	KnowTheSizeCtrl mCtrl;
	UnityEngine.UI.Text imgWenhao;
	/// <summary>
	/// Counts correct answers in this level and is also the index of the current object type; zero
	/// marks the first question.
	/// </summary>
	public int nCount;
	private int nToCount = 3;
	KnowSizeObj mBigObj;
	KnowSizeObj mSmallObj;
	bool bCanClick;
	public Spine.Unity.SkeletonGraphic mKBoy;
	private UnityEngine.UI.Image imgGuangquan;
	UnityEngine.ParticleSystem mfx;

	/// <summary>
	/// ieSetData grows the character from 0.001 of this scale up to the full value.
	/// </summary>
	private float fKboyScale = 0.6f;

	public void InitAwake()
	{
		// The cast with as gives null if the current scene is not a KnowTheSizeCtrl, and every
		// later mCtrl call depends on it.
		mCtrl = SceneMgr.Instance.GetNowScene() as KnowTheSizeCtrl;
		mObjIDList = Common.GetIDList(1, 8, 6, 1);
		mKBoy = ResManager.GetPrefab("knowthesize_prefab", "mmkbao", transform).GetComponent<Spine.Unity.SkeletonGraphic>();
		mKBoy.transform.localPosition = new UnityEngine.Vector3(-440,-370,0);
		mKBoy.transform.localScale = UnityEngine.Vector3.one*fKboyScale;
		imgGuangquan = UguiMaker.newImage("imgGuangquan", transform, "knowthesize_sprite", "quan");
		imgGuangquan.rectTransform.sizeDelta = UnityEngine.Vector2.one * 370;
		// The ring is set up as a radial fill starting at the right, counter-clockwise, with fill
		// zero, so that ieForNext can draw it in by tweening fillAmount from 0 to 1.
		imgGuangquan.type = UnityEngine.UI.Image.Type.Filled;
		imgGuangquan.fillMethod = UnityEngine.UI.Image.FillMethod.Radial360;
		imgGuangquan.fillOrigin = (int)UnityEngine.UI.Image.Origin360.Right;
		imgGuangquan.fillAmount = 0;
		imgGuangquan.fillClockwise = false;
		imgGuangquan.gameObject.SetActive(false);
		mfx = ResManager.GetPrefab("effect_star0", "effect_star4", transform).GetComponent<UnityEngine.ParticleSystem>();
		// The effect stays stopped and hidden until a correct answer.
		mfx.Stop();
		mfx.gameObject.SetActive(false);

		
	}


	public void ResetInfos()
	{
		// Clears the previous question's text and objects; the references are nulled so the blink
		// callbacks in PlayWenhaoEffect skip the old text.
		if(imgWenhao != null){UnityEngine.Object.Destroy(imgWenhao.gameObject);}
		imgWenhao = null;
		if(mBigObj != null){UnityEngine.Object.Destroy(mBigObj.gameObject);}
		mBigObj = null;
		if(mSmallObj != null){UnityEngine.Object.Destroy(mSmallObj.gameObject);}
		mSmallObj = null;
		
		// The character is reset because ieForNext moved it to x -1000; at scale 0.001 it is
		// effectively hidden until ieSetData grows it.
		mKBoy.transform.localScale = UnityEngine.Vector3.one*0.001f;
		mKBoy.transform.localPosition = new UnityEngine.Vector3(-440,-370,0);
		mfx.gameObject.SetActive(false);
		imgGuangquan.gameObject.SetActive(false);
		


	}

	/// <summary>
	/// True means the bigger object is the correct answer.
	/// </summary>
	public bool bBiger;
	public float fIndex;
	public void SetData()
	{
		ResetInfos();

		// Only the first question is random; later ones flip the previous choice, so a level runs
		// either big, small, big or small, big, small.
		if(nCount == 0)
		{
			if(UnityEngine.Random.value>0.5f)
			{
				bBiger = true;
			}
			else
			{
				bBiger = false;
			}

		}
		else{
			bBiger = !bBiger;
		}
		mCtrl.StartCoroutine(ieSetData());

	}
	private IEnumerator ieSetData()
	{
		int theType = mObjIDList[nCount];
		
		// With these values the two slots sit at x 350 and x -50, and each object starts 1100
		// further left (-750 or -1150) and slides in over 0.5 s; which slot gets the big one is
		// random.
		float fX = 200;
		float fY0 = -100;
		float fOffsetX = 150;
		
		//先大后小
		if(UnityEngine.Random.value>0.5f)
		{
			// Both objects share the same type and 300 size, so the small one differs only by its
			// 0.8 local scale.
			mBigObj = mCtrl.CreateTheObj(theType, UnityEngine.Vector2.one * 300,transform);
			mBigObj.SetBtnClickCallBack(ClickObjCall);
			mBigObj.transform.localPosition = new UnityEngine.Vector3(fX + fOffsetX, fY0 , 0) + new UnityEngine.Vector3(-1100,0,0);
			mBigObj.transform.DOLocalMove(new UnityEngine.Vector3(fX + fOffsetX, fY0, 0),0.5f);
			
			yield return new WaitForSeconds(0.2f);

			mSmallObj = mCtrl.CreateTheObj(theType, UnityEngine.Vector2.one * 300,transform);
			mSmallObj.SetBtnClickCallBack(ClickObjCall);
			mSmallObj.transform.localScale = UnityEngine.Vector3.one*0.8f;
			mSmallObj.transform.localPosition = new UnityEngine.Vector3(-fX + fOffsetX, fY0 , 0) + new UnityEngine.Vector3(-1100,0,0);
			mSmallObj.transform.DOLocalMove(new UnityEngine.Vector3(-fX + fOffsetX, fY0, 0),0.5f);
		}
		else
		{
			//先小后大
			mSmallObj = mCtrl.CreateTheObj(theType, UnityEngine.Vector2.one * 300,transform);
			mSmallObj.SetBtnClickCallBack(ClickObjCall);
			mSmallObj.transform.localScale = UnityEngine.Vector3.one*0.8f;
			mSmallObj.transform.localPosition = new UnityEngine.Vector3(fX + fOffsetX, fY0 , 0)+ new UnityEngine.Vector3(-1100,0,0);
			mSmallObj.transform.DOLocalMove(new UnityEngine.Vector3(fX + fOffsetX, fY0, 0),0.5f);

			yield return new WaitForSeconds(0.2f);
			mBigObj = mCtrl.CreateTheObj(theType, UnityEngine.Vector2.one * 300,transform);
			mBigObj.SetBtnClickCallBack(ClickObjCall);
			mBigObj.transform.localPosition = new UnityEngine.Vector3(-fX + fOffsetX, fY0 , 0) + new UnityEngine.Vector3(-1100,0,0);
			mBigObj.transform.DOLocalMove(new UnityEngine.Vector3(-fX + fOffsetX, fY0, 0),0.5f);
			
		}

		yield return new WaitForSeconds(0.2f);
		mKBoy.transform.localScale = UnityEngine.Vector3.one*0.001f*fKboyScale;
		mKBoy.transform.DOScale(UnityEngine.Vector3.one*fKboyScale,0.5f);
		mKBoy.AnimationState.SetAnimation(1, "Idle", true);
		// Entry takes about 0.9 s (0.2 + 0.2 + 0.5) before the question mark appears.
		yield return new WaitForSeconds(0.5f);
		//?提示
		imgWenhao = UguiMaker.newText("imgWenhao",transform);
		imgWenhao.font = UnityEngine.Resources.Load<UnityEngine.Font>("front_kimi");
		imgWenhao.transform.localPosition = new UnityEngine.Vector3(-300,-150,0);
		imgWenhao.transform.localEulerAngles = new UnityEngine.Vector3(0,0,329);
		imgWenhao.text = "?";
		imgWenhao.rectTransform.sizeDelta = UnityEngine.Vector2.one*300;
		imgWenhao.fontSize = 100;
		imgWenhao.alignment = UnityEngine.TextAnchor.MiddleCenter;
		imgWenhao.color = UnityEngine.Color.red;
		PlayWenhaoEffect(true);

		
		// Clicks are accepted only from here, after the whole entry has played.
		mCtrl.bPlayOtherTip = false;
		bCanClick = true;
		mCtrl.PlayTipSound();
	}

	private void ClickObjCall(KnowSizeObj _obj)
	{
		
		// Ignores clicks while a pair is entering and during the success sequence.
		if(bCanClick == false){return;}
		bool bOk = false;

		if(bBiger)
		{
			
			if(_obj == mBigObj)
			{
				bOk = true;
			}
			else
			{
				bOk = false;
			}

			
		}
		else
		{
			
			if(_obj == mSmallObj)
			{
				bOk = true;
			}
			else
			{
				bOk = false;
			}
		}


		if(bOk)
		{
			PlayWenhaoEffect(false);
			// Incremented before ieForNext, which compares it with nToCount.
			nCount++;
			// Clicking is shut off on every correct answer and turned back on by SetData once
			// the next pair is fully shown; both buttons are disabled as well.
			bCanClick = false;
			mBigObj.ButtonActive(false);
			mSmallObj.ButtonActive(false);
			mCtrl.StartCoroutine(ieForNext());
			GlobalParam.AddQuesCorrect();
		}
		else
		{
			// A wrong click does not lock input, so the player can retry, and each miss is counted
			// again.
			_obj.ShakeObj();
			mCtrl.SoundCtrl.PlaySortSound(ResManager.GetClip("knowthesize_sound", "s_error"));
			PlayWrongSound();
			GlobalParam.AddQuesError();
		}

	}

	IEnumerator ieForNext()
	{
		// _trans ends up as the correct object; the default clip name is replaced in both
		// branches.
		KnowSizeObj _trans = mBigObj;
		float fR = 170f;
		StopWrongSound();
		string strOKCP = "yes_thisisbig0";
		if(bBiger)
		{
			// Range(0,3) on ints gives 0, 1 or 2, so one of three voice variants is chosen, then
			// strEN is appended.
			strOKCP = "yes_thisisbig"+UnityEngine.Random.Range(0,3);
		}
		else
		{
			_trans = mSmallObj;
			strOKCP = "yes_thisissmall"+UnityEngine.Random.Range(0,3);
			
		}

		mCtrl.bPlayOtherTip = true;
		mCtrl.SoundCtrl.StopTipSound();
		AudioClip mcp = ResManager.GetClip("knowthesize_sound", strOKCP+mCtrl.strEN);
		mCtrl.SoundCtrl.PlaySound(mcp);
		mKBoy.AnimationState.SetAnimation(1, "Encourage_1", true);
		UnityEngine.Vector2 vOffset = _trans.GetBoxOffset();
		// The ring is centred on the answer's position, shifted up by its box offset.
		UnityEngine.Vector3 vBase = _trans.transform.localPosition + new UnityEngine.Vector3(0, vOffset.y, 0);
		float fDuaTime = 2;
		fIndex = 0;
		imgGuangquan.transform.localPosition = vBase ;
		imgGuangquan.enabled = true;
		imgGuangquan.gameObject.SetActive(true);
		// The ring fill follows fIndex from 0 to 1 over 2 s.
		DOTween.To(()=> fIndex, x=> fIndex = x, 1, fDuaTime).SetEase(Ease.Unset).OnUpdate(()=>{
			imgGuangquan.fillAmount = fIndex;
		});
		mCtrl.SoundCtrl.PlaySortSound(ResManager.GetClip("knowthesize_sound", "starstar"));
		// Twenty points on a circle of radius 170 are moved to vBase, and the star follows them
		// over the same 2 s, so it travels around the ring as the ring fills.
		List<UnityEngine.Vector3> vPath = Common.GetCircleOrderPosList(20, fR);
		for(int a = 0;a<vPath.Count;a++){vPath[a] = vPath[a] + vBase;}
		mfx.gameObject.SetActive(true);
		mfx.transform.localPosition = vPath[0];
		mfx.Play();
		mfx.transform.DOLocalPath(vPath.ToArray(),fDuaTime,PathType.Linear,PathMode.Ignore,10).SetEase(Ease.Unset);

		yield return new WaitForSeconds(fDuaTime);
		
		mfx.Stop();

		yield return new WaitForSeconds(1f);
		imgGuangquan.enabled = false;
        
		// After the third correct answer the controller takes over; otherwise both objects slide
		// 1100 to the right and the character moves to x -1000, and 0.8 s later SetData builds the
		// next pair.
		if(nCount >= nToCount)
		{
			mCtrl.LevelCheckNext();
		}
		else
		{
			float fTo0 = mBigObj.transform.localPosition.x + 1100 ;
			float fTo1 = mSmallObj.transform.localPosition.x + 1100;
			mBigObj.transform.DOLocalMoveX(fTo0,0.5f);
			mSmallObj.transform.DOLocalMoveX(fTo1,0.5f);
			mKBoy.transform.DOLocalMoveX(-1000,0.5f);
			yield return new WaitForSeconds(0.8f);
			SetData();
		}

	}






	


	


	/// <summary>
	/// mtxtTween holds the current blink step, and mmSet is tweened only to get a 0.4 s timer.
	/// </summary>
	Tween mtxtTween;
	float mmSet;

	public void PlayWenhaoEffect(bool _play)
	{
		if(_play == true)
		{
			
			if(imgWenhao == null){return;}
			if(imgWenhao.gameObject.activeSelf == false){imgWenhao.gameObject.SetActive(true);}
			// Each cycle shows the text for 0.4 s, hides it for 0.4 s, then calls itself again, so
			// the blinking loops until it is stopped.
			mtxtTween = 
			DOTween.To(()=> mmSet, x=> mmSet = x, 1, 0.4f).OnComplete(()=>{
				if(imgWenhao != null){imgWenhao.enabled = false;}
				mtxtTween = 
				DOTween.To(()=> mmSet, x=> mmSet = x, 1, 0.4f).OnComplete(()=>{
					if(imgWenhao != null){imgWenhao.enabled= true;}
					PlayWenhaoEffect(true);
				});
			});
		}
		else
		{
			// Only the current step is paused, and the whole text object is hidden.
			if(mtxtTween != null)
			{
				mtxtTween.Pause();
			}
			
			if(imgWenhao != null){imgWenhao.gameObject.SetActive(false);}
		}

	}

	

	public IEnumerator iePlaySoundTip()
	{

		StopWrongSound();
		yield return new WaitForSeconds(0.1f);
		List<AudioClip> mcpList = new List<AudioClip>();
		mcpList.Add(ResManager.GetClip("knowthesize_sound", "比较大和小"+mCtrl.strEN));

		if(bBiger)
		{
			// Range(0,2) gives 0 or 1, picking one of two question clips after the opening clip;
			// each clip waits out its own length.
			mcpList.Add(ResManager.GetClip("knowthesize_sound", "whichbig" + UnityEngine.Random.Range(0,2)+mCtrl.strEN));
		}
		else
		{
			
			mcpList.Add(ResManager.GetClip("knowthesize_sound", "whichsmall" + UnityEngine.Random.Range(0,2)+mCtrl.strEN));
		}

		for(int a = 0;a<mcpList.Count;a++)
		{
			mCtrl.SoundCtrl.PlaySound(mcpList[a]);
			yield return new WaitForSeconds(mcpList[a].length);
		}

	}

	/// <summary>
	/// The handle is kept so that StopWrongSound can cancel the error sequence partway.
	/// </summary>
	IEnumerator theIEWrongSound;

	public void StopWrongSound()
	{
		// Called before the success voice, before each new error sequence and before a tip, so the
		// voice lines do not overlap.
		if(theIEWrongSound != null){mCtrl.StopCoroutine(theIEWrongSound);}
		mCtrl.SoundCtrl.StopSound();
	}

	public void PlayWrongSound()
	{
		mCtrl.SoundCtrl.StopTipSound();
		
		StopWrongSound();
		theIEWrongSound = iePlayWrongSoundTip();
		mCtrl.StartCoroutine(theIEWrongSound);
	}

	IEnumerator iePlayWrongSoundTip()
	{

		yield return new WaitForSeconds(0.1f);
		List<AudioClip> mcpList = new List<AudioClip>();
		mcpList.Add(ResManager.GetClip("knowthesize_sound", "不对哦"+mCtrl.strEN));
		// Range(1,4) gives 1, 2 or 3, so one of the three follow-up clips always plays after the
		// opening error clip.
		int nid = UnityEngine.Random.Range(1,4);
		if (nid == 1)
		{
			mcpList.Add(ResManager.GetClip("knowthesize_sound", "再想一想"+mCtrl.strEN));
		}
		else if (nid == 2)
		{
			mcpList.Add(ResManager.GetClip("knowthesize_sound", "再来一次"+mCtrl.strEN));
		}
		else if (nid == 3)
		{
			mcpList.Add(ResManager.GetClip("knowthesize_sound", "再试试吧"+mCtrl.strEN));
		}

		for(int a = 0;a<mcpList.Count;a++)
		{
			mCtrl.SoundCtrl.PlaySound(mcpList[a]);
			yield return new WaitForSeconds(mcpList[a].length);
		}
		
	}


}
