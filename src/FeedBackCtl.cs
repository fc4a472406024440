/*
 * Runs the feedback scene. On start it sizes the root and its "bg" image to the screen size in
 * Common and fills the question list. Tab clicks swap the tab sprites and switch between the
 * "plane/0" panel and the talk panel, and the return button opens the StudyInfo scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedBackCtl:SceneBase {
    public FeedBackTalk mTalk;
    public FeedBackQuestion mQuestion;
    public Image mTag0;
    public Image mTag1;

    private void Start(){
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
        var bg = transform.Find("bg").transform.GetComponent<RawImage>();
        bg.GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
        mQuestion.Show();
    }

    /// <summary>
    /// Tag 0 shows the question panel and tag 1 shows the talk panel, then calls mTalk.Show. Any
    /// other value changes nothing, though the click sound still plays.
    /// </summary>
    public void ClkTag(int tag){
        SoundManager.instance.PlayShort("开关切换驾驶舱1", 1f);
        switch ( tag )
        {
            case 0:
                mTag0.sprite = ResManager.GetSprite("online_sprite", "tab_bg_changjian_up", LoadResourcesEnum.Ab);
                mTag1.sprite = ResManager.GetSprite("online_sprite", "tab_bg_fankui_down", LoadResourcesEnum.Ab);
                transform.Find("plane/0").gameObject.SetActive(true);
                transform.Find("plane/FeedBackTalk_CallbackAndroid").gameObject.SetActive(false);
                break;
            case 1:
                mTag0.sprite = ResManager.GetSprite("online_sprite", "tab_bg_changjian_down", LoadResourcesEnum.Ab);
                mTag1.sprite = ResManager.GetSprite("online_sprite", "tab_bg_fankui_up", LoadResourcesEnum.Ab);
                transform.Find("plane/0").gameObject.SetActive(false);
                transform.Find("plane/FeedBackTalk_CallbackAndroid").gameObject.SetActive(true);
                mTalk.Show();
                break;
        }
    }
    public void ClkReturn(){
        SoundManager.instance.PlayShort("button_down", 1f);
        // The scene switch runs 0.2 seconds after the button sound starts.
        RuntimeInvoke.InvokePlay(0.2f, () => {
            SceneManager.Get().OpenScene(SceneBaseEnum.StudyInfo, new object[0]);
        });
    }
}
