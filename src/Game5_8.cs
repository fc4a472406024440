/*
 * Pattern colouring task. SelectColor picks colour 1 or 2 and moves the selection frame onto that
 * swatch, and ClkShape paints a shape with the matching sprite. ClkOK checks the last three shapes
 * and ends the round. canClk gates both click handlers.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
public class Game5_8 : MonoBehaviour
{
    /// <summary>
    /// 0 means no colour is chosen yet, so ClkShape ignores clicks until SelectColor runs.
    /// </summary>
    int m_curColor = 0;
    public Image imgSelect;
    public Image imgColor1;
    public Image imgColor2;

    List<Image> listShape = new List<Image>();
    GameStatistics mGameStatistics = new GameStatistics();
    #region 关卡逻辑
    bool canClk{ get; set; }
    void Start()
    {
        mGameStatistics.BeginRecordTime ();
        // layout/0 to layout/9 fill listShape in order, so each list index equals the child's
        // name.
        for (int i = 0; i <= 9; i++) {
            listShape.Add (transform.Find ("layout/" + i.ToString ()).GetComponent<Image> ());   
        }
        transform.Find ("title").GetComponent<TitleSound> ().InvokePlaySound ();
        OKBtnCtl okbtn = OKBtnCtl.Create (transform, CommonTrain.gBottomRight + new Vector2 (-110, 20), CommonTrain.gBottomRight + new Vector2 (-110, -180), ClkOK);
        okbtn.Show ();

        canClk = true;
    }

    public void SelectColor(int color_id)
    {
        if (!canClk)
            return;
        m_curColor = color_id;
        // Ids other than 1 and 2 are still stored but leave the frame where it is.
        switch (color_id)
        {
            case 1:
                imgSelect.transform.SetParent(imgColor1.transform);
                imgSelect.transform.localPosition = Vector3.zero;
                break;
            case 2:
                imgSelect.transform.SetParent(imgColor2.transform);
                imgSelect.transform.localPosition = Vector3.zero;
                break;
        }
        SoundManager.Get().PlayShort ("进去", 1f);
    }

    public void ClkShape(int index_in_list)
    {
        if (!canClk)
            return;
        if (m_curColor == 0)
            return;
        // Loads shape plus the colour id; for example, colour 2 loads shape2, the name ClkOK
        // matches.
        listShape[index_in_list].sprite = ResAb.LoadSprite("5-8_sprite", "shape" + m_curColor.ToString());
        SoundManager.Get().PlayShort ("按钮2", 1f);
    }

    void NextGame()
    {
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
    public bool ClkOK()
    {
        // Right only when shapes 7, 8 and 9 carry colours 2, 1, 2 by sprite name. Afterwards
        // clicks are shut off through canClk and raycast targets.
        canClk = false;
        if (listShape [7].sprite.name.Contains ("shape2") &&
            listShape [8].sprite.name.Contains ("shape1") &&
            listShape [9].sprite.name.Contains ("shape2")) {
            mGameStatistics.AddCorrect ();
        } else {
            mGameStatistics.AddError ();    
        }
        mGameStatistics.StopRecordTime ();
        mGameStatistics.SaveScore ();
        Invoke ("NextGame", 1f);
        imgColor1.raycastTarget = false;
        imgColor2.raycastTarget = false;
        for (int i = 0; i < listShape.Count; i++) {
            listShape [i].raycastTarget = false;    
        }
        return true;
    }
    #endregion
}
