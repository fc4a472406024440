/*
 * Runs a two-stage time-telling game on a UI canvas. Start builds the background and calls
 * setGameData(1), which shows a scene view for each of six shuffled role and time pairs. Each
 * markScane call turns the current scene into a grid item and shrinks the view into it, and after
 * the sixth scene the game moves to stage two. In stage two the items get colliders and a random
 * shiduan value is drawn; Update then turns clicks into item toggles and a submit check through
 * checkRule. inPass gates all input, and TGameOver hands control back to
 * MonkeyLearnTime_ControlGuanka.Reset through the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using LitJson; // need
using Mono.Data.Sqlite;

using DG.Tweening; // .Api



// 猴子学时间
public class MonkeyLearnTimeCtr : MonoBehaviour
{
    // 关卡数据
    public Guanka mGuanka = new Guanka();

    // 关卡二练习的按钮
    private List<MLTItem> itemList = new List<MLTItem>();

    // Item的起始位置
    private Vector3 startPos = new Vector3(-412, 154, 0);


    /// <summary>
    /// Holds the state of one game: the current stage, the stage count passed to the game-over
    /// panel, and shuffled role IDs and clock times read by viewIndex.
    /// </summary>
    public class Guanka
    {
        /// <summary>
        /// Index of the scene being shown; TMarkScane increments it, and stage one ends once it
        /// passes 5, so it walks from 0 to 5 over six scenes.
        /// </summary>
        public int viewIndex;

        public Guanka()
        {
            // TGameOver passes this value to GameOverCtl.
            guanka_last = 2;
        }

        public int guanka { get; set; }
        public int guanka_last { get; set; }

        public List<int> roleIDs { get; set; }
        public List<float> times { get; set; }

        /// <summary>
        /// Rebuilds and reshuffles both lists through Common.BreakRank on every call, so an index
        /// read after a later call refers to a new order.
        /// </summary>
        public void Set(int _guanka)
        {
            guanka = _guanka;

            List<int> _roleIDs = new List<int>();
            _roleIDs.Add(1);
            _roleIDs.Add(2);
            _roleIDs.Add(3);
            _roleIDs.Add(4);
            _roleIDs.Add(5);
            _roleIDs.Add(6);
            roleIDs = Common.BreakRank<int>(_roleIDs);

            List<float> _times = new List<float>();
            // Fourteen half-hour times; setScaneData reads only indices 0 to 5, since viewIndex
            // stops there.
            _times.Add(09); _times.Add(09.5f); _times.Add(10); _times.Add(10.5f); _times.Add(11); _times.Add(11.5f);
            _times.Add(02); _times.Add(02.5f); _times.Add(03); _times.Add(03.5f); _times.Add(04); _times.Add(04.5f); _times.Add(05); _times.Add(05.5f);
            times = Common.BreakRank<float>(_times);

            switch (_guanka)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }
    }


    /// <summary>
    /// Static handle to the most recently awakened instance, set in Awake.
    /// </summary>
    public static MonkeyLearnTimeCtr mTransform { get; set; }
    private void Awake()
    {
        mTransform = this;
    }



    private RawImage bg { get; set; }

    /// <summary>
    /// Also set at the end of stage one and after a correct submit; Update ignores all input while
    /// it is true.
    /// </summary>
    private bool inPass { get; set; } // 关卡是否通过了

    private SoundManager mSound { get; set; }

    private void Start()
    {
        // Each controller adds its own SoundManager to its own game object.
        mSound = gameObject.AddComponent<SoundManager>();

        bg = UguiMaker.newRawImage("bg", transform, "monkeylearntime_texture", "bg", false);
        bg.rectTransform.sizeDelta = new Vector2(1734, 960);

        // Play always starts at stage one; stage two is reached only through TMarkScane.
        setGameData(1);
    }



    private bool isdown { get; set; }
    /// <summary>
    /// Input works by 3D raycast, so only objects given a BoxCollider are hit: the items in stage
    /// two and the submit button. A press records the pressed item in MLTItem.gSelect and shrinks
    /// it, or marks submit as down; the release then acts on what the press recorded.
    /// </summary>
    private void Update()
    {
        if (inPass)
        {
            // 关卡胜利了，无任何行为
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(r);
            if (hits != null && hits.Length > 0)
            {
                // Every hit is examined; the loop stops early only at the submit button.
                for (int i = 0; i < hits.Length; i++)
                {
                    // 验证是不是时间的按钮
                    MLTItem item = hits[i].collider.gameObject.GetComponent<MLTItem>();
                    if (null != item)
                    {
                        mSound.PlayShort("button_down", 1);

                        MLTItem.gSelect = item;
                        item.transform.localScale = Vector3.one * 0.8f;
                    }

                    // 验证是不是确认按钮
                    Image img = hits[i].collider.gameObject.GetComponent<Image>();
                    if (null != img && img.name == "submit")
                    {
                        mSound.PlayShort("button_down", 1);

                        isdown = true;
                        submit.sprite = ResManager.GetSprite("monkeylearntime_sprite", "btn_ok_down", LoadResourcesEnum.Ab);
                        break;
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A release anywhere completes a press on an item: its scale is restored and its frame
            // is toggled, calling closeKuang when isChoose is set and showKuang otherwise.
            if (null != MLTItem.gSelect)
            {
                mSound.PlayShort("button_up", 1);

                MLTItem.gSelect.transform.localScale = Vector3.one;

                if (MLTItem.gSelect.isChoose)
                {
                    MLTItem.gSelect.closeKuang();
                }
                else
                {
                    MLTItem.gSelect.showKuang();
                }
            }
            // Cleared on every release so the next release cannot act on a stale item.
            MLTItem.gSelect = null;

            // isdown is true only when the press landed on submit, so a release anywhere else
            // still evaluates the answer.
            if (isdown)
            {
                if (checkRule())
                {
                    GlobalParam.AddQuesCorrect();
                    // The star particle effect is created once, under the submit button, and
                    // reused on later correct answers.
                    if (null == mOKBtn_Effect)
                    {
                        mOKBtn_Effect = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                        UguiMaker.InitGameObj(mOKBtn_Effect.gameObject, submit.transform, "okbtn_effect", Vector3.zero, Vector3.one);
                    }
                    mOKBtn_Effect.Play();

                    string str = "game-tips1-5-3-10";
                    // An even draw from Common.GetRandValue(1, 100) picks tip 11; an odd draw
                    // keeps tip 10.
                    int index = Common.GetRandValue(1, 100);
                    if (index % 2 == 0)
                        str = "game-tips1-5-3-11";
                    playGameSucTips(str);

                    mSound.PlayShort("正确按钮喷发星星", 1);
                    // Input is locked before the game-over delay, so further clicks cannot change
                    // the counters.
                    inPass = true;
                    StartCoroutine(TGameOver());
                }
                else
                {
                    GlobalParam.AddQuesError();
                    mSound.PlayShort("button_up", 1);

                    playGameErrTips("game-tips1-5-3-9");
                    // Restores the raised sprite so the button can be pressed again.
                    submit.sprite = ResManager.GetSprite("monkeylearntime_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
                }
            }
            isdown = false;
        }
    }

    /// <summary>
    /// Passes only when the chosen items are exactly those whose shiduan matches the drawn shiduan;
    /// the first matching item left unchosen, or the first non-matching item chosen, fails it. With
    /// shiduan 1 and items of shiduan 1, 1 and -1, choosing only the first two passes, while
    /// choosing all three fails. An empty itemList passes.
    /// </summary>
    private bool checkRule()
    {
        bool flag = true;

        for (int i = 0; i < itemList.Count; i++)
        {
            MLTItem item = itemList[i];
            if (item.shiduan == shiduan)
            {
                if (!item.isChoose)
                {
                    flag = false;
                    break;
                }
            }
            else
            {
                if (item.isChoose)
                {
                    flag = false;
                    break;
                }
            }
        }

        return flag;
    }

    /// <summary>
    /// Awards a star, waits four seconds, then shows the game-over panel with guanka_last and
    /// MonkeyLearnTime_ControlGuanka.Reset as its callback.
    /// </summary>
    private IEnumerator TGameOver()
    {
        TopTitleCtl.instance.AddStar();
        yield return new WaitForSeconds(4);

        GameOverCtl.GetInstance().Show(mGuanka.guanka_last, MonkeyLearnTime_ControlGuanka.instance.Reset);
    }


    private IEnumerator TScaleToSmall(MLTItem item)
    {
        inPass = true;

        Vector3 startScale = Vector3.one;
        Vector3 endScale = Vector3.one * 0.8f;
        for (float i = 0; i < 1; i++)
        {
            item.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        item.transform.localScale = endScale;

        inPass = false;
    }
    private IEnumerator TScaleToBig(MLTItem item)
    {
        inPass = true;

        Vector3 startScale = Vector3.one * 0.8f;
        Vector3 endScale = Vector3.one;
        for (float i = 0; i < 1; i++)
        {
            item.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        item.transform.localScale = endScale;

        if (item.isChoose)
        {
            item.closeKuang();
        }
        else
        {
            item.showKuang();
        }

        inPass = false;
    }


    // 时间展示的舞台
    private MLTSceneView scane { get; set; }


    // 生成关卡
    private GameObject itemsContain { get; set; }
    /// <summary>
    /// Set runs first in both branches and reshuffles roleIDs and times. Stage one rebuilds the
    /// item container, empties itemList, hides submit and shows the first scene. Any other stage
    /// awards a star and switches the existing items to stage-two input.
    /// </summary>
    private void setGameData(int guanka)
    {
        mGuanka.Set(guanka);

        if (guanka == 1)
        {
            if (null != itemsContain)
            {
                // Destroying the old container removes its child items along with it.
                Destroy(itemsContain);
            }
            itemsContain = UguiMaker.newGameObject("itemsContain", transform);

            itemList.Clear();
            closeSubmit();

            // 播放时间动画
            setScaneData();
        }
        else
        {
            TopTitleCtl.instance.AddStar();

            setGame2Data();
        }
    }
    /// <summary>
    /// Creates the scene view on first use; later calls bring it to the front and clear it. Its
    /// position is reset to the centre because TMarkScane moves it onto the new item.
    /// </summary>
    private void setScaneData()
    {
        if (null == scane)
        {
            scane = UguiMaker.newGameObject("scaneview", transform).AddComponent<MLTSceneView>();
        }
        else
        {
            scane.transform.SetAsLastSibling();
            scane.cleanData();
        }
        scane.transform.localPosition = Vector3.zero;


        mSound.PlayShort("按钮2", 1);

        // Reads the role and time at viewIndex and passes viewIndex along with them.
        scane.setData(mGuanka.roleIDs[mGuanka.viewIndex], mGuanka.times[mGuanka.viewIndex], mGuanka.viewIndex);
    }


    // 设置播放考虑倒计时问题
    public void playOnwErrShort(string str)
    {
        playPublicShort("错误");

        // Stopping by name before restarting makes a new error cancel any pending TDelayTips, so
        // only the latest tip plays.
        StopCoroutine("TDelayTips");
        StartCoroutine("TDelayTips", str);
    }
    public void playOnwSucShort(string str)
    {
        mSound.PlayShort("monkeylearntime_sound", "猴子yes", 1f);
    }
    /// <summary>
    /// Plays the monkey's no sound 0.3 seconds after the error sound, then the spoken tip one
    /// second later.
    /// </summary>
    private IEnumerator TDelayTips(string str)
    {
        yield return new WaitForSeconds(0.3f);
        mSound.PlayShort("monkeylearntime_sound", "猴子no", 1f);

        yield return new WaitForSeconds(1.0f);
        playGameErrTips(str);
    }

    // 公共音效
    public void playPublicShort(string str)
    {
        mSound.PlayShort(str, 1f);
    }

    // 播放音效的时候只关心一个
    public void playViewEffect(string effectstr)
    {
        mSound.PlayOnly("monkeylearntime_sound", effectstr, 0.6f, false);
    }
    public void playGameSucTips(string tips)
    {
        // The tip name gets the ApkInfo.GetTipsLastName() suffix before it is looked up in the
        // monkeylearntime_sound bundle.
        mSound.PlayTip("monkeylearntime_sound", tips + ApkInfo.GetTipsLastName(), 1f, false);
    }
    public void playGameErrTips(string tips)
    {
        mSound.PlayTip("monkeylearntime_sound", tips + ApkInfo.GetTipsLastName(), 1f, false);
    }
    public void playGame1Tips()
    {
        mSound.PlayTip("monkeylearntime_sound", "game-tips1-5-3-1" + ApkInfo.GetTipsLastName(), 1f, true);
    }
    /// <summary>
    /// Picks the prompt from the drawn shiduan: 1 gives tip 8 and any other value gives tip 7.
    /// setGame2Data sets shiduan before calling this.
    /// </summary>
    public void playGame2Tips()
    {
        string str = "game-tips1-5-3-7";
        if (shiduan == 1)
        {
            str = "game-tips1-5-3-8";
        }
        mSound.PlayTip("monkeylearntime_sound", str + ApkInfo.GetTipsLastName(), 1f, true);
    }


    public void markScane()
    {
        // Public entry that runs TMarkScane as a coroutine on this component.
        StartCoroutine(TMarkScane());
    }
    /// <summary>
    /// Advances viewIndex, praises the answer and adds a grid item for the current scene. It then
    /// shrinks the scene to 0.28 scale while sliding it onto that item over 20 steps of 0.01
    /// seconds, and hides it. After the sixth scene it waits three seconds and starts stage two;
    /// otherwise it shows the next scene.
    /// </summary>
    private IEnumerator TMarkScane()
    {
        string str = "game-tips1-5-3-4";
        int index = Common.GetRandValue(1, 100);
        if (index % 2 == 0)
            str = "game-tips1-5-3-5";

        // Incremented before the waits, so the check below sees how many scenes have finished.
        mGuanka.viewIndex++;

        yield return new WaitForSeconds(0.5f);
        playGameSucTips(str);


        // The item takes its grid index and role from the scene view itself.
        MLTItem item = createItem(scane.mID, scane.mRoleID);
        itemList.Add(item);

        yield return new WaitForSeconds(2.5f);


        mSound.PlayShort("按钮2", 1);

        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = item.transform.localPosition;

        Vector3 startScale = Vector3.one;
        Vector3 endScale = Vector3.one * 0.28f;
        for (float i = 0; i < 1; i += 0.05f)
        {
            scane.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            scane.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        scane.transform.localScale = endScale;
        scane.gameObject.active = false;
        scane.transform.localPosition = pos2;

        scane.stopEffect();
        mSound.StopOnly(false);
        yield return new WaitForSeconds(1);

        // viewIndex reaches 6 after the sixth scene, which ends stage one.
        if (mGuanka.viewIndex > 5)
        {
            inPass = true;
            str = "game-tips1-5-3-6";
            playGameSucTips(str);

            // guanka goes from 1 to 2 here, so setGameData takes its stage-two branch.
            mGuanka.guanka++;
            yield return new WaitForSeconds(3);

            setGameData(mGuanka.guanka);
        }
        else
        {
            // 播放时间动画
            setScaneData();
        }
    }


    /// <summary>
    /// Lays items out three to a row from startPos, 412 units apart, with each row 300 units lower.
    /// For index 4, x = -412 + 1*412 = 0, and -4/3 truncates to -1, so y = 154 - 300 = -146.
    /// </summary>
    private MLTItem createItem(int index, int roleIndex)
    {
        MLTItem item = UguiMaker.newGameObject("item_" + index, itemsContain.transform).AddComponent<MLTItem>();
        item.setData(roleIndex, mGuanka.times[index]);

        item.transform.localPosition = startPos + new Vector3((index % 3) * 412, (-index / 3) * 300, 0);
        return item;
    }



    /// <summary>
    /// Drawn in setGame2Data as 1 or -1; checkRule compares each item's shiduan against it.
    /// </summary>
    private int shiduan { get; set; }
    private void setGame2Data()
    {
        // 给Item添加点击效果
        for (int i = 0; i < itemList.Count; i++)
        {
            MLTItem item = itemList[i];

            // Colliders are added only now, so items cannot be clicked during stage one; the
            // Vector2 size converts to a Vector3 with zero depth.
            BoxCollider collider = item.gameObject.AddComponent<BoxCollider>();
            collider.size = new Vector2(383, 218);
        }


        shiduan = 1;
        // An even draw gives -1; an odd draw keeps 1.
        if (Common.GetRandValue(1, 100) % 2 == 0)
        {
            shiduan = -1;
        }

        playGame2Tips();

        // Reopens input, which TMarkScane locked at the end of stage one.
        inPass = false;
        showSubmit();
    }



    private Image submit { get; set; }    
    private ParticleSystem mOKBtn_Effect { get; set; }

    /// <summary>
    /// The first call builds the button with a line image child and a 100 by 100 collider for the
    /// raycast in Update, placed below centre at 0.8 scale. Later calls act only when the Image
    /// component is disabled: they restore the raised sprite, move the button to the end of the
    /// sibling order so it draws on top, and reactivate it.
    /// </summary>
    private void showSubmit()
    {
        if (null == submit)
        {
            submit = UguiMaker.newImage("submit", transform, "monkeylearntime_sprite", "btn_ok_up", true, LoadResourcesEnum.Ab);
            Image line_submit = UguiMaker.newImage("line", submit.transform, "monkeylearntime_sprite", "line", true, LoadResourcesEnum.Ab);

            BoxCollider collider = submit.gameObject.AddComponent<BoxCollider>();
            collider.size = new Vector2(100, 100);

            submit.transform.localPosition = new Vector3(0, -334, 0);
            submit.transform.localScale = Vector3.one * 0.8f;
        }
        else if (!submit.enabled)
        {
            // 初始化
            submit.sprite = ResManager.GetSprite("monkeylearntime_sprite", "btn_ok_up", LoadResourcesEnum.Ab);
            submit.transform.SetAsLastSibling();
            submit.gameObject.active = true;
        }
    }
    private void closeSubmit()
    {
        // Does nothing until showSubmit has first created the button.
        if (null != submit)
        {
            submit.gameObject.active = false;
        }
    }
}
