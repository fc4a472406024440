/*
 * Runs a two-stage calendar quiz for the current month. Start fills a 5x7 grid with this month's
 * dates, with grey dates from the neighbouring months around them, then blanks some cells and
 * turns their numbers into loose tiles that Update lets the player drag back into place. The first
 * OK press scores the tiles and starts TStartGuanka1, which switches to a weekday question about
 * the 18th. InputFlush scores that answer, and NextGame saves the result and moves on.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class Game5_406 : MonoBehaviour
{
    GameStatistics mGameStatistics = new GameStatistics();
    private OKBtnCtl mOK;
    private InputPlane mInput;
    /// <summary>
    /// Tile held by the mouse, null between drags; mOffset keeps the grab point so the tile does
    /// not jump to the cursor.
    /// </summary>
    private DragItem mSelect;
    private Vector3 mOffset;

    /// <summary>
    /// Cells holding this month's real dates in grid order, so index 0 is the 1st.
    /// </summary>
    List<Text>     usingDay  = new List<Text>();
    List<DragItem> mListDragObj = new List<DragItem>();
    /// <summary>
    /// Stage index: 0 while placing tiles, 1 once the weekday question is ready.
    /// </summary>
    int m_guanka = 0;

    bool m_clickok = false;
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create (transform, CommonTrain.gBottomRight + new Vector2 (-110, 10), CommonTrain.gBottomRight + new Vector2 (-110, -180), ClkOK);
        mOK.Show ();

        transform.Find ("title0").GetComponent<TitleSound> ().InvokePlaySound ();

        transform.Find("rilibg/title").GetComponent<Text>().text = CommonTrain.MonthConvert_ToChines(System.DateTime.Now.Month);

        System.DateTime date = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month,1);
        System.DateTime pageMonthOffset = date.AddDays(-1);
        int WeekFirstDay = (int)date.DayOfWeek;
        int DaysInMonth = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month);
        print((int)date.DayOfWeek + " " + DaysInMonth);
        bool iWeekFirstDayFind = false;
        int pagemonthDayoffsets = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(pageMonthOffset.Year, pageMonthOffset.Month);
        int count = 1;
        // First trailing date of last month for the leading grey cells. Example: if the 1st is a
        // Wednesday (3) and last month has 30 days, those cells read 28, 29, 30.
        int startpageMonthOffset = pagemonthDayoffsets - WeekFirstDay + 1;
        int otherDayNum = 0; 
        // Walks the cells named row-column under rilibg/day. From the 1st's weekday column (Sunday
        // = 0), cells take 1..DaysInMonth. Cells before that column (count still 1) continue last
        // month, and cells after the last date restart at 1, both in grey.
        for (int i = 0; i < 5; ++i)
        {
            for (int j = 0; j < 7; ++j)
            {
                if (WeekFirstDay == j) iWeekFirstDayFind = true;

                if (iWeekFirstDayFind && count <= DaysInMonth)
                { 
                    Text use = transform.Find("rilibg/day/" + i.ToString() +"-"+ j.ToString()).GetComponent<Text>();
                    use.text = count.ToString();
                    usingDay.Add(use);
                    ++count;
                }
                else
                {
                    Text use = transform.Find("rilibg/day/" + i.ToString() + "-" + j.ToString()).GetComponent<Text>();
                    use.color = new Color(0.5f,0.5f,0.5f);
                    if (count == 1)
                    {
                        use.text = startpageMonthOffset.ToString();
                        startpageMonthOffset++;
                    }
                    else
                    {
                        otherDayNum++;
                        use.text = otherDayNum.ToString();
                    }
                }
            }
        }
        //出题
        List<int> listr = CommonTrain.GetMutexValue(0,usingDay.Count-1,4);
        // For each picked date, a BoxCollider the size of its rect lets the release hit test find
        // the cell. The date is hidden but kept in .text for scoring, and a showText child will
        // display the dropped tile.
        for (int i = 0; i < listr.Count; i++)
        {
            Text t = usingDay[listr[i]];
            BoxCollider bc = t.gameObject.AddComponent<BoxCollider>();
            bc.size = t.rectTransform.sizeDelta;
            GameObject gTitle = UguiMaker.newGameObject("item", transform);
            Image imgTitle = UguiMaker.newImage("imgMain",gTitle.transform,"public_mathf_test_system","yuanjiaobg0",false,LoadResourcesEnum.Ab);
            imgTitle.type = Image.Type.Sliced;
            imgTitle.transform.localScale = 2 * Vector2.one;
            imgTitle.color = new Color32(223,255,0,255);
            Text textMainTitle = UguiMaker.newText("textMain", gTitle.transform);
            textMainTitle.alignment = TextAnchor.MiddleCenter;
            textMainTitle.fontSize = 130;
            textMainTitle.rectTransform.sizeDelta = new Vector2(200, 200);
            textMainTitle.text = t.text;
            textMainTitle.color = new Color32(58, 58, 58, 255);
            DragItem d = gTitle.AddComponent<DragItem>();
            mListDragObj.Add(d);
            t.enabled = false;
            Text resultT = UguiMaker.newText("showText", t.transform);
            resultT.fontSize = 60;
            resultT.rectTransform.sizeDelta = new Vector2(100, 100);
            resultT.alignment = TextAnchor.MiddleCenter;
            resultT.transform.localPosition = Vector3.zero;
            resultT.color = new Color32(0,172,255,255);
        }

        // The tiles go through BreakRank and are placed at the positions PosSortByHeight returns,
        // each lowered by 60 units.
        mListDragObj = CommonTrain.BreakRank(mListDragObj);
        List<Vector3> listPos = CommonTrain.PosSortByHeight(1200,mListDragObj.Count,650);
        for (int i = 0; i < listPos.Count; i++)
        {
            mListDragObj[i].transform.localPosition = listPos[i] + new Vector3(0,-60,0);
        }
    }

    void Update()
    {
        if(m_guanka == 1 || m_clickok)
            return;

        if (Input.GetMouseButtonDown(0))
        { 
            CommonTrain.getMouseHitObj (out mSelect, ref mOffset);
            if (null != mSelect)
            {
                // A tile resting in a cell has hidden children, so picking it up shows them again
                // and clears that cell's showText. Reparenting to the root and moving it last
                // draws it on top while dragged.
                for (int i = 0; i < mSelect.transform.childCount; i++)
                {
                    mSelect.transform.GetChild(i).gameObject.SetActive(true);    
                }
                if (mSelect.transform.parent != transform)
                {
                    mSelect.transform.parent.Find("showText").GetComponent<Text>().text = string.Empty;
                }
                mSelect.transform.SetParent (transform);
                mSelect.transform.SetAsLastSibling ();
                SoundManager.Get ().PlayShort("select0", 1f);
            }
        }
        if (Input.GetMouseButton (0) && (null != mSelect)) {
            mSelect.transform.localPosition = CommonTrain.getMouseLocalPos (transform) + mOffset;
        }
        if (Input.GetMouseButtonUp (0) && (null != mSelect)) {
            Text resultT = null;
            CommonTrain.getMouseHitObj (out resultT, ref mOffset);
            // A drop lands only on a Text cell with no child named item, so a cell holds at most
            // one tile; otherwise ResetPos returns the tile. On success the tile becomes the
            // cell's child, which is what ClkOK reads.
            if (null != resultT && null == resultT.transform.Find("item"))
            {
                resultT.transform.Find("showText").GetComponent<Text>().text = mSelect.transform.Find("textMain").GetComponent<Text>().text;

                for (int i = 0; i < mSelect.transform.childCount; i++) {
                    mSelect.transform.GetChild (i).gameObject.SetActive (false);    
                }
                mSelect.transform.SetParent (resultT.transform);
                SoundManager.Get ().PlayShort ("进去", 1f);
            } else {
                mSelect.ResetPos();    
            }
            mSelect = null;
        }
    }

    /// <summary>
    /// Stage 0 scores each tile as right only when its parent carries a Text equal to the tile's
    /// number; for a placed tile this is the cell's original date. Stage two then starts. In stage
    /// 1 the press does nothing.
    /// </summary>
    public bool ClkOK()
    {
        switch(m_guanka)
        { 
        case 0:
            for(int i = 0; i < mListDragObj.Count; i++)
            { 
                Text resultT = mListDragObj[i].transform.parent.GetComponent<Text>();
                Text CorrectT = mListDragObj[i].transform.Find("textMain").GetComponent<Text>();
                mGameStatistics.Add(null != resultT && resultT.text.Equals(CorrectT.text));
            }
            StartCoroutine(TStartGuanka1());
            break;
        case 1:
            break;
        default:
            break;
        }
        return true;
    }


    /// <summary>
    /// Hides the tiles and shows all dates again without the dropped numbers, tweens the calendar
    /// and titles, and offers seven weekday labels. After two one-second waits, m_guanka becomes 1,
    /// which stops dragging.
    /// </summary>
    IEnumerator TStartGuanka1()
    {
        for (int i = 0; i < mListDragObj.Count; i++)
        {
            mListDragObj[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < usingDay.Count; i++)
        {
            usingDay[i].enabled = true;
            Transform t = usingDay[i].transform.Find("showText");
            if (null != t)
            {
                t.gameObject.SetActive(false);
            }
        }
        transform.Find ("rilibg").DOLocalMove (new Vector3 (0, -30, 0), 1f);
        transform.Find ("rilibg").DOScale (Vector3.one, 1f);
        transform.Find ("title0").DOLocalMoveX (-CommonTrain.gWidth, 1f);
        transform.Find ("title1").DOLocalMoveX (0, 1f);
        transform.Find("title1/text").GetComponent<Text>().text = System.DateTime.Now.Month.ToString()+"月18日是星期";
        TitleSound titlesound = transform.Find("title1").GetComponent<TitleSound>();
        titlesound.SetClipName(new List<string>(){"date:"+GlobalDefine.month2chinese[System.DateTime.Now.Month],"date:"+GlobalDefine.day2chinese[18],"5-406:5-406-1"});
        titlesound.InvokePlaySound(1f);

        mInput = InputPlane.Create(transform, new List<string>(){"一","二","三","四","五","六","日"}, InputFlush, InputHide);

        yield return new WaitForSeconds(1f);
        mInput.SetTextSize(110);
        mInput.Show();
        mInput.canHide = false;
        mOK.transform.SetAsLastSibling();
        yield return new WaitForSeconds(1f);
        mOK.SetPosShow(CommonTrain.gBottomRight + new Vector2(-110, 180));
        m_guanka = 1;
        m_clickok = false;
    }
    public void InputFlush(string inputStr) {
        m_clickok = false;
        mInput.canInput = false;
        // Matches the label's index in a list that starts with 日 against DayOfWeek of the 18th,
        // where Sunday is 0. Example: a Friday 18th gives 5, and 五 sits at index 5. The next game
        // follows after 1s.
        mGameStatistics.Add((int)new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 18).DayOfWeek == new List<string>() { "日", "一", "二", "三", "四", "五", "六" }.IndexOf(inputStr));
        Invoke("NextGame", 1f);
    }
    public void InputHide()
    { 
    
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame (mGameStatistics);
    }
}
