/*
 * Controls the parent-centre scene, whose four panels (settings, orders, report, user) share one
 * scroll view. Awake registers the static instance, sizes the root to the screen and opens the
 * settings panel. Each tab click swaps the tab button sprites, points the ScrollRect's content at
 * the chosen panel, activates only that panel and calls its Show. Panels reach back through
 * instance, for example to toggle the shared empty-state image via ShowEmpty. Returning saves
 * settings if that panel is open, then opens a scene chosen by the stored game type.
 */
using UnityEngine;
using UnityEngine.UI;

public class StudyInfoCtl : SceneBase
{
    /// <summary>
    /// Set in Awake and used by the panels; it points at the most recently awoken controller.
    /// </summary>
    public static StudyInfoCtl instance;

    public StudyInfo_Setting mPlaneSetting;
    public StudyInfo_Order mPlaneOrder;
    public StudyInfo_Report mPlaneReport;
    public StudyInfo_User mPlaneUser;
    public StudyInfo_Exit mPlaneExit;
    public ScrollRect mScrollRect;

    public Button mBtnReturn;
    public Button mBtnSetting;
    public Button mBtnOrder;
    public Button mBtnReport;
    public Button mBtnUser;

    /// <summary>
    /// Created lazily by ShowEmpty under the "Plane" child and reused afterwards.
    /// </summary>
    RawImage mEmpty;

    void Awake()
    {
        instance = this;

        // Common.gWidth and gHeight give the size that the root and the background are stretched
        // to.
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);

        mPlaneSetting.gameObject.SetActive(true);
        mPlaneOrder.gameObject.SetActive(false);
        mPlaneReport.gameObject.SetActive(false);
        mPlaneUser.gameObject.SetActive(false);
        mPlaneSetting.Show();

        // Scroll content must match the visible panel, and every tab switch repeats this
        // assignment.
        transform.Find("Plane/Scroll View").GetComponent<ScrollRect>().content = mPlaneSetting.GetComponent<RectTransform>();
    }

    void Start()
    {
        // isParentStatus stays true while this scene is open; ClkReturn and the logout in
        // StudyInfo_Exit set it back to false.
        Global.instance.isParentStatus = true;
        RawImage bg = transform.Find("bg").transform.GetComponent<RawImage>();
        bg.GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);

        if (Common.gIsMinProcess)
        {
            // In the min-process layout the button row is anchored top-centre at y = gHeight ×
            // 0.25 − 330, e.g. a gHeight of 1080 gives −60.
            transform.Find("UI/btnparent").transform.GetComponent<RectTransform>().SetAnchor(AnchorPresets.TopCenter, 0, (int)(Common.gHeight * 0.25f - 330));
        }

        mPlaneSetting.Show();
    }

    /// <summary>
    /// 显示空白提示
    /// </summary>
    public void ShowEmpty(bool show)
    {
        if (null == mEmpty)
        {
            // The first call builds the image with the empty-order texture; later calls reuse it.
            mEmpty = UguiMaker.newRawImage("mEmpty", transform.Find("Plane"), "online_texture", "empty_order");
        }
        mEmpty.gameObject.SetActive(show);

        // Textures are checked in order, so later matches win: the report panel overrides orders,
        // and no network overrides both. SetNativeSize then sizes the image to whichever texture
        // was picked. With neither panel active and the network up, the previous texture stays.
        if (show)
        {
            if (mPlaneOrder.gameObject.activeSelf)
            {
                mEmpty.texture = ResManager.GetTexture("online_texture", "empty_order", LoadResourcesEnum.Ab);
            }
            if (mPlaneReport.gameObject.activeSelf)
            {
                mEmpty.texture = ResManager.GetTexture("online_texture", "empty_learningreport", LoadResourcesEnum.Ab);
            }

            if (!IsConnect.NetAvailable) //无网络状态
            {
                mEmpty.texture = ResManager.GetTexture("online_texture", "empty_nonetwork", LoadResourcesEnum.Ab);
            }
            mEmpty.SetNativeSize();
        }
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    public void ClkReturn()
    {
        SoundManager.instance.PlayShort("button_down");
        Global.instance.isParentStatus = false;
        // Settings are saved only when that panel is the visible one on leaving.
        if (mPlaneSetting.gameObject.activeSelf)
        {
            mPlaneSetting.Save();
        }
        // Game type 2 opens Threepack and 1 opens Twopack. Any other value opens no scene, though
        // the sound has played and isParentStatus is already cleared.
        switch (PrefsPort.GetGameType())
        {
            case 2:
                SceneManager.Get().OpenScene(SceneBaseEnum.Threepack);
                break;
            case 1:
                SceneManager.Get().OpenScene(SceneBaseEnum.Twopack);
                break;
        }
    }

    /// <summary>
    /// 点击设置按钮
    /// </summary>
    public void ClkSetting()
    {
        SoundManager.instance.PlayShort("button_down");
        // The selected tab gets the "edit_btn_save_nor" sprite and the others get
        // "edit_btn_change_nor"; the user tab uses its own pair. Sprites update even when the
        // panel is already open, and then the early return skips re-showing it.
        mBtnSetting.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_save_nor");
        mBtnOrder.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_change_nor");
        mBtnReport.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_change_nor");
        mBtnUser.image.sprite = ResManager.GetSprite("online_sprite", "setting_user_btn");


        if (mPlaneSetting.gameObject.activeSelf) return;

        transform.Find("Plane/Scroll View").GetComponent<ScrollRect>().content = mPlaneSetting.GetComponent<RectTransform>();

        mPlaneSetting.gameObject.SetActive(true);
        mPlaneOrder.gameObject.SetActive(false);
        mPlaneReport.gameObject.SetActive(false);
        mPlaneUser.gameObject.SetActive(false);
        mPlaneSetting.Show();
    }

    /// <summary>
    /// 点击客服反馈按钮
    /// </summary>
    public void ClkAccount()
    {
        if (TipServer.NetAvailable())
        {
            Debug.LogError("反馈");
            SoundManager.instance.PlayShort("button_down");
            // The feedback scene opens 0.2 seconds after the click sound starts; without a network
            // nothing happens.
            RuntimeInvoke.InvokePlay(0.2f, () =>
            {
                SceneManager.Get().OpenScene(SceneBaseEnum.FeedBack);
            });
        }
    }

    /// <summary>
    /// 点击订单按钮
    /// </summary>
    public void ClkOrder()
    {
        SoundManager.instance.PlayShort("button_down");
        mBtnSetting.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_change_nor");
        mBtnOrder.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_save_nor");
        mBtnReport.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_change_nor");
        mBtnUser.image.sprite = ResManager.GetSprite("online_sprite", "setting_user_btn");

        // Same swap as ClkSetting: content first, then activation so that only the order panel is
        // active, then its Show, which fetches orders only when it holds none.
        if (mPlaneOrder.gameObject.activeSelf) return;
        transform.Find("Plane/Scroll View").GetComponent<ScrollRect>().content = mPlaneOrder.GetComponent<RectTransform>();
        mPlaneSetting.gameObject.SetActive(false);
        mPlaneOrder.gameObject.SetActive(true);
        mPlaneReport.gameObject.SetActive(false);
        mPlaneUser.gameObject.SetActive(false);
        mPlaneOrder.Show();
    }

    /// <summary>
    /// 点击课程进度报告按钮
    /// </summary>
    public void ClkReport()
    {
        SoundManager.instance.PlayShort("button_down");
        mBtnSetting.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_change_nor");
        mBtnOrder.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_change_nor");
        mBtnReport.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_save_nor");
        mBtnUser.image.sprite = ResManager.GetSprite("online_sprite", "setting_user_btn");

        // The report panel is activated after the others are hidden; ShowEmpty picks its texture
        // by checking which panel is active.
        if (mPlaneReport.gameObject.activeSelf) return;
        transform.Find("Plane/Scroll View").GetComponent<ScrollRect>().content = mPlaneReport.GetComponent<RectTransform>();
        mPlaneSetting.gameObject.SetActive(false);
        mPlaneOrder.gameObject.SetActive(false);
        mPlaneUser.gameObject.SetActive(false);
        mPlaneReport.gameObject.SetActive(true);
        mPlaneReport.Show();
    }

    /// <summary>
    /// 点击家长中心按钮
    /// </summary>
    public void ClkUser()
    {
        SoundManager.instance.PlayShort("button_down");
        mBtnSetting.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_change_nor");
        mBtnOrder.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_change_nor");
        mBtnReport.image.sprite = ResManager.GetSprite("online_sprite", "edit_btn_change_nor");
        // The user tab marks its selection with "setting_user_btn_process" instead of the save
        // sprite.
        mBtnUser.image.sprite = ResManager.GetSprite("online_sprite", "setting_user_btn_process");

        if (mPlaneUser.gameObject.activeSelf) return;
        transform.Find("Plane/Scroll View").GetComponent<ScrollRect>().content = mPlaneUser.GetComponent<RectTransform>();
        mPlaneSetting.gameObject.SetActive(false);
        mPlaneOrder.gameObject.SetActive(false);
        mPlaneReport.gameObject.SetActive(false);
        mPlaneUser.gameObject.SetActive(true);
        mPlaneUser.Show();
    }
}
