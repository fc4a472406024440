/*
 * Plays a timed run of three panels, then asks for one number. TStart slides title0, pic1 and
 * group1 out while title1, pic2 and group2 slide in, and does the same again for the third panel,
 * with a sound on each change. At the end it lines the three groups up and opens the pad.
 * InputFlush writes the digit into group3's input and shows OK. ClkOK checks that text against "6"
 * and calls NextGame one second later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class Game5_109 : MonoBehaviour
{
    OKBtnCtl mOK;
    InputPlane mPlane;
    GameStatistics mGameStatistics = new GameStatistics();
    bool m_clickok;

    // Use this for initialization
    void Start( )
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), () => {
            return ClkOK();
        });
        // Setup continues in the coroutine, so mPlane stays null until TStart reaches its end.
        StartCoroutine(TStart());
    }

    public bool ClkOK()
    {
        m_clickok = true;
        Invoke("NextGame", 1);
        mPlane.Hide();
        mGameStatistics.Add(transform.Find("group3/input/Text").GetComponent<Text>().text.Equals("6"));
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void InputFlush(int num)
    {
        transform.Find("group3/input/Text").GetComponent<Text>().text = num.ToString();
        mOK.Show();
        // As the last sibling, OK draws above the pad.
        mOK.transform.SetAsLastSibling();
    }

    IEnumerator TStart()
    {
        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1);
        SoundManager.Get().PlayShort("素材出现通用音效", 1f);
        // Each wait gives the one-second slide tweens time to finish before the next step starts.
        yield return new WaitForSeconds(3);
        transform.Find("title0").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("pic1").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("group1").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("title1").DOLocalMoveX(0, 1);
        transform.Find("pic2").DOLocalMoveX(0, 1);
        transform.Find("group2").DOLocalMoveX(0, 1);
        SoundManager.Get().PlayShort("素材出现通用音效", 1f);
        yield return new WaitForSeconds(5.2f);
        transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1);
        yield return new WaitForSeconds(2);
        transform.Find("title1").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("pic2").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("group2").DOLocalMoveX(-CommonTrain.gWidth, 1);
        transform.Find("title2").DOLocalMoveX(0, 1);
        transform.Find("pic3").DOLocalMoveX(0, 1);
        transform.Find("group3").DOLocalMoveX(0, 1);
        SoundManager.Get().PlayShort("素材出现通用音效", 1f);
        yield return new WaitForSeconds(5.2f);

        transform.Find("title2").GetComponent<TitleSound>().InvokePlaySound(1);
        yield return new WaitForSeconds(2);
        // Only pic3 leaves; the three groups stay and are lined up next.
        transform.Find("pic3").DOLocalMoveX(-CommonTrain.gWidth, 0.5f);
        // Takes three positions, one for each group at index 0 to 2.
        List<Vector3> poss = CommonTrain.PosSortByHeight(1300, 3, 0);
        transform.Find("group1").DOLocalMove(poss[0] + new Vector3(0, 0, 0), 1);
        transform.Find("group2").DOLocalMove(poss[1] + new Vector3(0, 0, 0), 1);
        transform.Find("group3").DOLocalMove(poss[2] + new Vector3(0, 0, 0), 1);
        SoundManager.Get().PlayShort("素材出现通用音效", 1f);
        yield return new WaitForSeconds(4.2f);
        // The pad is created only here, and OK is first shown by InputFlush, which the pad calls,
        // so no answer can be given before the whole sequence has played.
        mPlane = InputPlane.Create(transform, 1, 8, InputFlush, null, SideEnum.down);
        mPlane.Show();
        mPlane.canHide = false;
    }
}
