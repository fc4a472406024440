/*
 * Number quiz with a draggable marker. Update slides the object grabbed on mouse down along a
 * horizontal track. A pad on the right feeds InputFlush, which shows the number in textInput, and
 * ClkOK scores that number against 5 and moves on after 1s.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
public class Game5_7 : MonoBehaviour
{
    public Text textInput;
    GameStatistics mGameStatistics = new GameStatistics();

    private InputPlane mInput;
    OKBtnCtl mOK;
    /// <summary>
    /// Object under the mouse at press time, kept until release; null means nothing is being
    /// dragged.
    /// </summary>
    Transform mDragObj = null;
    Vector3 mOffset = Vector3.zero;
    void Start()
    {
        mGameStatistics.BeginRecordTime ();
        StartCoroutine(TStart());
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1f);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown (0)) {
            CommonTrain.getMouseHitObj (out mDragObj, ref mOffset);    
        }
        if (Input.GetMouseButton (0) && null != mDragObj) {
            // Follows the cursor in picture's local space, clamped to x -509..500 and pinned at y
            // -451, so the object only slides sideways.
            Vector3 pos = CommonTrain.getMouseLocalPos (transform.Find ("picture")) + mOffset;
            if (pos.x < -509) {
                pos.x = -509;    
            }
            if (pos.x > 500) {
                pos.x = 500;    
            }
            pos.y = -451;
            mDragObj.localPosition = pos;
        }
        if (Input.GetMouseButtonUp (0)) {
            mDragObj = null;
        }
    }
    IEnumerator TStart()
    {
        yield return new WaitForSeconds(1.5f);
        mInput = InputPlane.Create(transform, 2, 6, InputFlush, null, SideEnum.right);
        mInput.Show();
        mInput.canHide = false;
        mOK = OKBtnCtl.Create (transform, CommonTrain.gBottomRight + new Vector2 (-110, 10), CommonTrain.gBottomRight + new Vector2 (-110, -180), ClkOK);
        mOK.Show ();
    }

    void InputFlush(int num)
    {
        textInput.text = num.ToString();
    }
    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    public bool ClkOK()
    {
        int i = -1;
        // Unparsable text becomes 0 and is scored wrong.
        int.TryParse(textInput.text,out i);
        if (i == 5)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore ();
        mInput.canInput = false;
        Invoke("NextGame",1f);
        return true;
    }
}
