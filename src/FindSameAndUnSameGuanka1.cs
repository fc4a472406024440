/*
 * Level 1: three animals from one group appear on stage, an audience camera takes a photo of one
 * of them, and the child must select the matching animal and press a button. Start runs one round
 * and consumes one group index from the controller's m_spineIndex. ClkAnimal records the selection
 * and shows a spotlight with a bouncing marker. TClkBtn, started when the button is released,
 * checks the selection against the photo frame's name. After the second correct round it starts
 * level 2; otherwise it clears the stage and runs Start again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FindSameAndUnSameGuanka1 : MonoBehaviour
{
    /// <summary>
    /// Three groups of three spine prefab names. The controller's m_spineIndex chooses the group,
    /// and the group's order is shuffled in place each round.
    /// </summary>
    private List<List<string>> m_spineNames = new List<List<string>>() {
    new List<string>() { "spine_frog2", "spine_frog3", "spine_frog7" },
    new List<string>() { "spine_horse1", "spine_horse2", "spine_horse3" },
    new List<string>() { "spine_panda1", "spine_panda2", "spine_panda3" }
    };
    #region var
    private List<FindSameAndUnSameAnimal> mAnimals = new List<FindSameAndUnSameAnimal>();
    private Transform mTranFront, mTranWutai, mTranBack;
    private Transform mGuanzhong;
    private RawImage mPhotoFrame;
    private Image mBtn;
    /// <summary>
    /// The submit button's hidden and shown positions share an x near the right screen edge and
    /// differ only in y: 70 units below or above the bottom edge.
    /// </summary>
    private Vector3 mBtnHide = new Vector3(Common.gWidth * 0.5f - 80, Common.gHeight * -0.5f - 70);
    private Vector3 mBtnShow = new Vector3(Common.gWidth * 0.5f - 80, Common.gHeight * -0.5f + 70);
    private ParticleSystem mfx;
    /// <summary>
    /// Lazily creates and plays the selection particle the first time it is read.
    /// </summary>
    public ParticleSystem mFx
    {
        get
        {
            if (null == mfx)
            {
                mfx = ResManager.GetPrefab("findsameandunsame_prefab", "fx_select_particle").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFx.gameObject, this.transform, "fx_select_particle");
                mfx.Play();
            }
            return mfx;
        }
    }
    public void ShowBtn()
    {
        mBtn.transform.DOLocalMove(mBtnShow, 0.5f);
    }
    public void HideBtn()
    {
        mBtn.transform.DOLocalMove(mBtnHide, 0.5f);

    }
    /// <summary>
    /// Counts correctly answered rounds; the value 2 ends the level.
    /// </summary>
    private int m_playtime = 0;
    #endregion

    #region function
    void Awake()
    {
        // Created in back, stage, front order so later siblings draw on top: animals sit on the
        // stage layer, and the audience and photo frame sit in front.
        mTranBack = UguiMaker.newGameObject("mTranBack", transform).transform;
        mTranWutai = UguiMaker.newGameObject("mTranWutai", transform).transform;
        mTranFront = UguiMaker.newGameObject("mTranFront", transform).transform;

        mGuanzhong = UguiMaker.newGameObject("mGuanzhong", mTranFront).transform;
        // The audience and the photo frame start 960 units down, out of view, until Start moves
        // them in.
        mGuanzhong.transform.localPosition = new Vector3(-200, -960f);
        RawImage mGuanzhong0 = UguiMaker.newRawImage("guanzhong", mGuanzhong.transform, "findsameandunsame_texture", "guanzhong");

        mPhotoFrame = UguiMaker.newRawImage("mPhotoFrame", mTranFront, "findsameandunsame_texture", "photo_frame");
        mPhotoFrame.transform.localPosition = new Vector3(0, -960);
        RawImage mPhotoBg = UguiMaker.newRawImage("mPhotoBg", mPhotoFrame.transform, "findsameandunsame_texture", "photo_bg");
        mPhotoBg.rectTransform.anchoredPosition = new Vector2(0, 32);

        mBtn = UguiMaker.newImage("mBtn", transform, "findsameandunsame_sprite", "btn1", true);
        mBtn.rectTransform.anchoredPosition3D = mBtnHide;
        mBtn.transform.localScale = 0.8f * Vector3.one;
        EventTriggerListener el = EventTriggerListener.Get(mBtn.gameObject);
        // Pressing swaps in the pressed sprite. Releasing restores it and runs the answer check,
        // so each release is one submission.
        el.onDown = delegate (GameObject obj)
        {
            mBtn.sprite = ResManager.GetSprite("findsameandunsame_sprite", "btn0");
            mBtn.SetNativeSize();
            FindSameAndUnSameCtl.Get().mSound.PlayShort("button_down");
        };
        el.onUp = delegate (GameObject obj)
        {
            mBtn.sprite = ResManager.GetSprite("findsameandunsame_sprite", "btn1");
            mBtn.SetNativeSize();
            StartCoroutine(TClkBtn());
            FindSameAndUnSameCtl.Get().mSound.PlayShort("button_up");
        };
    }
    IEnumerator Start()
    {
        TopTitleCtl.instance.mSoundTipData.Clean();
        FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("幼儿园在举行舞会，摄影师叔叔要帮他们拍照咯");
        FindSameAndUnSameCtl.Get().OpenChuanglian();

        // Takes and removes the front of the shared queue, so each run of Start uses the next
        // group; the controller's shuffle gives four entries for this.
        int m_random_group = FindSameAndUnSameCtl.Get().m_spineIndex[0];
        FindSameAndUnSameCtl.Get().m_spineIndex.RemoveAt(0);
        m_spineNames[m_random_group] = Common.BreakRank(m_spineNames[m_random_group]);
        List<string> random_spine_group = m_spineNames[m_random_group];

        List<Vector3> poss = Common.PosSortByWidth(800, 3, -165);
        for (int i = 0; i < 3; i++)
        {
            var tmp = ResManager.GetPrefab("findsameandunsame_prefab", random_spine_group[i], mTranWutai).AddComponent<FindSameAndUnSameAnimal>().Init(random_spine_group[i]);
            tmp.transform.localPosition = poss[i];
            tmp.PlayIdle();
            mAnimals.Add(tmp);
        }
        yield return new WaitForSeconds(2f);
        FindSameAndUnSameCtl.Get().PlayAudioFx();
        mGuanzhong.transform.localPosition = new Vector3(-200, Common.gHeight * -0.5f - 168);
        mGuanzhong.transform.DOLocalMoveY(Common.gHeight * -0.5f + 150, 0.5f);
        yield return new WaitForSeconds(3.7f);
        GameObject fx_paizhao = UguiMaker.InitGameObj(ResManager.GetPrefab("findsameandunsame_prefab", "fx_paizhao_particle").gameObject, mGuanzhong.transform, "fx_paizhao_particle", new Vector3(19, 114));
        FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("咔擦");
        FindSameAndUnSameCtl.Get().mSound.PlayShort("findsameandunsame_sound", "相机");
        yield return new WaitForSeconds(1.5f);
        Destroy(fx_paizhao);
        string correct;
        // Random.Range with ints excludes 1000, so 0 to 999 modulo the animal count picks one of
        // the three stage animals; its id is the answer.
        correct = mAnimals[Random.Range(0, 1000) % mAnimals.Count].m_id;
        FindSameAndUnSameAnimal animal = ResManager.GetPrefab("findsameandunsame_prefab", correct, mPhotoFrame.transform).AddComponent<FindSameAndUnSameAnimal>().Init(correct);
        animal.name = "animal";
        animal.transform.localPosition = new Vector3(0, -163);
        animal.transform.localScale = 1.3f * Vector3.one;
        animal.PlayIdle();
        // The frame's name stores the correct id; TClkBtn compares the selection against it.
        mPhotoFrame.name = correct;
        mPhotoFrame.transform.localPosition = mGuanzhong.transform.localPosition + new Vector3(30, 96, 0);
        // Starts flat (zero y scale) at the camera, then unfolds to 5% and moves 18 units down,
        // like a print coming out.
        mPhotoFrame.transform.localScale = new Vector3(0.05f, 0f, 1f);
        mPhotoFrame.transform.DOScale(new Vector3(0.05f, 0.05f, 1f), 1f);
        mPhotoFrame.transform.DOLocalMove(mGuanzhong.transform.localPosition + new Vector3(30, 78, 0), 1f);
        yield return new WaitForSeconds(1.5f);
        FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("相片出来咯，小朋友，仔细看看，下面的三个小动物，哪只跟相片中的小动物一模一样，请你找出来。", 1f, true);
        // Freezes the photo animal's spine animation so it looks like a still picture.
        animal.SetSpineTimeScale(0f);
        mPhotoFrame.transform.DOScale(0.5f * Vector3.one, 0.8f);
        mPhotoFrame.transform.DOLocalMove(new Vector3(Common.gWidth * -0.5f + 140f, Common.gHeight * -0.5f + 160f, 0f), 0.8f);
        yield return new WaitForSeconds(1f);
        mGuanzhong.transform.DOLocalMoveY(Common.gHeight * -0.5f - 168, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // The stage animals become selectable only after the photo has moved to the corner and the
        // audience has left.
        for (int i = 0; i < mAnimals.Count; i++)
        {
            mAnimals[i].CreateButton();
        }
        ShowBtn();
        yield break;
    }
    private FindSameAndUnSameAnimal mSelect;
    private IEnumerator TClkBtn()
    {
        // Pressing with nothing selected makes every animal play its fail animation and leaves the
        // round unchanged.
        if (null == mSelect)
        {
            mAnimals[0].SoundNo();
            for (int i = 0; i < mAnimals.Count; i++)
            {
                mAnimals[i].PlayFail();
            }
            yield break;
        }
        if (mPhotoFrame.gameObject.name.Equals(mSelect.m_id))
        {
            GlobalParam.AddQuesCorrect();
            FindSameAndUnSameCtl.Get().mSound.PlayShort("button_up");
            FindSameAndUnSameCtl.Get().mSound.PlayTipListDefaultAb(new List<string>() { "对了，就是它", "你的眼力真不错" }, new List<float>() { 1, 1 }, false);
            // Blocks further presses while the success sequence runs; the later reset re-enables
            // it.
            mBtn.raycastTarget = false;

            // mSelect being set means ClkAnimal has already run, so the spotlight and marker exist
            // here. They are destroyed, and Unity's null check in ClkAnimal then reports them as
            // null, so they are rebuilt next round.
            StopCoroutine("TSanjiao");
            Destroy(mRawGuangzhu.gameObject);
            Destroy(mSanjiao.gameObject);
            mAnimals[0].SoundYes();
            for (int i = 0; i < mAnimals.Count; i++)
            {
                mAnimals[i].PlaySucceed(false);
                mAnimals[i].HideBtn();
            }
            GameObject fx = UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star1"), transform, "effect_star1", mBtnShow);
            yield return new WaitForSeconds(2f);
            FindSameAndUnSameCtl.Get().StopAudioFx();
            FindSameAndUnSameCtl.Get().CloseChuanglian();
            m_playtime++;
            // The second correct answer adds a star and hands over to level 2. The controller
            // destroys this object shortly after, so no reset is done here.
            if (m_playtime == 2)
            {
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(2f);
                FindSameAndUnSameCtl.Get().StartGuanka(2);
            }
            else
            {
                yield return new WaitForSeconds(2f);
                Destroy(fx.gameObject);

                mSelect = null;
                mBtn.transform.localPosition = mBtnHide;
                mBtn.raycastTarget = true;
                // Clears the round, including the photo's animal found by its name and all stage
                // animals, before Start is restarted by name to run another round with the next
                // group index.
                mPhotoFrame.transform.localPosition = new Vector3(0, Common.gHeight * -0.5f - 170f);
                Destroy(mPhotoFrame.transform.Find("animal").gameObject);
                for (int i = 0; i < mAnimals.Count; i++)
                {
                    Destroy(mAnimals[i].gameObject);
                }
                mAnimals.Clear();
                yield return new WaitForSeconds(0.5f);
                StartCoroutine("Start");

            }
        }
        else
        {
            // A wrong choice only counts an error and shakes the selected animal; the selection
            // stays until another animal is clicked.
            GlobalParam.AddQuesError();
            FindSameAndUnSameCtl.Get().mSound.PlayShort("错误");
            FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("不是它，你要从上到下去对比哦！", 1f, false);
            mSelect.SoundNo();
            mSelect.PlayFail();
        }



    }
    #endregion

    #region sanjiao
    private RawImage mRawGuangzhu;
    private Image mSanjiao;
    /// <summary>
    /// Receives the animal the child picked; the last animal passed in is what TClkBtn judges.
    /// </summary>
    public void ClkAnimal(FindSameAndUnSameAnimal animal)
    {
        FindSameAndUnSameCtl.Get().mSound.PlayShort("伴随走路1");
        // Stopping by name works because TSanjiao is always started by its name string; it stops
        // the previous marker bounce before the marker is moved.
        StopCoroutine("TSanjiao");
        if (null == mRawGuangzhu)
        {
            mRawGuangzhu = UguiMaker.newRawImage("mRawGuangzhu", this.transform, "findsameandunsame_texture", "guangzhu");
            mSanjiao = UguiMaker.newImage("mSanjiao", this.transform, "findsameandunsame_sprite", "sanjiaoxing");
            // The spotlight and marker are first placed behind all layers, then the marker is
            // moved to the last sibling so it draws above the animals.
            mRawGuangzhu.transform.SetAsFirstSibling();
            mSanjiao.transform.SetAsFirstSibling();
            // The spotlight is built once at the first animal's x; after that it slides to each
            // newly picked animal over 0.3 seconds.
            mRawGuangzhu.rectTransform.sizeDelta = new Vector2(300, mRawGuangzhu.rectTransform.sizeDelta.y);
            mRawGuangzhu.color = new Color32(255, 255, 255, 100);
            mRawGuangzhu.transform.localPosition = new Vector3(animal.transform.localPosition.x, 150f);
        }
        else
        {
            mRawGuangzhu.transform.DOLocalMoveX(animal.transform.localPosition.x, 0.3f);
        }
        mSanjiao.transform.localPosition = animal.GetTopPos();
        mSanjiao.transform.SetAsLastSibling();
        mSelect = animal;
        StartCoroutine("TSanjiao");
    }
    IEnumerator TSanjiao()
    {
        // The bounce is measured from the marker's position when the coroutine starts, so
        // ClkAnimal must place the marker before starting it.
        Vector3 pos = mSanjiao.transform.localPosition;
        float i = 0;
        while (true)
        {
            // Lifts the marker by up to 20 units with |sin(i)|. Since i grows 5 per second, each
            // bounce takes pi/5, about 0.63 seconds.
            mSanjiao.transform.localPosition = pos + new Vector3(0, Mathf.Abs(Mathf.Sin(i)) * 20f);
            yield return new WaitForEndOfFrame();
            i += Time.deltaTime * 5f;
        }
    }
    #endregion
}
