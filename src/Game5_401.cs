/*
 * Runs a set-the-clock exercise. A random half-hour time from 1:30 to 12:30 is shown as digits,
 * and the player drags the clock hands, which snap to 15 degree steps. OK turns the hand angles
 * back into a time, records one result and loads the next game a second later.
 */
using UnityEngine;
using System;

public class Game5_401 : MonoBehaviour
{
	private GameStatistics mGameStatistics = new GameStatistics();
	private OKBtnCtl mOK;
	private RectTransform mSelect;
	int hour;
	int min;
	private bool m_clickok = false;
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform
							  , CommonTrain.gBottomRight + new Vector2(-110f, 10f)
		                      , CommonTrain.gBottomRight + new Vector2(-110f, -180f)
		                      , ClkOK);
		mOK.Show();
		transform.Find ("title").GetComponent<TitleSound> ().InvokePlaySound (1f);
		
		string [] ss = {"1:30","2:30","3:30",
			"4:30","5:30","6:30",
			"7:30","8:30","9:30",
			"10:30","11:30","12:30"};
		string [] temp = ss[UnityEngine.Random.Range(0,1000) % ss.Length].Split (new char[]{ ':' });
		hour = int.Parse (temp [0]);
		// Every entry ends in ":30", so min is always 30, while hour is 1 to 12.
		min = int.Parse (temp [1]);
		transform.Find ("time/0").GetComponent<UnityEngine.UI.Text> ().text = "" + hour;
		transform.Find ("time/1").GetComponent<UnityEngine.UI.Text> ().text = min < 10 ?"0"+min:""+min;
		// After display, 12 becomes 0 so the hour hand check in ClkOK works on a 0 to 11 scale.
		if (hour == 12)
		{
			hour = 0;
		}
		
	}
	void Update()
	{
		if (m_clickok)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			mSelect = null;
			Vector3 pos = Vector3.zero;
			RaycastHit [] hits = CommonTrain.getMouseRayHits();
			foreach (RaycastHit hit in hits)
			{
				if (null == mSelect)
				{
					mSelect = hit.collider.transform.GetComponent<RectTransform>();
				}
				else
				{
					// When several colliders are hit, the one with the highest sibling index,
					// drawn last and so on top, is the one dragged.
					if (hit.collider.transform.GetSiblingIndex() > mSelect.transform.GetSiblingIndex())
					{
						mSelect = hit.collider.transform.GetComponent<RectTransform>();
					}
				}
			}
		}
		if (Input.GetMouseButton(0) && null != mSelect)
		{
			Vector3 localMousePos = CommonTrain.getMouseLocalPos(mSelect.transform.parent);
			
			var angle = Vector3.Angle(Vector3.up, localMousePos);
			Vector3 local = CommonTrain.Parse360(new Vector3(0,0,Mathf.Sign(Vector3.Cross(Vector3.up, localMousePos).z) * angle));
			int z = (int)local.z;
			// Snaps to the nearest multiple of 15 after truncating to int: 37 gives 30, and 38
			// gives 45.
			int a = z % 15;
			if (a <= 7.5f)
			{
				local.z = z - a;
			}
			else
			{
				local.z = z - a + 15;
			}
			mSelect.transform.localEulerAngles = local;
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			mSelect = null;
		}
	}
	public bool ClkOK()
	{
		Invoke("NextGame",1f);
		m_clickok = true;
		
		{
			//min
			int minClock = Mathf.RoundToInt((360f - CommonTrain.Parse360 (transform.Find ("clock/0").transform.localEulerAngles).z) / 30f);
			// 360 minus the angle, divided by 30 and rounded, gives the hour mark the minute hand
			// points at, and times 5 gives minutes; at 180 degrees that is 6*5 = 30.
			minClock *= 5;
			// The hour hand is counted in 15 degree half-hour steps; for 3:30 it should sit at 105
			// degrees, step 7, which is 1 + 3*2.
			float hourClock = Mathf.RoundToInt((360f - CommonTrain.Parse360 (transform.Find ("clock/1").transform.localEulerAngles).z) / 15f);
			// A minute hand at 0 degrees gives 12*5 = 60, which counts as 0.
			if (minClock == 60)
			{
				minClock = 0;
			}
			Debug.LogError(minClock + " " + hourClock);
			Debug.LogError(min + " " + (1 + hour * 2));
			mGameStatistics.Add(minClock == min && hourClock == (1 + hour*2));
		}
		
		return true;
	}
	private void NextGame()
	{
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}
}
