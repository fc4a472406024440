/*
 * Runs a counting game with two groups of toys. Start gives each group a random size of 1 to 10
 * and scatters cars for group 0 and balls for group 1 over randomly chosen toy slots, hiding the
 * unused slots. Tapping a form button reveals the next hidden one of its 12 points, and tapping a
 * point hides it again. ClkOK records one result per group, correct when that form's visible point
 * count equals the group size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game4_2 : MonoBehaviour
{
	private OKBtnCtl mOK;
	private GameStatistics mGameStatistics = new GameStatistics();
	private bool clickOk;

	private int[] m_num_thing = new int[2];
	private Dictionary<int, List<GameObject>> mButtonPoint = new Dictionary<int, List<GameObject>>();

	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, new Vector2(870.0f, -750.0f), new Vector2(870.0f, CommonTrain.gHeight * -0.5f - 180), ClkOK);
		mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1.0f);

		//初始化玩具
		Image[] allToy = transform.Find("toy").GetComponentsInChildren<Image>();
		Debug.LogError(allToy.Length);
		List<int> toyIndex = new List<int>();
		for (int i = 0; i < allToy.Length; i++) toyIndex.Add(i);
		string[] moveId = { "car_red", "car_blue", "ball_red", "ball_blue" };
		for (int m = 0; m < m_num_thing.Length; m++)
		{
			//创建数量
			m_num_thing[m] = UnityEngine.Random.Range(0, 1000) % 10 + 1;
			for (int n = 0; n < m_num_thing[m]; n++)
			{
				// Taking the index out of toyIndex keeps any slot from being used twice. The toy
				// container therefore needs at least as many Image children as the two counts add
				// up to, which can be 20.
				int index = toyIndex[UnityEngine.Random.Range(0, 1000) % toyIndex.Count];
				toyIndex.Remove(index);
				//设置玩具与属性
				int state = (m == 0 ? UnityEngine.Random.Range(0, 1000) % 2 : (UnityEngine.Random.Range(0, 1000) % 2 + 2));
				Image toy = allToy[index];
				toy.sprite = ResAb.LoadSprite("4-2_sprite", moveId[state]);
				toy.SetNativeSize();
			}
		}
		//关闭不想使用的玩具
		for (int n = 0; n < toyIndex.Count; ++n)
		{
			allToy[toyIndex[n]].gameObject.SetActive(false);
		}
		//初始化按钮数字
		for (int m = 0; m < 2; m++)
		{
			mButtonPoint.Add(m, new List<GameObject>());
			Transform form = transform.Find("form/" + m);
			EventTriggerListener.Get(form.gameObject).onClick = ClickFormBtn;
			// Twelve points per form is enough for the largest count of 10, and all points start
			// hidden.
			for (int n = 0; n < 12; n++)
			{
				Transform point = form.Find("point" + n);
				point.gameObject.SetActive(false);
				EventTriggerListener.Get(point.gameObject).onClick = ClickPoint;
				mButtonPoint[m].Add(point.gameObject);
			}
		}
	}

	public bool ClkOK()
	{
		for (int n = 0; n < 2; n++)
		{
			int check = 0;
			foreach (GameObject obj0 in mButtonPoint[n])
			{
				if (obj0.gameObject.activeSelf)
				{
					check++;
				}
			}
			if (check == m_num_thing[n])
			{
				mGameStatistics.AddCorrect();
			}
			else
			{
				mGameStatistics.AddError();
			}
		}
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		Invoke("NextGame", 2.0f);
		return true;
	}

	private void NextGame()
	{
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	public void ClickFormBtn(GameObject obj)
	{
		if (clickOk) return;
		int index = int.Parse(obj.name);

		List<GameObject> board = mButtonPoint[index];
		// The first hidden point in list order is revealed. Once all 12 are visible a click
		// changes nothing but still plays the sound.
		for (int n = 0; n < board.Count; n++)
		{
			if (!board[n].gameObject.activeSelf)
			{
				board[n].gameObject.SetActive(true);
				break;
			}
		}
		SoundManager.Get().PlayShort("进去");
	}
	public void ClickPoint(GameObject obj)
	{
		if (clickOk) return;
		// Hiding a point frees its place, so the next form click may reveal this same point again.
		obj.gameObject.SetActive(false);
		SoundManager.Get().PlayShort("进去");
	}
}
