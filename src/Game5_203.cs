/*
 * A tile-picking exercise. Start begins timing, creates the OK button, plays the title sound and
 * gives every child that carries ItemTempParam a click handler. Each click toggles that tile's
 * "select" overlay. Pressing OK locks the choices and scores every tile at once. One second later
 * NextGame stops the timer, saves the score and passes the statistics to ChildSceneCtl.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Game5_203 : MonoBehaviour
{
    OKBtnCtl mOK;
    bool m_clickok = false;
    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
        ItemTempParam[] parm = gameObject.GetComponentsInChildren<ItemTempParam>();
        for (int i = 0; i < parm.Length; i++)
        {
            EventTriggerListener.Get(parm[i].gameObject).onClick = ClkObj;
        }
    }

    public bool ClkOK()
    {
        // Invoke only schedules NextGame for one second from now, so all the scoring below still
        // lands in mGameStatistics before the score is saved.
        Invoke("NextGame", 1);

        m_clickok = true;

        ItemTempParam[] parm = gameObject.GetComponentsInChildren<ItemTempParam>();
        for (int i = 0; i < parm.Length; i++)
        {
            // Each selected tile and each "yes" tile adds one result, so a correct run scores every one true.
            bool select = false;
            Transform noli_flag = parm[i].gameObject.transform.Find("select");
            if (null != noli_flag) select = noli_flag.gameObject.activeSelf;
            // A tile scores true only when it is selected and its name contains "yes"; an
            // unselected "yes" tile, or a selected tile without "yes", adds a failure.
            if (select && parm[i].gameObject.name.Contains("yes"))
            {
                mGameStatistics.Add(true);
            }
            else if (select || parm[i].gameObject.name.Contains("yes"))
            {
                mGameStatistics.Add(false);
            }
        }

        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClkObj(GameObject obj)
    {
        SoundManager.instance.PlayShort("inputnumclick");
        // The click sound still plays after OK, but the selection no longer changes.
        if (m_clickok) return;

        Transform select = obj.transform.Find("select");
        // The first click on a tile builds its overlay. Later clicks toggle it, so a tile clicked
        // an even number of times ends up unselected.
        if (null == select)
        {
            Image image = UguiMaker.newImage("select", obj.transform, "public_mathf_test_system", "select", false);
            image.type = Image.Type.Sliced;
            // The frame is 40 units wider and taller than its tile. For example, a 100x100 tile
            // gets a 140x140 frame.
            image.rectTransform.sizeDelta = new Vector2(40, 40) + obj.GetComponent<Image>().rectTransform.sizeDelta;
            select = image.transform;
        }
        else
        {
            select.gameObject.SetActive(!select.gameObject.activeSelf);
        }
        // Gives a short pop: the overlay shrinks from 1.1 back to 1 over 0.1 s.
        select.localScale = 1.1f * Vector3.one;
        select.DOScale(Vector2.one, 0.1f);
    }
}
