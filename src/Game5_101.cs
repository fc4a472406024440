/*
 * Runs a sorting exercise in which nine blocks, each named by a pair such as "1-2", are dragged
 * into three boxes and scored when OK is pressed. Start creates the blocks under the "game" node
 * and collects the three DragItemStation boxes. Update then handles press, drag and release each
 * frame, moving a block between the free area and a box's "space" child while keeping that
 * station's mItems list in step with the screen. ClkOK freezes input through mIsClickOK and grades
 * each box by the part of the block names before the dash. It then schedules NextGame one second
 * later, which saves the score and moves on.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Mono.Data.Sqlite;

public class Game5_101 : MonoBehaviour
{
    /// <summary>
    /// The block grabbed by the last press; it stays null when the press hit nothing, so drag and
    /// release then do nothing.
    /// </summary>
    DragItem mSelect;
    /// <summary>
    /// Difference between the block's position and the pointer in mGame's local space, so the block
    /// keeps its grab point instead of jumping its pivot to the pointer.
    /// </summary>
    Vector3 mOffset = Vector3.zero;
    Transform mGame;
    List<DragItem> mThings = new List<DragItem>();
    List<DragItemStation> mStations = new List<DragItemStation>();
    /// <summary>
    /// Fixed place inside a box for each block name; a dropped block always snaps to its own slot,
    /// whichever box it lands in.
    /// </summary>
    Dictionary<string, Vector3> mDicInBoxPos = new Dictionary<string, Vector3>();
    /// <summary>
    /// Drawing order inside a box: names later in this list are made last sibling later and so end
    /// up drawn on top.
    /// </summary>
    List<string> mListInBoxSliblingIndex = new List<string>() { "2-1", "2-0", "0-0", "1-0", "1-1", "0-1", "0-2", "1-2", "2-2" };

    private void Awake()
    {
        mDicInBoxPos.Add("2-1", new Vector3(-18f, 175f, 0f));
        mDicInBoxPos.Add("2-0", new Vector3(-135f, 161f, 0f));
        mDicInBoxPos.Add("0-0", new Vector3(-152f, 119f, 0f));
        mDicInBoxPos.Add("1-0", new Vector3(90f, 187f, 0f));
        mDicInBoxPos.Add("1-1", new Vector3(-87f, 121f, 0f));
        mDicInBoxPos.Add("0-1", new Vector3(-50f, 83f, 0f));
        mDicInBoxPos.Add("0-2", new Vector3(75f, 134f, 0f));
        mDicInBoxPos.Add("1-2", new Vector3(45f, 62f, 0f));
        mDicInBoxPos.Add("2-2", new Vector3(166f, 144f, 0f));
    }
    // Use this for initialization
    GameStatistics mGameStatistics = new GameStatistics();
    OKBtnCtl mOK;
    void Start()
    {
        mGame = transform.Find("game");

        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110f, 10f), CommonTrain.gBottomRight + new Vector2(-110f, -180f), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
        List<string> initNames = new List<string>() { "0-0", "0-1", "0-2", "1-0", "1-1", "1-2", "2-0", "2-1", "2-2"};
        List<Vector3> posSort = CommonTrain.PosSort_Cross0(2048f, 800f, 4, 3, new Vector3(0f, 50f, 0f));
        posSort = CommonTrain.BreakRank<Vector3>(posSort);
        for (int i = 0; i < initNames.Count; ++i)
        { 
            string type = initNames[i];
            DragItem obj = CreateThing(type);
            obj.mRtran.pivot = new Vector2(.5f, 0f);
            // With the pivot at the bottom centre, moving down by half the height puts the block's
            // centre on posSort[i]; e.g. a 200-high block at slot y=50 gets y=-50.
            obj.mRtran.anchoredPosition3D = posSort[i] + new Vector3(0f, obj.mRtran.sizeDelta.y * -.5f, 0f);
            // Remembered as the place ResetPos returns the block to after a drop that misses every
            // box.
            obj.SetResetPos(obj.mRtran.anchoredPosition3D);
            mThings.Add(obj);
        }
        // Boxes must be named diezi0 to diezi2 under game; their order here gives the box index
        // that ClkOK uses.
        for (int i = 0; i < 3; i++)
        {
            mStations.Add(mGame.Find("diezi" + i).GetComponent<DragItemStation>());
        }
    }



    // Update is called once per frame
    void Update()
    {
        // After OK, input is ignored so the graded layout cannot change during the one-second
        // delay.
        if (mIsClickOK) return;
        if (Input.GetMouseButtonDown(0))
        {
            mSelect = null;
            CommonTrain.getMouseHitObj<DragItem>(out mSelect, ref mOffset);
            if (null != mSelect)
            {
                // Reparenting to mGame lifts a block out of a box's space and draws it above
                // everything while dragged; it is also removed from any station that listed it, so
                // the lists match the screen.
                mSelect.transform.SetParent(mGame);
                mSelect.transform.SetAsLastSibling();
                mOffset = mSelect.mRtran.anchoredPosition3D - CommonTrain.getMouseLocalPos(mGame);
                for (int i = 0; i < 3; i++)
                {
                    if (mStations[i].mItems.Contains(mSelect))
                        mStations[i].mItems.Remove(mSelect);
                }

                SoundManager.Get().PlayShort("select0", 1f);
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (null != mSelect)
                mSelect.mRtran.anchoredPosition3D = CommonTrain.getMouseLocalPos(mGame) + mOffset;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (null != mSelect)
            {
                DragItemStation station;
                Vector3 stationLocalPos = Vector3.zero;
                CommonTrain.getMouseHitObj<DragItemStation>(out station, ref stationLocalPos);
                if (null != station)
                {
                    mSelect.transform.SetParent(station.transform.Find("space"));
                    // The GameObject name is the key, so every block name must be one of the nine
                    // keys or the lookup throws.
                    mSelect.mRtran.anchoredPosition3D = mDicInBoxPos[mSelect.gameObject.name];
                    station.mItems.Add(mSelect);
                    // For each name in draw order, any matching block is pushed to the end; e.g.
                    // with "0-0" and "2-1" in one box, "2-1" goes last first, then "0-0", leaving
                    // "0-0" on top.
                    for (int i = 0; i < mListInBoxSliblingIndex.Count; i++)
                    {
                        string name = mListInBoxSliblingIndex[i];
                        for (int j = 0; j < station.mItems.Count; j++)
                        {
                            if (station.mItems[j].gameObject.name.Equals(name))
                            {
                                station.mItems[j].transform.SetAsLastSibling();
                            }
                        }
                    }
                    int count = 0;
                    for (int i = 0; i < mStations.Count; i++)
                    {
                        count += mStations[i].mItems.Count;
                    }
                    SoundManager.Get().PlayShort("进去", 1f);
                }
                else
                {
                    // A miss sends the block back to its start position; 60 is passed straight to
                    // ResetPos.
                    mSelect.ResetPos(60, null);
                    mSelect = null;
                }
            }

        }
    }
    DragItem CreateThing(string type)
    {
        // The image is anchored at the bottom centre and raised by half its height so its lower
        // edge sits on the block's lower edge, and the block copies the image size so hit tests
        // match the picture. The name is also stored in ItemTempParam.tempStr1, which ClkOK reads.
        DragItem item = UguiMaker.newGameObject(type, mGame).AddComponent<DragItem>();
        Image img = UguiMaker.newImage("imgMain", item.transform, "5-101_sprite", type, true, LoadResourcesEnum.Ab);
        ItemTempParam param = item.gameObject.AddComponent<ItemTempParam>();
        param.tempStr1 = type;
        img.rectTransform.anchorMin = new Vector2(.5f, 0f);
        img.rectTransform.anchorMax = new Vector2(.5f, 0f);
        img.rectTransform.anchoredPosition = new Vector2(0f, img.rectTransform.sizeDelta.y * .5f);
        item.SetRtran(item.GetComponent<RectTransform>());
        item.mRtran.sizeDelta = img.rectTransform.sizeDelta;
        return item;
    }
    bool mIsClickOK = false;
    public bool ClkOK()
    {
        mIsClickOK = true;
        Invoke("NextGame", 1f);
        //将积木放到3个盒子中的分配情况
        Dictionary<int, List<string>> dicOut = new Dictionary<int, List<string>>();
        // dicOut holds each box's block names; dicOkOut starts true per box and is cleared by the
        // checks below.
        Dictionary<int, bool> dicOkOut = new Dictionary<int, bool>();
        for (int i = 0; i < mStations.Count; i++)
        {
            dicOut.Add(i, new List<string>());
            dicOkOut.Add(i, true);
            for (int j = 0; j < mStations[i].mItems.Count; j++)
            {
                dicOut[i].Add(mStations[i].mItems[j].gameObject.GetComponent<ItemTempParam>().tempStr1);
            }
        }
        //算出在哪个盒子中放的有错,如果该盒子放的不对则该盒子就被判定为错
        for (int i = 0; i < mStations.Count; i++)
        {
            List<DragItem> curDrags = mStations[i].mItems;
            // An empty box counts as wrong and skips the remaining checks.
            if (curDrags.Count == 0)
            {
                dicOkOut[i] = false;
                continue;
            }
            // A box passes this check only when every block shares the first part of its name;
            // e.g. "1-0","1-2" pass, "1-0","2-0" fail.
            string temps0 = curDrags[0].gameObject.GetComponent<ItemTempParam>().tempStr1.Split('-')[0];
            for (int j = 1; j < curDrags.Count; j++)
            {
                string temps = curDrags[j].GetComponent<ItemTempParam>().tempStr1.Split('-')[0];
                if (!temps.Equals(temps0))
                {
                    dicOkOut[i] = false;
                }
            }
        }
        //判断该盒子中的物体是否和其他盒子中的物体行或者列相同,如果相同说明该盒子中物体放错了
        for (int i = 0; i < mStations.Count; i++)
        {
            if (dicOkOut[i] == false) continue;
            // The prefix plus dash, e.g. "1-", is searched for in every other box; if another box
            // also holds a "1-" block, this box fails too, so a correct box must hold its whole
            // group.
            string xml = mStations[i].mItems[0].gameObject.GetComponent<ItemTempParam>().tempStr1.Split('-')[0] + "-";
            for (int j = 0; j < mStations.Count; j++)
            {
                if (i == j) continue;
                if (dicOut[j].Exists(s => s.StartsWith(xml)))
                {
                    dicOkOut[i] = false;
                }
            }
        }
        // Exactly one correct or one error is recorded per box, three results in total.
        for (int i = 0; i < mStations.Count; i++)
        {
            if (dicOkOut[i])
            {
                mGameStatistics.AddCorrect();
            }
            else
            {
                mGameStatistics.AddError();
            }
        }
        return true;
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
