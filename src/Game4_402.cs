/*
 * A drag-and-drop exercise: DragItem objects are picked up with the mouse, moved under
 * mTranLayout1 and dropped into DragItemStation slots, and a slot's current occupant is sent back
 * to its start. Pressing OK freezes input and reads the object names in slots layout0/0 to
 * layout0/2. It then records one pass/fail result and, a second later, stops timing, saves the
 * score and hands the statistics to the next game.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class Game4_402 : MonoBehaviour
{
	private OKBtnCtl                mOK;
	private InputPlane              mInput;
	private DragItem                mSelect;
	private Vector3                 mOffset;
	public Transform 	 	        mTranLayout1;
	private bool                    m_clickok = false;
    private GameStatistics mGameStatistics = new GameStatistics();

	void Start ()
	{
        mGameStatistics.BeginRecordTime();

		mOK = OKBtnCtl.Create (transform,CommonTrain.gBottomRight + new Vector2(-110,10),CommonTrain.gBottomRight + new Vector2(-110,-180),ClkOK);
		mOK.Show();

		mInput = InputPlane.Create(transform,1,10,InputFlush,InputHide,SideEnum.down);

		transform.Find ("title").GetComponent<TitleSound> ().InvokePlaySound (1);
	}

	void Update ()
	{
		if(m_clickok == true)
			return;

		if(Input.GetMouseButtonDown(0)){
			CommonTrain.getMouseHitObj<DragItem>(out mSelect,ref mOffset);
			if(null != mSelect){
				SoundManager.Get().PlayShort("select0");
				// The grab offset is measured in layout-local space, so the item keeps the point
				// where it was grabbed instead of snapping its centre to the cursor. It replaces
				// whatever the hit test left in mOffset.
				mOffset = mTranLayout1.worldToLocalMatrix.MultiplyPoint(mSelect.transform.position) - CommonTrain.getMouseLocalPos(mTranLayout1);
				// The item is reparented before dragging so its localPosition is in the same space
				// as getMouseLocalPos(mTranLayout1), and SetAsLastSibling draws it above its
				// siblings.
				mSelect.transform.SetParent(mTranLayout1);
				mSelect.transform.SetAsLastSibling();
			}
		}

		if(Input.GetMouseButton(0) && null != mSelect){
			mSelect.transform.localPosition =  CommonTrain.getMouseLocalPos(mTranLayout1) + mOffset ;
		}

		if(Input.GetMouseButtonUp(0) && null != mSelect){
			DragItemStation tDragItemStation;
			// Here mOffset is only scratch for the hit test, because the next press recomputes it.
			CommonTrain.getMouseHitObj<DragItemStation>(out tDragItemStation,ref mOffset);
			if(null != tDragItemStation){
				// The slot's first child is evicted back to the layout, so the dropped item
				// replaces it rather than stacking on it.
				if(0 < tDragItemStation.transform.childCount){
					DragItem tDragItem = tDragItemStation.transform.GetChild(0).GetComponent<DragItem>();
					tDragItem.transform.SetParent(mTranLayout1);
					tDragItem.transform.SetAsLastSibling();
					tDragItem.ResetPos(40);
				}
				mSelect.transform.SetParent(tDragItemStation.transform);
				mSelect.transform.localPosition = Vector3.zero;
				SoundManager.Get().PlayShort("进去");
			}else{
				// An item dropped outside any slot returns to its start.
				mSelect.ResetPos(40);
			}
			mSelect = null;
		}
	}

    public bool ClkOK()
    {
        // The hand-off is scheduled first, and m_clickok makes Update return early from now on.
        Invoke("NextGame", 1.0f);
        m_clickok = true;
    
        List<string> tList = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            Transform tTran = transform.Find("layout0/" + i);
            if (tTran.childCount == 0)
            {
                // An empty slot becomes an empty string, so it can match neither accepted
                // arrangement.
                tList.Add(string.Empty);
            }
            else
            {
                tList.Add(tTran.GetChild(0).gameObject.name);
            }
        }

        // Only two orders pass: a0,a0,a1 or a1,a0,a0. Any other order, or any slot left empty,
        // adds a single false.
        bool b1 = (tList[0].Equals("a0") && tList[1].Equals("a0") && tList[2].Equals("a1"));
        bool b2 = (tList[0].Equals("a1") && tList[1].Equals("a0") && tList[2].Equals("a0"));
        mGameStatistics.Add(b1 || b2);
        return true;
    }

	public void InputFlush(int number){
	}
	public void InputHide(){
	}


    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
