/*
 * Runs the sorting round. Init builds the background, a draggable basket, four shooters and a
 * looping move sound, and Begin picks the targets and starts a loop that has a random shooter
 * throw every half second. While m_update is set, Update drags the basket horizontally with the
 * mouse. Pressing OK compares the egg count in the basket with the current target: a match
 * advances to the next of three rounds or, after the last, loads guanka3, while a mismatch empties
 * the basket. The flags m_update, m_play_shi and can_click_ok gate dragging, throwing and clicking
 * across these coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/////////////////////////////////////////////////
//  Class:  分类扔鸡蛋
/////////////////////////////////////////////////

public class CatchEggsGuanka2Ctl : MonoBehaviour {

    public Image mOK;
    public Image mTitle;
    private ParticleSystem mFxStar;
    private RawImage mBg;
    public CatchEggsGuanka2Lanzi mLanzi;
    private AudioSource mAudioMove;
    private CatchEggsGuanka2Biddy[] mBiddys = new CatchEggsGuanka2Biddy[5];
    /// <summary>
    /// Pool of egg images shared by all shooters; inactive entries are free for reuse.
    /// </summary>
    private List<Image> mEggs = new List<Image>();
    private Vector2 speed = new Vector2(20, 0);

    //! 当前页面能否扔蛋
    public bool m_update;
    //! 当前时刻是否允许播放小鸡扔蛋
    private bool m_play_shi;
    //! 当前是否允许点击OK按钮
    private bool can_click_ok;
    //! 当前关卡
    private int m_cur_guanka;
    //! 每关数据
    private List<int> guanka_data = new List<int>();

	private void Start () {
    
	}
	
	private void Update () {
        if (!m_update) {
            return;
        }

        // While the button is held, the basket follows the mouse on x only, keeping its y.
        if (Input.GetMouseButton(0)) {
            Vector3 mPos = Common.getMouseLocalPos(transform);
            mLanzi.mRtran.anchoredPosition = new Vector2(mPos.x, mLanzi.mRtran.anchoredPosition.y);
            if (!mAudioMove.isPlaying) {
                mAudioMove.Play();
            }
        } 
        if (Input.GetMouseButtonUp(0)) {
            mAudioMove.Stop();
        }
    }

    //=============================================
    public void Init() {
        // Built only on the first call; later calls just reset the flags.
        if (null == mBg) {
            mBg = UguiMaker.newRawImage("mBg", transform, "catcheggs_texture", "bg2");
            mBg.rectTransform.sizeDelta = new Vector2(1734, 960);
            mLanzi = UguiMaker.newGameObject("mLanzi", transform).AddComponent<CatchEggsGuanka2Lanzi>();
            mLanzi.Init();
            mLanzi.mRtran.anchoredPosition = new Vector2(0, -307);
            // Created after the basket, so as a later sibling it draws over it.
            Image mjiazi = UguiMaker.newImage("jiazi", transform, "catcheggs_sprite", "guanka2_jiazi");
  
            List<Vector3> poss = Common.PosSortByWidth(Common.gWidth, 4, 134);
            for (int i=0; i<4; ++i) {
                mBiddys[i] = UguiMaker.newGameObject("biddy" + i, transform).AddComponent<CatchEggsGuanka2Biddy>();
                mBiddys[i].Init();
                mBiddys[i].mRtran.anchoredPosition3D = poss[i];
            }
 
            mAudioMove = gameObject.AddComponent<AudioSource>();
            mAudioMove.clip = ResManager.GetClip("catcheggs_sound", "沙沙声");
            mAudioMove.loop = true;

        }
        m_play_shi = true;
        m_update = true;
    }

    public void Begin() {
        m_cur_guanka = 0;

        guanka_data = Common.GetMutexValue(1, 9, 2);
        guanka_data.Add(10);
        guanka_data = Common.BreakRank<int>(guanka_data);     

        can_click_ok = true;

        // Indices 0 to 2 must exist for the three rounds; the same values are handed to
        // CatchEggsGuanka3Ctl.
        CatchEggsGuanka3Ctl.g_data_num0 = guanka_data[0];
        CatchEggsGuanka3Ctl.g_data_num1 = guanka_data[1];
        CatchEggsGuanka3Ctl.g_data_num2 = guanka_data[2];
        StartCoroutine("TBegin");
    }

    IEnumerator TBegin() {
        CatchEggsCtl.instance.mSound.PlayTipDefaultAb("tip接鸡蛋咯" + ApkInfo.GetTipsLastName());
        ShowOKBtn(true);

        // Two entries of each, so type 0 and type 1 are equally likely.
        List<int> temp = new List<int>() { 0,0,1,1 };

        while (true) {
            // While throwing is paused the loop polls every half second; it never ends by itself.
            if (!m_play_shi) {
                yield return new WaitForSeconds(0.5f);
                continue;
            }

            // 1000 is a multiple of 4, so the modulo spreads evenly over 0 to 3, e.g. 537 % 4 = 1
            // picks temp[1] = 0; a shooter still busy ignores Shoot, so that tick throws nothing.
            int type = temp[Random.Range(0, 1000) % 4];
            CatchEggsGuanka2Biddy script = mBiddys[Random.Range(0, 1000)%4];
            script.Shoot(type);
            //! 0.5秒扔一个蛋
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Returns the first inactive pooled image or creates and registers a new one; the caller
    /// activates, reparents and sets its sprite.
    /// </summary>
    public Image GetFreeEgg() {
        Image obj = null;
        for (int i=0; i<mEggs.Count; ++i) {
            if (!mEggs[i].gameObject.activeSelf) {
                obj = mEggs[i];
                break;
            }
        }

        if (null == obj) {
            obj = UguiMaker.newImage("egg", transform, "catcheggs_sprite", "guanka2_egg");
            mEggs.Add(obj);
        }
        return obj;
    }

    /// <summary>
    /// Blocks dragging for one second; InvokePlayUpdate restores it.
    /// </summary>
    public void PushUpdate() {
        m_update = false;
        Invoke("InvokePlayUpdate", 1f);
    }

    public void InvokePlayUpdate() {
        m_update = true;
    }

    public void KillEgg(int type, Image egg) {
        StartCoroutine(TKillEgg(type, egg));
    }

    //! type:0-蛋；1-shi
    IEnumerator TKillEgg(int type, Image egg) {
        // Index 1 puts the broken egg just above the background, the first child made in Init, and
        // below the later siblings such as the basket and shooters.
        egg.transform.SetParent(transform);
        egg.transform.SetSiblingIndex(1);
        if (type == 0) {
            egg.sprite = ResManager.GetSprite("catcheggs_sprite", "guanka2_egg1");
            
            // The break sound is skipped while dragging is paused.
            if (m_update) {
                CatchEggsCtl.instance.mSound.PlayShortDefaultAb("ef打鸡蛋2");
            }

        } else {
            CatchEggsCtl.instance.mSound.PlayShortDefaultAb("碰撞", 0.8f);
            egg.sprite = ResManager.GetSprite("catcheggs_sprite", "guanka2_shi1");
        }
        egg.SetNativeSize();
        yield return new WaitForSeconds(0.5f);

        // Ten fade steps to transparent; deactivating returns the egg to the pool, and the color
        // reset makes the next use start opaque.
        for (float i=0; i<1; i+=0.1f) {
            egg.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), i);
            yield return new WaitForSeconds(0.01f);
        }
        egg.gameObject.SetActive(false);
        egg.color = Color.white;
    }

    /// <summary>
    /// Lights the first dim icon in name order and stops at the first missing name, e.g. with icons
    /// 0 to 4 and 0 to 2 lit it lights 3; when all are lit it changes nothing.
    /// </summary>
    public void LightTitleEgg() {
        for (int i=0; i<10; ++i) {
            Transform t = mTitle.transform.Find("" + i);
            if (null == t) {
                break;
            }
            Image img = t.gameObject.GetComponent<Image>();
            if (img.color.a > 0.5f) {
                continue;
            }
            img.color = new Color(1, 1, 1, 1);
            break;
        }
    }

    /// <summary>
    /// Dims every icon back to 0.3 alpha, skipping missing names instead of stopping.
    /// </summary>
    public void BlackTitleEgg() {
        for (int i=0; i<10; ++i) {
            Transform t = mTitle.transform.Find("" + i);
            if (null == t) {
                continue;
            }
            Image img = t.gameObject.GetComponent<Image>();
            img.color = new Color(1, 1, 1, 0.3f);
        }
    }


    public void ShowOKBtn(bool isShow) {
        // The button and its listeners are created once and reused.
        if (null == mOK) {
            mOK = UguiMaker.newImage("mOK", transform, "catcheggs_sprite", "btn_ok_up", true);
            EventTriggerListener.Get(mOK.gameObject).onDown = OnClkDown;
            EventTriggerListener.Get(mOK.gameObject).onUp = OnClkUp;
        }

        // Needs guanka_data filled, so Begin must run first; the hide animation destroys mTitle,
        // so each show rebuilds it for the current round's target.
        if (null == mTitle) {
            mTitle = UguiMaker.newImage("mTitle", mOK.transform, "catcheggs_sprite", "guanka2_title");
            mTitle.type = Image.Type.Sliced;

            // Icons are 35 apart and centred: for a target of 5, firstX is -70, giving -70, -35,
            // 0, 35, 70, and the title is 210 wide with its centre at 70+105 = 175.
            float width = 35f;
            float firstX = (guanka_data[m_cur_guanka] - 1) * width * -0.5f;
            for (int i=0; i<guanka_data[m_cur_guanka]; ++i) {
                Image img = UguiMaker.newImage("" + i, mTitle.transform, "catcheggs_sprite", "guanka2_egg");
                img.transform.localScale = new Vector3(0.35f, 0.35f, 1);
                img.color = new Color(1, 1, 1, 0.3f);
                img.rectTransform.anchoredPosition = new Vector2(firstX + width * i, 0);
            }

            mTitle.rectTransform.sizeDelta = new Vector2((guanka_data[m_cur_guanka] + 1) * width, 60);
            mTitle.rectTransform.anchoredPosition = new Vector2(70f + mTitle.rectTransform.sizeDelta.x * 0.5f, -30);
        }
        mOK.sprite = ResManager.GetSprite("catcheggs_sprite", "btn_ok_up");
        StartCoroutine(TShowOKBtn(isShow));
    }

    public void OnClkDown(GameObject go) {
        if (!can_click_ok) {
            return;
        }
        mOK.sprite = ResManager.GetSprite("catcheggs_sprite", "btn_ok_down");
        CatchEggsCtl.instance.mSound.PlayShort("button_down");
        // Pressing stops the basket from following the mouse until the result coroutine turns
        // dragging back on.
        m_update = false;
    }

    public void OnClkUp(GameObject go) {
        if (!can_click_ok) {
            return;
        }
        CatchEggsCtl.instance.mSound.PlayShort("button_up");
        mOK.sprite = ResManager.GetSprite("catcheggs_sprite", "btn_ok_up");
        //! 根据鸡蛋数判断
        StartCoroutine("TOnClkUp");
    }

    IEnumerator TOnClkUp() {
        // Cleared first so further presses are ignored until the result is handled.
        can_click_ok = false;
        //! 答对了
        if (mLanzi.mRtranSpace.childCount == guanka_data[m_cur_guanka]) {
            GlobalParam.AddQuesCorrect();
            m_play_shi = false;
            // The star effect is instantiated once and replayed on later correct answers.
            if (null == mFxStar) {
                mFxStar = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFxStar.gameObject, mOK.transform, "mFxStar");
            }
            mFxStar.Play();
            CatchEggsCtl.instance.mSound.PlayShort("正确按钮喷发星星");
            yield return new WaitForSeconds(2);
 
            // Rounds 0 and 1 advance; a correct answer in round 2 ends the level.
            if (m_cur_guanka < 2) {
                ShowOKBtn(false);

                // Speed grows by 2 per step, so from x 0 the basket passes 1000 once n(n-1)
                // exceeds 1000, about 33 steps.
                Vector2 speed = Vector2.zero;
                while (mLanzi.mRtran.anchoredPosition.x < 1000) {
                    mLanzi.mRtran.anchoredPosition += speed;
                    speed.x += 2f;
                    yield return new WaitForSeconds(0.01f);
                }
                mLanzi.CleanEgg();
                ++m_cur_guanka;
                yield return new WaitForSeconds(1);
                // Rebuilds the title for the new target while the basket eases back from x 800 to
                // 0 at y -307 in about 34 steps.
                ShowOKBtn(true);
                for (float i=0; i<1; i+=0.03f) {
                    mLanzi.mRtran.anchoredPosition = Vector3.Lerp(new Vector3(800, -307, 0), new Vector3(0, -307, 0), Mathf.Sin(Mathf.PI/2 * i));
                    yield return new WaitForSeconds(0.01f);
                }

                // Throwing, clicking and dragging resume only once the basket is back in place.
                m_play_shi = true;
                can_click_ok = true;
                m_update = true;

            } else {
                TopTitleCtl.instance.AddStar();
                CatchEggsCtl.instance.GotoScene("guanka3");
            }

        } else { //! 答错了
            // A wrong answer empties the basket and dims all icons; throwing keeps running, and
            // clicking and dragging return after two seconds.
            GlobalParam.AddQuesError();
            CatchEggsCtl.instance.mSound.PlayShort("按钮点击错误");
            CatchEggsCtl.instance.mSound.PlayTipDefaultAb("tip不对哦仔细想想" + ApkInfo.GetTipsLastName(), 1f, false);
            mLanzi.CleanEgg();
            BlackTitleEgg();
            yield return new WaitForSeconds(2);
            can_click_ok = true;
            m_update = true;
        }
    }

    IEnumerator TShowOKBtn(bool isShow) {
        // The hidden pose is 100 below the bottom edge and the shown pose 70 above it, both 70 in
        // from the left edge.
        Vector3 pos0 = new Vector3(Common.gWidth * -0.5f + 70f, Common.gHeight * -0.5f - 100, 0);
        Vector3 pos1 = new Vector3(Common.gWidth * -0.5f + 70f, Common.gHeight * -0.5f + 70, 0);
        if (isShow) {
            CatchEggsCtl.instance.mSound.PlayShort("素材出现通用音效");
            can_click_ok = true;
            for (float i=0; i<1; i+=0.08f) {
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI/2 * i));
                yield return new WaitForSeconds(0.01f);
            }
            mOK.rectTransform.anchoredPosition3D = pos1;
        } else {
            CatchEggsCtl.instance.mSound.PlayShort("素材出去通用");
            for (float i=0; i<1; i+=0.08f) {
                // sin(π/2·i+π/2) is cos(π/2·i), so the weight falls from 1 toward 0 and the button
                // accelerates down from the shown pose.
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI/2 * i + Mathf.PI/2));
                yield return new WaitForSeconds(0.01f);
            }
            mOK.rectTransform.anchoredPosition3D = pos0;
            Destroy(mTitle.gameObject);
        }
    }
}
