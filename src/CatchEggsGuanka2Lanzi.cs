/*
 * Keeps up to ten eggs inside a container drawn between two images, and throws eggs out along
 * arcs. Init must run first, because it creates mRtranSpace, which PushIn and TCleanEgg read.
 * PushIn accepts an egg only while fewer than ten are held and the level controller's m_update is
 * set; otherwise the egg is tossed aside and passed to KillEgg. CleanEgg tosses out every held egg
 * at once.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class CatchEggsGuanka2Lanzi: MonoBehaviour
{
	public RectTransform mRtran;
	public RectTransform mRtranSpace;
	public Image mLan0;
	public Image mLan1;

	void Start () 
	{
	
	}
	
	public void Init()
	{
		mRtran = gameObject.GetComponent<RectTransform>();

		mLan0 = UguiMaker.newImage("mLan0",transform,"catcheggs_sprite","guanka2_lanzi0");
		// Created between mLan0 and mLan1, so eggs parented here draw above the first image and
		// below the second.
		mRtranSpace = UguiMaker.newGameObject("mRtranSpace",transform).GetComponent<RectTransform>();
		mLan1 = UguiMaker.newImage("mLan1",transform,"catcheggs_sprite","guanka2_lanzi1");

		mLan0.rectTransform.anchoredPosition = new Vector2(0.0f,23f);
		mLan0.transform.localScale = new Vector3(0.7f,0.7f,1f);
		mLan1.transform.localScale = new Vector3(0.7f,0.7f,1f);
	}

	public void PushIn(Image egg)
	{
		// The count is checked before reparenting, so after SetParent childCount is 1 to 10 and
		// childCount-1 indexes poss. For example, with three eggs held, the new egg becomes the
		// fourth child and goes to poss[3].
		if (10>mRtranSpace.childCount && CatchEggsCtl.instance.mCtlGuanka2.m_update)
		{
			egg.transform.SetParent(mRtranSpace);
			Transform t0 = egg.transform;
			var poss = new List<Vector3>()
			{
				new Vector3(-54.5f ,54.1f  ,0.0f),
				new Vector3(36.5f  ,65.1f  ,0.0f),
				new Vector3(-7.0f  ,60.2f  ,0.0f),
				new Vector3(65.8f  ,43.6f  ,0.0f),
				new Vector3(53.2f  ,26.7f  ,0.0f),
				new Vector3(-7.0f  ,32.8f  ,0.0f),
				new Vector3(-66.5f ,21.4f  ,0.0f),
				new Vector3(48.4f  ,6.8f   ,0.0f),
				new Vector3(-43.1f ,4.9f   ,0.0f),
				new Vector3(3.7f   ,-2.4f  ,0.0f)
			};
			t0.localPosition = poss[mRtranSpace.childCount-1];
			
			CatchEggsCtl.instance.mCtlGuanka2.LightTitleEgg();

			CatchEggsCtl.instance.mSound.PlayShortDefaultAb("愉悦的弹跳");
			// Reads childCount after the egg is added, so the spoken number is the new total.
			CatchEggsCtl.instance.mSound.PlayShort("number_sound",mRtranSpace.childCount.ToString()+ApkInfo.GetTipsLastName());
		}
		else
		{
			CatchEggsCtl.instance.mSound.PlayShortDefaultAb("选错飞回去音效");
			StartCoroutine(TPushInFail(egg));
		}
	}
	IEnumerator TPushInFail(Image egg)
	{
		Vector3 pos0 = egg.transform.localPosition;

		// Random.Range(0,1000)%2 is 0 or 1, so the factor is -1 or +1: the egg lands 150 to the
		// left or right and 100 lower.
		Vector3 pos1 = new Vector3(pos0.x+(-1+2*(Random.Range(0,1000)%2))*150f,pos0.y-100f,0.0f);
		
		for (float t=0.0f; 1.0f>t; t+=0.05f)
		{
			// sin(pi*t) lifts the egg up to 100 at t=0.5 and back to 0 near the end, giving an arc
			// over about twenty steps.
			egg.transform.localPosition = Vector3.Lerp(pos0,pos1,t) + new Vector3(0.0f,100f*Mathf.Sin(3.1415927f*t),0.0f);
			yield return new WaitForSeconds(0.01f);
		}
		CatchEggsCtl.instance.mCtlGuanka2.KillEgg(0,egg);
	}
	public void CleanEgg()
	{
		StartCoroutine(TCleanEgg());
	}
	IEnumerator TCleanEgg()
	{
		List<Image> eggs = new List<Image>();
		foreach(Transform t in mRtranSpace)
		{
			Image egg = t.gameObject.GetComponent<Image>();
			if(null!=egg)
			{
				eggs.Add(egg);
			}
		}
		List<Vector3> pos0 = new List<Vector3>();
		List<Vector3> pos1 = new List<Vector3>();
		List<float> heights = new List<float>();
		for(int i=0,max=eggs.Count; i<max; ++i)
		{
			pos0.Add(eggs[i].transform.localPosition);
			pos1.Add(new Vector3(pos0[i].x+(-1+2*(Random.Range(0,1000)%2))*150f,pos0[i].y-100f,0.0f));
			// Each egg gets its own arc height, from 80 to 150.
			heights.Add(Random.Range(80f,150f));
		}
		for(float t=0.0f; 1.0f>t; t+=0.05f)
		{
			for(int i=0,max=eggs.Count; i<max; ++i)
			{
				eggs[i].transform.localPosition = Vector3.Lerp(pos0[i],pos1[i],t) + new Vector3(0.0f,heights[i]*Mathf.Sin(3.1415927f*t),0.0f);
			}
			yield return new WaitForSeconds(0.01f);
		}
		for(int i=0,max=eggs.Count; i<max; ++i)
		{
			CatchEggsCtl.instance.mCtlGuanka2.KillEgg(0,eggs[i]);
		}
	}
}
