/*
 * Runs the triangle lesson as a scene singleton. Awake registers the instance and attaches a
 * SoundManager. Start spawns the Kbaby Spine character and opens level 1 through a coroutine that
 * later resets the title bar and starts looping background music. StartGuanka switches levels by
 * building the new level object first and destroying the others 0.2 s later. Level scripts reach
 * back through Get() for sound and for PlayKbao, which queues character animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class KnowTheTriangleCtl : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so Get() returns null for any caller that runs before this component wakes.
	/// </summary>
	static	KnowTheTriangleCtl instance = null;
	static	public KnowTheTriangleCtl Get() { return instance; }

	[HideInInspector]	public SoundManager mSound;
	[HideInInspector]	public KnowTheTriangleGuanka1 mGuanka1;
	[HideInInspector]	public KnowTheTriangleGuanka2 mGuanka2;
	[HideInInspector]	public KnowTheTriangleGuanka3 mGuanka3;
	SkeletonGraphic mKbao;
	public int guanka = 1;

	void Awake()
	{
		instance = this;
		mSound = gameObject.AddComponent<SoundManager>();
		mSound.SetAbName("KnowTheTriangle_sound".ToLower());
	}
		
	void Start()
	{
		mKbao = ResManager.GetPrefab("trapezoidfeature_prefab", "Kbaby", transform).GetComponent<SkeletonGraphic>();
		mKbao.transform.localScale = 0.6f * Vector3.one;
		mKbao.transform.localPosition = new Vector3(-464, -384, 0);
		StartCoroutine(TStart());
		PlayKbao("Idle");
	}

	IEnumerator TStart()
	{
		StartGuanka(1);
		yield return new WaitForSeconds(0.2f);
		TopTitleCtl.instance.Reset();
		yield return new WaitForSeconds(1.0f);
		mSound.PlayBg("bgmusic_loop2", "bgmusic_loop2", 0.2f);
	}
		
	public	void	Reset()
	{
		TopTitleCtl.instance.Reset();
		StartGuanka(1);
	}

	public	void	StartGuanka(int _guanka)
	{
		StartCoroutine(TKillGuanka(_guanka));
	}
	
	IEnumerator	TKillGuanka(int _guanka)
	{
		guanka = _guanka;
		// Captured before case 1 overwrites mGuanka1, so restarting level 1 destroys the previous
		// level 1 object rather than the one just created.
		KnowTheTriangleGuanka1 oldGuanka1 = mGuanka1;
		switch(guanka)
		{
		case 1:
			mGuanka1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<KnowTheTriangleGuanka1>();
			// Moving the character to the last sibling draws it above the new level's UI, which
			// was just added as a child.
			mKbao.transform.SetAsLastSibling();
			mKbao.gameObject.SetActive(true);
			break;
		case 2:
			mGuanka2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<KnowTheTriangleGuanka2>();
			mKbao.transform.SetAsLastSibling();
			mKbao.gameObject.SetActive(true);
			break;
		case 3:
			mGuanka3 = UguiMaker.newGameObject("guanka3", transform).AddComponent<KnowTheTriangleGuanka3>();
			mKbao.gameObject.SetActive(false);
			break;
		}
		yield return new WaitForSeconds(0.2f);
		switch(guanka)
		{
		case 1:
			if(null != oldGuanka1)	Destroy(oldGuanka1.gameObject);
			if(null != mGuanka2)	Destroy(mGuanka2.gameObject);
			if(null != mGuanka3)	Destroy(mGuanka3.gameObject);
			break;
		case 2:
			if(null != mGuanka1)	Destroy(mGuanka1.gameObject);
			if(null != mGuanka3)	Destroy(mGuanka3.gameObject);
			mKbao.transform.SetAsLastSibling();
			mKbao.gameObject.SetActive(true);
			break;
		case 3:
			if(null != mGuanka1)	Destroy(mGuanka1.gameObject);
			if(null != mGuanka2)	Destroy(mGuanka2.gameObject);
			break;
		}
	}
	
	/// <summary>
	/// A single name loops on track 1. Several names play in order, each once, and the last one
	/// loops; for example ("greet", "wait") plays greet once, then loops wait.
	/// </summary>
	public	void	PlayKbao(params string[] action)
	{
		if(1 == action.Length)
		{
			mKbao.AnimationState.SetAnimation(1, action[0], true);
		}
		else
		{
			for(int i = 0; i < action.Length; ++i)
			{
				if(0 == i)
					mKbao.AnimationState.SetAnimation(1, action[i], false);
				else if(action.Length - 1 == i)
					mKbao.AnimationState.AddAnimation(1, action[i], true, 0);
				else
					mKbao.AnimationState.AddAnimation(1, action[i], false, 0);
			}
		}
	}
}
