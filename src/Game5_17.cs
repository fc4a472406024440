/*
 * Builds a calendar page for the current month and turns three of its days into blanks the player
 * must fill. Start lays out a 5×7 grid, picks the blank cells, labels five draggable cards with
 * day numbers and points a guide hand at the card for the first blank. Update moves cards with the
 * mouse and drops them onto blanks. The number-pad path (ClkBg, InputFlush) and the OK button
 * (ClkOK) each grade the answers once, save the score and move on after one second; canUpdate is
 * the shared lock that stops further input or grading.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System;
using LitJson;
public class Game5_17 : MonoBehaviour
{
    private GameStatistics mGameStatistics = new GameStatistics();
    public Text textTitle;
    /// <summary>
    /// Distance between the grabbed card and the pointer, kept so the card does not jump to the
    /// cursor while dragged.
    /// </summary>
    private Vector3 offset = Vector3.zero;
    private Text selectText;
    private InputPlane mInput;
    private DragItem mSelect;
    private OKBtnCtl mOK;
    private GuideHand mHand;
    /// <summary>
    /// Text cells that show days of the current month, in order, so index k holds day k+1.
    /// </summary>
    private List<Text> usingDay = new List<Text>();
    /// <summary>
    /// The cleared "input" text added to each blank cell; the parent cell's own text still holds
    /// the correct day.
    /// </summary>
    private List<Text> questionDay = new List<Text>();
    /// <summary>
    /// Cleared once an answer is graded, which stops dragging and blocks a second grading.
    /// </summary>
    private bool canUpdate=true;
    void Start()
    {
        mOK = OKBtnCtl.Create(
             this.transform,
             CommonTrain.gBottomRight + new Vector2(-110, 10),
             CommonTrain.gBottomRight + new Vector2(-110, -180),
              ClkOK);
        mOK.Show();
        mGameStatistics.BeginRecordTime();
        textTitle.text = CommonTrain.MonthConvert_ToChines(DateTime.Now.Month);
        DateTime NowMonthStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        DateTime PreMonthTime = NowMonthStartTime.AddDays(-1);
        // Weekday of the 1st with Sunday as 0; this is the column where the current month begins.
        int span = (int)NowMonthStartTime.DayOfWeek;
        int nowMonthDays = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
        Debug.Log((int)NowMonthStartTime.DayOfWeek + " " + nowMonthDays);
        bool startShowNowMonth = false;
        int preMonthDays = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(PreMonthTime.Year, PreMonthTime.Month);
        int utilityDay = 1;
        // First previous-month day to show in the leading gray cells, e.g. span 3 and a 30-day
        // previous month gives 28, 29, 30.
        int progressDay = preMonthDays - span + 1;
        int otherDay = 0;
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (span == j)
                {
                    startShowNowMonth = true;
                }
                // Cells from column span of the first row onward get current-month days until the
                // month runs out.
                if (startShowNowMonth&&(utilityDay<=nowMonthDays))
                {
                    Text dayTx = transform.Find("rilibg/day/" + i + "-" + j).GetComponent<Text>();
                    dayTx.text = utilityDay + "";
                    usingDay.Add(dayTx);
                    utilityDay++;
                }
                else
                {                    
                    Text dayTx = transform.Find("rilibg/day/" + i + "-" + j).GetComponent<Text>();
                    dayTx.color = new Color(0.5f, 0.5f, 0.5f, 1);
                    // utilityDay is still 1 only before the month has started, so these are
                    // previous-month days; later gray cells count the next month from 1.
                    if (utilityDay == 1)
                    {
                        dayTx.text = progressDay + "";
                        progressDay++;
                    }
                    else
                    {
                        otherDay++;
                        dayTx.text = otherDay + "";
                    }
                }
            }
        }
        List<int> questionDayValue = new List<int>();
        // Three indices into usingDay choose which days become blanks.
        List<int> rd = CommonTrain.GetMutexValue(0, usingDay.Count - 1, 3);
        for (int i = 0; i < rd.Count; i++)
        {
            Text question = UguiMaker.InitGameObj(GameObject.Instantiate(usingDay[rd[i]].gameObject)
                , usingDay[rd[i]].transform, "input", Vector3.zero, Vector3.one).GetComponent<Text>();
            // The background carries a BoxCollider sized to the image and an InputStation, which
            // is what the mouse-up raycast in Update looks for when a card is dropped.
            Image qBg = UguiMaker.newImage("questionbg", usingDay[rd[i]].transform, "5-17_sprite", "rili_null", true, LoadResourcesEnum.Ab);
            // Keeps the input text drawn above the blank's background image.
            question.transform.SetAsLastSibling();
            questionDay.Add(question);
            question.text = string.Empty;
            qBg.gameObject.AddComponent<BoxCollider>().size = qBg.rectTransform.sizeDelta;
            qBg.gameObject.AddComponent<InputStation>();
            // The correct answer for this blank is the day number still written on the parent
            // cell.
            questionDayValue.Add(int.Parse(question.transform.parent.GetComponent<Text>().text));
        }
        mInput = InputPlane.Create(this.transform, 1, 31, InputFlush, InputHide, SideEnum.down);
        // Pads the three answers with random extra days 1–31 until there are five distinct values,
        // one for each card.
        while (questionDayValue.Count != 5)
        {           
            // Any value from 0–999 mod 31 plus 1 lands in 1–31.
            int i = UnityEngine.Random.Range(0, 1000) % 31 + 1;
            if (!questionDayValue.Contains(i))
            {
                questionDayValue.Add(i);
            }
        }
        questionDayValue = CommonTrain.BreakRank<int>(questionDayValue);
        for (int i = 0; i < 5; i++)
        {
            transform.Find(i + "/Text").GetComponent<Text>().text = questionDayValue[i]+"";
        }
        //转到问题所在位置
        Transform endTrans = null ;
        // Finds the card whose number matches the first blank, so the guide hand starts from the
        // right card.
        for (int i = 0; i < questionDayValue.Count; i++)
        {
            if(questionDayValue[i]== int.Parse(questionDay[0].transform.parent.GetComponent<Text>().text))
            {
                endTrans = transform.Find(i + "/Text");
            }
        }
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
        mHand = GuideHand.Create(transform);
        // Both points are converted into this object's local space before being passed to the
        // hand.
        mHand.PlayDrag(transform.worldToLocalMatrix.MultiplyPoint(endTrans.position), transform.worldToLocalMatrix.MultiplyPoint(questionDay[0].transform.position),2);
    }
    void Update()
    {
        if (!canUpdate)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref offset);
            if (null != mSelect)
            {
                // Reparenting to the root and moving to last sibling draws the card above the
                // calendar while it is dragged.
                mSelect.transform.SetParent(this.transform);
                mSelect.transform.SetAsLastSibling();
                mSelect.transform.Find("Image").gameObject.SetActive(true);
                SoundManager.Get().PlayShort("select0", 0.4f);
                mHand.gameObject.SetActive(false);
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (null != mSelect)
            {
                mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + offset;

            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (null != mSelect)
            {
                InputStation inputStation= null;
                // Uses the first hit that has an InputStation; other hits are skipped.
                foreach (RaycastHit ray in CommonTrain.getMouseRayHits())
                {
                    inputStation = ray.collider.gameObject.GetComponent<InputStation>();
                    if(inputStation!=null)
                    {
                        break;
                    }
                }
                if (null!= inputStation)
                {
                    // A blank already holding a card sends that card back with ResetPos before the
                    // new card takes its place, so each blank holds at most one card.
                    if (0 < inputStation.transform.childCount)
                    {
                        DragItem did = inputStation.transform.GetChild(0).GetComponent<DragItem>();
                        did.transform.SetParent(this.transform);
                        did.transform.Find("Image").gameObject.SetActive(true);
                        did.ResetPos(80f, null);
                    }
                    // The card's "Image" child is hidden while it sits in a blank and shown again
                    // when it is picked up or sent back.
                    mSelect.transform.Find("Image").gameObject.SetActive(false);
                    mSelect.transform.SetParent(inputStation.transform);
                    mSelect.transform.localPosition = Vector3.zero;
                    SoundManager.Get().PlayShort("进去", 1f);
                }
                else
                {
                    // Dropped outside any blank, the card returns through ResetPos.
                    mSelect.transform.SetParent(this.transform);
                    mSelect.ResetPos(80f, null);
                }

            }
        }
    }
    public void ClkBg(GameObject obj)
    {
        mInput.Show();
        // Remembers which blank's input text the number pad will write to.
        selectText = obj.transform.parent.Find("input").GetComponent<Text>();
    }
    public void InputFlush(int number)
    {
        selectText.text = number + "";
        mInput.Hide();
        // Grading waits until every blank has some text.
        bool isSubmit = true; 
        for (int i = 0; i < questionDay.Count; i++)
        {
            if (string.IsNullOrEmpty(questionDay[i].text))
            {
                isSubmit = false;
            }
        }
        if (isSubmit && canUpdate)
        {
            canUpdate = false;
            isSubmit = true;
            for (int i = 0; i < questionDay.Count; i++)
            {
                // Compares as strings, so the typed number must match the cell's text exactly.
                if (!questionDay[i].text.Equals(questionDay[i].transform.parent.GetComponent<Text>().text))
                {
                    isSubmit = false;
                }
            }
            if (isSubmit)
            {
                mGameStatistics.AddCorrect();
            }
            else
            {
                mGameStatistics.AddError();
            }
            mGameStatistics.StopRecordTime();
            mGameStatistics.SaveScore();
            // NextGame runs one second later by name through Invoke.
            Invoke("NextGame", 1);
        }
    }
    public void InputHide()
    {
    }
    private void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);    
    }
    public bool ClkOK()
    {
        // After grading has happened, a later click does nothing and still reports true.
        if (!canUpdate)
        {
            return true;
        }
        canUpdate = false;
        bool isSubmit = true;
        for (int i = 0; i < questionDay.Count; i++)
        {
            // A blank that holds no card, or more than one child, counts as wrong, and its name is
            // logged.
            if (questionDay[i].transform.parent.Find("questionbg").childCount !=1)
            {
                Debug.LogError(questionDay[i].gameObject.name);
                isSubmit = false;
            }
        }
            for (int i = 0; i < questionDay.Count; i++)
        {
            Transform tans = questionDay[i].transform.parent.Find("questionbg");
            int currentValue = int.Parse(questionDay[i].transform.parent.GetComponent<Text>().text);
            // Only blanks that hold a card are checked here; the first card's "Text" must parse to
            // the same day as the cell.
            if (0 < tans.childCount)
            {
                if (currentValue != int.Parse(tans.transform.GetChild(0).transform.Find("Text").GetComponent<Text>().text))
                {
                    isSubmit = false;
                }
            }
        }
        if (isSubmit)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        Invoke("NextGame", 1);
        return true;
    }
}
