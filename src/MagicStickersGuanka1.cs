/*
 * Runs one sticker-matching round for ids 13 to 22: Start builds the background, places a station
 * for each chosen id and lines up the matching options in a tray that slides up from below the
 * screen. Update drags options between the tray and the stations, and each station's mMapOption
 * records the one option it holds. The OK button passes only when every station holds the option
 * with its own id. On success, input stops, the stickers hop and turn into drifting clouds, a star
 * is awarded, and round 2 starts after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class MagicStickersGuanka1 : MonoBehaviour
{
    private Image mOK;
    private MagicStickersFrame mFrame;
    private List<MagicStickersStation> mlistStation = new List<MagicStickersStation>();
    private List<MagicStickersOption> mlistOption = new List<MagicStickersOption>();
    private MagicStickersOption mSelect;
    /// <summary>
    /// Gates all drag input in Update; it is cleared once the answer is correct, so stickers cannot
    /// be moved during the ending.
    /// </summary>
    bool m_update = true;
    void Start()
    {
        RawImage mBg = UguiMaker.newRawImage("mBg", transform, "magicstickers_texture", "bg1");
        mFrame = UguiMaker.newGameObject("mFrame", transform).AddComponent<MagicStickersFrame>();

        List<Vector3> listPos;
        List<Vector3> listPosGet = new List<Vector3>();
        listPosGet.Add(new Vector3(-506f, 236, 0));
        listPosGet.Add(new Vector3(-205, 193, 0));
        listPosGet.Add(new Vector3(-140f, -92, 0));
        listPosGet.Add(new Vector3(291, 223, 0));
        listPosGet.Add(new Vector3(26, 164, 0));
        listPosGet.Add(new Vector3(493, -110, 0));
        listPosGet.Add(new Vector3(151, -134, 0));
        listPosGet.Add(new Vector3(-529, -155, 0));
        listPosGet.Add(new Vector3(-416, 30, 0));
        listPosGet.Add(new Vector3(291, 12, 0));
        // Stations index listPos by id minus 13, so id 13 takes the first entry and id 22 the
        // tenth; the ten entries cover the whole id range.
        listPos = Common.BreakRank(listPosGet);
        // listId decides which ids from 13 to 22 appear; ids not in it are skipped below, and
        // their positions go unused.
        List<int> listId = Common.GetMutexValue(13, 22, 6);
        //缩放值
        Dictionary<int, float> dicScale = new Dictionary<int, float>();
        dicScale.Add(13, 0.85f);
        dicScale.Add(14, 0.85f);
        dicScale.Add(15, 0.83f);
        dicScale.Add(16, 0.85f);
        dicScale.Add(17, 0.85f);
        dicScale.Add(18, 0.85f);
        dicScale.Add(19, 0.85f);
        dicScale.Add(20, 0.85f);
        dicScale.Add(21, 0.85f);
        dicScale.Add(22, 0.85f);
        for (int i = 13; i <= 22; i++) {

            if (listId.Contains(i) == false){ continue; }
            Vector3 target = Vector3.one;
            MagicStickersStation mStation = MagicStickersStation.Create(i, transform).Init(i, target);
            MagicStickersOption mOption = MagicStickersOption.Create(i, transform).Init(i, target, dicScale[i]);

            mlistStation.Add(mStation);
            mlistOption.Add(mOption);

            // Index 1 sits just after the background, so stations draw above it but beneath the
            // tray and the stickers.
            mStation.transform.SetSiblingIndex(1);
            mOption.transform.SetAsLastSibling();

            mStation.transform.localPosition = listPos[i - 13];
        }
        // Init reparents every option into the tray and sets its mResetPos, so it must run after
        // all options exist; id 2 takes the shorter tray layout.
        mFrame.Init(2, mlistOption);
        // The tray starts 220 below the bottom edge and rises over one second until its centre
        // sits on that edge.
        mFrame.transform.localPosition = new Vector3(0, Common.gHeight * -0.5f - 220, 0);
        mFrame.transform.DOLocalMoveY(Common.gHeight * -0.5f, 1);
        MagicStickersCtl.Get().mSound.PlayShort("素材出现通用音效");
        mOK = UguiMaker.newImage("mOK", transform, "public", "checkup");
        mOK.rectTransform.pivot = new Vector2(0.5f, 0);
        EventTriggerListener ETL_mOK = EventTriggerListener.Get(mOK.gameObject);
        ETL_mOK.onUp = OKUp;
        ETL_mOK.onDown = OKDown;
        StartCoroutine(TOKShow());
        MagicStickersCtl.Get().mSound.PlayTipDefaultAb("天上的云彩会变魔术，会变成各种各样的动物。它们是什么动物呢，找出动物贴在对应的云朵上吧！");
    }

    void Update()
    {
        if (m_update == false)
            return;
        // On press, the first hit carrying MagicStickersOption is taken, so the hit order decides
        // which sticker wins when stickers overlap.
        if (Input.GetMouseButtonDown(0))
        {
            mSelect = null;
            RaycastHit[] RaycastHits = Common.getMouseRayHits();
            foreach (RaycastHit hit in RaycastHits)
            {
               
                if (null == mSelect)
                    mSelect = hit.collider.gameObject.GetComponent<MagicStickersOption>();
            }
            if (null != mSelect)
            {
                // A lifted sticker leaves the tray, returns to full size and is drawn above
                // everything else while dragged.
                mSelect.transform.SetParent(transform);
                mSelect.transform.localScale = Vector3.one;
                mSelect.transform.SetAsLastSibling();
                bool find = false;
                // Peeling a sticker off a station frees that station, so a later check sees it as
                // empty.
                for (int i = 0; i < mlistStation.Count; i++)
                {
                    if (mSelect == mlistStation[i].mMapOption)
                    {
                        find = true;
                        mlistStation[i].mMapOption = null;
                        MagicStickersCtl.Get().mSound.PlayShort("magicstickers_sound", "胶纸_撕");
                    }
                }
                if (!find)
                {
                    MagicStickersCtl.Get().mSound.PlayShort("select0");
                }
            }
        }
        else if(Input.GetMouseButton(0)&& mSelect != null)
        {
            // The held-button branch only runs on frames after the press, because the press frame
            // takes the first branch.
            mSelect.transform.localPosition = Common.getMouseLocalPos(transform);
        }
        else if (Input.GetMouseButtonUp(0) && mSelect != null)
        {
            // On release, the first hit with a MagicStickersStation is the drop target. mSelect
            // stays set, but both later branches need the button, so it is inert until the next
            // press replaces it.
            MagicStickersStation mHitStation = null;
            RaycastHit[] hits = Common.getMouseRayHits();
            if (hits.Length >= 1)
            {
                foreach (RaycastHit hit in hits)
                {
                    if (null == mHitStation)
                        mHitStation = hit.collider.gameObject.GetComponent<MagicStickersStation>();
                }
            }

            // With no station under the pointer, the sticker tweens back to its tray slot and
            // shrinks to tray scale.
            if (null == mHitStation)
            {
                mSelect.transform.SetParent(mFrame.mImg.transform);
                mSelect.transform.DOLocalMove(mSelect.mResetPos, 0.5f);
                mSelect.transform.localScale = mSelect.m_small_scale * Vector3.one;
                MagicStickersCtl.Get().mSound.PlayShort("move_reset");
            }
            else
            {
                mSelect.transform.localPosition = mHitStation.transform.localPosition;
                // A station holds only one sticker, so any occupant goes back to the tray first.
                // Dropping a sticker on the station it came from just re-maps it, since pick-up
                // already cleared that station.
                if (null != mHitStation.mMapOption)
                {
                    mHitStation.mMapOption.transform.SetParent(mFrame.mImg.transform);
                    mHitStation.mMapOption.transform.DOLocalMove(mHitStation.mMapOption.mResetPos, 0.5f);
                    mHitStation.mMapOption.transform.localScale = mHitStation.mMapOption.m_small_scale * Vector3.one;
                }
                mHitStation.mMapOption = mSelect;
                MagicStickersCtl.Get().mSound.PlayShort("magicstickers_sound", "胶纸_贴");
            }

        }
    }

    void OKUp(GameObject obj)
    {
        mOK.sprite = ResManager.GetSprite("public", "checkup");
        MagicStickersCtl.Get().mSound.PlayShort("button_up");

        // Any empty station or any mismatched id fails the check; with no stations the loop never
        // clears the flag.
        bool correct = true;
        for (int i = 0; i < mlistStation.Count; i++)
        {
            if (null == mlistStation[i].mMapOption)
            {
                correct = false;
            }
            else if (mlistStation[i].m_id != mlistStation[i].mMapOption.m_id)
            {
                correct = false;
            }
        }
        if (correct)
        {
            GlobalParam.AddQuesCorrect();
            // Stopping input and the button's raycasts keeps the player from dragging or pressing
            // again during the ending.
            m_update = false;
            mOK.raycastTarget = false;
            StartCoroutine(TOKCorrect());
            MagicStickersCtl.Get().mSound.PlayTipDefaultAb("贴得很好！继续加油！");
        }
        else
        {
            GlobalParam.AddQuesError();
            StartCoroutine(TOKError());
            MagicStickersCtl.Get().mSound.PlayTipDefaultAb("贴得有点不对哦，你再试试吧！");
        }
    }

    void OKDown(GameObject obj)
    {
        mOK.sprite = ResManager.GetSprite("public", "checkdown");
        MagicStickersCtl.Get().mSound.PlayShort("button_down");
    }
    IEnumerator TOKShow()
    {
        Vector2 pos0 = new Vector2(Common.gWidth * 0.5f - 50, Common.gHeight * -0.5f - 90);
        // pos1 is 50 in from the right edge and 10 above the bottom edge; with the bottom pivot,
        // the button rests there.
        Vector2 pos1 = new Vector2(Common.gWidth * 0.5f - 50, Common.gHeight * -0.5f + 10);
        for (float i = 0; i < 1; i += 0.08f)
        {
            mOK.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2));
            yield return 1;
        }
        mOK.rectTransform.anchoredPosition = pos1;
    }
    IEnumerator TOKHide()
    {
        Vector2 pos0 = new Vector2(Common.gWidth * 0.5f - 50, Common.gHeight * -0.5f - 90);
        Vector2 pos1 = new Vector2(Common.gWidth * 0.5f - 50, Common.gHeight * -0.5f + 10);
        for (float i = 0; i < 1; i += 0.1f)
        {
            mOK.rectTransform.anchoredPosition = Vector2.Lerp(pos1, pos0, i);
            yield return 1;
        }
        mOK.rectTransform.anchoredPosition = pos0;
    }
    IEnumerator TOKError()
    {
        for (float i = 0; i < 1; i += 0.08f)
        {
            // Swings up to 15 degrees each way; i rises 0.08 per frame, so the shake lasts about
            // 13 frames before the angle resets to zero.
            mOK.rectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(6 * 2 * Mathf.PI * i) * 15);
            yield return 1;
        }
        mOK.rectTransform.localEulerAngles = Vector3.zero;
    }
    IEnumerator TOKCorrect()
    {
        UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star1"), mOK.transform, "effect_star1",
            Vector3.zero).GetComponent<ParticleSystem>().Play();
        MagicStickersCtl.Get().mSound.PlayShort("正确按钮喷发星星");
        // The tray drops back to 220 below the bottom edge, where it started.
        mFrame.transform.DOLocalMoveY(Common.gHeight * -0.5f - 220, 1);
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(TOKHide());
        for (int i = 0; i < mlistStation.Count; i++)
            mlistStation[i].gameObject.SetActive(false);
        for (int i = 0; i < mlistOption.Count; i++)
            mlistOption[i].mResetPos = mlistOption[i].transform.localPosition;
        MagicStickersCtl.Get().mSound.PlayShort("按钮点击正确");
        for (float i = 0; i < 1; i += 0.07f)
        {
            // Hop height follows sin(pi*i): 0 at the start, 80 at i = 0.5, and near 0 again after
            // about 15 frames.
            Vector3 offset = new Vector3(0, Mathf.Sin(Mathf.PI * i) * 80, 0);
            for (int j = 0; j < mlistOption.Count; j++)
            {
                mlistOption[j].transform.localPosition = mlistOption[j].mResetPos + offset;
            }
            yield return null;
        }
        for (int j = 0; j < mlistOption.Count; j++)
        {
            mlistOption[j].transform.DOScale(Vector3.zero, 0.4f);
        }
        yield return new WaitForSeconds(0.4f);
        for (int j = 0; j < mlistOption.Count; j++)
        {
            // Random.Range(0,1000) % 4 picks one of four yun sprites; SetNativeSize replaces the
            // sticker's size with the cloud's own.
            mlistOption[j].mImg.sprite = ResManager.GetSprite("magicstickers_sprite", "yun" + UnityEngine.Random.Range(0, 1000) % 4);
            mlistOption[j].mImg.SetNativeSize();
            mlistOption[j].transform.DOScale(Vector3.one, 0.6f);
            // From here mResetPos holds a per-frame horizontal step of 2 to 8 units, signed by
            // whether a random number is even, and the drift loop uses it.
            mlistOption[j].mResetPos = new Vector3(UnityEngine.Random.Range(2f, 8f) * (UnityEngine.Random.Range(0, 1000) % 2 == 0 ? 1 : -1), 0, 0);
        }
        yield return new WaitForSeconds(1f);
        TopTitleCtl.instance.AddStar();
        // The drift loop below never exits, so the switch to the next round is scheduled before
        // it.
        Invoke("NextGame", 4f);
        //进行匀速飘动
        while (true)
        {
            float mindis = 9999;
            for(int i=0;i<mlistOption.Count;i++)
            {
                MagicStickersOption option = mlistOption[i];
                // Each frame adds the step, so drift speed depends on the frame rate.
                option.transform.localPosition += option.mResetPos;
                if (mindis > Mathf.Abs(option.mRtran.anchoredPosition.x))
                    mindis = Mathf.Abs(option.mRtran.anchoredPosition.x);
            }
            yield return 1;
        }
    }
    void NextGame()
    {
        MagicStickersCtl.Get().StartGuanka(2);
    }
}
