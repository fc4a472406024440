/*
 * Drives one animal of a day-and-night scene: a Spine graphic loaded as a child, with a Button on
 * it. Init chooses the button's click handler from the animal's name and the time of day. The
 * handlers play voice tips through DayAndNightCtl and start Spine animations on track 1; for the
 * owl at night, the handler changes the scene. The dog is the one stateful case: PlayPlay first
 * runs a wake-up coroutine, and only after that coroutine sets m_dog_iswakeup do further clicks
 * start the play coroutine, while PlaySleep resets the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DayAndNightAnimal : MonoBehaviour 
{
	private RectTransform mRtran;
	private SkeletonGraphic mSpine;
	private Button mBtn;

	private GameObject mEffectZZZ;

	private AudioSource mSound;

	public string mAnimalName;

    /// <summary>
    /// Set at the end of TWakeUpDog and cleared by PlaySleep; it gates the dog's play jump.
    /// </summary>
    private bool m_dog_iswakeup = false;

	// Use this for initialization
	public void Init(string anim_name , Vector3 pos , Vector3 scale, string day_or_night) 
	{
		mAnimalName = anim_name;
		// The Spine child and its Button are built only on the first call; later calls reuse them
		// and only rewire the handler and the position.
		if (null == mRtran)
		{
			mRtran = gameObject.GetComponent<RectTransform>();
			GameObject go = UguiMaker.InitGameObj(ResManager.GetPrefab("dayandnight_prefab", anim_name).gameObject, transform, "spine", Vector3.zero, scale);
			mSpine = go.GetComponent<SkeletonGraphic>();
			mBtn = mSpine.gameObject.AddComponent<Button>();
			// No transition, so clicks put no colour tint on the Spine graphic.
			mBtn.transition = Selectable.Transition.None;
		}
		
		// Clearing first keeps repeated Init calls from stacking handlers. A value other than day
		// or night leaves the animal with no click handler.
		mBtn.onClick.RemoveAllListeners();
		switch (day_or_night)
		{
		case "day":
			//处于白天
			if (mAnimalName.Equals("owl"))
			{
				//猫头鹰特殊处理
				mBtn.onClick.AddListener(OnClkSleep);
			}
			else
			{
				//需要熟悉这些小动物，每种单击激活
				mBtn.onClick.AddListener(OnClkWakeUp);
			}
			break;
		// At night the graphic is tinted to 200/255 grey. The owl then leads to the light scene,
		// while every other animal only says it is asleep.
		case "night":
			//处于夜晚
			mSpine.color = new Color32(200, 200, 200, 255);
			if (mAnimalName.Equals("owl"))
			{
				//猫头鹰单击切换到照亮前方前景
				mBtn.onClick.AddListener(OnClkGotoSceneLight);
			}
			else
			{
				mBtn.onClick.AddListener(OnClkIAmSleep);
			}
			break;
		}

		mRtran.anchoredPosition3D = pos;
	}

	/// <summary>
	/// 显示睡眠标记
	/// </summary>
	public void ShowZZZ()
	{
		Vector3 zzz_pos = Vector3.one;
		Vector3 zzz_scale = Vector3.one;
		string resname = string.Empty;
		// Per-animal offset and scale of the sleep mark; cats, frog and lizard keep the defaults
		// of Vector3.one and an empty resource name.
		switch (mAnimalName)
		{
			case "bird":
				zzz_pos = new Vector3(-33, 74 , 0);
				zzz_scale = new Vector3(0.5f , 0.5f , 0.5f);
				resname = "effect_zzz0";
				break;
			case "cats":
				break;
			case "cock":
				zzz_pos = new Vector3(-69, 77 , 0);
				zzz_scale = new Vector3(0.5f , 0.5f , 0.5f);
				resname = "effect_zzz1";
				break;
			case "dog":
                zzz_pos = new Vector3(24 , 78 , 0);
				zzz_scale = new Vector3(0.5f , 0.5f , 0.5f);
				resname = "effect_zzz0";
				break;
			case "frog":
				break;
			case "lizard":
				break;
			case "owl":
				zzz_pos = new Vector3(17, 297 , 0);
				zzz_scale = new Vector3(1.0f , 1.0f , 1.0f);
				resname = "effect_zzz1";
				break;
		}

		// The effect is loaded once and reused, so the resource name from the first call is kept;
		// later calls only reactivate and reposition it.
		if (null == mEffectZZZ)
		{
			mEffectZZZ = ResManager.GetPrefab("dayandnight_prefab", resname);
		}

        mEffectZZZ.SetActive(true);

		UguiMaker.InitGameObj(mEffectZZZ, this.transform, "zzz", zzz_pos, zzz_scale);
	}

	/// <summary>
	/// 隐藏睡眠标记
	/// </summary>
	public void HideZZZ()
	{
		if (null != mEffectZZZ)
		{
			mEffectZZZ.SetActive(false);
		}
	}

	/// <summary>
	/// 播放醒来动作
	/// </summary>
	public void PlayWake()
	{
		switch (mAnimalName)
		{
			case "bird":
				break;
			case "cats":
				break;
			case "cock":
				break;
			case "dog":
				break;
			case "frog":
				break;
			case "lizard":
				break;
			case "owl":
				// Only the owl has a wake pose here; the other animals are woken through PlayPlay.
				mSpine.AnimationState.SetAnimation(1, "Idle_2", true);
				break;
		}
	}

	/// <summary>
	/// 播放睡眠动作
	/// </summary>
	public void PlaySleep()
	{
		switch (mAnimalName)
		{
			case "bird":
				mSpine.AnimationState.SetAnimation(1, "Idle", true);
				break;
			case "cats":
				break;
			case "cock":
				mSpine.AnimationState.SetAnimation(1, "Idle_1", true);
				break;
			case "dog":
				mSpine.AnimationState.SetAnimation(1, "Idle_1", true);
                // Returning the dog to Idle_1 also re-arms its wake-up path in PlayPlay.
                m_dog_iswakeup = false;
				break;
			case "frog":
				break;
			case "lizard":
				break;
			case "owl":
				mSpine.AnimationState.SetAnimation(1, "Idle_1", true);
				break;
		}
	}

	/// <summary>
	/// 玩耍动作
	/// </summary>
	public void PlayPlay()
	{
		switch (mAnimalName)
		{
			case "bird":
				// After ClearTracks, entries queued with zero delay play one after another on
				// track 1, and the last, looping entry is where the animal stays, e.g. four Fly
				// passes and then Idle2.
				mSpine.AnimationState.ClearTracks();
				mSpine.AnimationState.AddAnimation(1, "Fly" , false , 0);
				mSpine.AnimationState.AddAnimation(1, "Fly" , false , 0);
				mSpine.AnimationState.AddAnimation(1, "Fly" , false , 0);
				mSpine.AnimationState.AddAnimation(1, "Fly" , false , 0);
				mSpine.AnimationState.AddAnimation(1, "Idle2" , true , 0);
				break;
			case "cats":
				mSpine.AnimationState.ClearTracks();
				mSpine.AnimationState.AddAnimation(1, "Click" , false , 0);
				mSpine.AnimationState.AddAnimation(1, "Idle" , true , 0);
				break;
			case "cock":
				mSpine.AnimationState.ClearTracks();
				mSpine.AnimationState.AddAnimation(1, "Click" , false , 0);
				mSpine.AnimationState.AddAnimation(1, "Idle_2" , true , 0);
				break;
			// m_dog_iswakeup stays false until the wake coroutine finishes its jump, so clicks
			// during the wake-up do nothing.
			case "dog":
				//播放不同动作
				//1. 根据当前动作判断是否为醒来还是已经醒来了需要玩耍
				if (mSpine.AnimationState.GetCurrent(1).Animation.Name.Equals("Idle_1"))
				{
					//醒来
					StartCoroutine("TWakeUpDog");
				}
				else
				{
                    //玩耍
                    if (m_dog_iswakeup)
                        StartCoroutine("TPlayDog");
				}
				
				break;
			case "frog":
				break;
			case "lizard":
				mSpine.AnimationState.ClearTracks();
				mSpine.AnimationState.AddAnimation(1, "Click" , false , 0);
				mSpine.AnimationState.AddAnimation(1, "Click" , false , 0);
				mSpine.AnimationState.AddAnimation(1, "Click" , false , 0);
				mSpine.AnimationState.AddAnimation(1, "Idle", true , 0);
				break;
			case "owl":
				mSpine.AnimationState.ClearTracks();
				mSpine.AnimationState.AddAnimation(1, "Click", false, 0);
				mSpine.AnimationState.AddAnimation(1, "Idle_2" , true , 0);
				break;
		}
	}
	public void OnClkWakeUp()
	{
		HideZZZ();
		PlayPlay();
		switch(mAnimalName)
		{
			case "bird":
				DayAndNightCtl.instance.mSound.PlayTipDefaultAb("早安小鸟"+ ApkInfo.GetTipsLastName());
				// Each animal gets one AudioSource, created with its clip on the first click; a
				// call while the sound is still playing does not restart it.
				if (null == mSound)
				{
					mSound = gameObject.AddComponent<AudioSource>();
					mSound.clip = ResManager.GetClip("dayandnight_sound" , "ef鸟叫");
					mSound.volume = 0.5f;
				}
				if (!mSound.isPlaying)
				{
					mSound.Play();
				}
				break;
			case "cats":
				break;
			case "cock":
				DayAndNightCtl.instance.mSound.PlayTipDefaultAb("早安公鸡"+ ApkInfo.GetTipsLastName());
				if (null == mSound)
				{
					mSound = gameObject.AddComponent<AudioSource>();
					mSound.clip = ResManager.GetClip("dayandnight_sound" , "ef公鸡打鸣");
					mSound.volume = 0.5f;
				}
				if (!mSound.isPlaying)
				{
					mSound.Play();
				}
				break;
			case "dog":
				DayAndNightCtl.instance.mSound.PlayTipDefaultAb("早安小狗"+ ApkInfo.GetTipsLastName());
				if (null == mSound)
				{
					mSound = gameObject.AddComponent<AudioSource>();
					mSound.clip = ResManager.GetClip("dayandnight_sound" , "ef狗叫");
					mSound.volume = 0.5f;
				}
				if (!mSound.isPlaying)
				{
					mSound.Play();
				}
				break;
			case "frog":
				break;
			case "lizard":
				break;
			case "owl":
				break;
		}
	}

	public void OnClkSleep()
	{
		PlaySleep();
		// Range(0, 1000) returns 0 to 999, so the remainder picks tip variant 0 or 1 at random.
		DayAndNightCtl.instance.mSound.PlayTipDefaultAb("我正在睡觉呢" + (UnityEngine.Random.Range(0, 1000) % 2 )+ ApkInfo.GetTipsLastName());
	}

	public void OnClkIAmSleep()
	{
		Debug.Log("OnClkIAmSleep()");
		DayAndNightCtl.instance.mSound.PlayTipDefaultAb("我正在睡觉呢" + (UnityEngine.Random.Range(0 , 1000) % 2)+ ApkInfo.GetTipsLastName());
	}

	public void OnClkGotoSceneLight()
	{
		DayAndNightCtl.instance.mSound.PlayShortDefaultAb("猫头鹰1");
		DayAndNightCtl.instance.GotoScene("light");
	}

    IEnumerator TWakeUpDog()
    {
		mSpine.AnimationState.ClearTracks();
		// Idle_2 runs at four times speed for 0.7 s, and the speed returns to 1 before the jump
		// sequence is queued.
		mSpine.AnimationState.TimeScale = 4;
		mSpine.AnimationState.AddAnimation(1, "Idle_2" , false , 0);

        yield return new WaitForSeconds(0.7f);

        mSpine.AnimationState.TimeScale = 1;
        mSpine.AnimationState.AddAnimation(1, "Idle_1_Jump" , false , 0);
		mSpine.AnimationState.AddAnimation(1, "Jump" , false , 0);
		mSpine.AnimationState.AddAnimation(1, "Jump_Idle_2" , false , 0);
		mSpine.AnimationState.AddAnimation(1, "Idle_2" , true , 0);
        yield return new WaitForSeconds(0.2f);

        //向上跳跃
        Vector3 pos0 = new Vector3(-38 , -22 , 0);
        Vector3 pos1 = new Vector3(94 , -121 , 0);
        // Twenty steps of 0.05 move the dog from pos0 to pos1, while sin(π·i)·50 adds an arc that
        // peaks 50 units up at i = 0.5; the end position is then set exactly.
        for (float i = 0; i < 1; i += 0.05f)
        {
            mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, i) + new Vector3(0, Mathf.Sin(Mathf.PI * i) * 50, 0);
            yield return new WaitForSeconds(0.01f);
        }

        mRtran.anchoredPosition3D = pos1;
        // Only from now on can further clicks start TPlayDog.
        m_dog_iswakeup = true;
    }

    IEnumerator TPlayDog()
    {
		mSpine.AnimationState.ClearTracks();
        mSpine.AnimationState.AddAnimation(1, "Idle_1_Jump" , false , 0);
		mSpine.AnimationState.AddAnimation(1, "Jump" , false , 0);
		mSpine.AnimationState.AddAnimation(1, "Jump_Idle_2" , false , 0);
		mSpine.AnimationState.AddAnimation(1, "Idle_2" , true , 0);
        yield return new WaitForSeconds(0.2f);

        //向上跳跃
        Vector3 pos1 = new Vector3(94 , -121 , 0);
        // A jump in place at the woken position: 25 steps of 0.04, rising to 50 units at the
        // midpoint and back down.
        for (float i = 0; i < 1; i += 0.04f)
        {
            mRtran.anchoredPosition3D =  pos1 + new Vector3(0, Mathf.Sin(Mathf.PI * i) * 50 , 0);
            yield return new WaitForSeconds(0.01f);
        }

        mRtran.anchoredPosition3D = pos1;
    }
}
