/*
 * Asks the player to find a date in six scrollable calendars, January to June of the current year.
 * Start fills each panel's 5x7 grid and makes every real date a button routed through ButtonItem
 * to ClkDay, which moves a single red frame onto the clicked cell. ClkOK judges the frame's
 * position, and THand plays a swipe hint until FlushScroll sees the list scrolled.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class Game5_407 : MonoBehaviour
{
    GameStatistics mGameStatistics = new GameStatistics();
    private OKBtnCtl mOK;
    private InputPlane mInput;
    private Image mSelectFrame;
    private Image mHand;
    /// <summary>
    /// Set by ClkOK so that later day clicks are ignored.
    /// </summary>
    bool m_clickok = false;
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create (transform, CommonTrain.gBottomRight + new Vector2 (-110, 10), CommonTrain.gBottomRight + new Vector2 (-110, -180), ClkOK);
        mOK.Show ();

        mInput = InputPlane.Create (transform,1,10,InputFlush,InputHide,SideEnum.down);

        transform.Find ("title").GetComponent<TitleSound> ().InvokePlaySound ();
        // yearIndex is the month number, and panel rilibgN holds month N.
        for (int yearIndex = 1; yearIndex <= 6;yearIndex++)
        {
            int year = System.DateTime.Now.Year;
            int month = yearIndex;
            System.DateTime date = new System.DateTime(year, month,1);
            System.DateTime pageMonthOffset = date.AddDays(-1);
            Transform curRiliBg = transform.Find("bg0/Scroll/Mask/ScrollRect/rilibg" + month.ToString());
            curRiliBg.Find("title").GetComponent<Text>().text = CommonTrain.MonthConvert_ToChines(yearIndex);

            int WeekFirstDay = (int)date.DayOfWeek;
            int DaysInMonth = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(year, month);
            bool iWeekFirstDayFind = false;
            int pagemonthDayoffsets = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(pageMonthOffset.Year, pageMonthOffset.Month);
            int count = 1;
            // Leading grey cells continue the previous month; for January that is last year's
            // December, which AddDays(-1) reaches.
            int startpageMonthOffset = pagemonthDayoffsets - WeekFirstDay + 1;
            int otherDayNum = 0; 
            for (int i = 0; i < 5; ++i)
            {
                for (int j = 0; j < 7; ++j)
                {
                    if (WeekFirstDay == j) iWeekFirstDayFind = true;

                    if (iWeekFirstDayFind && count <= DaysInMonth)
                    { 
                        Text use = curRiliBg.Find("day/" + i.ToString() +"-"+ j.ToString()).GetComponent<Text>();
                        use.text = count.ToString();
                        ++count;
                        // Only real dates become clickable. raycastTarget lets the Button get
                        // clicks, and its listener calls ClkBtn on the ButtonItem holding ClkDay.
                        use.raycastTarget = true;
                        ButtonItem item = use.gameObject.AddComponent<ButtonItem>();         
                        item.funcObj = ClkDay;
                        Button btn = use.gameObject.AddComponent<Button>();
                        btn.onClick.AddListener(item.ClkBtn);
                    }
                    else
                    {
                        Text use = curRiliBg.Find("day/" + i.ToString() + "-" + j.ToString()).GetComponent<Text>();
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
        }

        // Started by name so that FlushScroll can stop it with StopCoroutine(string).
        StartCoroutine ("THand");
    }
    #region 关卡逻辑
    /// <summary>
    /// Right only when a date is framed, the frame's panel (cell, then day, then rilibgN) has 5 in
    /// its name, and the cell reads 1, which is the 1st of May.
    /// </summary>
    public bool ClkOK()
    {
        Invoke("NextGame", 1f);
        m_clickok = true;
        mGameStatistics.Add(null != mSelectFrame && mSelectFrame.transform.parent.parent.parent.gameObject.name.Contains("5") && mSelectFrame.transform.parent.GetComponent<Text>().text.Equals("1"));
        return true;
    }

    public void ClkDay(GameObject obj)
    {
        if (m_clickok)
            return;
        // The frame is created once and then only reparented, so at most one cell is marked.
        if (null == mSelectFrame)
        {
            mSelectFrame = UguiMaker.newImage("mSelectFrame", obj.transform, "public_mathf_test_system","select");
            mSelectFrame.type = Image.Type.Sliced;
            mSelectFrame.rectTransform.sizeDelta = new Vector2(100,100);
            mSelectFrame.color = Color.red;
        }
        mSelectFrame.transform.SetParent(obj.transform);
        mSelectFrame.transform.localPosition = Vector3.zero;
        SoundManager.Get().PlayShort ("inputnumclick");
    }
    public void InputFlush(int number) { }
    public void InputHide() { }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame (mGameStatistics);
    }
    #endregion
    public void FlushScroll(Vector2 pos)
    {
        // The hint is dropped once x passes 0.1. After THand has destroyed the hand, Unity's null
        // check on mHand is true, so the hand is not destroyed twice.
        if (null != mHand&&pos.x > 0.1f)
        { 
            StopCoroutine("THand");
            Destroy(mHand.gameObject);
        }
    }
    IEnumerator THand()
    {
        // A faint blue shadow carries a hand that presses down three times, slides from x 500 to
        // -500 over about a second each time, then lifts.
        mHand = UguiMaker.newImage("hand", transform, "public_mathf_test_system","shadow");
        mHand.rectTransform.sizeDelta = new Vector2(300,300);
        mHand.color = new Color32(0,0,255,30);
        Image hand = UguiMaker.newImage("hand", mHand.transform, "public_mathf_test_system","hand_up0");

        Vector3 pos0 = new Vector3(500,-50,0);
        Vector3 pos1 = new Vector3(-500,-50,0);
        for (int i = 0; i < 3; i++) {
            hand.sprite = ResAb.LoadSprite ("public_mathf_test_system", "hand_up0");
            hand.SetNativeSize ();
            yield return new WaitForSeconds (0.5f);
            hand.sprite = ResAb.LoadSprite ("public_mathf_test_system", "hand_down0");
            hand.SetNativeSize ();
            for (float time = 0; time < 1; time += Time.deltaTime) {
                mHand.transform.localPosition = Vector3.Lerp (pos0, pos1, time);
                yield return 1;
            }
            yield return new WaitForSeconds (0.5f);
            hand.sprite = ResAb.LoadSprite ("public_mathf_test_system", "hand_up0");
            hand.SetNativeSize ();
            yield return new WaitForSeconds (0.5f);
        }
        Destroy(mHand.gameObject);
    }
}
