/*
 * Runs a colouring task. Pressing one of three colour swatches shows a token in that colour,
 * dragging moves it, and dropping it on one of nine pieces under "shengzi" paints that piece and
 * stores the colour index in its tempInt1. On OK, each piece with a "xuxian" child is scored once:
 * correct when tempInt1 equals its preset tempInt0. Pieces without that child are ignored. Scores
 * are added at once, but time is stopped and saved two seconds later in NextGame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Game4_8 : MonoBehaviour 
{
    GameStatistics mGameStatistics = new GameStatistics();
    OKBtnCtl mOK;
    List<ItemTempParam> mQizi = new List<ItemTempParam>();
    /// <summary>
    /// Drag token. Its object name carries the chosen colour index "0", "1" or "2" from press to
    /// release.
    /// </summary>
    Image mMouseQizi;
    ItemTempParam mSelect;
    /// <summary>
    /// Cleared by ClkOK so no further painting can change the answers.
    /// </summary>
    bool m_update = true;

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
        mMouseQizi = UguiMaker.newImage("mMouseQizi", transform, "4-8_sprite", "qizi", false);
        mMouseQizi.gameObject.SetActive(false);
        for(int i=0; i < 9; i++)
        {
            ItemTempParam temp = transform.Find("shengzi/" + i ).GetComponent<ItemTempParam>();
            mQizi.Add(temp);
        }
    }
    void Update()
    {
        if(!m_update)
        {
            return;
        }
        if(Input.GetMouseButtonDown(0))
        {
            BoxCollider box;
            Vector3 offset = Vector3.zero;
            CommonTrain.getMouseHitObj(out box, ref offset);
            if(null != box)
            {
                SoundManager.Get().PlayShort("select0");
                // A hit on anything other than the three swatches leaves the token hidden, so no
                // drag starts.
                switch(box.gameObject.name)
                {
                    case "color0":
                        mMouseQizi.gameObject.SetActive(true);
                        // These three colours are repeated in the drop branch below and must stay
                        // in step with it.
                        mMouseQizi.color = new Color32(60, 164, 165, 255);
                        mMouseQizi.gameObject.name = "0";
                        break;
                    case "color1":
                        mMouseQizi.gameObject.SetActive(true);
                        mMouseQizi.color = new Color32(255, 222, 23, 255);
                        mMouseQizi.gameObject.name = "1";
                        break;
                    case "color2":
                        mMouseQizi.gameObject.SetActive(true);
                        mMouseQizi.color = new Color32(237, 28, 36, 255);
                        mMouseQizi.gameObject.name = "2";
                        break;
                }
            }
        }
        if( Input.GetMouseButton(0) && mMouseQizi.gameObject.activeSelf )
        {
            mMouseQizi.transform.localPosition = CommonTrain.getMouseLocalPos(transform);
        }
        // On release, a hit test at the drop point finds the piece. The token hides either way, so
        // a drop that misses cancels.
        if(Input.GetMouseButtonUp(0) && mMouseQizi.gameObject.activeSelf)
        {
            ItemTempParam qizi;
            Vector3 offset = Vector3.zero;
            CommonTrain.getMouseHitObj(out qizi, ref offset);
            if(null != qizi)
            {
                SoundManager.Get().PlayShort("进去");
                switch(mMouseQizi.gameObject.name)
                {
                    case "0":
                        // tempInt1 is what ClkOK compares. A repainted piece simply takes the
                        // newer value.
                        qizi.tempInt1 = 0;
                        qizi.GetComponent<Image>().color = new Color32(60, 164, 165, 255);
                        break;
                    case "1":
                        qizi.tempInt1 = 1;
                        qizi.GetComponent<Image>().color = new Color32(255, 222, 23, 255);
                        break;
                    case "2":
                        qizi.tempInt1 = 2;
                        qizi.GetComponent<Image>().color = new Color32(237, 28, 36, 255);
                        break;
                }
            }
            mMouseQizi.gameObject.SetActive(false);
        }
    }

    public bool ClkOK()
    {
        m_update = false;
        for(int i=0; i < mQizi.Count; i++)
        {
            // Only pieces with a "xuxian" child count. Each adds exactly one correct or one error.
            if(null == mQizi[i].transform.Find("xuxian"))
            {
                continue;
            }
            if(mQizi[i].tempInt0 == mQizi[i].tempInt1)
            {
                mGameStatistics.AddCorrect();
            }
            else
            {
                mGameStatistics.AddError();
            }
        }
        // The clock keeps running through this delay because it stops in NextGame.
        Invoke("NextGame", 2);
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
