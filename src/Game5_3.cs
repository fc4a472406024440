/*
 * A counting and chart task. Start picks three random counts, writes them on the buttons under
 * "from/btn", and fills that many of the 23 fruit slots, using one sprite per count. While the
 * mouse button is held, Update sets the height of the FormItem column under the pointer in
 * 104-unit steps. OK compares every column's m_num with its count and records a single correct or
 * error result. It stops the timer and saves at once, then moves on two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game5_3:MonoBehaviour
{
    OKBtnCtl mOK;

    Transform tranFrom2End;

    GameStatistics mGameStatistics = new GameStatistics();
    bool m_canUpdate = true;


    List<int> listFruitNumber = new List<int>();
    List<FormItem> mItems = new List<FormItem>();
    // Use this for initialization
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        
        tranFrom2End = transform.Find("from2/layout_h/end");

        // Random.Range with int bounds excludes 1000, so 0..999 % 9 + 1 gives a count from 1 to 9.
        listFruitNumber.Add(Random.Range(0, 1000) % 9 + 1);
        listFruitNumber.Add(Random.Range(0, 1000) % 9 + 1);
        // The third count is capped so the total fits the 23 slots. For example, 9 and 8 leave 6,
        // so the third count falls in 1..6. Since the first two are at most 9, the cap is at least
        // 5 and the modulo never divides by zero.
        listFruitNumber.Add(Random.Range(0, 1000) % Mathf.Min(9, 23 - listFruitNumber[0] - listFruitNumber[1]) + 1);
		Debug.LogError(listFruitNumber[0] + ", " + listFruitNumber[1] + ", " + (23 - listFruitNumber[0] - listFruitNumber[1]) + ", " + Mathf.Min(9, 23 - listFruitNumber[0] - listFruitNumber[1]));
        transform.Find("from/btn/0/Text").GetComponent<Text>().text = listFruitNumber[0].ToString();
        transform.Find("from/btn/1/Text").GetComponent<Text>().text = listFruitNumber[1].ToString();
        transform.Find("from/btn/2/Text").GetComponent<Text>().text = listFruitNumber[2].ToString();

        //生成水果
        List<int> idxs = new List<int>();
        // The indices 0..22 match the slot names "fruits/0" to "fruits/22". BreakRank's result
        // decides the order in which slots are filled.
        for(int i = 0; i <= 22; i++)
        {
            idxs.Add(i);
        }
        idxs = CommonTrain.BreakRank(idxs);
        // tmp keeps running across all three loops, so no slot is used twice. At most 23 slots are
        // used, because the counts sum to 23 or less.
        int tmp = 0;
        for (int i = 0; i < listFruitNumber[0]; i++)
        {
            Image fruit = transform.Find("fruits/" + idxs[tmp]).GetComponent<Image>();
			fruit.gameObject.SetActive(true);
			fruit.sprite = ResAb.LoadSprite("5-2_sprite", "fruit3");
            fruit.SetNativeSize();
            fruit.transform.localScale = 0.75f * Vector3.one;
            tmp++;
        }
        for (int i = 0; i < listFruitNumber[1]; i++)
        {
            Image fruit = transform.Find("fruits/" + idxs[tmp]).GetComponent<Image>();
            fruit.gameObject.SetActive(true);
			fruit.sprite = ResAb.LoadSprite("5-2_sprite", "fruit0");
            fruit.SetNativeSize();
            fruit.transform.localScale = 0.70f * Vector3.one;
            tmp++;
        }
        for (int i = 0; i < listFruitNumber[2]; i++)
        {
            Image fruit = transform.Find("fruits/" + idxs[tmp]).GetComponent<Image>();
            fruit.gameObject.SetActive(true);
			fruit.sprite = ResAb.LoadSprite("5-2_sprite", "fruit2");
            fruit.SetNativeSize();
            fruit.transform.localScale = 0.6f * Vector3.one;
            tmp++;
        }

        for (int i = 0; i < 3; i++)
        {
            mItems.Add(transform.Find("from2/slider/" + i.ToString()).GetComponent<FormItem>());
            // All three columns start at height 0, with 104 as the height of one step.
            mItems[i].SetFormItemHeight(0, 104);
        }

        //关卡操作
        mOK = OKBtnCtl.Create(transform,CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOKBtn);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);

        
    }

    private void Update()
    {
        if (!m_canUpdate) return;
        // Uses the held button rather than the press, so dragging continuously resizes whichever
        // column is under the pointer.
        if (Input.GetMouseButton(0))
        {
            FormItem formItem;
            Vector3 formItemoffset = Vector3.zero;
            CommonTrain.getMouseHitObj<FormItem>(out formItem, ref formItemoffset);
            if(null != formItem)
            {
                // The height is the pointer's height above the "end" marker in whole steps,
                // rounded up. For example, y = 250 gives ceil(2.40) = 3. Heights above 10 are
                // ignored.
                int height = Mathf.CeilToInt(CommonTrain.getMouseLocalPos(tranFrom2End).y / 104);
                if(10 >= height)
                    formItem.SetFormItemHeight(height, 104);
            }
        }
    }


    public bool ClkOKBtn()
    {
        // m_canUpdate also freezes Update, so after the first OK further presses and drags do
        // nothing.
        if (!m_canUpdate) return true;

        m_canUpdate = false;
        bool flag = true;
        for (int i = 0; i < 3; i++)
        {
            // A single wrong column makes the whole answer an error. For example, counts 4, 7, 2
            // against columns 4, 7, 3 score as an error.
            if (listFruitNumber[i] != mItems[i].m_num)
            {
                flag = false;
            }
        }

        if (flag)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        // The timer stops and the score is saved here, at OK time, so the two-second wait is not
        // counted; NextGame only switches scenes.
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        Invoke("NextGame", 2);
        return true;
    }

    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
