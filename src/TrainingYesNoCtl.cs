/*
 * Runs one yes-or-no question: it picks a numbered question at random, shows the matching text,
 * creates a green and a red button and scores the answer. Start gathers children named text/0,
 * text/1, … and question/N-yes or question/N-no, and each list stops at its first missing index.
 * The chosen question's name decides whether yes is correct. The first button release disables
 * both buttons and reports 1 or 0 under the part of this object's name before the first '-'. After
 * 0.8 s it adds a star and asks TrainingCtl for the next item. Over slides the panel left off
 * screen and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainingYesNoCtl : MonoBehaviour
{
    Image mYes;

    Image mNo;
    public float btn_width = 300f;
    public float btn_height = -300f;
    bool mdata_isyes = true;

    List<Transform> mAllText = new List<Transform>();
    List<Transform> mAllQuestion = new List<Transform>();

    public void Start()
    {
        bool findText = true;
        bool findQ = true;
        int index = 0;
        // Both searches advance together on the same index. A search that has ended is skipped
        // while the other continues.
        while (findText || findQ)
        {
            if (findText)
            {
                Transform temp = transform.Find("text/" + index.ToString());
                if (null != temp)
                {
                    mAllText.Add(temp);
                }
                else findText = false;
            }
            if (findQ)
            {
                // When both exist for the same index, the "-yes" child wins.
                Transform temp = transform.Find("question/" + index.ToString() + "-yes");
                Transform temp2 = transform.Find("question/" + index.ToString() + "-no");
                if (null != temp)
                {
                    mAllQuestion.Add(temp);
                }
                else if (null != temp2)
                {
                    mAllQuestion.Add(temp2);
                }
                else findQ = false;
            }
            
            index++;
        }

        // With no text children, no buttons are created.
        if (mAllText.Count == 0) return;

        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].GetComponent<Text>().fontSize = TrainingCtl.instance.mdata_title_font_size;
        }
        // Random.Range(0, 1000) gives 0 to 999, so with three questions the remainder picks index
        // 0, 1 or 2.
        int selectIndex = Random.Range(0, 1000) % mAllQuestion.Count;
        mdata_isyes = mAllQuestion[selectIndex].gameObject.name.Contains("yes") ? true : false;

        // A single text is shared by every question. Otherwise, texts and questions pair up by
        // index.
        if (mAllText.Count == 1)
        {
            mAllText[0].gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < mAllText.Count; i++)
            {
                mAllText[i].gameObject.SetActive(i == selectIndex);
            }
        }
        for (int i = 0; i < mAllQuestion.Count; i++)
        {
            if (selectIndex == i)
            {
                mAllQuestion[i].gameObject.SetActive(true);
            }
            else
            {
                mAllQuestion[i].gameObject.SetActive(false);
            }
        }

        mYes = UguiMaker.newImage("mYes", transform, "training_sprite", "green1", true, LoadResourcesEnum.Ab);
        EventTriggerListener.Get(mYes.gameObject).onDown = OnClkYesDown;
        EventTriggerListener.Get(mYes.gameObject).onUp = OnClkYesUp;
        mNo = UguiMaker.newImage("mNo", transform, "training_sprite", "red1", true, LoadResourcesEnum.Ab);
        EventTriggerListener.Get(mNo.gameObject).onDown = OnClkNoDown;
        EventTriggerListener.Get(mNo.gameObject).onUp = OnClkNoUp;

        // btn_height defaults to -300, so the yes button sits at (-300, -300) and the no button at
        // (300, -300).
        mYes.transform.localPosition = new Vector3(-btn_width, btn_height);
        mNo.transform.localPosition = new Vector3(btn_width, btn_height);
    }

    public void Over()
    {
        StartCoroutine(TOver());
    }

    IEnumerator TOver()
    {
        // The loop stops before i reaches 1, so the panel is destroyed just short of the full
        // -gWidth offset.
        for (float i = 0; i < 1f; i += 0.05f)
        {
            transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(-Common.gWidth, 0, 0), Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }

    public void OnClkYesUp(GameObject go)
    {
        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].gameObject.GetComponent<AddAudioButton>().StopSound();
        }
        TrainingCtl.instance.mSound.PlayShort("button_up", 1f);
        mYes.sprite = ResManager.GetSprite("training_sprite", "green1", LoadResourcesEnum.Ab);
        // Turning off raycasting on both buttons lets only the first release count.
        mYes.raycastTarget = false;
        mNo.raycastTarget = false;
        // Pressing yes scores 1 only when the chosen question is a yes question. OnClkNoUp mirrors
        // this for the no button.
        if (mdata_isyes)
        {
            TrainingCtl.instance.CollectScore(gameObject.name.Split('-')[0], 1);
        }
        else
        {
            TrainingCtl.instance.CollectScore(gameObject.name.Split('-')[0], 0);
        }
        Invoke("InvokeOnClk", 0.8f);
    }

    public void OnClkYesDown(GameObject go)
    {
        TrainingCtl.instance.mSound.PlayShort("button_down", 1f);
        mYes.sprite = ResManager.GetSprite("training_sprite", "green0", LoadResourcesEnum.Ab);
    }

    public void OnClkNoUp(GameObject go)
    {
        for (int i = 0; i < mAllText.Count; i++)
        {
            mAllText[i].gameObject.GetComponent<AddAudioButton>().StopSound();
        }
        TrainingCtl.instance.mSound.PlayShort("button_up", 1f);
        mNo.sprite = ResManager.GetSprite("training_sprite", "red1", LoadResourcesEnum.Ab);
        mYes.raycastTarget = false;
        mNo.raycastTarget = false;
        if (!mdata_isyes)
        {
            TrainingCtl.instance.CollectScore(gameObject.name.Split('-')[0], 1);
        }
        else
        {
            TrainingCtl.instance.CollectScore(gameObject.name.Split('-')[0], 0);
        }
        Invoke("InvokeOnClk", 0.8f);
    }

    public void OnClkNoDown(GameObject go)
    {
        TrainingCtl.instance.mSound.PlayShort("button_down", 1f);
        mNo.sprite = ResManager.GetSprite("training_sprite", "red0", LoadResourcesEnum.Ab);
    }

    public void InvokeOnClk()
    {
        TopTitleCtl.instance.AddStar();
        TrainingCtl.instance.Next();
    }
}
