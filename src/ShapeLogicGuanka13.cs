/*
 * Runs one round of a 3x3 picture-grid puzzle built with UGUI objects. BeginGame starts
 * TBeginGame, which picks three pictures and spawns a car. callback_car_runin then fills a
 * Latin-square grid of stations with question cells and matching options, and callback_car_runout
 * starts TSortStation to lay the grid out and raise the OK button. OnClkOK checks the question
 * stations. A correct answer runs TOver, after which Update lets each station be clicked away
 * until all are gone and EndGame fades out and clears everything. mStations, mSelectStation and
 * mSelectOption are emptied in TEndGame, while mdata is built once and kept.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShapeLogicGuanka13 : MonoBehaviour
{
    public RectTransform mPlace;
    private Image mBg;
    private Button mOK;
    private ParticleSystem mEffectOK;
    /// <summary>
    /// All grid stations in row-major order (row i, column j), so index i*3+j matches the layout
    /// slots computed in TSortStation and TOver.
    /// </summary>
    List<ShapeLogicGuanka13_Station> mStations = new List<ShapeLogicGuanka13_Station>();
    /// <summary>
    /// Question stations in creation order; mSelectOption holds the option made from the same data
    /// at the same index, which TOver relies on.
    /// </summary>
    public List<ShapeLogicGuanka13_Station> mSelectStation = new List<ShapeLogicGuanka13_Station>();
    public List<ShapeLogicGuanka13_SelectOption> mSelectOption = new List<ShapeLogicGuanka13_SelectOption>();

    /// <summary>
    /// All 27 hair/face/body combinations keyed body*100+face*10+hair; for example hair 2, face 0,
    /// body 1 gives key 102.
    /// </summary>
    Dictionary<int, StationData> mdata = new Dictionary<int, StationData>();
    /// <summary>
    /// Keys of the three pictures chosen this round; grid cell values 0..2 are indexes into this
    /// list.
    /// </summary>
    List<int> randkeys = new List<int>();

    private ShapeLogicGuanka13_Car mCar{get;set;}
    /// <summary>
    /// Gates OnClkOK: cleared while an answer is handled and set again only after a wrong answer,
    /// so after a correct one the button stays inert.
    /// </summary>
    public bool mdata_select = true;
    
    public class StationData
    {
        public int hair;
        public int face;
        public int body;

        public StationData(int _hair, int _face, int _body)
        {
            hair = _hair;
            face = _face;
            body = _body;
        }
        /// <summary>
        /// Writes the three fields onto an existing instance, whereas CreateCopy returns a new one.
        /// </summary>
        public void CopyTo(StationData d)
        {
            d.hair = hair;
            d.face = face;
            d.body = body;
        }
        public StationData CreateCopy()
        {
            StationData d = new StationData(hair, face, body);
            return d;
        }

        public void DebugLog()
        {
        }
    }

	public void Update () 
	{
        // On release only the first raycast hit that carries a station is handled, then the loop
        // breaks.
        if (Input.GetMouseButtonUp(0))
        {
            RaycastHit[] infos = Common.getMouseRayHits();
            foreach (RaycastHit hit in infos)
            {
                ShapeLogicGuanka13_Station sta = hit.collider.gameObject.GetComponent<ShapeLogicGuanka13_Station>();
                if (null != sta)
                {
                    ShapeLogicCtl.instance.HideClickHand();
                    ShapeLogicCtl.instance.mSound.PlayShort("素材出去通用");
                    sta.SetBoxEnable(false);
                    sta.PlayThread("THide");
                    // Marked before the scan below so this click already counts toward all_over.
                    sta.mdata_is_over = true;

                    bool all_over = true;
                    for (int i = 0; i < mStations.Count; i++ )
                    {
                        if (!mStations[i].mdata_is_over)
                        {
                            all_over = false;
                            break;
                        }
                    }
                    
                    if (all_over)
                    {
                        Invoke("EndGame", 1.0f);
                    }
                    break;
                }
            }
        }
	}
    public void BeginGame()
    {
        gameObject.SetActive(true);
        StartCoroutine(TBeginGame());
    }
    public void EndGame()
    {
        StartCoroutine(TEndGame());
    }
    IEnumerator TBeginGame()
    {
        mdata_select = true;
        //>>step1: 产生三个不同的图片
        if (0 == mdata.Count)
        {
            for (int i = 0; i <= 2; i++)
            {
                for (int j = 0; j <= 2; j++)
                {
                    for (int k = 0; k <= 2; k++)
                    {
                        mdata.Add(k * 100 + j * 10 + i, new StationData(i, j, k));
                    }
                }
            	
            }
        }
        // The hundreds digit is i, so the three pictures always have bodies 0, 1 and 2 and are
        // distinct, while face d and hair b are random; i=1, d=2, b=0 gives key 120. randkeys[i]
        // is read right after Add, which lines up only when the list started empty, as TEndGame
        // leaves it.
        for (int i = 0; i < 3; i++ )
        {
            int b = RandomA();
            int d = RandomA2();
            randkeys.Add(i * 100 + d * 10 + b);
            mdata[randkeys[i]].DebugLog();
        }
        //<<step1:
        Debug.Log("---------------");


        mBg = UguiMaker.newImage("mBg0", transform, "public", "white");
        mBg.color = new Color32(238, 188, 189, 255);
        mBg.rectTransform.sizeDelta = new Vector2(1423, 800);
        mPlace = UguiMaker.newGameObject("mPlace", transform).GetComponent<RectTransform>();

        yield return new WaitForSeconds(0.1f);
        List<StationData> station_data = new List<StationData>();
        for (int i = 0; i < randkeys.Count; i++ )
        {
            station_data.Add(mdata[randkeys[i]]);
        }
        
        //car
        mCar = UguiMaker.newGameObject("mCar", transform).AddComponent<ShapeLogicGuanka13_Car>();
        mCar.Init(station_data);
        mCar.PlayThread("TRunIn");

        yield break;
    }
    IEnumerator TEndGame()
    {
        // GameNext is called before the fade starts.
        ShapeLogicCtl.instance.GameNext();
        Color bg_color0 = mBg.color;
        Color bg_color1 = mBg.color;
        bg_color1.a = 0.0f;
        
        // i runs 0, 0.03 … 0.99, so 34 steps of at least 0.01 s each; alpha ends near zero and the
        // object is then deactivated.
        for (float i = 0.0f; i < 1.0f; i += 0.03f)
        {
            mBg.color = Color.Lerp(bg_color0, bg_color1, i);
            yield return new WaitForSeconds(0.01f);
        }
        // Destroying every child removes background, OK button, stations and options; the lists
        // are cleared afterward so the next BeginGame starts empty.
        foreach (Transform t in transform)
        {
            Destroy(t.gameObject);
        }
        gameObject.SetActive(false);

        mBg = null;
        randkeys.Clear();
        mStations.Clear();
        mSelectStation.Clear();
        mSelectOption.Clear();

        yield break;
    }

    IEnumerator TOver()
    {
        yield return new WaitForSeconds(1.0f);

        // Indexes 0 and 1 are read directly, so at least two question stations must exist here.
        for (int i = 0; i < 2; i++)
        {
            mSelectStation[i].HideQuestion();
        }

        // The selected station's position among the question stations picks the option at the same
        // index to run out.
        int index = mSelectStation.IndexOf(ShapeLogicGuanka13_Station.gSelect);
        mSelectOption[index].PlayThread("TRunOut");
        Vector2 pos0 = new Vector2(Common.gWidth * 0.25f, -500);
        Vector2 pos1 = new Vector2(Common.gWidth * 0.25f, -300);
        // Reverse of the entrance in TSortStation: the OK button eases back down from y -300 to
        // -500.
        for (float i = 0.0f; i < 1.0f; i += 0.05f)
        {
            mOK.image.rectTransform.anchoredPosition = Vector2.Lerp(pos1, pos0, Mathf.Sin((Mathf.PI * 0.5f) * i));
            yield return new WaitForSeconds(0.01f);
        }
        mOK.image.rectTransform.anchoredPosition =  pos0;

        List<Vector3> poss_end = new List<Vector3>();
        int width = 350;
        int height = 250;
        // Nine row-major slots 350 by 250 apart: columns at x -350, 0, 350 and rows at y 130,
        // -120, -370; poss_end[j] is the target of mStations[j].
        Vector3 begin_pos = new Vector3(-width, height - 120, 0);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                Vector3 pos_end = begin_pos + new Vector3(j * width, i * -height, 0);
                poss_end.Add(pos_end);
            }
        }

        List<Vector3> poss_begin = new List<Vector3>();
        for (int j = 0; j < mStations.Count; j++)
        {
            Vector3 pos = mStations[j].mRtran.anchoredPosition3D;
            poss_begin.Add(pos);
        }

        for (float i = 0.0f; i < 1.0f; i+=0.05f)
        {
            for (int j = 0; j < mStations.Count; j++ )
            {
                mStations[j].mRtran.anchoredPosition3D = Vector3.Lerp(poss_begin[j], poss_end[j], i);
            }
            yield return new WaitForSeconds(0.01f);
        }
        for (int j = 0; j < mStations.Count; j++)
        {
            mStations[j].mRtran.anchoredPosition3D = poss_end[j];
            mStations[j].PlayThread("TShake");
            mStations[j].AddBox();
        }

        ShapeLogicCtl.instance.ShowClickHand(new Vector3(-307.0f, 178.0f, 0.0f));

        yield break;
    }

    #region
    public void callback_car_runin()
    {
        // Each row holds values 0..2 that index into randkeys; rows is grid row 0, row1 row 1,
        // row2 row 2.
        List<int> row0 = new List<int>() { 0, 1, 2 };
        List<int> row1 = new List<int>() { 0, 1, 2 };
        List<int> row2 = new List<int>() { 0, 1, 2 };

        List<int> rows = row0;
        rows = Common.BreakRank<int>(rows);
        // Retries until the three rows form a Latin square. row1[0] uses RandomB (1 or 2), so it
        // differs from rows[0]. row2 takes the value that is missing from rows and row1 in each
        // column. If row1 matches rows in any column, row2 repeats a value and the loop retries.
        // Example: rows 0,1,2 with row1 1,2,0 gives row2 2,0,1 and is accepted; row1 1,0,2 gives
        // row2 2,2,0 and is rejected.
        while (true)
        {
            List<int> ss = new List<int>() { 0, 1, 2 };
            row1[0] = rows[RandomB()];
            ss.Remove(row1[0]);
            row1[1] = ss[RandomC()];
            ss.Remove(row1[1]);
            row1[2] = ss[0];

            for (int i = 0; i < 3; i++ )
            {
                ss = new List<int>() { 0, 1, 2 };
                ss.Remove(rows[i]);
                ss.Remove(row1[i]);
                row2[i] = ss[0];
            }
            if (row2[0] != row2[1] && row2[0] != row2[2] && row2[1] != row2[2])
            {
                break;
            }
        }

        // index lists the grid rows that receive a question, and indexRank gives the column chosen
        // in each, drawn separately with RandomA.
        List<int> index = Common.GetMutexValue(0, 2, 2);
        List<int> indexRank = new List<int>() { RandomA(), RandomA() };
        for (int i = 0; i < 3; i++)
        {
            List<int> row = new List<int>();
            if (i == 0)
            {
                row = rows;
            }
            else if(i == 1)
            {
                row = row1;
            }
            else
            {
                row = row2;
            }
            for (int j = 0; j < row.Count; j++)
            {
                int k = randkeys[row[j]];
                StationData data = mdata[k];
                ShapeLogicGuanka13_Station wd = UguiMaker.newGameObject(i + "-" + j, mCar.mYancong.transform).AddComponent<ShapeLogicGuanka13_Station>();
                wd.transform.SetSiblingIndex(1);
                wd.Init(data);

                //题目
                if (index.Contains(i))
                {
                    int this_index = index.IndexOf(i);
                    if (j == indexRank[this_index])
                    {
                        wd.SetAsQuestion();

                        //answer
                        mSelectStation.Add(wd);

                        //option
                        ShapeLogicGuanka13_SelectOption op = UguiMaker.newGameObject("select_option", transform).AddComponent<ShapeLogicGuanka13_SelectOption>();
                        op.Init(data);
                        mSelectOption.Add(op);
                        // Options start far off screen at (2000, 2000).
                        op.mRtran.anchoredPosition = new Vector2(2000, 2000);
                    }
                }

                // Every cell, question or not, goes into mStations, giving nine entries in
                // row-major order.
                mStations.Add(wd);
            }
        }

        mCar.PushOutStation(mStations);

        rows.Clear();
        row1.Clear();
        row2.Clear();
    }
    public void callback_car_runout()
    {
        PlayThread("TSortStation");
    }
    public void OnClkOK()
    {
        if(!mdata_select)
        {
            return;
        }
        mdata_select = false;

        ShapeLogicCtl.instance.mSound.PlayShort("button_down");
        mOK.image.sprite = ResManager.GetSprite("shapelogic_sprite", "btn_down");
        //detect select station
        bool select_correct = true;
        // Every question station is checked with no early exit; any single failure makes the
        // answer wrong.
        for (int i = 0; i < mSelectStation.Count; i++ )
        {
            if (!mSelectStation[i].Check())
            {
                select_correct = false;
            }
        }
        if (select_correct)
        {
            ShapeLogicCtl.instance.mSound.PlayShortDefaultAb("04-星星-02");

            Debug.Log("回答正确!");
            mEffectOK = ResManager.GetPrefab("effect_star0", "effect_star1").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(mEffectOK.gameObject, transform, "effect_ok", mOK.image.rectTransform.anchoredPosition3D, Vector3.one);
            mEffectOK.Play();

            // mdata_select stays false on this path, so further OK clicks are ignored.
            StartCoroutine("TOver");

            GlobalParam.AddQuesCorrect();
        }
        else
        {
            ShapeLogicCtl.instance.mSound.PlayShort("错误");
            // After one second InvokeOnClkOK restores the button sprite and re-enables answering.
            Invoke("InvokeOnClkOK",1.0f);

            GlobalParam.AddQuesError();
        }
    }

    public void InvokeOnClkOK()
    {
        ShapeLogicCtl.instance.mSound.PlayShort("button_up");
        mOK.image.sprite = ResManager.GetSprite("shapelogic_sprite", "btn_up");
        mdata_select = true;
    }

    public void PlayThread(string thread_name)
    {
        StartCoroutine(thread_name);
    }
    IEnumerator TSortStation()
    {
        List<Vector3> poss = new List<Vector3>();
        int width = 220;

        int height = 245;
        // Left-side grid 220 by 245 apart: x starts at -220 - gWidth/4 and steps 220 right, and
        // rows sit at y 125, -120, -365.
        Vector3 begin_pos = new Vector3(-width - Common.gWidth * 0.25f, height - 120, 0);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j ++ )
            {
                Vector3 pos_end = begin_pos + new Vector3(j * width, i * -height, 0);
                poss.Add(pos_end);
            }
        }
        List<Vector3> begin = new List<Vector3>();
        for (int wd = 0; wd < mStations.Count; wd++)
        {
            Vector3 pos = mStations[wd].mRtran.anchoredPosition3D;
            begin.Add(pos);
        }

        
        // i runs 0 to 0.99 in 0.03 steps, so the snap below places each station exactly on its
        // slot.
        for (float i = 0.0f; i < 1.0f; i+= 0.03f)
        {
            for (int wd = 0; wd < mStations.Count; wd++)
            {
                mStations[wd].mRtran.anchoredPosition3D = Vector3.Lerp(begin[wd], poss[wd], i);
            }
            yield return new WaitForSeconds(0.01f);
        }

        // Only the first station whose mWhat is set gets OnClkWhat.
        bool find_select = false;
        for (int wd = 0; wd < mStations.Count; wd++)
        {
            mStations[wd].mRtran.anchoredPosition3D = poss[wd];

            if (!find_select && null != mStations[wd].mWhat)
            {
                find_select = true;
                mStations[wd].OnClkWhat();
            }
        }
        yield return new WaitForSeconds(0.8f);

        ShapeLogicCtl.instance.mSound.PlayShort("素材出现通用音效");


        //添加ok按钮
        mOK = UguiMaker.newButton("mOK", transform, "shapelogic_sprite", "btn_up");
        mOK.onClick.AddListener(OnClkOK);
        //ok出现特效
        Vector2 pos0 = new Vector2(Common.gWidth * 0.25f, -500);
        Vector2 pos1 = new Vector2(Common.gWidth * 0.25f, -300);
        // Sine easing makes the button rise quickly from y -500 and slow as it nears -300.
        for (float i = 0.0f; i < 1.0f; i += 0.03f)
        {
            mOK.image.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin((Mathf.PI * 0.5f) * i));
            yield return new WaitForSeconds(0.01f);
        }
        mOK.image.rectTransform.anchoredPosition = pos1;


        ShapeLogicCtl.instance.mSound.PlayTipListDefaultAb(new List<string>() { "13观察图形特征" + ApkInfo.GetTipsLastName(), "选择合适的小图案组成正确的大图案吧" + ApkInfo.GetTipsLastName() }, new List<float>() { 1.0f, 1.0f });

        yield return new WaitForSeconds(1.5f);
        // The car is destroyed 1.5 s after the spoken tips start.
        Destroy(mCar.gameObject);
        mCar = null;
    } 

    /// <summary>
    /// Integer Range(0,1000) yields 0..999, so %3 gives 0, 1 or 2, with 0 covering 334 values and
    /// the others 333.
    /// </summary>
    private int RandomA()
    {
        return Random.Range(0, 1000) % 3;
    }
    /// <summary>
    /// Returns 1 or 2, never 0, so rows[RandomB()] never picks rows[0].
    /// </summary>
    private int RandomB()
    {
        return Random.Range(0, 1000) % 2 + 1;
    }
    private int RandomA2()
    {
        return Random.Range(0, 1000) % 3;
    }
    /// <summary>
    /// Returns 0 or 1, an index into the two values left in ss.
    /// </summary>
    private int RandomC()
    {
        return Random.Range(0, 1000) % 2;
    }
    #endregion
}
