/*
 * Runs a drag-and-drop task: the player picks up DragItem objects and drops them on
 * DragItemStation targets, and OK scores whether "desk/layout" ends with exactly five children.
 * Update handles press, drag and release in that order within one frame, and it stops once ClkOK
 * sets m_clickok. NextGame runs a second after OK, stopping the timer and passing the statistics
 * on.
 */
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game4_305 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private InputPlane mInput;
    private GameStatistics mGameStatistics = new GameStatistics();
    private DragItem mSelect;
    private Vector3 mOffset;
    private bool m_clickok;

    void Start()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 310), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1.0f);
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
            CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref mOffset);
            if (null != mSelect)
            {
                SoundManager.Get().PlayShort("select0", 1);
                // Reparenting to this object and centring the anchors let the drag below write the
                // local mouse point straight into anchoredPosition3D.
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                mSelect.mRtran.anchorMin = new Vector2(0.5f, 0.5f);
                mSelect.mRtran.anchorMax = new Vector2(0.5f, 0.5f);
            }
        }

        if (Input.GetMouseButton(0) && null != mSelect)
        {
            mSelect.mRtran.anchoredPosition3D = CommonTrain.getMouseLocalPos(transform);
        }

        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation station = null;
            CommonTrain.getMouseHitObj<DragItemStation>(out station, ref mOffset);
            if (null != station)
            {
                // A drop on a station reparents the item there; a drop anywhere else sends it back
                // through ResetPos.
                mSelect.transform.SetParent(station.transform);
                SoundManager.Get().PlayShort("进去", 1);
            }
            else
            {
                mSelect.ResetPos(40);
            }
            mSelect = null;
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1.0f);
        m_clickok = true;

        // The score counts children, not which items they are, so any five under "desk/layout"
        // pass.
        mGameStatistics.Add(5 == transform.Find("desk/layout").childCount);

        return true;
    }

    public void InputFlush(int number)
    {

    }

    public void InputHide()
    {

    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

}
