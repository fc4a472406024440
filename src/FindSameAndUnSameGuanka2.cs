/*
 * Runs a spot-the-odd-costume round. Four animals from one randomly chosen group go on stage:
 * three share one costume and one wears another. Tapping an animal (ClkAnimal) moves a light beam
 * and a bouncing triangle over it and records it in mSelect. The check button then runs TClkBtn,
 * which compares mSelect with m_unsame_id and, on a match, slides up a panel of the group's
 * costumes. TClkClothing checks the tapped costume against m_same_id and swaps in an animal in the
 * shared costume. It then either ends the game after the second round or clears the stage and
 * reruns Start; m_playtime, mSelect and mAnimals carry across rounds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class FindSameAndUnSameGuanka2 : MonoBehaviour
{
    /// <summary>
    /// Three groups of three prefab names. Start picks a group by the index taken from the
    /// controller's m_spineIndex, so those values must lie in 0..2. Start writes the BreakRank
    /// result back into the chosen group, so TClkBtn later reads the costumes in that same order.
    /// </summary>
    List<List<string>> m_spineNames = new List<List<string>>() {
        new List<string>() { "spine_frog2","spine_frog3","spine_frog7"},
        new List<string>(){ "spine_horse1","spine_horse2","spine_horse3"},
        new List<string>(){ "spine_panda1","spine_panda2","spine_panda3"},  
    };

    /// <summary>
    /// Holds the animals on stage. After a correct costume pick, the replaced animal is destroyed
    /// but its entry stays in the list, which is why cleanup checks for null.
    /// </summary>
    List<FindSameAndUnSameAnimal> mAnimals = new List<FindSameAndUnSameAnimal>();
    /// <summary>
    /// Created in Awake in back, stage, front order, so later siblings draw on top of earlier ones.
    /// </summary>
    Transform mTranFront, mTranWutai, mTranBack;
    Image mSelectBtnFrame;
    Image mBtn;
    /// <summary>
    /// Both button positions sit 80 units left of the right edge; hidden is 70 below the bottom
    /// edge and shown is 70 above it. For example, with gHeight 720, hidden y is -430 and shown y
    /// is -290.
    /// </summary>
    Vector3 mBtnHide = new Vector3(Common.gWidth * 0.5f - 80, Common.gHeight * -0.5f - 70, 0);
    Vector3 mBtnShow = new Vector3(Common.gWidth * 0.5f - 80, Common.gHeight * -0.5f + 70, 0);

    /// <summary>
    /// Counts finished rounds; the game ends when it reaches 2.
    /// </summary>
    int m_playtime;

    int m_random_group;/*被随机出题的动物组号码*/
    /// <summary>
    /// Costume prefab names for the odd and shared animals. They are compared with an animal's m_id
    /// and with the names of the costume buttons.
    /// </summary>
    string m_unsame_id = string.Empty;
    string m_same_id = string.Empty;
    /// <summary>
    /// The button starts off-screen. Each release of it starts a new TClkBtn check.
    /// </summary>
    void Awake()
    {
        mTranBack = UguiMaker.newGameObject("mTranBack", transform).transform;
        mTranWutai = UguiMaker.newGameObject("mTranWutai", transform).transform;
        mTranFront = UguiMaker.newGameObject("mTranFront", transform).transform;
        mBtn = UguiMaker.newImage("mBtn", transform, "findsameandunsame_sprite", "btn1", true, LoadResourcesEnum.Ab);
        mBtn.rectTransform.anchoredPosition3D = mBtnHide;
        mBtn.transform.localScale = Vector3.one * 0.8f;
        EventTriggerListener listener = EventTriggerListener.Get(mBtn.gameObject);
        // SetNativeSize follows each sprite swap so the button takes the new sprite's size.
        listener.onDown = (obj) => {
            mBtn.sprite = ResManager.GetSprite("findsameandunsame_sprite", "btn0", LoadResourcesEnum.Ab);
            mBtn.SetNativeSize();
            FindSameAndUnSameCtl.Get().mSound.PlayShort("button_down");
        };
        listener.onUp = (obj) => {
            mBtn.sprite = ResManager.GetSprite("findsameandunsame_sprite", "btn1", LoadResourcesEnum.Ab);
            mBtn.SetNativeSize();
            StartCoroutine(TClkBtn());
            FindSameAndUnSameCtl.Get().mSound.PlayShort("button_up");
        };
    }
    /// <summary>
    /// Also restarted as a coroutine at the end of a non-final round. Each run removes the first
    /// entry of m_spineIndex, so that list needs one entry per round.
    /// </summary>
    IEnumerator Start()
    {
        TopTitleCtl.instance.mSoundTipData.Clean();
        FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("幼儿园正在举行舞蹈比赛，它们需要统一服装，但是其中一个小动物穿的衣服跟其他的小动物不一样。请你把它找出来。");
        FindSameAndUnSameCtl.Get().OpenChuanglian();

        m_random_group = FindSameAndUnSameCtl.Get().m_spineIndex[0];
        FindSameAndUnSameCtl.Get().m_spineIndex.RemoveAt(0);
        m_spineNames[m_random_group] = m_spineNames[m_random_group].BreakRank();
        List<string> random_spine_group = m_spineNames[m_random_group];
        // Three copies of the shared costume plus one odd costume are passed through BreakRank
        // before placement.
        List<string> select_spine_group = new List<string>() { random_spine_group[0], random_spine_group[0], random_spine_group[0], random_spine_group[1] }.BreakRank();

        m_unsame_id = random_spine_group[1];
        m_same_id = random_spine_group[0];

        // Four positions spread over 800 units at y -165; animal i takes position i.
        List<Vector3> poss = Common.PosSortByWidth(800, 4, -165);
        for (int i = 0; i < select_spine_group.Count; i++)
        {
            FindSameAndUnSameAnimal animal = ResManager.GetPrefab("findsameandunsame_prefab", select_spine_group[i], mTranWutai).AddComponent<FindSameAndUnSameAnimal>().Init(select_spine_group[i]);
            animal.transform.localPosition = poss[i];
            animal.PlayIdle();
            mAnimals.Add(animal);
        }

        // Animal buttons and the check button appear only after this 2-second delay, so nothing
        // can be picked while the animals settle.
        yield return new WaitForSeconds(2);
        FindSameAndUnSameCtl.Get().PlayAudioFx();
        for (int i = 0; i < mAnimals.Count; i++)
        {
            mAnimals[i].CreateButton();
        }
        ShowBtn();
    }
    FindSameAndUnSameAnimal mSelect;
    /// <summary>
    /// Has three outcomes. With nothing selected, it plays fail feedback without counting an error.
    /// A selected odd animal counts as correct and opens the costume panel. Any other selection
    /// counts as an error.
    /// </summary>
    IEnumerator TClkBtn()
    {
        if (null == mSelect)
        {
            mAnimals[0].SoundNo();
            for (int i = 0; i < mAnimals.Count; i++)
            {
                mAnimals[i].PlayFail();
            }
            yield break;
        }
        if (mSelect.m_id.Equals(m_unsame_id))
        {
            GlobalParam.AddQuesCorrect();
            FindSameAndUnSameCtl.Get().mSound.PlayShort("button_up");
            FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("就是它，请你帮他换上正确的演出服吧", 1f, false);

            // Blocks further presses during the costume phase; the next round turns it back on
            // before rerunning Start.
            mBtn.raycastTarget = false;
            mAnimals[0].SoundYes();
            for (int i = 0; i < mAnimals.Count; i++)
            {
                mAnimals[i].PlaySucceed();
                mAnimals[i].HideBtn();
            }

            GameObject fx = UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star1"), transform, "effect_star1", mBtnShow, Vector3.one);
            yield return new WaitForSeconds(2);

            mBtn.transform.DOLocalMove(mBtnHide, 0.5f);

            FindSameAndUnSameCtl.Get().mSound.PlayShort("素材出去通用");

            mSelectBtnFrame = UguiMaker.newImage("mSelectBtnFrame", transform, "public", "inputbg", false);
            mSelectBtnFrame.type = Image.Type.Sliced;
            mSelectBtnFrame.rectTransform.sizeDelta = new Vector2(850, 270);
            // Alpha 0 hides only the frame image; the costume RawImages are children with their
            // own colors and stay visible.
            mSelectBtnFrame.color = new Color32((byte)255, (byte)77, (byte)77, (byte)0);

            List<Vector3> poss = Common.PosSortByWidth(800, 3, 0);
            // Each button is named after its costume so TClkClothing can compare obj.name with
            // m_same_id. The three buttons are the shared costume, the odd costume and the group's
            // third costume.
            for (int i = 0; i < 3; i++)
            {
                string name = m_spineNames[m_random_group][i];
                UnityEngine.Debug.LogError(name);
                RawImage btn = UguiMaker.newRawImage(name, mSelectBtnFrame.transform, "findsameandunsame_texture", name, true);
                btn.rectTransform.sizeDelta = new Vector2(250, 250);
                btn.transform.localPosition = poss[i];
                EventTriggerListener.Get(btn.gameObject).onClick = ClkClothing;
            }
            // Starts 500 units below the bottom edge and slides up to 130 above it.
            mSelectBtnFrame.transform.localPosition = new Vector3(0, Common.gHeight * -0.5f - 500, 0);
            mSelectBtnFrame.transform.DOLocalMoveY(Common.gHeight * -0.5f + 130, 0.5f);

            FindSameAndUnSameCtl.Get().mSound.PlayShort("素材出现通用音效");
        }
        else
        {
            GlobalParam.AddQuesError();
            FindSameAndUnSameCtl.Get().mSound.PlayShort("错误");
            FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("不是它，继续加油", 1f, false);
            mAnimals[0].SoundNo();
            for (int i = 0; i < mAnimals.Count; i++)
            {
                mAnimals[i].PlayFail();
            }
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
    public void ClkClothing(GameObject obj)
    {
        Global.instance.PlayBtnClickAnimation(obj.transform);
        StartCoroutine(TClkClothing(obj));
    }
    /// <summary>
    /// On the shared costume, replaces the selected animal and advances or ends the game. On any
    /// other costume, counts an error and shakes the tapped button.
    /// </summary>
    IEnumerator TClkClothing(GameObject obj)
    {
        if (obj.name.Equals(m_same_id))
        {
            // Disables every costume button at once so a second tap cannot start another run
            // during the waits below.
            foreach (RawImage b in mSelectBtnFrame.GetComponentsInChildren<RawImage>()) b.raycastTarget = false;
            GlobalParam.AddQuesCorrect();
            FindSameAndUnSameCtl.Get().mSound.PlayShort("按钮点击正确");
            FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("谢谢你，它们终于能顺利演出了", 1f, false);
            GameObject fx = UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star3"), obj.transform, "effect_star3", mBtnShow, Vector3.one);
            fx.transform.localPosition = Vector3.zero;
            yield return new WaitForSeconds(2);
            FindSameAndUnSameCtl.Get().mSound.PlayShort("素材出现通用音效");
            RawImage[] btns = mSelectBtnFrame.gameObject.GetComponentsInChildren<RawImage>();
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].raycastTarget = false;
                if (obj == btns[i].gameObject)
                {
                    btns[i].transform.SetAsLastSibling();
                    // The target is the selected animal's world position converted into the
                    // panel's local space, raised by half of GetTopPos().y plus 75. This puts the
                    // costume above the animal.
                    btns[i].transform.DOLocalMove(new Vector3(0, mSelect.GetTopPos().y * 0.5f + 75, 0) + mSelectBtnFrame.transform.worldToLocalMatrix.MultiplyPoint(mSelect.transform.position), 1f);
                }
                else
                {
                    btns[i].transform.DOScale(Vector3.zero, 1f);
                }
            }
            yield return new WaitForSeconds(1.5f);
            // The replacement uses the shared costume at the old animal's local position, so all
            // four now match.
            FindSameAndUnSameAnimal newAnimal = ResManager.GetPrefab("findsameandunsame_prefab", m_same_id, mTranWutai).AddComponent<FindSameAndUnSameAnimal>().Init(m_same_id);
            newAnimal.transform.localPosition = mSelect.transform.localPosition;
            newAnimal.PlayIdle();
            mAnimals.Add(newAnimal);
            Destroy(mSelect.gameObject);
            mSelect = newAnimal;

            ParticleSystem success_fx = ResManager.GetPrefab("findsameandunsame_prefab", "fx_select_particle").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(success_fx.gameObject, mSelect.transform, "fx_select_particle");
            success_fx.Play();

            // Ends the triangle bounce and removes the beam and triangle. After Destroy,
            // mRawGuangzhu compares equal to null, so ClkAnimal rebuilds both in the next round.
            StopCoroutine("TSanjiao");
            Destroy(mRawGuangzhu.gameObject);
            Destroy(mSanjiao.gameObject);
            FindSameAndUnSameCtl.Get().mSound.PlayShort("正确按钮喷发星星");

            RawImage rawBtn = obj.GetComponent<RawImage>();
            // With a step of deltaTime * 5, the fade and grow take about 0.2 seconds, roughly 12
            // frames at 60 fps.
            for (float i = 0; i < 1; i += Time.deltaTime * 5)
            {
                rawBtn.color = Color32.Lerp(new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 0), i);
                rawBtn.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 1.5f, i);
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(1);

            mAnimals[0].SoundYes();
            for (int i = 0; i < mAnimals.Count; i++)
            {
                mAnimals[i].PlaySucceed(false);
            }

            Destroy(mSelectBtnFrame.gameObject);

            // In the first round the count becomes 1 and the else branch resets the stage; in the
            // second it becomes 2 and the game-over screen shows.
            m_playtime++;
            if (m_playtime == 2)
            {
                TopTitleCtl.instance.AddStar();
                yield return new WaitForSeconds(4.5f);
                GameOverCtl.GetInstance().Show(2, FindSameAndUnSameCtl.Get().Reset);
            }
            else
            {
                yield return new WaitForSeconds(4.5f);
                FindSameAndUnSameCtl.Get().StopAudioFx();
                FindSameAndUnSameCtl.Get().CloseChuanglian();
                yield return new WaitForSeconds(2);

                for (int i = 0; i < mAnimals.Count; i++)
                {
                    // Skips entries already destroyed, such as the animal replaced above.
                    if (null != mAnimals[i])
                    {
                        Destroy(mAnimals[i].gameObject);
                    }
                }
                mAnimals.Clear();
                mSelect = null;
                mBtn.raycastTarget = true;
                yield return new WaitForSeconds(0.5f);
                // Reruns Start, which takes the next group index and places new animals.
                StartCoroutine(Start());
            }
        }
        else
        {
            GlobalParam.AddQuesError();
            FindSameAndUnSameCtl.Get().mSound.PlayShort("按钮点击错误");
            FindSameAndUnSameCtl.Get().mSound.PlayTipDefaultAb("就是它，请你帮他换上正确的演出服吧", 1f, false);
            mAnimals[0].SoundNo();
            for (int i = 0; i < mAnimals.Count; i++)
            {
                mAnimals[i].PlayFail();
            }
            // The step of deltaTime * 4 makes the shake last about 0.25 seconds. The angle 15 *
            // sin(i * 4π) goes through two full swings of up to 15 degrees before being reset to
            // zero.
            for (float i = 0; i < 1; i += Time.deltaTime * 4)
            {
                obj.transform.localEulerAngles = new Vector3(0, 0, 15 * Mathf.Sin(i * 4 * Mathf.PI));
                yield return new WaitForEndOfFrame();
            }
            obj.transform.localEulerAngles = Vector3.zero;
        }
    }
    RawImage mRawGuangzhu;
    Image mSanjiao;
    /// <summary>
    /// Called with the tapped animal. The first call creates the beam and triangle; later calls
    /// slide the beam to the new x over 0.3 seconds. Stopping TSanjiao before restarting it keeps
    /// only one bounce loop running.
    /// </summary>
    public void ClkAnimal(FindSameAndUnSameAnimal animal)
    {
        FindSameAndUnSameCtl.Get().mSound.PlayShort("伴随走路1");
        StopCoroutine("TSanjiao");
        if (null == mRawGuangzhu)
        {
            mRawGuangzhu = UguiMaker.newRawImage("mRawGuangzhu", transform, "findsameandunsame_texture", "guangzhu", false);
            mSanjiao = UguiMaker.newImage("mSanjiao", transform, "findsameandunsame_sprite", "sanjiaoxing", false);
            mRawGuangzhu.transform.SetAsFirstSibling();
            mSanjiao.transform.SetAsFirstSibling();
            mRawGuangzhu.rectTransform.sizeDelta = new Vector2(300, mRawGuangzhu.rectTransform.sizeDelta.y);
            mRawGuangzhu.color = new Color32(255, 255, 255, 100);
            mRawGuangzhu.transform.localPosition = new Vector3(animal.transform.localPosition.x, 150, 0);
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
    /// <summary>
    /// Loops until stopped by name, which works because it is always started with its string name.
    /// It lifts the triangle by |sin(i)| * 20 above the saved position; with i growing 5 per
    /// second, each bounce takes about π/5 ≈ 0.63 seconds.
    /// </summary>
    IEnumerator TSanjiao()
    {
        Vector3 pos = mSanjiao.transform.localPosition;
        for (float i = 0; ; i += Time.deltaTime * 5)
        {
            mSanjiao.transform.localPosition = pos + new Vector3(0, Mathf.Abs(Mathf.Sin(i)) * 20, 0);
            yield return new WaitForEndOfFrame();
        }
    }
}
