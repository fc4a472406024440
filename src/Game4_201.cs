/*
 * Lets the player drag items freely and then scores where they were left. On OK, ClkOK casts a ray
 * from the main camera through each of the markers "a0", "a1" and "a2" and takes the first
 * DragItemStation the ray reports. A station is correct when station "0" is found at a1, "1" at a2
 * or "2" at a0. Three results are always recorded, and NextGame saves them a second later.
 */
using UnityEngine;

public class Game4_201 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private GameStatistics mGameStatistics = new GameStatistics();
    private InputPlane mInput;
    private DragItem mSelect;
    private Vector3 mOffset = Vector3.zero;
    private bool m_clickok;

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, 10.0f), (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, -180.0f), ClkOK);
        mOK.Show();
        mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1.0f);
    }

    void Update()
    {
        // m_clickok freezes dragging once OK has been pressed.
        if (m_clickok) return;
        if (Input.GetMouseButtonDown(0))
        {
            mSelect = null;
            CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref mOffset);
            if (null != mSelect)
            {
                SoundManager.Get().PlayShort("select0");
                mSelect.transform.SetAsLastSibling();
            }
        }
        else if (Input.GetMouseButton(0) && null != mSelect)
        {
            // Adding the grab offset keeps the item from jumping to the cursor.
            mSelect.mRtran.anchoredPosition3D = CommonTrain.getMouseLocalPos(transform) + mOffset;
        }
        else if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            mSelect = null;
        }
    }

    public bool ClkOK()
    {
        // NextGame is only scheduled here, and all results below are recorded in this same call,
        // so they are in place before it runs.
        Invoke("NextGame", 1.0f);
        m_clickok = true;
        int incorrect = 3;
        foreach (string evalIndex in new string[] { "a0", "a1", "a2" })
        {
            Transform eval = transform.Find(evalIndex);
            // The marker's world position goes to screen space and back to a ray, so the ray
            // passes through the marker. It then reaches 100 units.
            Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(eval.position));
            // Physics.RaycastAll does not sort its hits by distance, so the station found is
            // simply the first one in the array.
            foreach (RaycastHit hit in Physics.RaycastAll(ray, 100))
            {
                DragItemStation itemStation = hit.collider.gameObject.GetComponent<DragItemStation>();
                if (null == itemStation)
                {
                    continue;
                }
                if (itemStation.gameObject.name.Equals("0"))
                {
                    if (evalIndex.Equals("a1"))
                        incorrect--;
                }
                else if (itemStation.gameObject.name.Equals("1"))
                {
                    if (evalIndex.Equals("a2"))
                        incorrect--;
                }
                else if (itemStation.gameObject.name.Equals("2"))
                {
                    if (evalIndex.Equals("a0"))
                        incorrect--;
                }
                // Only one station is checked per marker, so incorrect can drop by at most 3 and
                // never goes below 0.
                break;
            }
        }
        // For example, two matching markers leave incorrect at 1, which records one false and then
        // two true.
        for (int i = 0; i < incorrect; i++)
        {
            mGameStatistics.Add(false);
        }
        for (int i = 0; i < 3 - incorrect; i++)
        {
            mGameStatistics.Add(true);
        }
        return true;
    }

    public void InputFlush(int number)
    {
    }
    public void InputHide()
    {
    }

    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
