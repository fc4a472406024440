/*
 * Runs a mark-the-right-answers question with four options. Start connects each "option" object to
 * ClkOption and passes their positions through CommonTrain.BreakRank, which sets where each option
 * is placed. Clicking an option adds or toggles a "dui" tick image on it. OK scores every
 * ItemTempParam child by whether its tick is showing, and the next game loads one second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game5_200 : MonoBehaviour
{
    OKBtnCtl mOK;
    /// <summary>
    /// Set by the first OK press; after that ClkOption ignores clicks, so ticks cannot change once
    /// scoring has happened.
    /// </summary>
    bool m_clickok;
    GameStatistics mGameStatistics = new GameStatistics();
    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);

        // Each option i is moved to the i-th position in the list that BreakRank returns.
        List<Vector3> list = new List<Vector3>();
        for (int i = 0; i < 4; i++)
        {
            GameObject obj = transform.Find("option" + i).gameObject;
            EventTriggerListener.Get(obj).onClick = ClkOption;
            list.Add(obj.transform.localPosition);
        }
        list = CommonTrain.BreakRank(list);
        for (int i = 0; i < 4; i++)
        {
            GameObject obj = transform.Find("option" + i).gameObject;
            obj.transform.localPosition = list[i];
        }
    }
    /// <summary>
    /// A child counts as ticked (1) only when its "dui" child exists and is active, and as -1
    /// otherwise. It scores correct when that value equals tempInt0, so tempInt0 of 1 marks an
    /// option that should be ticked.
    /// </summary>
    public bool ClkOK()
    {
        m_clickok = true;
        Invoke("NextGame", 1);
        bool isTrue = true;
        ItemTempParam[] items = transform.GetComponentsInChildren<ItemTempParam>();
        foreach (var item in items)
        {
            int result = -1;
            Transform checkTrans = item.transform.Find("dui");
            if (null != checkTrans)
            {
                result = checkTrans.gameObject.activeSelf ? 1: -1 ;
            }
            else
            {
                result = -1;
            }
            mGameStatistics.Add(result == item.tempInt0);
        }
        return true;
    }
    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    public void ClkOption(GameObject obj)
    {
        if (m_clickok)
        {
            return;
        }
        Transform transCheck = null;
        transCheck = obj.transform.Find("dui");
        // The first click on an option creates the tick. Later clicks switch the existing tick on
        // and off, so an even number of clicks leaves it unticked.
        if (null == transCheck)
        {
            Image image = UguiMaker.newImage("dui", obj.transform, "public_mathf_test_system", "dui", false);
            image.transform.localPosition = new Vector3(276, -135, 0);
            transCheck = image.transform;
        }
        else
        {
            transCheck.gameObject.SetActive(!transCheck.gameObject.activeSelf);
        }
        SoundManager.Get().PlayShort("按钮2");
    }
}
