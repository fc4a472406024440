/*
 * Turns a map station to and from a pipe-separated text record and shows up to three stars for the
 * best stored score of its scene. GetString writes five fields and SetString reads the same five
 * back. A "None" scene becomes a plain node that feeds its position to the controller's minimum
 * range. Any other scene feeds the maximum range, loads its sprite from a different source and
 * shades its stars. CreateStar has to run before SetString or FlushStars, because both use
 * mStarsRoot and mStars without a null check.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class OnePackStation : MonoBehaviour
{
    public RectTransform mRtran;
    public Button mBtn;

    public SceneEnum mScene = SceneEnum.None;
    public string mNameCh = string.Empty;
    public Vector2 mPos = Vector2.zero;
    /// <summary>
    /// Grey tint that goes with the grey material on stars not yet earned.
    /// </summary>
    private static Color32 gCorGary = new Color32(160, 160, 160, 255);

    /// <summary>
    /// Both star fields stay null until CreateStar fills them.
    /// </summary>
    public Transform mStarsRoot = null;
    public Image[] mStars = null;

    /// <summary>
    /// Builds the stars only once, so later calls do nothing. The side stars sit at x ±36, y 15 and
    /// the middle one is raised to y 24.5, which lays the three out in an arc.
    /// </summary>
    public void CreateStar()
    {
        if (null == mStars)
        {
            mStarsRoot = UguiMaker.newGameObject("mStarsRoot", this.transform).transform;
            mStars = new Image[3];
            mStars[0] = UguiMaker.newImage("star0", mStarsRoot, "public", "title_star2", false, LoadResourcesEnum.Ab);
            mStars[1] = UguiMaker.newImage("star1", mStarsRoot, "public", "title_star2", false, LoadResourcesEnum.Ab);
            mStars[2] = UguiMaker.newImage("star2", mStarsRoot, "public", "title_star2", false, LoadResourcesEnum.Ab);
            mStars[0].rectTransform.sizeDelta = new Vector2(30, 30);
            mStars[1].rectTransform.sizeDelta = new Vector2(30, 30);
            mStars[2].rectTransform.sizeDelta = new Vector2(30, 30);
            mStars[0].rectTransform.anchoredPosition = new Vector2(-36, 15);
            mStars[1].rectTransform.anchoredPosition = new Vector2(0, 24.5f);
            mStars[2].rectTransform.anchoredPosition = new Vector2(36, 15);
        }
    }

    /// <summary>
    /// 获得 保存的数据
    /// </summary>
    public string GetString()
    {
        // Record layout is scene|mNameCh|x|y|spriteName; SetString reads the fields back by these
        // indexes.
        return mScene.ToString() + "|" + mNameCh + "|" + mRtran.anchoredPosition.x + "|" + mRtran.anchoredPosition.y + "|" + mBtn.image.sprite.name;
    }

    /// <summary>
    /// 设置 保存的数据
    /// </summary>
    public void SetString(string msg)
    {
        // Needs at least five fields, or a later index throws.
        string[] strlist = msg.Split('|');

        mNameCh = strlist[1];
        mPos = new Vector2(float.Parse(strlist[2]), float.Parse(strlist[3]));
        mRtran.anchoredPosition = mPos;

        if (strlist[0].Equals("None"))
        {
            mScene = SceneEnum.None;
            mBtn.image.sprite = ResManager.GetSprite("public", strlist[4],LoadResourcesEnum.Ab);

            OnePackCtl.instance.SetAblityRangeMin(mPos);

            this.gameObject.name = strlist[4];

            mStarsRoot.gameObject.SetActive(false);
        }
        else
        {
            OnePackCtl.instance.SetAblityRangeMax(mPos);

            // Enum.Parse throws if the field is not a SceneEnum member name.
            mScene = (SceneEnum)Enum.Parse(typeof(SceneEnum), strlist[0]);
            mBtn.image.sprite = ResManager.GetSprite("onepack_sprite", strlist[4],LoadResourcesEnum.ResCopy);
            this.mBtn.image.SetNativeSize();
            this.gameObject.name = mScene.ToString();

            // Measured after SetNativeSize above, so the stars sit at 0.8 of the sprite's real
            // height; a 200-high sprite puts them at y 160.
            mStarsRoot.localPosition = new Vector3(0, this.mBtn.image.rectTransform.sizeDelta.y * 0.8f, 0);

            // The station with this sprite shows no stars and ignores clicks, because
            // raycastTarget is off.
            if (strlist[4].Equals("jing_qing_qi_dai")) 
            {
                mStarsRoot.gameObject.SetActive(false);
                mBtn.image.raycastTarget = false;
            }
            else 
            {
                mStarsRoot.gameObject.SetActive(true);
                mBtn.image.raycastTarget = true;
            }

            // The key must exist in mDataGame. Best score 0 gives no stars, below 60 one, below 99
            // two, and 99 or more three; 75, for example, gives two white stars and one grey. A
            // negative score falls into the one-star branch.
            AndroidGameData gamedata = StudentInfo.Get().mDataGame[mScene];
            if (0 == gamedata.mScoreMax)
            {
                mStars[0].material = OnePackCtl.instance.mMatGray;
                mStars[1].material = OnePackCtl.instance.mMatGray;
                mStars[2].material = OnePackCtl.instance.mMatGray;
                mStars[0].color = gCorGary;
                mStars[1].color = gCorGary;
                mStars[2].color = gCorGary;
            }
            else if (gamedata.mScoreMax < 60)
            {
                //灰
                mStars[0].material = null;      //白
                mStars[1].material = OnePackCtl.instance.mMatGray;
                mStars[2].material = OnePackCtl.instance.mMatGray;

                mStars[0].color = Color.white;      //白
                mStars[1].color = gCorGary;
                mStars[2].color = gCorGary;
            }
            else if (gamedata.mScoreMax < 99)
            {
                mStars[0].material = null;      //白
                mStars[1].material = null;
                mStars[2].material = OnePackCtl.instance.mMatGray;

                mStars[0].color = Color.white;
                mStars[1].color = Color.white;
                mStars[2].color = gCorGary;
            }
            else
            {
                mStars[0].material = null;
                mStars[1].material = null;
                mStars[2].material = null;

                mStars[0].color = Color.white;
                mStars[1].color = Color.white;
                mStars[2].color = Color.white;
            }
        }

        // Runs for both branches, so a "None" station is also sized to its sprite, and the button
        // is centred on the station.
        this.mBtn.image.SetNativeSize();
        this.mBtn.image.rectTransform.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Uses the same thresholds as SetString to repaint stars after a score changes, without
    /// parsing a record again.
    /// </summary>
    public void FlushStars()
    {
        AndroidGameData gamedata = StudentInfo.Get().mDataGame[mScene];
        if (0 == gamedata.mScoreMax)
        {
            mStars[0].material = OnePackCtl.instance.mMatGray;
            mStars[1].material = OnePackCtl.instance.mMatGray;
            mStars[2].material = OnePackCtl.instance.mMatGray;
            mStars[0].color = gCorGary;
            mStars[1].color = gCorGary;
            mStars[2].color = gCorGary;
        }
        else if (gamedata.mScoreMax < 60)
        {
            //灰
            mStars[0].material = null;      //白
            mStars[1].material = OnePackCtl.instance.mMatGray;
            mStars[2].material = OnePackCtl.instance.mMatGray;

            mStars[0].color = Color.white;      //白
            mStars[1].color = gCorGary;
            mStars[2].color = gCorGary;
        }
        else if (gamedata.mScoreMax < 99)
        {
            mStars[0].material = null;      //白
            mStars[1].material = null;
            mStars[2].material = OnePackCtl.instance.mMatGray;

            mStars[0].color = Color.white;
            mStars[1].color = Color.white;
            mStars[2].color = gCorGary;
        }
        else
        {
            mStars[0].material = null;
            mStars[1].material = null;
            mStars[2].material = null;

            mStars[0].color = Color.white;
            mStars[1].color = Color.white;
            mStars[2].color = Color.white;
        }
    }

    /// <summary>
    /// 当站点 按下时 OnClk   
    /// 打开 场景 
    /// </summary>
    public void OnClk()
    {
        // A "None" station is only decoration, so clicks are dropped before any sound plays.
        if (SceneEnum.None == mScene) return;

        SoundManager.instance.PlayShort("音效0", 1f);
        OnePackCtl.instance.OpenShot(mScene);
    }

    public void CreateEffect()
    {
        // Started by name, so StopCoroutine("TCreateEffect") can cancel it.
        this.StartCoroutine("TCreateEffect");
    }

    IEnumerator TCreateEffect()
    {
        // Takes about ten 0.01 s steps with sine easing, fast at first and slow near the end.
        // Float steps can stop short of 1, so the line after the loop snaps the scale to full.
        for (float i = 0; i < 1; i+=0.1f )
        {
            this.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Sin(Mathf.PI / 2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        this.transform.localScale = Vector3.one;
    }


}
