/*
 * Runs one multi-select question. Start picks one option text at random and shows it, can move the
 * question items to reordered positions, and builds a submit button. OnSelect, given a child of an
 * item, toggles that item's select marker, either freely or with one marker per group active
 * across all items. Releasing submit locks input, grades the marked items against the shown
 * option's TrainingInfo string and reports 1 or 0 to TrainingCtl. After 0.8 s it adds a star and
 * calls Next; Over slides the object off to the left and destroys it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TrainingManySelectCtl : MonoBehaviour
{
    /// <summary>
    /// 0 means each item has one child named select that toggles freely. N &gt; 0 means items carry
    /// select0..select(N-1), and each group acts like a radio set.
    /// </summary>
    public int mdata_select_grop_number = 0;
    /// <summary>
    /// Local position of the submit button; its pivot is the bottom centre.
    /// </summary>
    public Vector3 mdata_btn_pos = Vector3.zero;
    Image mYes = null;
    List<Transform> mAllText = new List<Transform>();
    List<Transform> mAllQuestion = new List<Transform>();
    /// <summary>
    /// When false, items keep the positions set in the prefab.
    /// </summary>
    public bool mdata_random_poss = true;
    /// <summary>
    /// TrainingInfo string of the option shown; items with the same string are the ones that must
    /// be marked.
    /// </summary>
    string mdata_correct_str = string.Empty;
    public void Start()
    {
        // 获取所有的问题和选项
        bool isText = true, isQuestion = true;
        int index = 0;
        // Reads text/0, text/1, ... and question/0, question/1, ... together until each sequence
        // reaches its first missing index. A gap ends that list, so text/0, text/1, text/3 yields
        // two texts.
        while (isText || isQuestion)
        {
            // 保存选项
            if (isText)
            {
                Transform tr_text = transform.Find("text/" + index);
                if (null != tr_text)
                {
                    mAllText.Add(tr_text);
                }
                else
                {
                    isText = false;
                }
            }
            // 保存问题
            if (isQuestion)
            {
                Transform tr_question = transform.Find("question/" + index);
                if (null != tr_question)
                {
                    mAllQuestion.Add(tr_question);
                }
                else
                {
                    isQuestion = false;
                }
            }
            // 下一个
            index++;
        }
        // With no option texts there is nothing to grade, so no submit button is built.
        if (mAllText.Count == 0)
        {
            return;
        }
        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].GetComponent<Text>().fontSize = TrainingCtl.instance.mdata_title_font_size;
        }
        // 设置正确选项显示
        int old_correct_index = Random.Range(0, 1000) % mAllText.Count;
        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].gameObject.SetActive(i == old_correct_index);
        }
        // 获取正确选项的文本
        mdata_correct_str = mAllText[old_correct_index].GetComponent<TrainingInfo>().mStr;
        // 获取选项坐标
        List<Vector3> all_pos = new List<Vector3>();
        for (int i = 0; i < mAllQuestion.Count; i++)
        {
            all_pos.Add(mAllQuestion[i].localPosition);
        }
        // The positions are reordered as a set and handed back one per item, so items only trade
        // places among the prefab's own spots.
        all_pos = Common.BreakRank(all_pos);
        for (int i = 0; i < mAllQuestion.Count; i++)
        {
            mAllQuestion[i].gameObject.SetActive(true);
            if (mdata_random_poss)
            {
                mAllQuestion[i].transform.localPosition = all_pos[i];
            }
        }
        // 提交按钮
        mYes = UguiMaker.newImage("mYes", transform, "training_sprite", "btn_ok_up", true, LoadResourcesEnum.Ab);
        EventTriggerListener.Get(mYes.gameObject).onDown = OnClkYesDown;
        EventTriggerListener.Get(mYes.gameObject).onUp = OnClkYesUp;
        mYes.rectTransform.pivot = new Vector2(0.5f, 0f);
        mYes.transform.localPosition = mdata_btn_pos;
    }
    public void Over()
    {
        StartCoroutine(TOver());
    }
    /// <summary>
    /// Slides from the centre to one screen width left, with the same sine easing as
    /// TrainingCtl.TNext, then destroys this object. It starts from zero wherever the object is.
    /// </summary>
    IEnumerator TOver()
    {
        for (float f = 0; f < 1f; f += 0.05f)
        {
            transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(-Common.gWidth, 0, 0),
                Mathf.Sin(Mathf.PI * 0.5f * f));
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// go is expected to be a child of the item, since the markers are looked up on go's parent.
    /// </summary>
    public void OnSelect(GameObject go)
    {
        // 0 状态切换
        if (mdata_select_grop_number == 0)
        {
            Transform select = go.transform.parent.Find("select");
            select.gameObject.SetActive(!select.gameObject.activeSelf);
            if (select.gameObject.activeSelf)
                TrainingCtl.instance.mSound.PlayShort("select0");
        }
        else // 选项组
        {
            // 判断该选项属于那个选项组
            string list_name = string.Empty;
            // The item's lowest-numbered selectN marker decides its group.
            for (int i = 0; i < mdata_select_grop_number; i++)
            {
                Transform tr = go.transform.parent.Find("select"+i);
                if (null != tr)
                {
                    list_name = "select" + i;
                    break;
                }
            }
            // 切换状态
            Transform select = go.transform.parent.Find(list_name);
            // 如果已经有显示了，则否定他
            if (select.gameObject.activeSelf)
            {
                select.gameObject.SetActive(false);
            }
            else
            {
                TrainingCtl.instance.mSound.PlayShort("select0");
                // 否则就是
                for (int i = 0; i < mAllQuestion.Count; i++)
                {
                    // Turning one marker on turns off the same-named marker on every other item.
                    // With two groups, only one select1 can be active at a time, and select0
                    // markers are untouched.
                    Transform tr_select = mAllQuestion[i].Find(list_name);
                    if (null == tr_select)
                        continue;
                    if (tr_select == select)
                    {
                        tr_select.gameObject.SetActive(true);
                    }
                    else
                    {
                        tr_select.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Stops option audio (each text needs an AddAudioButton) and restores the button. It then
    /// turns off raycasts on the button and on all item images, so the answer cannot change after
    /// submit.
    /// </summary>
    public void OnClkYesUp(GameObject go)
    {
        // 停止播放
        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].gameObject.GetComponent<AddAudioButton>().StopSound();
        }
        // 音效
        TrainingCtl.instance.mSound.PlayShort("button_up");
        mYes.sprite = ResManager.GetSprite("training_sprite", "btn_ok_up");
        mYes.SetNativeSize();
        mYes.raycastTarget = false;
        for (int i = 0; i < mAllQuestion.Count; i++)
        {
            Image[] imgs = mAllQuestion[i].GetComponentsInChildren<Image>();
            for (int j = 0; j < imgs.Length; j++)
            {
                imgs[j].raycastTarget = false;
            }
        }
        //--判断结果
        // 猜对了
        bool is_correct = true;
        // Free mode fails only when a visible item whose string matches the correct one is left
        // unmarked; marking extra non-matching items does not change the result.
        if (mdata_select_grop_number == 0)
        {
            // 遍历所有问题的激发情况，只要有一个关联项 没有被激活就是错误的
            for (int i = 0; i < mAllQuestion.Count; i++)
            {
                // 是否是激发态
                if (false == mAllQuestion[i].gameObject.activeSelf)
                    continue;
                // 信息
                TrainingInfo info = mAllQuestion[i].GetComponentInChildren<TrainingInfo>();
                // 未激活项
                bool is_un_activate = false == mAllQuestion[i].Find("select").gameObject.activeSelf;
                // 文本信息相同
                bool is_str_correct = info.mStr.Equals(mdata_correct_str);
                if (is_un_activate && is_str_correct)
                {
                    Debug.LogError(mAllQuestion[i].gameObject.name);
                    is_correct = false;
                }
            }
        }
        else // 只要有一个关联选项没有被激活，都是错误的
        {
            // 遍历所有选项的激发情况，只要有一个关联选项 没有被激活就是错误的
            for (int i = 0; i < mAllQuestion.Count; i++)
            {
                // 是否是激发态
                if (false == mAllQuestion[i].gameObject.activeSelf)
                    continue;
                // 信息
                TrainingInfo info = mAllQuestion[i].GetComponentInChildren<TrainingInfo>();
                // 激活项
                bool is_activate = false;
                // is_activate ends as the state of the last selectN found, which is the item's
                // highest-numbered marker.
                for (int j = 0; j < mdata_select_grop_number; j++)
                {
                    Transform select = mAllQuestion[i].Find("select"+j);
                    if (null == select)
                        continue;
                    is_activate = select.gameObject.activeSelf;
                }
                // 文本信息相同
                bool is_str_correct = info.mStr.Equals(mdata_correct_str);
                if (false == is_activate && is_str_correct)
                {
                    Debug.LogError(mAllQuestion[i].gameObject.name);
                    is_correct = false;
                }
            }
        }
        if (is_correct)
        {
            // The score key is the name part before the first '-'; for example,
            // shape-manyselect-KnowCircular scores under shape.
            TrainingCtl.instance.CollectScore(gameObject.name.Split('-')[0], 1);
        }
        else
        {
            TrainingCtl.instance.CollectScore(gameObject.name.Split('-')[0], 0);
        }
        // InvokeOnClk runs 0.8 s later, and the star is added whether or not the answer was
        // correct.
        Invoke("InvokeOnClk", 0.8f);
    }
    /// <summary>
    /// Shows the pressed sprite and plays its sound; OnClkYesUp restores the up sprite.
    /// </summary>
    public void OnClkYesDown(GameObject go)
    {
        // 音效
        TrainingCtl.instance.mSound.PlayShort("button_down");
        mYes.sprite = ResManager.GetSprite("training_sprite", "btn_ok_down");
        mYes.SetNativeSize();
    }
    public void InvokeOnClk()
    {
        TopTitleCtl.instance.AddStar();
        TrainingCtl.instance.Next();
    }
}
