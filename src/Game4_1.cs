/*
 * Picks one of two picture layouts at random, lets the player place circles on it, and scores how
 * many of five spots were marked. Start shows the chosen layout, makes its ten target images under
 * a and b invisible and keeps them for scoring. Update places a pooled circle when a press and
 * release land on the same RawImage, and hides a circle when both land on that circle. ClkOK maps
 * each circle onto the target containing it and scores five slots. It saves the statistics at once
 * and moves on two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Game4_1 : MonoBehaviour
{
    OKBtnCtl mOK;

    /// <summary>
    /// The circle under the mouse at press time, compared with the one under it at release.
    /// </summary>
    Image mSelectQuan;

    /// <summary>
    /// The picture under the mouse at press time; a circle is placed only if the release lands on
    /// the same picture.
    /// </summary>
    RawImage mSelect;

    GameStatistics mGameStatistics = new GameStatistics();

    bool m_update = true;

    Vector3 mOffset;

    List<Image> mListQuan = new List<Image>();

    /// <summary>
    /// Ten hidden targets, a/0..4 and b/0..4 of the chosen layout. Each a and b pair shares a name,
    /// so both map to the same slot.
    /// </summary>
    List<Image> mListCorrect = new List<Image>();

    // Use this for initialization
    void Start ()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);

        // Either 0 or 1, naming the layout child that is shown.
        int select = UnityEngine.Random.Range(0, 1000) % 2;

        for (int i = 0; i < 2; i++)
        {
            if (i != select)
            {
                transform.Find(i + "").gameObject.SetActive(false);
            }
            else
            {
                transform.Find(i + "").gameObject.SetActive(true);
            }
        }

        var root = transform.Find(select + "");
        for (int i = 0; i < 5; i++)
        {
            var a = root.Find("a/" + i);
            // A clear colour hides the target but keeps its rect, which ClkOK uses for hit
            // testing.
            a.gameObject.GetComponent<Image>().color = Color.clear;
            var b = root.Find("b/" + i);
            b.gameObject.GetComponent<Image>().color = Color.clear;

            mListCorrect.Add(a.GetComponent<Image>());
            mListCorrect.Add(b.GetComponent<Image>());
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelectQuan, ref mOffset);
            CommonTrain.getMouseHitObj2D<RawImage>(out mSelect, ref mOffset);
        }

        if (Input.GetMouseButtonUp(0))
        {
            Image quan = null;
            RawImage raw = null;
            CommonTrain.getMouseHitObj(out quan, ref mOffset);
            CommonTrain.getMouseHitObj2D<RawImage>(out raw, ref mOffset);

            // The circle is checked first, so a release on a circle hides it even if a picture
            // lies beneath it.
            if (null != quan && null != mSelectQuan && quan == mSelectQuan)
            {
                mSelectQuan.gameObject.SetActive(false);
            }
            else if (null != raw && null != mSelect && raw == mSelect)
            {
                Image q = GetFreeQuan();
                q.gameObject.SetActive(true);

                q.transform.localPosition = CommonTrain.getMouseLocalPos(transform);

                SoundManager.Get().PlayShort("按钮2");
            }
        }
    }

    /// <summary>
    /// Returns the first hidden circle, or creates one with a box collider matching its image so
    /// later clicks can hit it.
    /// </summary>
    Image GetFreeQuan()
    {
        Image quan = null;

        for (int i = 0; i < mListQuan.Count; i++)
        {
            if (!mListQuan[i].gameObject.activeSelf)
            {
                quan = mListQuan[i];
                break;
            }
        }

        if (null == quan)
        {
            quan = UguiMaker.newImage("quan", transform, "public_mathf_test_system",
                "quan", true, LoadResourcesEnum.Ab);
            BoxCollider c = quan.gameObject.AddComponent<BoxCollider>();
            c.size = quan.rectTransform.sizeDelta;

            mListQuan.Add(quan);
        }

        return quan;
    }

    public bool ClkOK()
    {
        m_update = false;
        bool[] result = new bool[5];
        for (int i = 0; i < mListQuan.Count; i++)
        {
            if (!mListQuan[i].gameObject.activeSelf)
            {
                continue;
            }

            var pos = mListQuan[i].transform.localPosition;
            bool correct = false;
            int result_index = -1;
            for (int j = 0; j < mListCorrect.Count; j++)
            {
                // The target position is converted into this object's local space, the same space
                // the circles are placed in, so their offsets compare directly.
                var empty_pos = transform.worldToLocalMatrix.MultiplyPoint(mListCorrect[j].transform.position);
                var offset = pos - empty_pos;

                if (Mathf.Abs(offset.x) < mListCorrect[j].rectTransform.sizeDelta.x * 0.5f)
                {
                    if (Mathf.Abs(offset.y) < mListCorrect[j].rectTransform.sizeDelta.y * 0.5f)
                    {
                        correct = true;
                        // Target names are 0 to 4, so a circle on either a/3 or b/3 sets slot 3.
                        result_index = int.Parse(mListCorrect[j].gameObject.name);
                        break;
                    }
                }
            }

            if (result_index != -1)
            {
                result[result_index] = correct;
            }
        }

        // Example: circles only on a/1 and b/4 give two correct answers and three errors. Circles
        // that hit no target are ignored.
        for (int i = 0; i < result.Length; i++)
        {
            if (result[i])
            {
                mGameStatistics.AddCorrect();
            }
            else
            {
                mGameStatistics.AddError();
            }
        }

        // The score is saved here, so NextGame only changes the scene.
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        Invoke("NextGame", 2);

        return true;
    }

    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClickItem(GameObject obj)
    {
    }
}
