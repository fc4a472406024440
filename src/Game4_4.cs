/*
 * Runs a three-stage counting task driven by the TStart coroutine and m_playIndex. In stages 0 and
 * 1, a title and the number pad are shown, and TStart waits until FlshPlane scores the typed
 * answer (5, then 6) and advances m_playIndex. TStart then builds five groups of animal heads
 * under "1", hooks ClickAnimalTeam to each group and shows OK. ClickAnimalTeam toggles a "select"
 * frame on a group, and ClkOK scores the groups by counting active children before NextGame passes
 * the statistics on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game4_4 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private GameStatistics mGameStatistics = new GameStatistics();
    private InputPlane mPlane;
    private Text mTextInput;//显示玩家输入的内容

    /// <summary>
    /// Stage marker shared by TStart and FlshPlane: TStart waits while it is 0 and again while it
    /// is 1, and FlshPlane advances it after each answer.
    /// </summary>
    public int m_playIndex; //正在播放的是什么？

    void Start()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.playErrorEffect = false;
        // FlshPlane is passed as the pad's number callback.
        mPlane = InputPlane.Create(transform, 0, 9, FlshPlane, null, SideEnum.down);
        StartCoroutine(TStart());
    }

    IEnumerator TStart()
    {
        transform.Find("title0-0").GetComponent<TitleSound>().InvokePlaySound(1.0f);

        mPlane.canHide = false;
        mPlane.Show();
        // FlshPlane writes the typed number into whichever text is current, so this is switched to
        // title0-1's input at stage 1.
        mTextInput = transform.Find("title0-0/input").GetComponent<Text>();

        // Waits frame by frame until FlshPlane records the stage-0 answer and sets m_playIndex to
        // 1.
        while (m_playIndex == 0)
        {
            yield return 1;
        }

        yield return new WaitForSeconds(1.0f);

        transform.Find("title0-0").DOLocalMoveX(-CommonTrain.gWidth, 1.0f);

        m_playIndex = 1;
        transform.Find("title0-1").DOLocalMoveX(0, 1.0f);
        transform.Find("0/come").DOLocalMoveX(571, 1.0f);
        mTextInput = transform.Find("title0-1/input").GetComponent<Text>();

        yield return new WaitForSeconds(1.5f);

        transform.Find("title0-1").GetComponent<TitleSound>().PlaySound();
        mPlane.canHide = false;
        mPlane.Show();

        while (m_playIndex == 1)
        {
            yield return 1;
        }

        yield return new WaitForSeconds(1.0f);
        transform.Find("title0-1").DOLocalMoveX(-CommonTrain.gWidth, 1.0f);
        transform.Find("0").DOLocalMoveX(-CommonTrain.gWidth, 1.0f);

        transform.Find("1").DOLocalMoveX(0, 1.0f);
        transform.Find("title1").DOLocalMoveX(0, 1.0f);
        transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1.0f);

        // ids[i] names the sprite for group i, and nums holds the head count for each group.
        List<int> ids = CommonTrain.GetMutexValue(0, 7, 5);
        List<int> nums = new List<int>();
        nums.Add(6);
        nums.Add(5);
        // Two counts are fixed at 6 and 5, and three are drawn as Random.Range(0, 1000) % 6 + 3,
        // which gives 3 to 8. For example, 997 % 6 = 1, giving 4.
        for(int i = 0; i < 3; i++)
        {
            nums.Add(Random.Range(0, 1000) % 6 + 3);
        }

        nums = CommonTrain.BreakRank<int>(nums);

        for(int i = 0; i < 5; i++)
        {
            Transform parent = transform.Find("1/" + i);
            EventTriggerListener.Get(parent.gameObject).onClick = ClickAnimalTeam;
            // Heads 0 to 7 whose index appears in animals stay active and get the group's sprite;
            // the rest are hidden. The number of active heads is what ClkOK later counts.
            List<int> animals = CommonTrain.GetMutexValue(0, 7, nums[i]);
            float offsetLeft = 0;
            float offsetRight = 0;
            float offsetDown = 0;
            float offsetUp = 0;
            List<RectTransform> childs = new List<RectTransform>();
            for (int j = 0; j < 8; j++)
            {
                Image head = transform.Find("1/" + i + "/" + j).GetComponent<Image>();
                if(animals.Contains(j))
                {
                    head.sprite = ResAb.LoadSprite("4-4_sprite", ids[i].ToString());
                    head.SetNativeSize();
                    // The box starts at 0 on every side, so it always includes the group's origin,
                    // even when every head lies to one side of it.
                    if(head.rectTransform.anchoredPosition.x - head.rectTransform.sizeDelta.x * 0.5f < offsetLeft)
                    {
                        offsetLeft = head.rectTransform.anchoredPosition.x - head.rectTransform.sizeDelta.x * 0.5f;
                    }
                    if(head.rectTransform.anchoredPosition.x + head.rectTransform.sizeDelta.x * 0.5f > offsetRight)
                    {
                        offsetRight = head.rectTransform.anchoredPosition.x + head.rectTransform.sizeDelta.x * 0.5f;
                    }
                    if (head.rectTransform.anchoredPosition.y - head.rectTransform.sizeDelta.y * 0.5f < offsetDown)
                    {
                        offsetDown = head.rectTransform.anchoredPosition.y - head.rectTransform.sizeDelta.y * 0.5f;
                    }
                    if (head.rectTransform.anchoredPosition.y + head.rectTransform.sizeDelta.y * 0.5f > offsetUp)
                    {
                        offsetUp = head.rectTransform.anchoredPosition.y + head.rectTransform.sizeDelta.y * 0.5f;
                    }
                    childs.Add(head.rectTransform);
                }
                else
                {
                    head.gameObject.SetActive(false);
                }
            }

            // Re-centres the heads on their box and sizes the group to it. Example: heads spanning
            // x -140 to 200 give a centre of 30; after shifting by -30 they span -170 to 170, and
            // the group is 340 wide.
            float offsetCenterX = (offsetLeft + offsetRight) * 0.5f;
            float offsetCenterY = (offsetDown + offsetUp) * 0.5f;
            var offset = new Vector2(offsetCenterX, offsetCenterY);
            for (int j = 0; j < childs.Count; j++)
            {
                childs[j].anchoredPosition -= offset;
            }

            parent.GetComponent<RectTransform>().sizeDelta = new Vector2(offsetRight - offsetLeft, offsetUp - offsetDown);
        }

        yield return new WaitForSeconds(1.5f);

        //设置初始状态
        m_playIndex = 1;
        // OK is shown only after the groups are built.
        mOK.Show();

        yield return new WaitForSeconds(1.5f);
    }

    public bool ClkOK()
    {
        UguiTool.SetCanClk(false, transform);

        EventTriggerListener[] btns = transform.Find("1").GetComponentsInChildren<EventTriggerListener>();
        foreach(EventTriggerListener one in btns)
        {
            Transform select = one.transform.Find("select");
            int selectCount = 0;
            // Every active child is counted, including an active "select" frame, so a selected
            // group of six heads counts 7.
            for(int i = 0; i < one.transform.childCount; i++)
            {
                if(one.transform.GetChild(i).gameObject.activeSelf)
                {
                    selectCount++;
                }
            }
            // An unselected group scores only when it holds six heads, and then as an error; other
            // unselected groups add nothing. A selected group is correct with six heads (count 7)
            // and an error otherwise.
            if(null == select || !select.gameObject.activeSelf)
            {
                if(selectCount == 6)
                {
                    mGameStatistics.AddError();
                }
                continue;
            }
            if(selectCount == 7)
            {
                mGameStatistics.AddCorrect();
            }
            else
            {
                mGameStatistics.AddError();
            }
        }

        Invoke("NextGame", 2.0f);

        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    void FlshPlane(int num)
    {
        // Returns until TStart has found the current input text.
        if(null == mTextInput)
        {
            return;
        }

        mTextInput.text = num.ToString();

        // Stage 0 expects 5 and stage 1 expects 6; each records one result, hides the pad and
        // advances m_playIndex. At stage 2 the number is shown but not scored.
        switch (m_playIndex)
        {
            case 0:
                mPlane.canHide = true;
                mPlane.Hide();
                if (5 == num)
                {
                    mGameStatistics.AddCorrect();
                }
                else
                {
                    mGameStatistics.AddError();
                }
                m_playIndex = 1;
                break;
            case 1:
                mPlane.canHide = true;
                mPlane.Hide();
                if (6 == num)
                {
                    mGameStatistics.AddCorrect();
                }
                else
                {
                    mGameStatistics.AddError();
                }
                m_playIndex = 2;
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// 点击某一组动物 只有全选和不选两种状态
    /// </summary>
    /// <param name="obj"></param>
    public void ClickAnimalTeam(GameObject obj)
    {
        SoundManager.Get().PlayShort("按钮0", 1);
        Global.Get().PlayBtnClickAnimation(obj.transform);
        Transform select = obj.transform.Find("select");
        Image img = null;
        bool isShow = false;
        // The frame is created on the first click; later clicks only toggle it.
        if (null == select)
        {
            img = UguiMaker.newImage("select", obj.transform, "public_mathf_test_system", "select", false, LoadResourcesEnum.Ab);
            img.type = Image.Type.Sliced;
            img.color = new Color32(0, 255, 184, 255);
            isShow = false;
        }
        else
        {
            img = select.GetComponent<Image>();
            isShow = img.gameObject.activeSelf;
        }

        if(isShow)
        {
            img.gameObject.SetActive(false);
        }
        else
        {
            img.gameObject.SetActive(true);
            img.rectTransform.anchoredPosition = Vector2.zero;
            // The frame is 50 units wider and taller than the group, whose sizeDelta TStart set to
            // its heads' bounding box.
            img.rectTransform.sizeDelta = obj.GetComponent<Image>().rectTransform.sizeDelta + new Vector2(50, 50);
        }
    }
}
