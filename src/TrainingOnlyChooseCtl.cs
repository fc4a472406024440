/*
 * Builds one single-choice page from its own child objects and scores only the first tap. Start
 * shows one random prompt, can shuffle the answer items among their original slots, and hooks each
 * item to OnClkQuestion. A tap stops the prompt audio and stores 1 or 0 in TrainingCtl under the
 * first part of the object's name, and 0.8 s later it adds a star and asks TrainingCtl for the
 * next page. Over slides the page off to the left and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-choice screen. One text prompt under "text" is picked at random; tapping one item under
/// "question" answers at once, and it is right when the item's TrainingInfo.mStr equals the
/// prompt's mStr.
/// </summary>
public class TrainingOnlyChooseCtl : MonoBehaviour
{
    public bool mdata_random_poss = true;
    List<Transform> mAllText = new List<Transform>();
    List<Transform> mAllQuestion = new List<Transform>();
    string mdata_correct_str = string.Empty;
    /// <summary>
    /// Set by the first tap and never cleared, so each page is scored once.
    /// </summary>
    bool mdata_answered = false;

    public void Start()
    {
        Transform tr_text = transform.Find("text");
        for (int i = 0; i < tr_text.childCount; i++)
            mAllText.Add(tr_text.GetChild(i));
        Transform tr_question = transform.Find("question");
        for (int i = 0; i < tr_question.childCount; i++)
            mAllQuestion.Add(tr_question.GetChild(i));
        // With no prompts, Start stops here and no click handlers are hooked.
        if (mAllText.Count == 0)
            return;

        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].GetComponent<Text>().fontSize = TrainingCtl.instance.mdata_title_font_size;
        }
        // Int Random.Range excludes 1000, and the modulo maps the value onto a prompt index; for
        // example 3 prompts and 742 give index 1.
        int correct_index = Random.Range(0, 1000) % mAllText.Count;
        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].gameObject.SetActive(i == correct_index);
        }
        mdata_correct_str = mAllText[correct_index].GetComponent<TrainingInfo>().mStr;

        List<Vector3> all_pos = new List<Vector3>();
        for (int i = 0; i < mAllQuestion.Count; i++)
        {
            all_pos.Add(mAllQuestion[i].localPosition);
        }
        // The positions are shuffled as a set, so the items only trade the slots they already had;
        // they are applied only when mdata_random_poss is on.
        all_pos = Common.BreakRank(all_pos);
        for (int i = 0; i < mAllQuestion.Count; i++)
        {
            mAllQuestion[i].gameObject.SetActive(true);
            if (mdata_random_poss)
            {
                mAllQuestion[i].localPosition = all_pos[i];
            }
            EventTriggerListener.Get(mAllQuestion[i].gameObject).onClick = OnClkQuestion;
        }
    }

    public void Over()
    {
        StartCoroutine(TOver());
    }

    IEnumerator TOver()
    {
        // Twenty steps of 0.05 with an ease-out sine move the page one screen width to the left;
        // the loop stops before f reaches 1, so the page may end just short of a full width before
        // it is destroyed.
        for (float f = 0; f < 1f; f += 0.05f)
        {
            transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(-Common.gWidth, 0, 0),
                Mathf.Sin(Mathf.PI * 0.5f * f));
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }

    public void OnClkQuestion(GameObject go)
    {
        if (mdata_answered)
            return;
        mdata_answered = true;
        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].gameObject.GetComponent<AddAudioButton>().StopSound();
        }
        TrainingCtl.instance.mSound.PlayShort("select0");
        Global.instance.PlayBtnClickAnimation(go.transform);
        TrainingInfo info = go.GetComponentInChildren<TrainingInfo>();
        // A tapped item with no TrainingInfo on itself or its children counts as wrong.
        bool is_correct = null != info && info.mStr.Equals(mdata_correct_str);
        // The score key is the name up to the first '-', so a page named "number-3" scores under
        // "number".
        TrainingCtl.instance.CollectScore(gameObject.name.Split('-')[0], is_correct ? 1 : 0);
        Invoke("InvokeOnClk", 0.8f);
    }

    public void InvokeOnClk()
    {
        TopTitleCtl.instance.AddStar();
        TrainingCtl.instance.Next();
    }
}
