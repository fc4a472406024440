/// <summary>
/// Runs a four-item ordering puzzle in which the player drags items sideways and the rest slide
/// into place. Awake records the authored positions of children "sort/0" to "sort/3" as fixed
/// slots, scatters the items among them, and sorts m_items by x. Each Update frame keeps m_items
/// sorted by x while an item is dragged, and moves every other item toward the slot matching its
/// index. ClkOK then counts the round correct only when each item's name equals its left-to-right
/// index. After two seconds it passes the statistics on to the next game.
/// </summary>
public class Game4_16 : UnityEngine.MonoBehaviour
{
	private OKBtnCtl mOK;
	private GameStatistics mGameStatistics = new GameStatistics();
	/// <summary>
	/// Slot positions in child-name order; slot i is where the i-th item of m_items, counted by x,
	/// comes to rest.
	/// </summary>
	private System.Collections.Generic.List<UnityEngine.Vector3> m_poss = new System.Collections.Generic.List<UnityEngine.Vector3>();
	private System.Collections.Generic.List<UnityEngine.Transform> m_items = new System.Collections.Generic.List<UnityEngine.Transform>();
	private bool m_update;
	private bool m_sort;
	private UnityEngine.Transform mSelect;
	private UnityEngine.Vector3 mOffset;
	private void Awake()
	{
		mGameStatistics.BeginRecordTime();
		mOK = OKBtnCtl.Create(transform, (UnityEngine.Vector3)(CommonTrain.gBottomRight + new UnityEngine.Vector2(-110.0f, 10.0f)), (UnityEngine.Vector3)(CommonTrain.gBottomRight + new UnityEngine.Vector2(-110.0f, -180.0f)), ClkOK);
		mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1.0f);
		for (int i = 0; i < 4; i++)
		{
			UnityEngine.Transform transform = this.transform.Find("sort/" + i);
			m_poss.Add(transform.localPosition);
			UnityEngine.BoxCollider boxCollider = transform.gameObject.AddComponent<UnityEngine.BoxCollider>();
			boxCollider.size = new UnityEngine.Vector3(400.0f, 400.0f, 1.0f);
			m_items.Add(transform);
		}
		System.Collections.Generic.List<int> list;
		System.Collections.Generic.List<int> list2 = new System.Collections.Generic.List<int>();
		list2.Add(1);
		list2.Add(2);
		list2.Add(3);
		list = CommonTrain.BreakRank(list2);
		// Item 3 always lands in slot 0, and items 0 to 2 go to the slots in the list returned
		// from 1, 2, 3. For example, [2,3,1,0] puts item 0 in slot 2, item 1 in slot 3 and item 2
		// in slot 1.
		list.Add(0);
		for (int j = 0; j < m_items.Count; j++)
		{
			m_items[j].localPosition = m_poss[list[j]];
		}
		// The comparator returns -1, 0 or 1 by local x, so afterwards m_items[i] is the item
		// heading for slot i.
		m_items.Sort((UnityEngine.Transform x, UnityEngine.Transform y) => (x.localPosition.x >= y.localPosition.x) ? ((x.localPosition.x > y.localPosition.x) ? 1 : 0) : (-1));
	}
	private void Start()
	{
		m_update = true;
		m_sort = true;
	}
	private void Update()
	{
		if (m_update)
		{
			if (UnityEngine.Input.GetMouseButtonDown(0))
			{
				mSelect = null;
				CommonTrain.getMouseHitObj<UnityEngine.Transform>(out this.mSelect, ref this.mOffset);
				if (null != mSelect)
				{
					SoundManager.Get().PlayShort("select0");
					mSelect.SetAsLastSibling();
				}
			}
			else if (UnityEngine.Input.GetMouseButton(0))
			{
				if (null != mSelect)
				{
					// Only x follows the mouse and y is pinned to 0. The list is re-sorted every
					// frame, so the other items swap targets as the dragged one passes them.
					mSelect.localPosition = new UnityEngine.Vector3(CommonTrain.getMouseLocalPos(transform).x, 0.0f, 0.0f);
					m_items.Sort((UnityEngine.Transform x, UnityEngine.Transform y) => (x.localPosition.x >= y.localPosition.x) ? ((x.localPosition.x > y.localPosition.x) ? 1 : 0) : (-1));
				}
			}
			else if (UnityEngine.Input.GetMouseButtonUp(0))
			{
				mSelect = null;
			}
		}
		if (!m_sort)
		{
			return;
		}
		for (int i = 0; i < m_items.Count; i++)
		{
			if (!(mSelect == m_items[i]))
			{
				// Non-dragged items step 40 units per frame and snap once closer than 40. An item
				// 100 units away is 60 away after one frame, 20 after the next, then snaps.
				if (40.0f > UnityEngine.Vector3.Distance(m_poss[i], m_items[i].localPosition))
				{
					m_items[i].localPosition = m_poss[i];
				}
				else
				{
					m_items[i].localPosition += (m_poss[i] - m_items[i].localPosition).normalized * 40.0f;
				}
			}
		}
	}
	public bool ClkOK()
	{
		m_update = false;
		bool flag = true;
		for (int i = 0; i < m_items.Count; i++)
		{
			// Item names must parse as integers 0 to 3, and one mismatch fails the whole round.
			if (int.Parse(m_items[i].gameObject.name) != i)
			{
				flag = false;
			}
		}
		if (flag)
		{
			mGameStatistics.AddCorrect();
		}
		else
		{
			mGameStatistics.AddError();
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
}
