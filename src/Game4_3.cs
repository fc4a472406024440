/*
 * Picture-matching choice. Start splits named sprites into three groups and picks one group at
 * random. It shows that group's first entry as the question and puts its second entry in a random
 * one of five answer slots, filling the other slots with names drawn from the other two groups.
 * The slots are spread evenly across the screen width. Click records the chosen slot's name and
 * moves a highlight to it; ClkOK compares that name with the correct one and saves the score, and
 * NextGame moves on two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game4_3 : MonoBehaviour {

    OKBtnCtl mOK;
    UnityEngine.UI.Image mSelectImg;
    bool m_clickok;
    GameStatistics mGameStatistics = new GameStatistics();

    /// <summary>
    /// m_correct_id is always replaced in Start. m_select_id keeps b until a click, and b matches
    /// no sprite name, so confirming without a choice is scored as an error.
    /// </summary>
    string m_correct_id = "s";
    string m_select_id = "b";

    List<UnityEngine.UI.Image> mAnwerImage = new List<UnityEngine.UI.Image>();
 

    void Start()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();

        // Pool of wrong answers: every name from the two unchosen groups, ten or fifteen names.
        // Four draws without replacement therefore never run out and never repeat a name.
        List<string> temp_ppl = new List<string>();

        List<string> pplrow0, pplrow1, pplrow2;
        var rank00 = new List<string>();
        {
            #region 左侧
            rank00.Add("0-0");
            rank00.Add("0-1");
            rank00.Add("0-2");
            rank00.Add("0-3");
            rank00.Add("0-4");
            rank00.Add("0-5");
            rank00.Add("0-6");
            rank00.Add("0-7");
            rank00.Add("0-8");
            rank00.Add("0-9");
            pplrow0 = CommonTrain.BreakRank(rank00);
            #endregion

            #region 中间列
            rank00 = new List<string>();
            rank00.Add("1-0");
            rank00.Add("1-1");
            rank00.Add("1-2");
            rank00.Add("1-3");
            rank00.Add("1-4");
            pplrow1 = CommonTrain.BreakRank(rank00);
            #endregion

            #region 右侧
            rank00 = new List<string>();
            rank00.Add("2-0");
            rank00.Add("2-1");
            rank00.Add("2-2");
            rank00.Add("2-3");
            rank00.Add("2-4");
            pplrow2 = CommonTrain.BreakRank(rank00);
            #endregion
        }


        // Group key 0 has ten names and keys 1 and 2 have five each; Start reads only entries 0
        // and 1 of the chosen group.
        var sceneitem_pairs = new Dictionary<int,List<string>>();
        sceneitem_pairs.Add (0, pplrow0);
        sceneitem_pairs.Add (1, pplrow1);
        sceneitem_pairs.Add (2, pplrow2);

        int val_question = UnityEngine.Random.Range(0, 1000) % 3;
        int val_answer = UnityEngine.Random.Range(0, 1000) % 5;

        UnityEngine.UI.Image top_question = transform.Find("question").GetComponent<UnityEngine.UI.Image>();
        top_question.sprite = ResAb.LoadSprite("4-3_sprite", sceneitem_pairs[val_question][0]);
        top_question.SetNativeSize();

        #region 处理剩余的
        //剩余的
        for (int i = 0; i < 3;++i )
        {
            if (i==val_question)continue;
            for (int j = 0; j < sceneitem_pairs[i].Count;++j )
            {
                temp_ppl.Add (sceneitem_pairs[i][j]);
            }
        }
        #endregion

        float total_width = 0;
        for (int i = 0; i < 5;++i )
        {
            UnityEngine.UI.Image item = transform.Find(i.ToString()).GetComponent<UnityEngine.UI.Image>();
            if (val_answer==i)
            {
                item.sprite = ResAb.LoadSprite("4-3_sprite", sceneitem_pairs[val_question][1]);
                // Renaming the slot to its sprite name is what lets Click and ClkOK compare
                // choices by GameObject name.
                item.gameObject.name = sceneitem_pairs[val_question][1];
                m_correct_id = sceneitem_pairs[val_question][1];
            }
            else
            {
                int val_select = UnityEngine.Random.Range(0, 1000) % temp_ppl.Count;
                item.sprite = ResAb.LoadSprite("4-3_sprite", temp_ppl[val_select]);
                item.gameObject.name = temp_ppl[val_select];
                temp_ppl.RemoveAt(val_select);
            }
            item.SetNativeSize();
            EventTriggerListener.Get(item.gameObject).onClick = Click;

            mAnwerImage.Add(item);
            total_width += item.rectTransform.sizeDelta.x;
        }

        // The gaps are equal: the screen width minus the images' total width, split into count + 1
        // gaps. Example: if gWidth were 1600 and the five widths summed to 1000, space is 100, the
        // first image's left edge sits at -700, and each next image starts 100 past the previous
        // right edge.
        float space = (CommonTrain.gWidth-total_width)/(1+mAnwerImage.Count);
        float tempx = -CommonTrain.gWidth * 0.5f + space;
        for (int i=0; i < mAnwerImage.Count; ++i)
        {
            mAnwerImage[i].rectTransform.anchoredPosition = new Vector2(tempx + mAnwerImage[i].rectTransform.sizeDelta.x * 0.5f, -370);

            tempx+=mAnwerImage[i].rectTransform.sizeDelta.x+space;
        }
    }


    public bool ClkOK()
    {
        m_clickok = true;

        if (m_select_id.Equals(m_correct_id))
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }

        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();

        // The score is already saved here, so NextGame, two seconds later, only starts the next
        // game.
        Invoke("NextGame", 2);

        return true;
    }

    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
        
    void Click(GameObject obj)
    {
        if (m_clickok) return;

        Global.Get().PlayBtnClickAnimation(obj.transform);

        m_select_id = obj.name;

        // The highlight frame is made once, on the first click. After that it is moved onto each
        // clicked image and sized 50 wider and 50 taller than it.
        if (null == mSelectImg)
        {
            mSelectImg = UguiMaker.newImage("mSelectImg", transform, "public_mathf_test_system", "select");
            mSelectImg.type = UnityEngine.UI.Image.Type.Sliced;
            mSelectImg.color = new Color32(0, 255, 184, 255);
        }

        mSelectImg.rectTransform.anchoredPosition = obj.transform.localPosition;
        mSelectImg.rectTransform.sizeDelta = obj.GetComponent<UnityEngine.UI.Image>().rectTransform.sizeDelta + new Vector2(50, 50);

        SoundManager.Get().PlayShort("按钮0");
    }
}
