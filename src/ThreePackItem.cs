/*
 * Shows one game entry in a list: icon, name, a price or status tag and a download badge, and
 * sends taps on it. Flush must run first, since it stores mScene, which the click handlers and
 * ABIsExists read. ClkGame and ChackGameData share one path by status: free, paid or limited-free
 * games open the preview if their bundle files exist, or ask to download them. Games still to be
 * bought go to the pay popup.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.IO;

public class ThreePackItem : MonoBehaviour
{
    public Image mTag;
    public Image mIconBg;
    public Image mIcon;
    public Text mTagText;
    public Text mName;

    public SceneEnum mScene;

    public void Flush(SceneEnum s)
    {
        mScene = s;
        mIcon.sprite = ResManager.GetSprite("onepack_sprite", FormManager.config_games[s].m_icon_name, LoadResourcesEnum.Ab);
        mIcon.SetNativeSize();
        // The icon keeps its native size unless its longer side passes 120. For example, 240x180
        // gives a scale of 120/240 = 0.5.
        float max = Mathf.Max(mIcon.rectTransform.sizeDelta.x, mIcon.rectTransform.sizeDelta.y);
        if (max > 120)
        {
            mIcon.transform.localScale = Vector3.one * (120 / max);
        }

        string name = FormManager.config_games[s].m_game_name;
        // Breaks the name before its first ASCII or full-width parenthesis so the bracketed part
        // sits on a second line. "Game (Easy)" becomes "Game \n(Easy)".
        if (name.Contains("("))
        {
            string[] b = name.Split('(');
            name = b[0] + '\n' + "(" + b[1];
        }
        if (name.Contains("（"))
        {
            string[] c = name.Split('（');
            name = c[0] + '\n' + "（" + c[1];
        }
        mName.text = name;


        // Status codes per the comments below: 0 free, 1 must buy, 2 paid, 3 limited-time free.
        // Codes 2 and 3 share a background and differ only in their text. Code 1 also stops the
        // tag from catching raycasts.
        switch (StudentInfo.Get().mDataGame[s].status)
        {
            case 0:
                mTag.sprite = ResManager.GetSprite("public", "ui_free", LoadResourcesEnum.Ab);
                mTagText.gameObject.SetActive(false);
                break;
            case 2:
                mTag.sprite = ResManager.GetSprite("online_sprite", "freemode_bg_free", LoadResourcesEnum.Ab);
                mTagText.gameObject.SetActive(true);
                mTagText.text = "已支付";
                break;
            case 1:
                mTag.sprite = ResManager.GetSprite("online_sprite", "freemode_icon_buy", LoadResourcesEnum.Ab);//购买
                mTagText.gameObject.SetActive(false);
                mTag.raycastTarget = false;
                break;
            case 3:
                {
                    mTag.sprite = ResManager.GetSprite("online_sprite", "freemode_bg_free", LoadResourcesEnum.Ab);
                    mTagText.gameObject.SetActive(true);
                    mTagText.text = "限免";
                }
                break;
        }


        //显示下载符
        bool isGo = false;
        // Checks for an existing badge first, so calling Flush again does not add a second one.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (transform.GetChild(i).name == "ui_download")
            {
                isGo = true;
                break;
            }
        }
        if ((isGo == false) && !ABIsExists())//未下载
        {
            Image im = UguiMaker.newImage("ui_download", this.transform, "public", "ui_download", true, LoadResourcesEnum.Ab);
            im.transform.localScale = Vector3.one;
            im.transform.localPosition = Vector3.zero;
            im.rectTransform.SetAnchor(AnchorPresets.BottomRight, -25, 25);
        }
    }
    private bool ABIsExists()
    {
        GameData t = GameData.GetData(mScene);
        System.Collections.Generic.List<string> t3 = new System.Collections.Generic.List<string>();
        for (int i = 0; i < t.ab_paths.Count; i++)
        {
            // Turns each asset path into the lower-case bundle path under persistent data.
            // "Assets/ResSprite/Foo" becomes "sprite/foo", and both "sprite/foo" and
            // "sprite/foo.manifest" must be on disk.
            string nPath = t.ab_paths[i].
                      Replace("Assets/ResPrefab", "prefab").
                      Replace("Assets/ResTexture", "texture").
                      Replace("Assets/ResSprite", "sprite").
                      Replace("Assets/ResSound", "sound").ToLower();
            t3.Add(nPath);
            t3.Add(nPath + ".manifest");
        }
        for (int i = 0; i < t3.Count; i++)
        {
            string str_path = PathTool.gPersistentDataPath + t3[i];
            // Any single missing file means "not downloaded". A game with no asset paths counts as
            // downloaded.
            if (!File.Exists(str_path))
            {
                return false;
            }
        }
        return true;
    }

    public void ClkBuy()
    {
        SoundManager.instance.PlayShort("进去", 1f);
        SceneManager.Get().OpenScene(SceneBaseEnum.Shop);
        
    }
    private void ChackGameData()
    {
        // Refreshes the buy status before reading it, so a game bought meanwhile takes the play
        // path instead of the pay popup.
        StudentInfo.Get().UpdateGameBuyState(false);
        switch (StudentInfo.Get().mDataGame[mScene].status)
        {
            case 0://免费
            case 2://已付款
            case 3://限免
                // When the time or play-count limit is over, nothing happens here.
                if(StudentInfo.Get().IsOverGameTimeOrCount(false)==false)
                {
                    if (ABIsExists() == false)//未下载
                    {
                        if (IsConnect.NetAvailable)//有网络
                        {
                            // Captured by both button handlers. It lets "yes" open the preview
                            // only once, even if tapped again before the popup closes. "No" clears
                            // it.
                            bool isOpen = false;
                            (PopUIManager.Open(PopEnum.YesNo) as PopYesNoCtl).SetData(
                                "当前需要下载课程所必须的资源，是否继续？", "是", "否",
                                () =>
                                {
                                    if(isOpen)
                                    {
                                        return;
                                    }
                                    isOpen = true;
                                    SoundManager.instance.PlayShort("button_down", 1f);
                                    PopUIManager.Close(PopEnum.YesNo);
                                    (PopUIManager.Open(PopEnum.GameShot) as PopGameShotCtl).Flush(mScene);
                                }, () =>
                                {
                                    isOpen = false;
                                    SoundManager.instance.PlayShort("button_down", 1f);
                                    PopUIManager.Close(PopEnum.YesNo);
                                });
                        }
                        else//无网络
                        {
                            TipServer.Create().SetMsg("请连接网络后再试");
                        }
                    }
                    else//已下载
                    {
                        (PopUIManager.Open(PopEnum.GameShot) as PopGameShotCtl).Flush(mScene);
                    }
                }
                break;
            case 1:
                PopUIManager.Open(PopEnum.PayGame);
                break;
        }
    }
    public void ClkGame()
    {
        SoundManager.instance.PlayShort("进去", 1f);
        // Same flow as ChackGameData without the status refresh. Code 1 hands over to
        // ChackGameData, which refreshes the status before deciding between playing and paying.
        switch (StudentInfo.Get().mDataGame[mScene].status)
        {
            case 0://免费
            case 2://已付款
            case 3://限免
                if (StudentInfo.Get().IsOverGameTimeOrCount(false) == false)
                {
                    if (ABIsExists() == false)//未下载
                    {
                        if (IsConnect.NetAvailable)//有网络
                        {
                            bool isOpen = false;
                            (PopUIManager.Open(PopEnum.YesNo) as PopYesNoCtl).SetData(
                                "当前需要下载课程所必须的资源，是否继续？", "是", "否",
                                () =>
                                {
                                    if (isOpen)
                                    {
                                        return;
                                    }
                                    isOpen = true;
                                    SoundManager.instance.PlayShort("button_down", 1f);
                                    PopUIManager.Close(PopEnum.YesNo);
                                    (PopUIManager.Open(PopEnum.GameShot) as PopGameShotCtl).Flush(mScene);
                                }, () =>
                                {
                                    isOpen = false;
                                    SoundManager.instance.PlayShort("button_down", 1f);
                                    PopUIManager.Close(PopEnum.YesNo);
                                });
                        }
                        else//无网络
                        {
                            TipServer.Create().SetMsg("请连接网络后再试");
                        }
                    }
                    else//已下载
                    {
                        (PopUIManager.Open(PopEnum.GameShot) as PopGameShotCtl).Flush(mScene);
                    }
                }
                break;
            case 1://需购买
                ChackGameData();
                break;
        }
    }
}
