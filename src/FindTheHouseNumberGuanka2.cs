/*
 * Runs a three-stage house-finding game that repeats for three animals. Init builds the first
 * backdrop and three animals, each with a random house code. Begin starts a round, and Update
 * sends input by mdata_scene: to picking an animal, to nothing while the elevator buttons are
 * shown, or to dragging the animal onto a door. Scenes swap by putting the next backdrop first
 * among its siblings and sliding the current one up by 960 units. mSelectAnimal carries the chosen
 * animal through every stage, and TScene3Correct counts finished rounds to either start another
 * round or end the game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class FindTheHouseNumberGuanka2 : MonoBehaviour
{
    #region between
    /// <summary>
    /// Backdrop for the first stage; it is also the parent of the three animals and of the heads
    /// placed after each finished round.
    /// </summary>
    RawImage mBg1;
    /// <summary>
    /// Backdrops for the elevator stage and the door stage, each built on first use; a null mBg3
    /// tells TBegin that this is the first round.
    /// </summary>
    RawImage mBg20, mBg21,mBg3;

    Image mScreen,mScreenNum;
    /// <summary>
    /// Elevator door leaves; their closed positions here must match the ones TBeginScene2 and
    /// TClkNumCorrect use.
    /// </summary>
    Image mDoor0, mDoor1;
    /// <summary>
    /// Black overlay kept topmost in mBg20; its alpha rises from 0 to 0.3 while the elevator is
    /// moving.
    /// </summary>
    Image mMask;

    /// <summary>
    /// Shown only after the elevator arrives, and hidden again each time TBeginScene2 runs.
    /// </summary>
    Image mDoorHouse0, mDoorHouse1;

    List<Image> mDoors = new List<Image>();

    /// <summary>
    /// Button at index i stands for floor i + 1.
    /// </summary>
    Button[] mNumBtn = new Button[8];

    List<int> mdata_ids = new List<int>();
    /// <summary>
    /// House codes in the form layer * 100 + door, index-aligned with mdata_ids.
    /// </summary>
    List<int> mdata_find_ids = new List<int>();
    List<FindTheHouseNumberAnimal> mAnimal = new List<FindTheHouseNumberAnimal>();

    /// <summary>
    /// Set by the click in Update1 and used by every later stage until the round ends.
    /// </summary>
    FindTheHouseNumberAnimal mSelectAnimal;
    #endregion

    #region spine
    /// <summary>
    /// Non-null only while a drag is in progress, and it gates the drag and release branches of
    /// Update3.
    /// </summary>
    SkeletonGraphic mSelectSpine;
    #endregion

    GameObject mSelectShadow;

    ParticleSystem mFxStar;

    GuideHandCtl mGuide;

    /// <summary>
    /// 1 means picking, 2 means elevator (input comes only through buttons), 3 means dragging, and
    /// 0 disables input during the success sequence.
    /// </summary>
    int mdata_scene = 1;
    /// <summary>
    /// Counts completed rounds; the game ends when it reaches 3.
    /// </summary>
    int mdata_finish;

    /// <summary>
    /// Offset from the cursor to the spine, taken at grab time, so the animal does not jump under
    /// the pointer.
    /// </summary>
    Vector3 temp_select = Vector3.zero;
    /// <summary>
    /// Blocks the floor buttons while one is being handled; a correct answer leaves it set until
    /// the next TBeginScene2 clears it.
    /// </summary>
    public bool temp_playing_clk = false;

    /// <summary>
    /// Must run before Begin, since it creates mBg1 and the animals that TBegin points its guide
    /// at.
    /// </summary>
    public void Init()
    {
        #region bg
        if (null == mBg1)
        {
            mBg1 = UguiMaker.newRawImage("mBg1", transform, "findthehousenumber_texture", "bg1");
            mBg1.rectTransform.sizeDelta = new Vector2(1734f, 960f);
        }
        #endregion

        // Picks three ids from the six listed and shuffles their order.
        mdata_ids = Common.GetMutexValue(new List<int>() { 2, 3, 5, 6,11,12 }, 3);
        mdata_ids = Common.BreakRank(mdata_ids);

        mdata_find_ids = Common.GetMutexValue(6, 40, 3);
        for (int i = 0; i < mdata_find_ids.Count; i++)
        {
            // Splits the id into rows of five: id 17 gives layer 16/5+1 = 4 and door 16%5+1 = 2,
            // so code 402. Id 6 gives 201 and id 40 gives 805, which matches the eight floor
            // buttons and five doors.
            int layer = (mdata_find_ids[i] - 1) / 5 + 1;
            int num = (mdata_find_ids[i] - 1) % 5 + 1;
            mdata_find_ids[i] = layer * 100 + num;
        }

        for (int i = 0; i < 3; i++)
        {
            int num = -1;
            var temp = FindTheHouseNumberAnimal.Create(mdata_ids[i], num, mdata_find_ids[i], mBg1.transform);
            // With num at -1, every animal sits at x = -370, and rows i = 0, 1, 2 land at y = -10,
            // -160 and -310.
            temp.mRtran.anchoredPosition3D = new Vector3(num * 380 + 10, (i % 3) * -150 - 10, 0f);
            temp.SetBoxSize(true);
            mAnimal.Add(temp);
        }
    }

    public void Begin()
    {
        StartCoroutine("TBegin");
    }

    /// <summary>
    /// Resets the stage to picking, moves mBg1 back into view, shows the hand guide on the first
    /// round and plays the rule tip.
    /// </summary>
    IEnumerator TBegin()
    {
        mdata_scene = 1;
        // Placed first so it draws behind whatever backdrop is sliding away.
        mBg1.transform.SetAsFirstSibling();
        mBg1.transform.localPosition = Vector3.zero;

        if (null == mBg3)
        {
            yield return new WaitForSeconds(0.5f);
            FindTheHouseNumberCtl.instance.HideSmoothEffect();
        }
        else
        {
            FindTheHouseNumberCtl.instance.mSound.PlayShort("音效0");
            float t = 0f;
            while (t < 1f)
            {
                // The factor sin(πt/2 − π/2) + 1 equals 1 − cos(πt/2), an ease-in from 0 at t = 0
                // to 1 at t = 1; with steps of 0.03 the slide takes about 34 frames.
                mBg3.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0, 960, 0), Mathf.Sin(Mathf.PI / 2f * t - Mathf.PI / 2f) + 1f);
                yield return new WaitForSeconds(0.01f);
                t += 0.03f;
            }
            // Snaps to the end, because the loop stops before the factor reaches exactly 1.
            mBg3.transform.localPosition = new Vector3(0, 960, 0);

            // Hides the animal from the round just finished, which still sits under mBg3; its head
            // now marks its house on mBg1.
            mSelectAnimal.gameObject.SetActive(false);
        }

        //引导
        if (null == mGuide)
        {
            mGuide = GuideHandCtl.Create(transform);
            mGuide.GuideTipClick(0.8f, 0.7f, true, true, "hand1");

            // Converts a point given in the first animal's local space into world space for the
            // hand.
            mGuide.SetClickTipPos(mAnimal[0].transform.localToWorldMatrix.MultiplyPoint(new Vector3(-119f, 45f, 0f)));
            mGuide.gameObject.SetActive(mdata_scene == 1);
        }

        FindTheHouseNumberCtl.instance.mSound.PlayTipDefaultAb("tip规则2-0" + ApkInfo.GetTipsLastName(), 1f, true);
    }

    /// <summary>
    /// Builds the elevator stage once, resets everything the previous round changed, then slides
    /// mBg1 away to reveal it.
    /// </summary>
    IEnumerator TBeginScene2()
    {
        mdata_scene = 2;
        // Unlocks the floor buttons, which stay locked after the previous round's correct answer.
        temp_playing_clk = false;
        if (null == mBg20)
        {
            mBg20 = UguiMaker.newRawImage("mBg20", transform, "findthehousenumber_texture", "bg2-0");
            mBg20.transform.SetAsFirstSibling();
            mDoorHouse0 = UguiMaker.newImage("mDoorHOuse0", mBg20.transform, "findthehousenumber_sprite", "door4");
            mDoorHouse1 = UguiMaker.newImage("mDoorHouse1", mBg20.transform, "findthehousenumber_sprite", "door5");
            mDoor0 = UguiMaker.newImage("mDoor0", mBg20.transform, "findthehousenumber_sprite", "door");
            mDoor1 = UguiMaker.newImage("mDoor1", mBg20.transform, "findthehousenumber_sprite", "door");
            mBg21 = UguiMaker.newRawImage("mBg21", mBg20.transform, "findthehousenumber_texture", "bg2-1");
            mScreen = UguiMaker.newImage("mScreen", mBg20.transform, "findthehousenumber_sprite", "screen");
            mScreenNum = UguiMaker.newImage("mScreenNum", mScreen.transform, "findthehousenumber_sprite", "1");
            mMask = UguiMaker.newImage("mMask", mBg20.transform, "public", "white");
            mMask.rectTransform.sizeDelta = new Vector2(1734f, 960f);
            mBg20.rectTransform.sizeDelta = new Vector2(1734f, 960f);
            mBg21.rectTransform.sizeDelta = new Vector2(1734f, 960f);

            mDoorHouse0.transform.localPosition = new Vector3(-141f, 137f);
            mDoorHouse1.transform.localPosition = new Vector3(258f, 137f);
            for (int i = 0; i < 8; i++)
            {
                mNumBtn[i] = UguiMaker.newButton("mNumBtn" + i, mBg20.transform, "findthehousenumber_sprite", "btn0");
                mNumBtn[i].transition = Selectable.Transition.None;
                var temp_num = UguiMaker.newImage("num", mNumBtn[i].transform, "findthehousenumber_sprite", (i + 1).ToString());

                // Two columns 85 apart, four rows going up: button 0 sits at (355, -80), button 1
                // at (440, -80), and button 7 at (440, 175).
                mNumBtn[i].image.rectTransform.anchoredPosition = new Vector2((i % 2) * 85, (i / 2) * 85) + new Vector2(355f, -80f);
            }
            // Each button gets its own parameterless wrapper, because the listeners take no
            // arguments.
            mNumBtn[0].onClick.AddListener(OnClkNumBtn1);
            mNumBtn[1].onClick.AddListener(OnClkNumBtn2);
            mNumBtn[2].onClick.AddListener(OnClkNumBtn3);
            mNumBtn[3].onClick.AddListener(OnClkNumBtn4);
            mNumBtn[4].onClick.AddListener(OnClkNumBtn5);
            mNumBtn[5].onClick.AddListener(OnClkNumBtn6);
            mNumBtn[6].onClick.AddListener(OnClkNumBtn7);
            mNumBtn[7].onClick.AddListener(OnClkNumBtn8);
        }
        
        mBg20.transform.SetAsFirstSibling();
        mBg20.transform.localPosition = Vector3.zero;

        // Undoes what TClkNumCorrect changed: the door houses, the floor backdrop and the floor
        // number.
        mDoorHouse0.gameObject.SetActive(false);
        mDoorHouse1.gameObject.SetActive(false);

        mBg20.texture = ResManager.GetTexture("findthehousenumber_texture", "bg2-0");
        mScreenNum.sprite = ResManager.GetSprite("findthehousenumber_sprite", "1");
        mScreenNum.color = new Color32(244,194,85,255);

        // Same positions as pos0_door0 and pos0_door1 in TClkNumCorrect.
        mDoor0.rectTransform.anchoredPosition = new Vector2(-424, 109);
        mDoor1.rectTransform.anchoredPosition = new Vector2(424, 109);
        mScreen.rectTransform.anchoredPosition = new Vector2(400, 272);

        // Moves the chosen animal out of mBg1 so it stays visible when mBg1 slides away.
        mSelectAnimal.transform.SetParent(mBg20.transform);
        mSelectAnimal.transform.localScale = new Vector3(2f, 2f, 1f);
        mSelectAnimal.transform.localPosition = new Vector3(150f, -324f, 0);
        
        mMask.color = new Color32(0,0,0,0);
        // Raised after the animal joined mBg20, so the darkening covers the animal too.
        mMask.transform.SetAsLastSibling();

        FindTheHouseNumberCtl.instance.mSound.PlayShort("音效0");

        float t = 0f;
        while (t < 1f)
        {
            mBg1.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0, 960, 0), Mathf.Sin(Mathf.PI / 2f * t - Mathf.PI / 2f) + 1f);
            yield return new WaitForSeconds(0.01f);
            t += 0.03f;
        }
        mBg1.transform.localPosition = new Vector3(0, 960, 0);
        FindTheHouseNumberCtl.instance.mSound.PlayTipDefaultAb("tip规则2-1" + ApkInfo.GetTipsLastName(), 1f, true);
    }

    /// <summary>
    /// Builds the five-door stage once, slides mBg20 away, then moves the animal in and grows it
    /// from zero scale.
    /// </summary>
    IEnumerator TBeginScene3()
    {
        // Set first, so Update3 already accepts input during the slide.
        mdata_scene = 3;

        if (null == mBg3)
        {
            mBg3 = UguiMaker.newRawImage("mBg3", transform, "findthehousenumber_texture", "bg3");
            mBg3.rectTransform.sizeDelta = new Vector2(1734f, 960f);
            mBg3.transform.SetAsFirstSibling();

            List<Vector3> pos_list = Common.PosSortByWidth(1280f, 5, 80.95f);

            Color32[] temp_colors = new Color32[]
                {new Color32(170, 61, 0, 255),
                    new Color32(253, 208, 23, 255),
                    new Color32(255, 255, 255, 255),
                    new Color32(0, 71, 171, 255),
                    new Color32(104, 12, 2, 255)
                };
            for (int i = 0; i < 5; i++)
            {
                // The names "1" to "5" matter, because Update3 parses the hit collider's name and
                // TScene3Correct finds the door by that name.
                Image temp_img = UguiMaker.newImage((1+i).ToString(), mBg3.transform, "findthehousenumber_sprite", "door" + (1 + i).ToString());
                temp_img.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                temp_img.rectTransform.anchoredPosition3D = pos_list[i];
                // The collider is what Physics.RaycastAll hits when the animal is released.
                var temp_box = temp_img.gameObject.AddComponent<BoxCollider>();
                temp_box.size = new Vector3(246, 438.6f);
                mDoors.Add(temp_img);

                // These labels are named "img_num", so they never parse as a door number, and they
                // have no collider.
                Image temp_num = UguiMaker.newImage("img_num", mBg3.transform, "findthehousenumber_sprite", (1 + i).ToString());
                temp_num.transform.localPosition = new Vector3(temp_img.transform.localPosition.x, 245, 0);
                temp_num.color = temp_colors[i];
            }
        }
        mBg3.transform.SetAsFirstSibling();
        mBg3.transform.localPosition = Vector3.zero;

        FindTheHouseNumberCtl.instance.mSound.PlayShort("音效0");
        float t = 0f;
        while (t < 1f)
        {
            mBg20.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0, 960, 0), Mathf.Sin(Mathf.PI / 2f * t - Mathf.PI / 2f) + 1f);
            yield return new WaitForSeconds(0.01f);
            t += 0.03f;
        }
        mBg20.transform.localPosition = new Vector3(0, 960, 0);

        mSelectAnimal.transform.SetParent(mBg3.transform);
        mSelectAnimal.transform.localPosition = new Vector3(259f - 159f, -283f, 0);
        mSelectAnimal.InitScene3();

        t = 0f;
        while (t < 1f)
        {
            // Ease-out growth driven by sin(πt/2); with steps of 0.08 it takes about 13 frames.
            mSelectAnimal.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(1.5f, 1.5f, 1f), Mathf.Sin(Mathf.PI / 2f * t));

            yield return new WaitForSeconds(0.01f);
            t += 0.08f;
        }
        mSelectAnimal.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        FindTheHouseNumberCtl.instance.mSound.PlayTipDefaultAb("tip规则2-2" + ApkInfo.GetTipsLastName(), 1f, true);
    }

    /// <summary>
    /// Any scene value other than 1 to 3, such as 0 during the success sequence, ignores input.
    /// </summary>
    void Update()
    {
        switch (mdata_scene)
        {
            case 1:
                Update1();
                break;
            case 2:
                Update2();
                break;
            case 3:
                Update3();
                break;
        }
    }

    void Update1()
    {
        if (Input.GetMouseButtonUp(0))
        {
            var temp_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var hit_list = Physics.RaycastAll(temp_ray, 100);
            foreach (var hit in hit_list)
            {
                // The collider belongs to a child of the animal, so the component is looked up on
                // the parent.
                mSelectAnimal = hit.collider.gameObject.transform.parent.gameObject.GetComponent<FindTheHouseNumberAnimal>();
                if (null == mSelectAnimal)
                    continue;
                FindTheHouseNumberCtl.instance.mSound.PlayShort("按钮0");
                // StartCoroutine runs TBeginScene2 up to its first yield right away, so
                // mdata_scene is already 2 and later clicks go to the empty Update2.
                StartCoroutine("TBeginScene2");

                // The hand guide is hidden once an animal is chosen. TBegin creates it only after
                // its first wait, so it may not exist yet.
                if (null != mGuide)
                    mGuide.gameObject.SetActive(false);
            }
        }
    }

    void Update2()
    {

    }

    /// <summary>
    /// Uses three frame states: the press grabs the animal, holding drags it, and the release
    /// checks which door it landed on.
    /// </summary>
    void Update3()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mSelectSpine = null;
            var temp_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var hit_list = Physics.RaycastAll(temp_ray, 100);
            foreach (var hit in hit_list)
            {
                FindTheHouseNumberCtl.instance.mSound.PlayShort("select0");
                if (null == hit.collider.gameObject.transform.parent.gameObject.GetComponent<FindTheHouseNumberAnimal>())
                    continue;
                // Always drags the animal stored in mSelectAnimal; the hit is used only to confirm
                // that an animal was pressed.
                mSelectSpine = mSelectAnimal.mSpine;
                mSelectShadow = mSelectAnimal.mShadow0.gameObject;
                // The shadow stays hidden until TResetPos or TScene3Correct turns it back on.
                mSelectShadow.gameObject.SetActive(false);
                FindTheHouseNumberCtl.instance.mSound.PlayShort("select0");
                temp_select = mSelectAnimal.mSpine.rectTransform.anchoredPosition3D - Common.getMouseLocalPos(mSelectAnimal.transform);
                break;
            }
        }
        else if (null != mSelectSpine && Input.GetMouseButton(0))
        {
            mSelectSpine.rectTransform.anchoredPosition3D = Common.getMouseLocalPos(mSelectAnimal.transform) + temp_select;
            // Keeps the box above the spine with the offset 61.4 − pos_left.y, the same offset
            // used by TResetPos and TScene3Correct.
            mSelectAnimal.mBox.transform.localPosition = mSelectAnimal.mSpine.transform.localPosition + new Vector3(0, 61.4f - mSelectAnimal.pos_left.y, 0f);
        }
        else if (null != mSelectSpine && Input.GetMouseButtonUp(0))
        {
            StopCoroutine("TShowHead");
            var temp_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var hit_list = Physics.RaycastAll(temp_ray, 100);
            // 0，重置操作；1，结算正确；-1，结算错误
            int is_right = 0;
            int num = -1;
            foreach (var hit in hit_list)
            {
                // The first hit whose name parses as an integer decides the result; if no door is
                // hit, the result stays 0 and the animal returns.
                if (int.TryParse(hit.collider.gameObject.name, out num))
                {
                    // The last digit of the code is the door: code 402 needs door "2".
                    if (mSelectAnimal.mdata_houseid % 10 == num)
                    {
                        is_right = 1;
                    }
                    else
                    {
                        is_right = -1;
                    }
                    break;
                }
            }

            switch (is_right)
            {
                case -1:
                    GlobalParam.AddQuesError();
                    StartCoroutine(TResetPos(true));
                    FindTheHouseNumberCtl.instance.mSound.PlayTipDefaultAb("tip他不是住这里" + ApkInfo.GetTipsLastName(), 1f, false);
                    FindTheHouseNumberCtl.instance.mSound.PlayShort("按钮点击错误");
                    break;
                case 0:
                    FindTheHouseNumberCtl.instance.mSound.PlayShort("move_reset");
                    StartCoroutine(TResetPos(false));
                    break;
                case 1:
                    GlobalParam.AddQuesCorrect();
                    FindTheHouseNumberCtl.instance.mSound.PlayShort("按钮点击正确");
                    StartCoroutine(TScene3Correct());
                    break;
            }
            // Clearing these ends the drag, so later mouse movement no longer moves the animal.
            mSelectShadow = null;
            mSelectSpine = null;
        }
    }

    /// <summary>
    /// A click is correct when it matches the layer: code 402 needs button 4. Wrong clicks unlock
    /// again after one second.
    /// </summary>
    public void OnClkNumBtn(int num)
    {
        if (temp_playing_clk)
            return;

        FindTheHouseNumberCtl.instance.mSound.PlayShort("button_down");
        if (num == mSelectAnimal.mdata_houseid / 100)
        {
            GlobalParam.AddQuesCorrect();
            FindTheHouseNumberCtl.instance.mSound.PlayShort("按钮点击正确");
            StartCoroutine(TClkNumCorrect(num));
        }
        else
        {
            GlobalParam.AddQuesError();
            FindTheHouseNumberCtl.instance.mSound.PlayShort("按钮点击错误");
            FindTheHouseNumberCtl.instance.mSound.PlayTipDefaultAb("tip不是住这一层" + ApkInfo.GetTipsLastName(), 1f, false);
            StartCoroutine(TClkNumError(num));
        }
    }

    public void OnClkNumBtn1()
    {
        OnClkNumBtn(1);
    }

    public void OnClkNumBtn2()
    {
        OnClkNumBtn(2);
    }

    public void OnClkNumBtn3()
    {
        OnClkNumBtn(3);
    }

    public void OnClkNumBtn4()
    {
        OnClkNumBtn(4);
    }

    public void OnClkNumBtn5()
    {
        OnClkNumBtn(5);
    }

    public void OnClkNumBtn6()
    {
        OnClkNumBtn(6);
    }

    public void OnClkNumBtn7()
    {
        OnClkNumBtn(7);
    }

    public void OnClkNumBtn8()
    {
        OnClkNumBtn(8);
    }

    /// <summary>
    /// Closes the doors, counts the screen up to the chosen floor, opens the doors, then moves to
    /// the door stage. It never clears temp_playing_clk.
    /// </summary>
    IEnumerator TClkNumCorrect(int num)
    {
        temp_playing_clk = true;

        mNumBtn[num - 1].image.sprite = ResManager.GetSprite("findthehousenumber_sprite", "btn1");

        FindTheHouseNumberCtl.instance.mSound.PlayShortDefaultAb("电梯门");
        mSelectAnimal.SayYesOnce();
        Vector2 pos0_door0 = new Vector2(-424, 109);
        Vector2 pos0_door1 = new Vector2(424, 109);
        // The leaves move inward from ±424 toward the center.
        Vector2 pos1_door0 = new Vector2(-143.9f, 109);
        Vector2 pos1_door1 = new Vector2(146.5f, 109);
        float t = 0f;
        // Steps of 0.01 mean about 100 frames of at least 0.01 s each, so roughly a second.
        while (t < 1f)
        {
            float pos_p = Mathf.Sin(Mathf.PI / 2f * t);
            mDoor0.rectTransform.anchoredPosition = Vector2.Lerp(pos0_door0, pos1_door0, pos_p);
            mDoor1.rectTransform.anchoredPosition = Vector2.Lerp(pos0_door1, pos1_door1, pos_p);
            mMask.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.3f), pos_p);
            yield return new WaitForSeconds(0.01f);
            t += 0.01f;
        }
        // Swaps the backdrop while the doors are shut, so a different floor appears when they
        // open.
        mBg20.texture = ResManager.GetTexture("findthehousenumber_texture", "bg3");
        mDoorHouse0.gameObject.SetActive(true);
        mDoorHouse1.gameObject.SetActive(true);
        mDoor0.rectTransform.anchoredPosition = pos1_door0;
        mDoor1.rectTransform.anchoredPosition = pos1_door1;

        int curent_num = 1;
        Image img_up = UguiMaker.newImage("imag_up", mScreen.transform, "public", "input10");
        img_up.transform.localEulerAngles = new Vector3(0, 0, -90f);
        img_up.color = new Color32(244,194,85,255);
        var pos0 = new Vector3(38, -18, 0f);
        var pos1 = new Vector3(38, 18, 0f);
        float img_up_p = 0f;
        float img_num_p = 0f;

        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            // img_num_p passes 1.0 after about 21 ticks of 0.05 s, so the number rises by one
            // floor roughly every second; floor 4 takes three such steps.
            if (img_num_p > 1.0f)
            {
                curent_num++;
                img_num_p = 0f;
            }
            mScreenNum.sprite = ResManager.GetSprite("findthehousenumber_sprite", curent_num.ToString());
            mScreenNum.SetNativeSize();
            // Only the fractional part of img_up_p is used, so the arrow loops from y -18 to 18
            // every 25 ticks.
            img_up.transform.localPosition = Vector3.Lerp(pos0, pos1, img_up_p - (int)img_up_p);
            img_up_p += 0.04f;
            img_num_p += 0.05f;
            // Checked after the screen updates, so the target floor is shown before the
            // half-second pause.
            if (curent_num == num)
            {
                yield return new WaitForSeconds(0.5f);
                break;
            }
        }
        Destroy(img_up.gameObject);
        FindTheHouseNumberCtl.instance.mSound.PlayShortDefaultAb("电梯到了");
        FindTheHouseNumberCtl.instance.mSound.PlayShortDefaultAb("电梯门");
        mNumBtn[num - 1].image.sprite = ResManager.GetSprite("findthehousenumber_sprite", "btn0");

        t = 0f;
        // 电梯门回来
        while (t < 1f)
        {
            float pos_p = Mathf.Sin(Mathf.PI / 2f * t);
            mDoor0.rectTransform.anchoredPosition = Vector2.Lerp(pos1_door0, pos0_door0, pos_p);
            mDoor1.rectTransform.anchoredPosition = Vector2.Lerp(pos1_door1, pos0_door1, pos_p);
            mMask.color = Color.Lerp(new Color(0, 0, 0, 0.3f), new Color(0, 0, 0, 0), pos_p);
            yield return new WaitForSeconds(0.01f);
            t += 0.01f;
        }
        mDoor0.rectTransform.anchoredPosition = pos0_door0;
        mDoor1.rectTransform.anchoredPosition = pos0_door1;
        mMask.color = new Color(0, 0, 0, 0);

        // Pauses before the door stage; the buttons stay locked.
        yield return new WaitForSeconds(1.8f);

        StartCoroutine("TBeginScene3");
    }

    IEnumerator TClkNumError(int num)
    {
        temp_playing_clk = true;

        mNumBtn[num - 1].image.sprite = ResManager.GetSprite("findthehousenumber_sprite", "btn1");
        mSelectAnimal.SayNo();
        yield return new WaitForSeconds(1f);

        mNumBtn[num - 1].image.sprite = ResManager.GetSprite("findthehousenumber_sprite", "btn0");

        temp_playing_clk = false;
    }

    // 重置动物的位置，play_error表示是否播放错误反应
    IEnumerator TResetPos(bool play_error)
    {
        // The box is hidden during the move and realigned at the end.
        mSelectAnimal.mBox.gameObject.SetActive(false);
        while (true)
        {
            mSelectAnimal.mSpine.rectTransform.anchoredPosition3D += (mSelectAnimal.mResetPos - mSelectAnimal.mSpine.rectTransform.anchoredPosition3D).normalized * 40;
            if (Vector3.Distance(mSelectAnimal.mSpine.rectTransform.anchoredPosition3D, mSelectAnimal.mResetPos) < 40f)
            {
                mSelectAnimal.mSpine.rectTransform.anchoredPosition3D = mSelectAnimal.mResetPos;
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }

        if (play_error)
        {
            mSelectAnimal.SayNo();
        }
        mSelectAnimal.mBox.transform.localPosition = mSelectAnimal.mSpine.transform.localPosition + new Vector3(0f, 61.4f - mSelectAnimal.pos_left.y, 0f);
        mSelectAnimal.mBox.gameObject.SetActive(true);
        mSelectAnimal.mShadow0.gameObject.SetActive(true);
    }

    /// <summary>
    /// Walks the animal to its door, plays stars, marks its head on mBg1, then either starts the
    /// next round or finishes the game after three.
    /// </summary>
    IEnumerator TScene3Correct()
    {
        if (ApkInfo.IsChinese())
        {
            FindTheHouseNumberCtl.instance.mSound.PlayShortDefaultAb("你真聪明");
        }
        // Turns off Update so the animal can't be dragged during the celebration.
        mdata_scene = 0;
        mSelectAnimal.mBox.gameObject.SetActive(false);
        var temp_matrix = mSelectAnimal.transform.worldToLocalMatrix;
        // Takes the door's x in the animal's local space, with the fixed height 137 + pos_left.y.
        Vector3 pos1 = new Vector3(temp_matrix.MultiplyPoint(mBg3.transform.Find((mSelectAnimal.mdata_houseid % 10).ToString()).position).x, 137f + mSelectAnimal.pos_left.y, 0f);
        while (true)
        {
            mSelectAnimal.mSpine.rectTransform.anchoredPosition3D += (pos1 - mSelectAnimal.mSpine.rectTransform.anchoredPosition3D).normalized * 40;
            if (Vector3.Distance(mSelectAnimal.mSpine.rectTransform.anchoredPosition3D, pos1) < 40f)
            {
                mSelectAnimal.mSpine.rectTransform.anchoredPosition3D = pos1;
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
        mSelectAnimal.SayYes();
        mSelectAnimal.mBox.transform.localPosition = mSelectAnimal.mSpine.transform.localPosition + new Vector3(0, 61.4f - mSelectAnimal.pos_left.y);
        // The shadow sits -3.33 − pos_left.y from the spine, while the box sits at 61.4 −
        // pos_left.y.
        mSelectAnimal.mShadow0.transform.localPosition = mSelectAnimal.mSpine.transform.localPosition + new Vector3(0, -3.33f - mSelectAnimal.pos_left.y);
        mSelectAnimal.mBox.gameObject.SetActive(true);
        mSelectAnimal.mShadow0.gameObject.SetActive(true);


        // Created on the first success and reused in later rounds.
        if (null == mFxStar)
        {
            mFxStar = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(mFxStar.gameObject, mBg3.transform, "mFxStar", Vector3.zero, Vector3.one);
        }
        // Placed 150 units below the matching door.
        mFxStar.transform.localPosition = mBg3.transform.Find((mSelectAnimal.mdata_houseid % 10).ToString()).localPosition + new Vector3(0, -150f, 0f);
        mFxStar.Play();
        FindTheHouseNumberCtl.instance.mSound.PlayShort("正确按钮喷发星星");

        yield return new WaitForSeconds(3.5f);

        SetScene1Head(mSelectAnimal);

        mdata_finish++;
        if (mdata_finish == 3)
        {
            // After the third round, mBg3 slides up here itself, because Begin is not called
            // again.
            TopTitleCtl.instance.AddStar();
            mBg1.transform.SetAsFirstSibling();
            mBg1.transform.localPosition = Vector3.zero;

            float t = 0f;
            while (t < 1f)
            {
                mBg3.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0f, 960f, 0f), Mathf.Sin(Mathf.PI / 2f * t - Mathf.PI / 2f) + 1f);
                yield return new WaitForSeconds(0.01f);
                t += 0.03f;
            }
            mBg3.transform.localPosition = new Vector3(0f, 960f, 0f);
            yield return new WaitForSeconds(1f);
            GameOverCtl.GetInstance().Show(2, FindTheHouseNumberCtl.instance.Reset);
        }
        else
        {
            // TBegin slides mBg3 away and hides this animal.
            Begin();
        }
    }

    /// <summary>
    /// Places the animal's head on the mBg1 building grid, using the layer as the row and the door
    /// as the column.
    /// </summary>
    public void SetScene1Head(FindTheHouseNumberAnimal animal)
    {
        int layer = animal.mdata_houseid / 100;
        int num = animal.mdata_houseid % 10;
        Image img = UguiMaker.newImage("mSelectHead", mBg1.transform, "findthehousenumber_sprite", "head" + animal.mdata_id);
        float temp_x = 98f;
        // The column step is 98 and the row step is 89: door 1 gives x = -198, door 5 gives x =
        // 194, and layer 2 gives y = -209.
        img.transform.localPosition = new Vector3(temp_x * 4f * -0.5f + ((num - 1) * temp_x) - 2f, -300 + ((layer - 1) * 89) + 2);

        Debug.Log(img.transform.localPosition);
    }
}
