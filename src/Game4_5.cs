/*
 * This is a two-stage question. Stage one offers a red "不一样多" button, which records an error, and
 * a green "一样多" button, which records a correct answer. Either press disables both buttons and
 * starts NextQuestion. NextQuestion creates the OK button, swaps the titles, animates the pans and
 * then makes pan0 and pan2 clickable. In stage two ClickFruit marks the chosen pan, and ClkOK
 * scores pan2 as the only correct choice, saves the score and hands off two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class Game4_5 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private Image       mBtnRed;
    private Image       mBtnGreen;
    private Image       mSelectImg;
    private GameObject  mSelectObj;
    private GameStatistics mGameStatistics = new GameStatistics();

    // Use this for initialization
    void Start()
    {
        mGameStatistics.BeginRecordTime();

        transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1f);

        mBtnRed = UguiMaker.newImage("mBtnRed", transform, "public_mathf_test_system", "btn_red_up",true, LoadResourcesEnum.Ab);
        mBtnRed.rectTransform.pivot = new Vector2(0.5f, 0f);
        mBtnRed.rectTransform.anchoredPosition = new Vector2(-350, CommonTrain.gHeight * -0.5f + 50);
        EventTriggerListener.Get(mBtnRed.gameObject).onDown = DownRed;

        Text tText = UguiMaker.newText("Text", mBtnRed.transform);
        tText.rectTransform.sizeDelta = new Vector2(400f,200f);
        tText.rectTransform.anchoredPosition = new Vector2(0f,170f);
        tText.text = "不一样多";
        tText.alignment = TextAnchor.MiddleCenter;
        tText.raycastTarget = false;
        tText.fontSize = 80;


        mBtnGreen = UguiMaker.newImage("mBtnGreen", transform, "public_mathf_test_system", "btn_green_up",true, LoadResourcesEnum.Ab);
        mBtnGreen.rectTransform.pivot = new Vector2(0.5f, 0f);
        mBtnGreen.rectTransform.anchoredPosition = new Vector2(350, CommonTrain.gHeight * -0.5f + 50);
        EventTriggerListener.Get(mBtnGreen.gameObject).onDown = DownGreen;

        Text tText1 = UguiMaker.newText("Text", mBtnGreen.transform);
        tText1.rectTransform.sizeDelta = new Vector2(400f,200f);
        tText1.rectTransform.anchoredPosition = new Vector2(0f,170f);
        tText1.text = "一样多";
        tText1.alignment = TextAnchor.MiddleCenter;
        tText1.raycastTarget = false;
        tText1.fontSize = 80;

        List<Vector3> tList;
        List<Vector3> tPosLocalList = new List<Vector3>();
        tPosLocalList.Add(new Vector3(-600, 0, 0));
        tPosLocalList.Add(new Vector3(0, 0, 0));
        tPosLocalList.Add(new Vector3(600, 0, 0));
        // Each pan takes its local position from the BreakRank result over the x positions -600, 0
        // and 600.
        tList = CommonTrain.BreakRank<Vector3>(tPosLocalList);

        transform.Find("1/pan0").localPosition = tList[0];
        transform.Find("1/pan1").localPosition = tList[1];
        transform.Find("1/pan2").localPosition = tList[2];
    }

    public bool ClkOK()
    {
        UguiTool.SetCanClk(false, transform);
        // Choosing nothing before OK counts as an error.
        if (null != mSelectObj)
        {
            transform.Find("1/pan1").gameObject.GetComponent<Image>().raycastTarget = false;
            transform.Find("1/pan2").gameObject.GetComponent<Image>().raycastTarget = false;

            // Only pan2 is accepted, so choosing pan0 records an error.
            if (mSelectObj.name.Equals("pan2"))
            {
                mGameStatistics.AddCorrect();
            }
            else
            {
                mGameStatistics.AddError();
            }
        }
        else
        {
            mGameStatistics.AddError();
        }

        mGameStatistics.StopRecordTime();
        // The score is saved here, before the delay, so NextGame only hands off.
        mGameStatistics.SaveScore();

        Invoke("NextGame", 2.0f);
        return true;
    }

    private void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
        // The second title's sound is triggered again after the hand-off.
        transform.Find("title2").GetComponent<TitleSound>().InvokePlaySound(1f);
    }

    private void DownRed(GameObject obj)
    {
        SoundManager.Get().PlayShort("button_down");
        mBtnRed.sprite = ResAb.LoadSprite("public_mathf_test_system", "btn_red_down");
        mBtnRed.SetNativeSize();
        // Turning off both buttons' raycasts after the press stops a second press from adding another result.
        mBtnRed.raycastTarget = false;
        mBtnGreen.raycastTarget = false;

        // The red answer is always recorded as wrong.
        mGameStatistics.AddError();

        StartCoroutine(NextQuestion());
    }

    private void DownGreen(GameObject obj)
    {
        SoundManager.Get().PlayShort("button_down");
        mBtnGreen.sprite = ResAb.LoadSprite("public_mathf_test_system", "btn_green_down");
        mBtnGreen.SetNativeSize();
        mBtnRed.raycastTarget = false;
        mBtnGreen.raycastTarget = false;

        mGameStatistics.AddCorrect();

        StartCoroutine(NextQuestion());
    }

    private void ClickFruit(GameObject obj)
    {
        mSelectObj = obj;
        // One selection frame is created lazily and then moved to whichever pan is clicked, so
        // only one pan ever looks selected.
        if (null == mSelectImg)
        {
            mSelectImg = UguiMaker.newImage("mSelectImg", transform, "public_mathf_test_system", "select",false, LoadResourcesEnum.Ab);
            mSelectImg.type = Image.Type.Sliced;
            mSelectImg.color = new Color32(0, 255, 184, 255);
        }
        mSelectImg.transform.SetParent(obj.transform);

        // Position and size are set after reparenting because anchoredPosition is relative to the
        // new parent.
        mSelectImg.rectTransform.anchoredPosition = new Vector2(0f, 96.9f);
        mSelectImg.rectTransform.sizeDelta = new Vector2(773f, 615.3f);

        mSelectImg.gameObject.SetActive(true);
        // Scale is reset because SetParent keeps world transforms by default, which can leave a
        // different local scale under the new parent.
        mSelectImg.transform.localScale = Vector3.one;

        SoundManager.Get().PlayShort("按钮0");
        Global.Get().PlayBtnClickAnimation(mSelectImg.transform);
    }

    private IEnumerator NextQuestion()
    {
        SoundManager.Get().StopTip();
        yield return new WaitForSeconds(1f);
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title1").DOLocalMoveX(-CommonTrain.gWidth, 1f);
        transform.Find("title2").DOLocalMoveX(0, 1f);

        transform.Find("1/pan1").DOLocalMoveY(CommonTrain.gHeight, .5f);
        transform.Find("title2").GetComponent<TitleSound>().InvokePlaySound(1f);

        Transform tPan0 = transform.Find("1/pan0");
        Transform tPan2 = transform.Find("1/pan2");
        // The branch depends on which pan lies further left. For example, with pan0 at -600 and
        // pan2 at 600, pan0 slides off to the left and pan2 to 2732, and then they return to -400
        // and 400, so each pan keeps its side.
        if (tPan0.localPosition.x < tPan2.localPosition.x)
        {
            tPan0.DOLocalMoveX(-CommonTrain.gWidth, 1f);
            tPan2.DOLocalMoveX(2732f, 1f);
            yield return new WaitForSeconds(1f);

            // The pan0 child named "0" is hidden while the pans are off screen, in both branches.
            transform.Find("1/pan0/0").gameObject.SetActive(false);
            tPan0.DOLocalMoveX(-400f, 1f);
            tPan2.DOLocalMoveX(400f, 1f);
        }
        else
        {
            tPan2.DOLocalMoveX(-CommonTrain.gWidth, 1f);
            tPan0.DOLocalMoveX(2732f, 1f);
            yield return new WaitForSeconds(1f);
            transform.Find("1/pan0/0").gameObject.SetActive(false);
            tPan2.DOLocalMoveX(-400f, 1f);
            tPan0.DOLocalMoveX(400f, 1f);
        }

        // Both answer buttons slide below the screen, since stage two is answered through the pans
        // and OK.
        mBtnRed.transform.DOLocalMoveY(CommonTrain.gHeight * -0.5f - 600f,0.8f);
        mBtnGreen.transform.DOLocalMoveY(CommonTrain.gHeight * -0.5f - 600f, 0.8f);
        yield return new WaitForSeconds(1f);
        // Click handlers are attached only after the final wait, so a pan cannot be chosen while
        // it is still moving.
        EventTriggerListener.Get(transform.Find("1/pan0").gameObject).onClick = ClickFruit;
        EventTriggerListener.Get(transform.Find("1/pan2").gameObject).onClick = ClickFruit;
    }
}
