/*
 * Plays a two-stage shape quiz in which each stage adds one correct or error entry to
 * mGameStatistics. Start shows a randomly chosen shape with a red "no" button and a green "yes"
 * button; pressing either one records the answer, locks clicks and starts TStart2. TStart2 slides
 * the first stage away, brings in two clickable shapes and the OK button, and re-enables clicks
 * only once the slide has finished. Clicking a shape moves a shared selection frame onto it, and
 * OK scores whether that frame sits on the second shape before moving on after two seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Game4_11 : MonoBehaviour
{
    OKBtnCtl mOK;
    /// <summary>
    /// Stage-one shape with sprite 0-0 or 0-1; Random.Range(0, 1000) yields 0 to 999, so % 2 picks
    /// each about half the time, and the name decides which button is right.
    /// </summary>
    UnityEngine.UI.Image mShape;
    UnityEngine.UI.Button mShape0;
    UnityEngine.UI.Button mShape1;
    UnityEngine.UI.Image mBtnRed;
    UnityEngine.UI.Image mBtnGreen;
    /// <summary>
    /// Selection frame, created on the first shape click and reused afterwards; null means no shape
    /// has been chosen.
    /// </summary>
    UnityEngine.UI.Image mSelectImg;
    GameStatistics mGameStatistics = new GameStatistics();

    private void Start()
    {
        mGameStatistics.BeginRecordTime();
        // The OK button is not shown here; Show is only called in TStart2, so it first appears in
        // stage two.
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);        

        transform.Find("title0").GetComponent<TitleSound>().InvokePlaySound(1);

        //形状
        mShape = UguiMaker.newImage(
            name: "mShape",
            parent: transform,
            atlasPath: "4-11_sprite",
            spriteName: "0-" + (Random.Range(0, 1000) % 2),
            setNative: false,
            abloadType: LoadResourcesEnum.Ab
        );
        //按钮红
        mBtnRed = UguiMaker.newImage(
            name: "mBtnRed",
            parent: transform,
            atlasPath: "public_mathf_test_system",
            spriteName: "btn_red_up",
            setNative: true,
            abloadType: LoadResourcesEnum.Ab
        );
        // With the pivot on the bottom edge, the anchored y of -gHeight/2 + 50 places the button's
        // lower edge there.
        mBtnRed.rectTransform.pivot = new Vector2(0.5f, 0);
        mBtnRed.rectTransform.anchoredPosition = new Vector2(-350, CommonTrain.gHeight * -0.5f + 50);
        EventTriggerListener.Get(mBtnRed.gameObject).onDown = DownRed;
        Text txt = UguiMaker.newText("Text", mBtnRed.transform);
        txt.rectTransform.sizeDelta = new Vector2(400, 200);
        txt.rectTransform.anchoredPosition = new Vector2(0, 170);
        // The red label means "no", so a red press is correct for shape 0-0; the green "yes" is
        // correct for 0-1.
        txt.text = "不是";
        txt.alignment = TextAnchor.MiddleCenter;
        txt.raycastTarget = false;
        txt.fontSize = 80;
        //按钮绿
        mBtnGreen = UguiMaker.newImage(
            name: "mBtnGreen",
            parent: transform,
            atlasPath: "public_mathf_test_system",
            spriteName: "btn_green_up",
            setNative: true,
            abloadType: LoadResourcesEnum.Ab
        );
        mBtnGreen.rectTransform.pivot = new Vector2(0.5f, 0);
        mBtnGreen.rectTransform.anchoredPosition = new Vector2(350f, CommonTrain.gHeight * -0.5f + 50); ;
        EventTriggerListener.Get(mBtnGreen.gameObject).onDown = DownGreen;
        Text txt1 = UguiMaker.newText("Text", mBtnGreen.transform);
        txt1.rectTransform.sizeDelta = new Vector2(400, 200);
        txt1.rectTransform.anchoredPosition = new Vector2(0, 170);
        txt1.text = "是";
        txt1.alignment = TextAnchor.MiddleCenter;
        txt1.raycastTarget = false;
        txt1.fontSize = 80;
    }
    

    System.Collections.IEnumerator TStart2()
    {
        // Stops the current tip sound before the second title's sound plays half a second later.
        SoundManager.Get().StopTip();
        yield return new WaitForSeconds(0.5f);
        transform.Find("title1").GetComponent<TitleSound>().InvokePlaySound(1);
        //下面消失，上面消失，第一个提示消失，第二个提示出现
        mShape.transform.DOLocalMoveY(1536, 1);
        transform.Find("title0").DOLocalMoveY(1536, 1);
        mBtnGreen.transform.DOLocalMoveY(-1536, 1);
        mBtnRed.transform.DOLocalMoveY(-1536, 1);
        transform.Find("title1").DOLocalMoveX(0, 1);
        mShape0 = UguiMaker.newButton(
            name: "mShape0",
            parent: transform,
            atlasPath: "4-11_sprite",
            spriteName: "1-0",
            abloadType: LoadResourcesEnum.Ab
        );
        mShape1 = UguiMaker.newButton(
            name: "mShape1",
            parent: transform,
            atlasPath: "4-11_sprite",
            spriteName: "1-1",
            abloadType: LoadResourcesEnum.Ab
        );
        mShape0.transition = Selectable.Transition.None;
        mShape1.transition = Selectable.Transition.None;
        // Both new shapes start at x = 2732 and then slide to -450 and 450 over one second.
        mShape0.image.rectTransform.anchoredPosition = new Vector2(2732f, 0);
        mShape1.image.rectTransform.anchoredPosition = new Vector2(2732f, 0);
        mShape0.transform.DOLocalMoveX(-450, 1);
        mShape1.transform.DOLocalMoveX(450, 1);
        mOK.Show();
        // Listeners are added and clicks re-enabled only after the one-second slide, so a shape
        // can't be picked while it moves.
        yield return new WaitForSeconds(1);
        mShape0.onClick.AddListener(ClickShape0);
        mShape1.onClick.AddListener(ClickShape1);
        UguiTool.SetCanClk(true, transform);
    }

    public bool ClkOK()
    {        
        UguiTool.SetCanClk(false, transform);
        // A missing selection counts as an error, as does a frame on mShape0.
        if (null != mSelectImg && mShape1.transform == mSelectImg.transform.parent)
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        Invoke("NextGame", 2);
        return true;
    }

    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    void DownRed(GameObject obj)
    {
        SoundManager.Get().PlayShort("button_down");
        mBtnRed.sprite = ResAb.LoadSprite("public_mathf_test_system", "btn_red_down");
        mBtnRed.SetNativeSize();
        // Turning off raycasts stops this button from taking a second press; the SetCanClk(false)
        // below is undone by TStart2's SetCanClk(true).
        mBtnRed.raycastTarget = false;
        if (mShape.sprite.name.Contains("0-0"))
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        StartCoroutine(TStart2());
        UguiTool.SetCanClk(false, transform);
    }

    void DownGreen(GameObject obj)
    {
        SoundManager.Get().PlayShort("button_down");
        mBtnGreen.sprite = ResAb.LoadSprite("public_mathf_test_system", "btn_green_down");
        mBtnGreen.SetNativeSize();
        mBtnGreen.raycastTarget = false;
        if (mShape.sprite.name.Contains("0-1"))
        {
            mGameStatistics.AddCorrect();
        }
        else
        {
            mGameStatistics.AddError();
        }
        StartCoroutine(TStart2());
        UguiTool.SetCanClk(false, transform);
    }

    void ClickShape0()
    {
        SoundManager.Get().PlayShort("按钮0");
        Global.Get().PlayBtnClickAnimation(mShape0.transform);
        if(null == mSelectImg)
        {
            mSelectImg = UguiMaker.newImage(
                name: "mSelectImg",
                parent: transform,
                atlasPath: "public_mathf_test_system",
                spriteName: "select",
                setNative: false,
                abloadType: LoadResourcesEnum.Ab
            );
            mSelectImg.type = Image.Type.Sliced;
            mSelectImg.color = new Color32(0, 255, 184, 255);
        }        
        // Reparenting the one frame takes the highlight off the other shape; its size is the
        // shape's plus 50 each way, so a 300x200 shape gets a 350x250 frame.
        mSelectImg.transform.SetParent(mShape0.transform);
        mSelectImg.rectTransform.anchoredPosition = Vector2.zero;
        mSelectImg.rectTransform.sizeDelta = mShape0.image.rectTransform.sizeDelta + new Vector2(50f, 50f);
    }

    void ClickShape1()
    {
        SoundManager.Get().PlayShort("按钮0");
        Global.Get().PlayBtnClickAnimation(mShape1.transform);
        if (null == mSelectImg)
        {
            mSelectImg = UguiMaker.newImage(
                name: "mSelectImg",
                parent: transform,
                atlasPath: "public_mathf_test_system",
                spriteName: "select",
                setNative: false,
                abloadType: LoadResourcesEnum.Ab
            );
            mSelectImg.type = Image.Type.Sliced;
            mSelectImg.color = new Color32(0, 255, 184, 255);
        }
        // Same steps as ClickShape0, but for mShape1, the only choice ClkOK counts as correct.
        mSelectImg.transform.SetParent(mShape1.transform);
        mSelectImg.rectTransform.anchoredPosition = Vector2.zero;
        mSelectImg.rectTransform.sizeDelta = mShape1.image.rectTransform.sizeDelta + new Vector2(50f, 50f);
    }

}
