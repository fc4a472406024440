/*
 * Runs a square-grabbing game against a bear. Init builds a board of 40 cells, two role buttons
 * and a clock. Begin clears every cell, allows occupying, starts the clock and starts the bear's
 * TBear loop. mOwner runs parallel to mCells, and Occupy is the one place where both change
 * together. Over stops occupying, breaks any tie and opens the answer step. OnClkRole accepts only
 * the side with strictly more cells, then adds a star and moves to "guanka2".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 占方格第一关：孩子和小熊抢占同一块方格板，孩子点空格子占成自己的颜色，小熊每隔一会儿自己占一格。
/// 闹钟 30 秒到了调用 Over，孩子再点出占得多的一方（红色是自己，蓝色是小熊）。
/// </summary>
public class OccupyingSquaresGuanka1 : MonoBehaviour
{
    static Color gColorFree = new Color32(255, 255, 255, 255);
    static Color gColorChild = new Color32(255, 96, 96, 255);
    static Color gColorBear = new Color32(80, 160, 255, 255);

    RectTransform mRtran;
    OccupyingSquaresClock mClock;
    List<Image> mCells = new List<Image>();
    /// <summary> 每格的主人：0 空，1 孩子，2 小熊 </summary>
    List<int> mOwner = new List<int>();
    Image mRole0, mRole1;
    bool mCanOccupy = false;
    bool mCanAnswer = false;

    public void Init()
    {
        mRtran = gameObject.GetComponent<RectTransform>();

        Image bg = UguiMaker.newImage("bg", transform, "public", "white", false);
        bg.rectTransform.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
        bg.color = new Color32(255, 241, 205, 255);
        bg.raycastTarget = false;

        // 8 x 5 grid of 80-unit squares, centred a little below the title bar.
        Transform board = UguiMaker.newGameObject("board", transform).transform;
        board.localPosition = new Vector3(0, -40, 0);
        for (int y = 0; y < 5; y++)
        {
            for (int x = 0; x < 8; x++)
            {
                Button btn = UguiMaker.newButton("cell" + mCells.Count, board, "public", "white");
                Image img = btn.GetComponent<Image>();
                img.rectTransform.sizeDelta = new Vector2(74, 74);
                // Cell x = 0 sits at -280 and x = 7 at 280; row y = 0 sits at 160 and y = 4 at
                // -160. Cells are 74 units on an 80-unit pitch, leaving 6-unit gaps.
                img.rectTransform.anchoredPosition = new Vector2((x - 3.5f) * 80, (2 - y) * 80);
                // The index is read before mCells.Add and kept in a per-iteration local, so each
                // listener reports its own cell.
                int index = mCells.Count;
                btn.onClick.AddListener(() => OnClkCell(index));
                mCells.Add(img);
                mOwner.Add(0);
            }
        }

        mRole0 = UguiMaker.newButton("role0", transform, "occupyingsquares_sprite", "role0").GetComponent<Image>();
        mRole0.rectTransform.anchoredPosition = new Vector2(-560, -150);
        mRole0.color = gColorChild;
        // Each role button passes its owner code, which is 1 for the child and 2 for the bear.
        mRole0.GetComponent<Button>().onClick.AddListener(() => OnClkRole(1));
        mRole1 = UguiMaker.newButton("role1", transform, "occupyingsquares_sprite", "role1").GetComponent<Image>();
        mRole1.rectTransform.anchoredPosition = new Vector2(560, -150);
        mRole1.color = gColorBear;
        mRole1.GetComponent<Button>().onClick.AddListener(() => OnClkRole(2));

        mClock = UguiMaker.newGameObject("clock", transform).AddComponent<OccupyingSquaresClock>();
        mClock.transform.localPosition = new Vector3(560, 200, 0);
        mClock.Init();
    }

    public void Begin()
    {
        for (int i = 0; i < mCells.Count; i++)
        {
            mOwner[i] = 0;
            mCells[i].color = gColorFree;
        }
        mCanOccupy = true;
        mCanAnswer = false;
        OccupyingSquaresCtl.instance.mSound.PlayTipDefaultAb("tip_occupy", 1, true);
        mClock.Begin();
        // The coroutine is started by name so that StopCoroutine("TBear") in Over can stop it.
        StartCoroutine("TBear");
    }

    /// <summary> 小熊每 1.5 秒占一个空格子 </summary>
    IEnumerator TBear()
    {
        while (mCanOccupy)
        {
            // The bear moves for the first time 1.5 s after Begin. mCanOccupy is checked again
            // after the wait because Over may have run during it.
            yield return new WaitForSeconds(1.5f);
            List<int> free = FreeCells();
            // On a full board the loop keeps waiting until Over clears mCanOccupy.
            if (!mCanOccupy || free.Count == 0)
                continue;
            Occupy(free[Random.Range(0, free.Count)], 2);
        }
    }

    List<int> FreeCells()
    {
        List<int> free = new List<int>();
        for (int i = 0; i < mOwner.Count; i++)
            if (mOwner[i] == 0)
                free.Add(i);
        return free;
    }

    int Count(int owner)
    {
        int n = 0;
        for (int i = 0; i < mOwner.Count; i++)
            if (mOwner[i] == owner)
                n++;
        return n;
    }

    void Occupy(int index, int owner)
    {
        mOwner[index] = owner;
        mCells[index].color = owner == 1 ? gColorChild : gColorBear;
        OccupyingSquaresCtl.instance.mSound.PlayShortDefaultAb(owner == 1 ? "occupy0" : "occupy1", 1);
    }

    void OnClkCell(int index)
    {
        // Already taken cells are ignored, so the child can only claim free squares.
        if (!mCanOccupy || mOwner[index] != 0)
            return;
        Occupy(index, 1);
    }

    /// <summary> 时间到：停止占格，请孩子点出占得多的一方 </summary>
    public void Over()
    {
        mCanOccupy = false;
        StopCoroutine("TBear");
        // A tie is broken by the bear taking one more free square, so one side always has more.
        List<int> free = FreeCells();
        // Example: at 10–10 with 20 cells free, the bear takes the lowest free cell and leads
        // 11–10. On a full board at 20–20, the child's first cell is handed to the bear, giving
        // 19–21.
        if (Count(1) == Count(2) && free.Count > 0)
            Occupy(free[0], 2);
        else if (Count(1) == Count(2) && Count(1) > 0)
            Occupy(mOwner.IndexOf(1), 2);
        mCanAnswer = true;
        OccupyingSquaresCtl.instance.mSound.PlayTipDefaultAb("tip_who_more", 1, true);
    }

    void OnClkRole(int owner)
    {
        if (!mCanAnswer)
            return;
        int other = owner == 1 ? 2 : 1;
        // Counts must be strictly greater, which the tie-break above makes possible for one side.
        if (Count(owner) > Count(other))
        {
            mCanAnswer = false;
            GlobalParam.AddQuesCorrect();
            SoundManager.instance.PlayShort("button_down");
            StartCoroutine(TNext());
        }
        else
        {
            GlobalParam.AddQuesError();
            OccupyingSquaresCtl.instance.mSound.PlayShortDefaultAb("wrong", 1);
            // After a wrong pick, mCanAnswer stays true, so the child can try again after the
            // clicked figure wiggles.
            StartCoroutine(TShake(owner == 1 ? mRole0.transform : mRole1.transform));
        }
    }

    IEnumerator TShake(Transform t)
    {
        // With steps of 0.08, i goes through 13 values. sin(4πi) makes two full swings of ±10
        // degrees, then the angle is reset to zero.
        for (float i = 0; i <= 1; i += 0.08f)
        {
            t.localEulerAngles = new Vector3(0, 0, Mathf.Sin(Mathf.PI * 4 * i) * 10);
            yield return new WaitForSeconds(0.01f);
        }
        t.localEulerAngles = Vector3.zero;
    }

    IEnumerator TNext()
    {
        // A one-second pause lets the correct-click sound play before the star is added and the
        // scene switches.
        yield return new WaitForSeconds(1f);
        TopTitleCtl.instance.AddStar();
        OccupyingSquaresCtl.instance.GotoScene("guanka2");
    }
}
