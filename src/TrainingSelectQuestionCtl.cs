/*
 * Start gathers the prompt and variant children, sets every prompt's font size from TrainingCtl,
 * shows only the chosen variant and wires its options. A tap goes to OnClkOption, which scores
 * once, and 0.8 seconds later InvokeOnClk adds a star and advances TrainingCtl. Over is a separate
 * exit that slides the screen away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Question screen with several variants. One child of "question" is picked at random (with the
/// "text" child of the same index as its prompt, or the only text when there is one); tapping one
/// of its options answers at once, and it is right when the option's name contains "yes".
/// </summary>
public class TrainingSelectQuestionCtl : MonoBehaviour
{
    List<Transform> mAllText = new List<Transform>();
    List<Transform> mAllQuestion = new List<Transform>();
    bool mdata_answered = false;

    public void Start()
    {
        Transform tr_text = transform.Find("text");
        for (int i = 0; i < tr_text.childCount; i++)
            mAllText.Add(tr_text.GetChild(i));
        Transform tr_question = transform.Find("question");
        for (int i = 0; i < tr_question.childCount; i++)
            mAllQuestion.Add(tr_question.GetChild(i));
        // With no texts or no variants, no option gets a click handler, so the screen cannot be
        // answered.
        if (mAllText.Count == 0 || mAllQuestion.Count == 0)
            return;

        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].GetComponent<Text>().fontSize = TrainingCtl.instance.mdata_title_font_size;
        }
        // For example, 3 variants and a roll of 731 give index 2.
        int select_index = Random.Range(0, 1000) % mAllQuestion.Count;
        for (int i = 0; i < mAllText.Count; i++)
        {
            // If there are fewer texts than variants, the chosen index may match no text, and then
            // no prompt shows.
            mAllText[i].gameObject.SetActive(mAllText.Count == 1 || i == select_index);
        }
        for (int i = 0; i < mAllQuestion.Count; i++)
        {
            mAllQuestion[i].gameObject.SetActive(i == select_index);
        }
        Transform question = mAllQuestion[select_index];
        for (int i = 0; i < question.childCount; i++)
        {
            EventTriggerListener.Get(question.GetChild(i).gameObject).onClick = OnClkOption;
        }
    }

    public void Over()
    {
        StartCoroutine(TOver());
    }

    IEnumerator TOver()
    {
        for (float f = 0; f < 1f; f += 0.05f)
        {
            // Twenty 0.05 steps with a sine ease-out slide it one screen width left before it is
            // destroyed.
            transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(-Common.gWidth, 0, 0),
                Mathf.Sin(Mathf.PI * 0.5f * f));
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }

    public void OnClkOption(GameObject go)
    {
        // The flag is never reset, so each screen scores only one tap.
        if (mdata_answered)
            return;
        mdata_answered = true;
        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].gameObject.GetComponent<AddAudioButton>().StopSound();
        }
        TrainingCtl.instance.mSound.PlayShort("select0");
        Global.instance.PlayBtnClickAnimation(go.transform);
        // The score key is the object name up to the first '-', so "q12-2" reports "q12".
        TrainingCtl.instance.CollectScore(gameObject.name.Split('-')[0], go.name.Contains("yes") ? 1 : 0);
        // Invoke looks up InvokeOnClk by name, so renaming that method silently stops the advance.
        Invoke("InvokeOnClk", 0.8f);
    }

    public void InvokeOnClk()
    {
        TopTitleCtl.instance.AddStar();
        TrainingCtl.instance.Next();
    }
}
