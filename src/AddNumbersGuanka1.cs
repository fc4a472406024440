/*
 * Runs one round-based level: the player drags fruit groups onto a plate so that their counts add
 * up to 8, then presses OK to check. Init builds the scene once, and Begin must follow it, because
 * TBegin reads the fruit groups and the raccoon that Init creates. Each round, TBegin deals three
 * counts, scales the groups in and turns on dragging; it then loops a hint animation showing 8
 * until it is stopped. Update handles the drag and the drop. The OK button runs TOnClkUp, which
 * sums the placed groups. On a correct answer it plays an eating and equation sequence, then
 * starts the next round or, after three rounds, loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The updata flag gates dragging, and can_click_ok gates the OK button. TBegin, TOnClkUp and
/// TShowOKBtn switch both flags on and off as the round moves between play and animation.
/// </summary>
public class AddNumbersGuanka1 : MonoBehaviour
{
    private RawImage mBg;
    private Image mTable0;
    private Image mTable1;
    private Image mPlace;
    SkeletonGraphic mSpine;
    private AddNumbersGuanka1FruitGrop gSelect;
    private List<AddNumbersGuanka1FruitGrop> mFruitGrop = new List<AddNumbersGuanka1FruitGrop>();

    private GuideHandCtl mGuide;

    /// <summary>
    /// Holds the first addend for each round. Rounds advance mdata_num_list_index, so these four
    /// values cover the three rounds before the scene changes.
    /// </summary>
    private List<int> mdata_num_list = new List<int>() { 1, 2, 3, 4};
    private int mdata_num_list_index;

    private Image thing0;
    private Image thing1;
    private Image num_eight;
    /// <summary>
    /// Offset from the mouse to the grabbed group at press time, so the group keeps its grab point
    /// while it follows the pointer.
    /// </summary>
    private Vector3 temp_select = Vector3.zero;

    private int mdata_playtime;
    private bool updata;

    public void Init()
    {
        // The null check on mBg makes the scene build run only once. Calling Init again does not
        // duplicate objects or reorder mdata_num_list.
        if (null == mBg)
        {
            mBg = UguiMaker.newRawImage("mBg", transform, "addnumbers_texture", "bg1", false);
            mBg.rectTransform.sizeDelta = new Vector2(1734, 960);

            mTable1 = UguiMaker.newImage("mTable1", transform, "addnumbers_sprite", "1_table1");
            mTable1.rectTransform.sizeDelta = new Vector2(532, 172);

            mSpine = ResManager.GetPrefab("addnumbers_prefab", "Raccoon").GetComponent<SkeletonGraphic>();
            UguiMaker.InitGameObj(mSpine.gameObject, transform, "Raccoon", new Vector3(0, -48, 0), new Vector3(0.7f, 0.7f, 1));

            mPlace = UguiMaker.newImage("mPlace", transform, "addnumbers_sprite", "1_place");
            mTable0 = UguiMaker.newImage("mTable0", transform, "addnumbers_sprite", "1_table0");

            mTable1.rectTransform.anchoredPosition = new Vector2(7.5f, 103.82f);
            mPlace.rectTransform.anchoredPosition = new Vector2(4.76f, -88);

            // Update finds the drop target with Physics.RaycastAll, which only hits 3D colliders,
            // so the plate needs this BoxCollider.
            BoxCollider box = mPlace.gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(473.74f, 246.23f, 1);
            box.center = new Vector3(0, 17.8f, 0);


            mTable0.rectTransform.anchoredPosition = new Vector2(0, -104f);


            // All three groups share the name "mFruitGrop". Update identifies a draggable group by
            // its collider's parent having exactly this name.
            mFruitGrop.Add(UguiMaker.newGameObject("mFruitGrop", transform).AddComponent<AddNumbersGuanka1FruitGrop>());
            mFruitGrop.Add(UguiMaker.newGameObject("mFruitGrop", transform).AddComponent<AddNumbersGuanka1FruitGrop>());
            mFruitGrop.Add(UguiMaker.newGameObject("mFruitGrop", transform).AddComponent<AddNumbersGuanka1FruitGrop>());


            // The first-addend list passes through Common.BreakRank once per Init, and the index
            // restarts at 0.
            mdata_num_list = Common.BreakRank(mdata_num_list);
            mdata_num_list_index = 0;
        }
    }

    public void Begin()
    {
        // Starting the coroutine by its string name lets TOnClkUp stop the endless hint loop later
        // with StopCoroutine("TBegin").
        StartCoroutine("TBegin");
    }

    IEnumerator TBegin()
    {
        AddNumbersCtl.instance.mSound.PlayShort("素材出现通用音效");

        int guide_num = 0;
        List<int> nums = new List<int>();//数字设置
        // Builds a pair that sums to 8, plus a distractor. For example, a first value of 3 gives a
        // second of 5. The third value is drawn from 1..7 without 3 and 5, so it cannot complete 8
        // with either one. That makes {3,5} the only answer: one group holds at most 7, and all
        // three sum to more than 8.
        nums.Add(mdata_num_list[mdata_num_list_index]);//第一位，随机生成
        nums.Add(8 - nums[0]);//第二位
        guide_num = nums[0];
        mdata_num_list_index++;
        List<int> temps = new List<int>() { 1, 2, 3, 4, 5, 6, 7 };
        // When the first value is 4, both Remove calls target the single 4. The second call
        // removes nothing, which leaves six candidates.
        temps.Remove(nums[0]);
        temps.Remove(nums[1]);
        nums.Add(temps[UnityEngine.Random.Range(0, 1000) % temps.Count]);//第三位
        // guide_num was saved before this reorder, so the guide can still find the correct first
        // addend among the groups after their order changes.
        nums = Common.BreakRank(nums);

        List<int> temp_fruits = Common.GetMutexValue(0, 6, 3);

        mFruitGrop[0].gameObject.SetActive(true);
        mFruitGrop[1].gameObject.SetActive(true);
        mFruitGrop[2].gameObject.SetActive(true);
        mFruitGrop[0].Init(nums[0], SideEnum.left, temp_fruits[0]);
        mFruitGrop[1].Init(nums[1], SideEnum.mid, temp_fruits[1]);
        mFruitGrop[2].Init(nums[2], SideEnum.right, temp_fruits[2]); 

        mFruitGrop[0].mRtran.anchoredPosition3D = new Vector3(-438, -48, 0);
        mFruitGrop[1].mRtran.anchoredPosition3D = new Vector3(0, -264, 0);
        mFruitGrop[2].mRtran.anchoredPosition3D = new Vector3(441, -48, 0);

        // ResetPos sends a group back to these stored positions when it is dropped outside the
        // plate.
        mFruitGrop[0].mResetPos = mFruitGrop[0].mRtran.anchoredPosition3D;
        mFruitGrop[1].mResetPos = mFruitGrop[1].mRtran.anchoredPosition3D;
        mFruitGrop[2].mResetPos = mFruitGrop[2].mRtran.anchoredPosition3D;

        // Grows all three groups from zero in steps of 0.04, leaving them just under full size.
        // TOnClkUp treats a group as placed only when its x scale is below 0.9.
        for (float i = 0; i < 1f; i += 0.04f)
        {
            Vector3 temp_scale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
            mFruitGrop[0].mRtran.localScale = temp_scale;
            mFruitGrop[1].mRtran.localScale = temp_scale;
            mFruitGrop[2].mRtran.localScale = temp_scale;
            yield return new WaitForSeconds(0.01f);
        }

        mSpine.AnimationState.SetAnimation(0, "Idle", true);
        // Dragging and the OK button become usable only after the grow-in animation has finished.
        updata = true;
        ShowOKBtn(true);
        AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip快帮我找到正确数量的果子吧"+ApkInfo.GetTipsLastName(), 1f, true);

        // The drag guide is shown once per AddNumbersCtl instance, because isplay_guide1 is set as
        // soon as the guide is created. Update destroys it on the first successful drop.
        if (!AddNumbersCtl.instance.isplay_guide1)
        {
            mGuide = GuideHandCtl.Create(transform);
            mGuide.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            AddNumbersCtl.instance.isplay_guide1 = true;
            Vector3 start_path = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (nums[i] == guide_num)
                {
                    // Converts the anchored position of the group holding guide_num into world
                    // space to use as the guide's start point. The offset moves the hand slightly
                    // onto the group.
                    start_path =transform.localToWorldMatrix.MultiplyPoint(mFruitGrop[i].mRtran.anchoredPosition3D + new Vector3(60, -40, 0));
                    break;
                }
            }
            mGuide.GuideTipDrag(start_path, transform.localToWorldMatrix.MultiplyPoint(new Vector3(60, -110, 0)));
        }

        // thing0, thing1 and num_eight are created lazily. TOnClkUp destroys them after a correct
        // round, and destroyed Unity objects compare equal to null, so the next round builds fresh
        // ones here.
        if (null == thing0)
        {
            thing0 = UguiMaker.newImage("thing0", transform, "public", "shadow");
        }
        thing0.color = new Color32(150, 181, 255, 255);
        thing0.transform.localPosition = new Vector3(107, 233, 0);
        thing0.rectTransform.sizeDelta = new Vector2(40, 40);

        if (null == thing1)
        {
            thing1 = UguiMaker.newImage("thing1", transform, "public", "shadow");
        }
        thing1.color = new Color32(150, 181, 255, 255);
        thing1.transform.localPosition = new Vector3(155, 284, 0);
        thing1.rectTransform.sizeDelta = new Vector2(100, 100);

        if (null == num_eight)
        {
            // num_eight is a child of thing1, so it moves and scales with thing1's bubble.
            num_eight = UguiMaker.newImage("num", thing1.transform, "public", "input8");
        }
        num_eight.color = Color.white;
        num_eight.transform.localPosition = new Vector3(0, 0, 0);
        num_eight.rectTransform.localScale = new Vector3(1.5f, 1.5f, 1);

        // Endless hint cycle that runs until StopCoroutine("TBegin"). Each pass picks one of two
        // spots for the large bubble, pops each bubble in with a sine ease-out, holds for 3 s,
        // fades all three images to transparent, and collapses them.
        while (true)
        {
            switch (UnityEngine.Random.Range(0, 1000) % 2)
            {
                case 0:
                    thing1.transform.localPosition = new Vector3(155, 284, 0);
                    break;
                case 1:
                    thing1.transform.localPosition = new Vector3(172, 249, 0);
                    break;
            }

            thing0.color = new Color32(150, 181, 255, 255);
            thing1.color = new Color32(150, 181, 255, 255);
            num_eight.color = new Color32(255, 255, 255, 255);
            thing0.transform.localScale = Vector3.zero;
            thing1.transform.localScale = Vector3.zero;
            for (float i = 0f; i < 1f; i += 0.08f)
            {
                thing0.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            thing0.transform.localScale = Vector3.one;
            for (float i = 0f; i < 1f; i += 0.08f)
            {
                thing1.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            thing1.transform.localScale = Vector3.one;
            yield return new WaitForSeconds(3f);
            for (float i = 0f; i < 1f; i += 0.1f)
            {
                thing0.color = Color32.Lerp(new Color32(150, 181, 255, 255), new Color32(150, 181, 255, 0), i);
                thing1.color = Color32.Lerp(new Color32(150, 181, 255, 255), new Color32(150, 181, 255, 0), i);
                num_eight.color = Color32.Lerp(new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 0), i);
                yield return new WaitForSeconds(0.01f);
            }
            thing0.transform.localScale = Vector3.zero;
            thing1.transform.localScale = Vector3.zero;
        }//while(true)

    }


    void Update()
    {
        if (!updata)
        {
            return;
        }



        // Only one branch runs per frame. The press frame picks a group; later held frames move
        // it; the release frame resolves the drop.
        if (Input.GetMouseButtonDown(0))
        {
            gSelect = null;

            Ray mray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hitinfos = Physics.RaycastAll(mray, 100);
            // The loop does not break, so when several fruit groups are under the pointer, the
            // last matching hit in the array wins.
            foreach (RaycastHit hit in hitinfos)
            {
                if (hit.collider.gameObject.transform.parent.name.Equals("mFruitGrop"))
                {
                    gSelect = hit.collider.gameObject.transform.parent.GetComponent<AddNumbersGuanka1FruitGrop>();
                }
            }
            if (null != gSelect)
            {
                AddNumbersCtl.instance.mSound.PlayShort("select0");
                // Records where the pointer grabbed the group, so it does not jump to center on
                // the cursor. SetAsLastSibling draws it above the others while dragging.
                temp_select = gSelect.mRtran.anchoredPosition3D - Common.getMouseLocalPos(transform);
                gSelect.Select();
                gSelect.transform.SetAsLastSibling();
            }
        }
        else if (null != gSelect && Input.GetMouseButton(0))
        {
            gSelect.mRtran.anchoredPosition3D = Common.getMouseLocalPos(transform) + temp_select;
        }
        else if (null != gSelect && Input.GetMouseButtonUp(0))
        {
            Ray mray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hitinfos = Physics.RaycastAll(mray, 100);
            Transform temp_tran = null;
            foreach (RaycastHit hit in hitinfos)
            {
                // Only the plate's collider counts as a drop target. Dropping anywhere else
                // returns the group to its stored start position.
                if (hit.collider.gameObject.name.Equals("mPlace"))
                {
                    temp_tran = hit.collider.gameObject.transform;
                    break;
                }
            }
            if (null == temp_tran)
            {
                gSelect.ResetPos();
            }
            else
            {
                AddNumbersCtl.instance.mSound.PlayShort("select1");
                gSelect.PushInPlace();

                if (null != mGuide)
                {
                    // The first successful drop removes the guide hand for good, and mGuide is
                    // cleared so later drops skip this step.
                    Destroy(mGuide.gameObject);
                    mGuide = null;
                }
            }
            gSelect = null;
        }



    }//Update

    /// <summary>
    /// Creates the OK button and its press and release listeners on first use. Each call resets the
    /// sprite to the up state and slides the button in or out.
    /// </summary>
    public void ShowOKBtn(bool isShow)
    {
        if (null == mOK)
        {
            mOK = UguiMaker.newImage("mOK", transform, "addnumbers_sprite", "btn_ok_up", true);
            EventTriggerListener.Get(mOK.gameObject).onDown = OnClkDown;
            EventTriggerListener.Get(mOK.gameObject).onUp = OnClkUp;
        }
        mOK.sprite = ResManager.GetSprite("addnumbers_sprite", "btn_ok_up");
        StartCoroutine(TShowOKBtn(isShow));
    }

    private bool can_click_ok;
    public Image mOK;
    public void OnClkDown(GameObject go)
    {
        // Ignores presses while a check or animation is in progress, or before the button has
        // first been shown.
        if (!can_click_ok)
        {
            return;
        }
        mOK.sprite = ResManager.GetSprite("addnumbers_sprite", "btn_ok_down");
        AddNumbersCtl.instance.mSound.PlayShort("button_down");
    }

    public void OnClkUp(GameObject go)
    {
        if (!can_click_ok)
        {
            return;
        }
        AddNumbersCtl.instance.mSound.PlayShort("button_up");
        mOK.sprite = ResManager.GetSprite("addnumbers_sprite", "btn_ok_up");
        StartCoroutine("TOnClkUp");
    }

    private ParticleSystem mFxStar;
    IEnumerator TOnClkUp()
    {
        // Locks both the button and dragging for the whole check. Only the wrong-answer branch
        // unlocks them again; a correct answer relies on the next Begin to do so.
        can_click_ok = false;
        updata = false;
        int number = 0;
        // Sums the counts of groups shrunk below 0.9, meaning placed on the plate. For example,
        // placed groups of 3 and 5 with 6 left out give 8.
        if (mFruitGrop[0].mRtran.localScale.x < 0.9f)
        {
            number += mFruitGrop[0].mdata_num;
        }
        if (mFruitGrop[1].mRtran.localScale.x < 0.9f)
        {
            number += mFruitGrop[1].mdata_num;
        }
        if (mFruitGrop[2].mRtran.localScale.x < 0.9f)
        {
            number += mFruitGrop[2].mdata_num;
        }
        Debug.Log("number="+number);
        if (number == 8)
        {
            // On the third correct round no praise tip plays here, since the closing thank-you tip
            // plays at the end of this method.
            if (mdata_playtime + 1 == 3)
            {
            }
            else
            {
                AddNumbersCtl.instance.mSound.PlayTipDefaultAb((new string[]{"tip你真棒","tip你真厉害"})[Random.Range(0, 1000) % 2] + ApkInfo.GetTipsLastName(), 1f, false);
            }
            GlobalParam.AddQuesCorrect();


            if (null == mFxStar)
            {
                // The star effect is created once, parented to the OK button, and replayed on each
                // correct answer.
                mFxStar = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
                UguiMaker.InitGameObj(mFxStar.gameObject, mOK.transform, "mFxStar", Vector3.zero, Vector3.one);
            }
            mFxStar.Play();
            AddNumbersCtl.instance.mSound.PlayShort("正确按钮喷发星星");

            yield return new WaitForSeconds(1f);

            mSpine.AnimationState.TimeScale = 0.9f;
            mSpine.AnimationState.SetAnimation(0, "Idle_to_eat", false);
            mSpine.AnimationState.AddAnimation(0, "Eat", true, 0);

            List<AddNumbersGuanka1FruitGrop> temp_grop = new List<AddNumbersGuanka1FruitGrop>();
            List<Vector3> temp_grop_pos = new List<Vector3>();
            Vector3 end_temp_pos = new Vector3(0, 147, 0);
            Vector3 start_temp_scale = new Vector3(0.5f, 0.5f, 1);
            Vector3 end_temp_scale = new Vector3(0.2f, 0.2f, 1);

            // Splits the groups into placed ones, which fly to the raccoon, and unplaced ones,
            // which are hidden at once. temp_grop keeps mFruitGrop order.
            for (int i = 0; i < mFruitGrop.Count; i++)
            {
                if (mFruitGrop[i].mRtran.localScale.x < 0.9f)//可以吸入的物体
                {
                    temp_grop.Add(mFruitGrop[i]);
                    temp_grop_pos.Add(mFruitGrop[i].mRtran.anchoredPosition3D);
                }
                else
                {
                    mFruitGrop[i].gameObject.SetActive(false);
                }
            }
            AddNumbersCtl.instance.mSound.PlayShortDefaultAb("ef吃0");
            for (float i = 0; i < 1f; i += 0.08f)
            {
                // Each placed group moves from its position toward (0,147), plus a sine arc that
                // peaks 100 units up at the midpoint. It shrinks from 0.5 to 0.2 scale along the
                // way.
                Vector3 temp_offset = new Vector3(0, Mathf.Sin(Mathf.PI * i) * 100, 0);
                for (int j = 0; j < temp_grop.Count; j++)
                {
                    temp_grop[j].mRtran.anchoredPosition3D = Vector3.Lerp(temp_grop_pos[j], end_temp_pos, i) + temp_offset;
                    temp_grop[j].mRtran.localScale = Vector3.Lerp(start_temp_scale, end_temp_scale, i);
                }
                yield return new WaitForSeconds(0.01f);
            }
            for (int i = 0; i < temp_grop.Count; i++)
            {
                temp_grop[i].gameObject.SetActive(false);
            }
            // Stops the hint loop, so TBegin no longer touches thing0, thing1 and num_eight before
            // they are reused or destroyed below.
            StopCoroutine("TBegin");//停止协程的运行
            //方程式开始
            Color32 temp_color = new Color32(248, 98, 98, 255);
            // Reading temp_grop[0] and temp_grop[1] works because a total of exactly 8 can only
            // come from the two paired groups, as traced at deal time.
            Image num0 = UguiMaker.newImage("num0", transform, "public", "input" + temp_grop[0].mdata_num.ToString());
            Image num1 = UguiMaker.newImage("num1", transform, "public", "input" + temp_grop[1].mdata_num.ToString());
            Image add = UguiMaker.newImage("add", transform, "addnumbers_sprite", "add1");
            Image deng = UguiMaker.newImage("deng", transform, "addnumbers_sprite", "deng1");

            num0.color = temp_color;
            num1.color = temp_color;
            add.color = temp_color;
            deng.color = temp_color;

            // The five equation slots, left to right: first number, plus sign, second number,
            // equals sign, 8. The numbers are grown to 1.5 scale and the signs to 1.
            List<Vector3> poss = new List<Vector3>() {
                new Vector3(-125.6f, -60), new Vector3(-60.69f, -60), new Vector3(0, -60),
                new Vector3(70,-60),new Vector3(137.26f,-60)
            };
            for (float i = 0f; i < 1f; i += 0.05f)
            {
                Vector3 temp_scale0 = Vector3.Lerp(Vector3.zero, new Vector3(1.5f, 1.5f, 1), i);
                Vector3 temp_scale1 = Vector3.Lerp(Vector3.zero, Vector3.one, i);
                num0.transform.localScale = temp_scale0;
                num1.transform.localScale = temp_scale0;
                add.transform.localScale = temp_scale1;
                deng.transform.localScale = temp_scale1;

                num0.transform.localPosition = Vector3.Lerp(end_temp_pos, poss[0], i);
                num1.transform.localPosition = Vector3.Lerp(end_temp_pos, poss[2], i);
                add.transform.localPosition = Vector3.Lerp(end_temp_pos, poss[1], i);
                deng.transform.localPosition = Vector3.Lerp(end_temp_pos, poss[3], i);
                yield return new WaitForSeconds(0.01f);
            }
            num0.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            num1.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            add.transform.localScale = Vector3.one;
            deng.transform.localScale = Vector3.one;

            num0.transform.localPosition = poss[0];
            num1.transform.localPosition = poss[2];
            add.transform.localPosition = poss[1];
            deng.transform.localPosition = poss[3];

            //8
            num_eight.transform.SetParent(transform);
            num_eight.transform.localEulerAngles = Vector3.zero;
            num_eight.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            num_eight.color = temp_color;
            Destroy(thing0.gameObject);
            Destroy(thing1.gameObject);
            Vector3 temp_pos_8 = num_eight.transform.localPosition;
            for (float i = 0f; i < 1f; i += 0.05f)
            {
                // Arcs the 8 up to 150 units above the straight path on its way to the last
                // equation slot.
                Vector3 temp_offset = new Vector3(0, Mathf.Sin(Mathf.PI * i) * 150, 0);
                num_eight.transform.localPosition = Vector3.Lerp(temp_pos_8, poss[4], i) + temp_offset;
                yield return new WaitForSeconds(0.01f);
            }
            num_eight.transform.localPosition = poss[4];
            yield return new WaitForSeconds(0.5f);

            List<Transform> temp_tran = new List<Transform>() { num0.transform, add.transform, num1.transform, deng.transform, num_eight.transform };
            List<float> temp_time = new List<float>() { 0.5f, 0.5f, 0.5f, 0.8f, 1f };
            List<Vector3> temp_scale = new List<Vector3>() {
                new Vector3(1.5f, 1.5f, 1), new Vector3(1,1,1), new Vector3(1.5f, 1.5f, 1), new Vector3(1,1,1), new Vector3(1.5f, 1.5f, 1) };
            List<string> temp_str1 = new List<string>() { "number_sound", "addnumbers_sound", "number_sound", "addnumbers_sound", "number_sound" };
            List<string> temp_str2 = new List<string>() {
                temp_grop[0].mdata_num.ToString()+ApkInfo.GetTipsLastName(),"加"+ApkInfo.GetTipsLastName(),
                temp_grop[1].mdata_num.ToString()+ApkInfo.GetTipsLastName(),"等于"+ApkInfo.GetTipsLastName(),"8"+ApkInfo.GetTipsLastName()};
            // Reads the equation aloud one term at a time. Each term's image pulses up by as much
            // as 1 in scale while its voice plays, then the per-term pause follows. The equals
            // sign waits 0.8 s and the 8 waits 1 s.
            TopTitleCtl.instance.mSoundTipData.Clean();
            for (int i = 0; i < 5; i++)
            {
                AddNumbersCtl.instance.mSound.PlayTip(temp_str1[i], temp_str2[i], 1f, false);
                for (float j = 0f; j < 1f; j += 0.06f)
                {
                    float temp_value = Mathf.Sin(Mathf.PI * j) * 1;
                    temp_tran[i].transform.localScale = temp_scale[i] + new Vector3(temp_value, temp_value, 0);

                    yield return new WaitForSeconds(0.01f);
                }
                temp_tran[i].transform.localScale = temp_scale[i];

                yield return new WaitForSeconds(temp_time[i]);
            }

            Destroy(num_eight.gameObject);
            Destroy(num0.gameObject);
            Destroy(num1.gameObject);
            Destroy(add.gameObject);
            Destroy(deng.gameObject);
            mSpine.AnimationState.TimeScale = 1;
            // Three correct rounds end the level with a star, a thank-you tip and a scene change
            // after 3.8 s. Otherwise Begin deals the next round from the next entry of
            // mdata_num_list.
            mdata_playtime++;
            if (mdata_playtime == 3)
            {
                TopTitleCtl.instance.AddStar();
                TopTitleCtl.instance.mSoundTipData.Clean();
                AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip吃得好饱谢谢你"+ApkInfo.GetTipsLastName(), 1f, false);
                yield return new WaitForSeconds(3.8f);
                AddNumbersCtl.instance.GotoScene("guanka2");
            }
            else
            {
                Begin();
            }
        }
        else
        {
            // A wrong total records an error and plays the defeat animation. After 0.5 s the
            // button and dragging are unlocked, and placed groups stay where they are.
            GlobalParam.AddQuesError();
            AddNumbersCtl.instance.mSound.PlayShort("按钮点击错误");
            AddNumbersCtl.instance.mSound.PlayTipDefaultAb("tip不对哦再仔细数数"+ApkInfo.GetTipsLastName(), 1f, false);
            mSpine.AnimationState.SetAnimation(0, "Defeated", false);
            mSpine.AnimationState.AddAnimation(0, "Idle", true, 0);
            yield return new WaitForSeconds(0.5f);
            can_click_ok = true;
            updata = true;
        }

    }//TOnClkUp()

    IEnumerator TShowOKBtn(bool isShow)
    {
        // The button slides vertically between a hidden spot at y -500 and a shown spot at y -330,
        // 60 units in from the right edge.
        Vector3 pos0 = new Vector3(Common.gWidth * 0.5f - 60, -500, 0);
        Vector3 pos1 = new Vector3(Common.gWidth * 0.5f - 60, -330, 0);
        if (isShow)
        {
            AddNumbersCtl.instance.mSound.PlayShort("素材出现通用音效");
            // The button becomes clickable as soon as the slide-in starts, not when it finishes.
            can_click_ok = true;
            for (float i = 0; i < 1; i+=0.08f)
            {
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
                yield return new WaitForSeconds(0.01f);
            }
            mOK.rectTransform.anchoredPosition3D = pos1;
        }
        else
        {
            AddNumbersCtl.instance.mSound.PlayShort("素材出去通用");
            for (float i = 0; i < 1; i += 0.08f)
            {
                // Shifting the sine phase by half pi makes the blend run from 1 down toward 0, so
                // this loop moves from the shown spot to the hidden one. The last line then snaps
                // it to pos0.
                mOK.rectTransform.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i+Mathf.PI*0.5f));
                yield return new WaitForSeconds(0.01f);
            }
            mOK.rectTransform.anchoredPosition3D = pos0;
        }
    }
}
