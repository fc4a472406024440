/*
 * Runs a puzzle with four pairs of boxes, where each pair must add up to 9. Across all pairs, each
 * digit from 1 to 9 may be used at most once. Clicking a box highlights it and opens a 1–9 keypad.
 * InputPlaneFlush writes the chosen digit and closes the keypad, and InputPlaneHide clears the
 * target and brings OK back. OK scores each pair on its own and loads the next game after one
 * second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game5_201 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private InputPlane mInput;
    /// <summary>
    /// The box that receives the next keypad number. It is null while the keypad is closed, so a
    /// late flush writes nothing.
    /// </summary>
    private Text mText;
    private Image mSelect;

    bool m_clickok;
    GameStatistics mGameStatistics = new GameStatistics();
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);

        string[] names = { "inputParent/input0/left", "inputParent/input0/right", "inputParent/input1/left", "inputParent/input1/right" ,
        "inputParent/input2/left", "inputParent/input2/right","inputParent/input3/left", "inputParent/input3/right"};
        foreach(string index in names)
        {
            EventTriggerListener.Get(transform.Find(index).gameObject).onClick = ClkInput;
        }
    }

    /// <summary>
    /// One mark per pair. A pair is right when both boxes parse, sum to 9, and both digits are
    /// still unused in numbers. For example, the pairs (2,7) then (7,2) score right then wrong.
    /// </summary>
    public bool ClkOK()
    {
        m_clickok = true;
        Invoke("NextGame", 1);
        List<int> numbers = new List<int> {1,2,3,4,5,6,7,8,9};
        for(int i = 0; i < 4; i++)
        {
            Transform inputTrans = transform.Find("inputParent/input" + i);
            int inputLeft = 0;
            int inputRight = 0;
            bool isTrue = true;
            // A failed parse leaves the value 0, which is never in numbers, so an empty box also
            // fails the unused-digit check below.
            isTrue = isTrue && int.TryParse(inputTrans.Find("left/Text").GetComponent<Text>().text, out inputLeft);
            isTrue = isTrue && int.TryParse(inputTrans.Find("right/Text").GetComponent<Text>().text, out inputRight);
            isTrue = isTrue && (9 == (inputLeft + inputRight));
            if (numbers.Contains(inputLeft) && numbers.Contains(inputRight))
            {
                // Digits are used up even when the pair does not sum to 9, so a wrong pair can
                // also cause a later pair that reuses its digits to fail.
                numbers.Remove(inputLeft);
                numbers.Remove(inputRight);
            }
            else
            {
                isTrue = false;
            }
            mGameStatistics.Add(isTrue);
        }
        return true;
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    public void ClkInput(GameObject obj)
    {
        if (m_clickok)
        {
            return;
        }
        mText = obj.transform.Find("Text").GetComponent<Text>();

        // The keypad is created on the first box click and reused after that.
        if (null == mInput)
        {
            mInput = InputPlane.Create(transform, 1, 9, InputPlaneFlush, InputPlaneHide, SideEnum.down);
        }
        mInput.Show();
        mOK.Hide();

        // The highlight is made 10 units wider and taller than the clicked box and placed under
        // it.
        CommonTrain.SetSelectImage(ref mSelect, obj.GetComponent<RectTransform>().sizeDelta + new Vector2(10,10), obj.transform);
        mSelect.color = new Color32(0, 255, 223, 255);
    }
    public void InputPlaneFlush(int number)
    {
        if (null != mText)
        {
            mText.text = number.ToString();
        }
        mInput.Hide();
    }
    public void InputPlaneHide()
    {
        mText = null;
        mOK.Show();
        if(null != mSelect)
        {
            mSelect.gameObject.SetActive(false);
        }
    }
}
