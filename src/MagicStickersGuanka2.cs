/*
 * Runs a garden sticker round for ids 7 to 12, with the same drag, drop and check flow as
 * MagicStickersGuanka1. Start anchors the background to the bottom of the screen, places a station
 * for each chosen id relative to it, and lowers a tray of options from above. Update moves
 * stickers between the tray and the stations, and each station holds at most one through
 * mMapOption. When every station holds the option with its own id, input stops, butterflies are
 * sent toward the stickers, a star is added, and the game-over screen opens with the controller's
 * Reset as its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class MagicStickersGuanka2 : MonoBehaviour
{
    private Image mOK;
    private MagicStickersFrame mFrame;
    private List<MagicStickersStation> mlistStation = new List<MagicStickersStation>();
    private List<MagicStickersOption> mlistOption = new List<MagicStickersOption>();
    private MagicStickersOption mSelect;
    bool m_update = true;
    void Start()
    {
        RawImage mBg = UguiMaker.newRawImage("mBg", transform, "magicstickers_texture", "bg2");
        // The y is half the image height minus half the screen height, so the image's bottom edge
        // meets the screen's bottom edge; a 600-tall image on a 768-tall screen lands at 300 - 384
        // = -84.
        mBg.transform.localPosition = new Vector3(0f,mBg.rectTransform.sizeDelta.y*0.5f-Common.gHeight*0.5f,0f);
        mFrame = UguiMaker.newGameObject("mFrame", transform).AddComponent<MagicStickersFrame>();
        //配置位置
        Dictionary<int, Vector3> dicPos = new Dictionary<int, Vector3>();
        dicPos.Add(7, new Vector3(492f, -219, 0));
        dicPos.Add(8, new Vector3(-76f, -330, 0));
        dicPos.Add(9, new Vector3(-428, 40, 0));
        dicPos.Add(10, new Vector3(86, -185, 0));
        dicPos.Add(11, new Vector3(-456, 136, 0));
        dicPos.Add(12, new Vector3(-495, -128, 0));
        // listId decides which of ids 7 to 12 appear; dicPos and dicScale need a key for every id
        // in that range.
        List<int> listId = Common.GetMutexValue(7, 12, 4);
        //缩放值
        Dictionary<int, float> dicScale = new Dictionary<int, float>();
        dicScale.Add(7, 1f);
        dicScale.Add(8, 1f);
        dicScale.Add(9, 0.9f);
        dicScale.Add(10, 0.7f);
        dicScale.Add(11, 1f);
        dicScale.Add(12, 1f);
        for (int i =7; i <= 12; i++)
        {
            if (listId.Contains(i) == false) continue;
            Vector3 target = Vector3.one;
            MagicStickersStation mStation = MagicStickersStation.Create(i, transform).Init(i, target);
            MagicStickersOption mOption = MagicStickersOption.Create(i, transform).Init(i, target, dicScale[i]);
            mlistStation.Add(mStation);
            mlistOption.Add(mOption);
            // Index 1 keeps stations just above the background and beneath the tray and the
            // stickers.
            mStation.transform.SetSiblingIndex(1);
            mOption.transform.SetAsLastSibling();
            mStation.transform.localPosition = dicPos[i]+mBg.transform.localPosition;
        }

        // Id 0 gives the taller tray, with its image 110 below the frame object's origin.
        mFrame.Init(0,mlistOption);
        // The tray enters from 220 above the top edge and stops 80 below it.
        mFrame.transform.localPosition = new Vector3(0, Common.gHeight * 0.5f + 220, 0);
        mFrame.transform.DOLocalMoveY(Common.gHeight * 0.5f - 80, 1);
        MagicStickersCtl.Get().mSound.PlayShort("素材出现通用音效");
        mOK = UguiMaker.newImage("mOK", transform, "public", "checkup");
        mOK.rectTransform.pivot = new Vector2(0.5f, 0);
        EventTriggerListener ETL_mOK = EventTriggerListener.Get(mOK.gameObject);
        ETL_mOK.onUp = OKUp;
        ETL_mOK.onDown = OKDown;
        StartCoroutine(TOKShow());
        MagicStickersCtl.Get().mSound.PlayTipDefaultAb("女巫的花园里都有那些花呢？你来贴一贴吧!");
    }

    void Update()
    {
        if (m_update == false)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            // Each press clears the previous selection and takes the first hit carrying
            // MagicStickersOption.
            mSelect = null;
            RaycastHit[] RaycastHits = Common.getMouseRayHits();
            foreach (RaycastHit hit in RaycastHits)
            {

                if (null == mSelect)
                    mSelect = hit.collider.gameObject.GetComponent<MagicStickersOption>();
            }
            if (null != mSelect)
            {
                // The lifted sticker leaves the tray at full size and draws on top while dragged.
                mSelect.transform.SetParent(transform);
                mSelect.transform.localScale = Vector3.one;
                mSelect.transform.SetAsLastSibling();
                bool find = false;
                // Peeling from a station clears that station's mapping, so the check sees it as
                // empty until something is dropped there.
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
        else if (Input.GetMouseButton(0) && mSelect != null)
        {
            // Follows the pointer in this object's local space, the same space the stations are
            // placed in.
            mSelect.transform.localPosition = Common.getMouseLocalPos(transform);
        }
        else if (Input.GetMouseButtonUp(0) && mSelect != null)
        {
            // On release, the first hit carrying MagicStickersStation is the drop target.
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

            // With no station hit, the sticker tweens back to the slot the tray gave it, at tray
            // scale.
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
                // A station keeps only one sticker, so a current occupant is returned to the tray
                // before the new one is mapped.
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

        // The round passes only if no station is empty and every mapped option's id equals its
        // station's id.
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
            // Input and the button's raycasts are turned off so nothing moves or re-checks during
            // the ending.
            m_update = false;
            mOK.raycastTarget = false;
            StartCoroutine(TOKCorrect());
            MagicStickersCtl.Get().mSound.PlayTipDefaultAb("贴得很好，给自己点个赞吧！");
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
        // The button sits 100 in from the right edge; pos0 is 10 above the top edge and pos1 is
        // 250 below it.
        Vector2 pos0 = new Vector2(Common.gWidth * 0.5f - 100, Common.gHeight * 0.5f + 10);
        Vector2 pos1 = new Vector2(Common.gWidth * 0.5f - 100, Common.gHeight * 0.5f - 250);
        for (float i = 0; i < 1; i += 0.08f)
        {
            mOK.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2));
            yield return 1;
        }
        mOK.rectTransform.anchoredPosition = pos1;
    }
    IEnumerator TOKHide()
    {
        Vector2 pos0 = new Vector2(Common.gWidth * 0.5f - 100, Common.gHeight * 0.5f + 10);
        Vector2 pos1 = new Vector2(Common.gWidth * 0.5f - 100, Common.gHeight * 0.5f - 250);
        for (float i = 0; i < 1; i += 0.1f)
        {
            // About ten frames move the button back up past the top edge, then it is pinned to
            // pos0.
            mOK.rectTransform.anchoredPosition = Vector2.Lerp(pos1, pos0, i);
            yield return 1;
        }
        mOK.rectTransform.anchoredPosition = pos0;
    }
    IEnumerator TOKError()
    {
        for (float i = 0; i < 1; i += 0.08f)
        {
            // Swings up to 15 degrees each way for about 13 frames, then the angle resets.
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
        // The tray rises back to 220 above the top edge, where it entered.
        mFrame.transform.DOLocalMoveY(Common.gHeight * 0.5f + 220, 1);
        yield return new WaitForSeconds(2f);
        StartCoroutine(TOKHide());

        for (int i = 0; i < mlistStation.Count; i++)
            mlistStation[i].gameObject.SetActive(false);

        Transform[] butterfly=new Transform[mlistOption.Count];
        for(int i=0;i<mlistOption.Count;i++)
        {
            MagicStickersOption op = mlistOption[i];
            // Ids 12 and 9 use butterfly_2, entering from beyond the left edge at a random height
            // from -200 to 599. All other ids use butterfly_1, entering from below the bottom edge
            // at a random x in the right half.
            if (op.m_id == 12 || op.m_id == 9)
            {
                GameObject pre = ResManager.GetPrefab("monkeylearntime_prefab", "butterfly_2");
                Vector3 from = new Vector3(Common.gWidth * -0.5f - 200, UnityEngine.Random.Range(-200, 600), 0);
                Vector3 to = op.transform.localPosition + new Vector3(0, 50, 0);
                UguiMaker.InitGameObj(pre, transform, "butterfly_2", from, Vector3.one);
                // The tween time is distance / 200, so the speed is 200 units per second; 1000
                // units takes 5 seconds. The target is 50 above the sticker.
                pre.transform.DOLocalMove(to, Vector3.Distance(from, to) / 200);
                pre.transform.Find("spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "animation", true);
            }
            else
            {
                GameObject pre = ResManager.GetPrefab("monkeylearntime_prefab", "butterfly_1");
                Vector3 from = new Vector3(UnityEngine.Random.Range(0,Common.gWidth*0.5f), Common.gHeight * -0.5f - 200, 0);
                Vector3 to = op.transform.localPosition + new Vector3(0, 50, 0);
                UguiMaker.InitGameObj(pre, transform, "butterfly_1", from, Vector3.one);
                pre.transform.DOLocalMove(to, Vector3.Distance(from, to) / 200);
                pre.transform.Find("spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "animation", true);
            }

        }

        TopTitleCtl.instance.AddStar();
        yield return new WaitForSeconds(5f);
        // After five seconds the game-over screen opens, with the controller's Reset as its
        // callback.
        GameOverCtl.GetInstance().Show(2, MagicStickersCtl.Get().Reset);
    }
}
