/*
 * Builds one answer panel. The top row holds three head choices, one matching correct_data and two
 * altered. The bottom row holds three body choices. A click is ignored while the level's
 * mdata_select is false. Otherwise it moves a highlight frame onto the clicked button and passes
 * that option's data to the station at this panel's index. TRunIn and TRunOut, started through
 * PlayThread, slide the panel vertically.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShapeLogicGuanka13_SelectOption: MonoBehaviour
{
    public RectTransform mRtran;
    public Button[] mHeads = new Button[3];
    public Button[] mBodys = new Button[3];
    public Image[] mSelect = new Image[2];
    public ShapeLogicGuanka13.StationData[] mdata_head = new ShapeLogicGuanka13.StationData[3];
    public ShapeLogicGuanka13.StationData[] mdata_body = new ShapeLogicGuanka13.StationData[3];

    public void Init(ShapeLogicGuanka13.StationData correct_data)
    {
        // A slot keeps the correct head only where breakrank[i] is 0.
        List<int> breakrank = Common.BreakRank(new List<int>{ 0,1,2});
        for (int i=0;i<3;++i)
        {
            mdata_head[i] = correct_data.CreateCopy();
            if (breakrank[i] != 0)
            {
                // Hair and face each move on by 1 or 2 and wrap past 2. This keeps them in 0..2
                // and always different from the correct value. Example: hair 2 + 2 = 4 becomes 1.
                // The two altered heads are drawn independently, so they may match each other.
                mdata_head[i].hair += UnityEngine.Random.Range(0, 1000) % 2 + 1; if (3 <= mdata_head[i].hair) { mdata_head[i].hair -= 3; }
                mdata_head[i].face += UnityEngine.Random.Range(0, 1000) % 2 + 1; if (3 <= mdata_head[i].face) { mdata_head[i].face -= 3; }
            }

            mdata_body[i] = correct_data.CreateCopy();
            // Body options are always bodies 0, 1 and 2 in fixed order. Each is a copy of
            // correct_data with only the body changed.
            mdata_body[i].body = i;
        }

        mRtran = gameObject.GetComponent<RectTransform>();

        List<Vector3> offset = new List<Vector3>();

        // Two rows of three slots at x -180, 0 and 180. Row 0 is at y 125 for heads and row 1 at y
        // -125 for bodies. The highlight positions in OnClkHead and OnClkBody reuse these columns.
        int width = 180;
        int height = 250;
        Vector3 temp=new Vector3(-width, height*0.5f, 0);
        for(int i=0;i<2;++i)
        {
            for(int j=0;j<3;++j)
            {
                offset.Add(temp + new Vector3(j * width, i * -height, 0));
            }
        }

        for (int i=0;i<3;++i)
        {
            mBodys[i] = UguiMaker.newButton("body"+i,transform,"shapelogic_sprite",("guanka13_station_body"+i),LoadResourcesEnum.Ab);
            mHeads[i] = UguiMaker.newButton("head" + i, transform, "shapelogic_sprite", "guanka13_station_head", LoadResourcesEnum.Ab);
            Image hair = UguiMaker.newImage("hair", mHeads[i].transform,"shapelogic_sprite", "guanka13_station_hair" + mdata_head[i].hair, false, LoadResourcesEnum.Ab);
            Image face = UguiMaker.newImage("face", mHeads[i].transform, "shapelogic_sprite", "guanka13_station_face" + mdata_head[i].face, false, LoadResourcesEnum.Ab);
            hair.rectTransform.anchoredPosition= new Vector2(-4.30f, 33.5f);
            face.rectTransform.anchoredPosition = new Vector2(-1.35f, -7.93f);
            mHeads[i].image.rectTransform.anchoredPosition3D = offset[i];
            mBodys[i].image.rectTransform.anchoredPosition3D = offset[i + 3];
        }

        mHeads[0].onClick.AddListener(OnClkHead0);
        mHeads[1].onClick.AddListener(OnClkHead1);
        mHeads[2].onClick.AddListener(OnClkHead2);
        mBodys[0].onClick.AddListener(OnClkBody0);
        mBodys[1].onClick.AddListener(OnClkBody1);
        mBodys[2].onClick.AddListener(OnClkBody2);
    }

    public void OnClkHead0()
    {
        OnClkHead(0);
    }

    public void OnClkHead1()
    {
        OnClkHead(1);
    }

    public void OnClkHead2()
    {
        OnClkHead(2);
    }

    public void OnClkHead(int index)
    {
        if (!ShapeLogicCtl.instance.mGuankaCtl13.mdata_select)
            return;

        ShapeLogicCtl.instance.mSound.PlayShort("inputnumclick");

        // The frame is created on the first click and reused afterwards.
        if (null == mSelect[0])
        {
            mSelect[0] = UguiMaker.newImage("select0",transform, "shapelogic_sprite", "guanka8_select",false,LoadResourcesEnum.Ab);
            mSelect[0].type = Image.Type.Sliced;
            mSelect[0].rectTransform.sizeDelta = new Vector2(173, 180);
        }
        mSelect[0].gameObject.SetActive(true);
        mSelect[0].rectTransform.anchoredPosition = new Vector2(-180 + 180 * index, 131);


        // Pairs this panel with the station at the same index in mSelectStation.
        int findx = ShapeLogicCtl.instance.mGuankaCtl13.mSelectOption.IndexOf(this);
        ShapeLogicCtl.instance.mGuankaCtl13.mSelectStation[findx].ShowHead(mdata_head[index]);
    }

    public void OnClkBody0()
    {
        OnClkBody(0);
    }

    public void OnClkBody1()
    {
        OnClkBody(1);
    }
    public void OnClkBody2()
    {
        OnClkBody(2);
    }

    public void OnClkBody(int index)
    {
        if (!ShapeLogicCtl.instance.mGuankaCtl13.mdata_select)
            return;

        ShapeLogicCtl.instance.mSound.PlayShort("inputnumclick");

        // A separate, larger frame for bodies, so a head choice and a body choice can be
        // highlighted at the same time.
        if (null==mSelect[1])
        {
            mSelect[1] = UguiMaker.newImage("select1", transform, "shapelogic_sprite", "guanka8_select", false, LoadResourcesEnum.Ab);
            mSelect[1].type = Image.Type.Sliced;
            mSelect[1].rectTransform.sizeDelta = new Vector2(195,188);
        }

        mSelect[1].gameObject.SetActive(true);
        mSelect[1].rectTransform.anchoredPosition = new Vector2(-180 + 180 * index, -125);

        int findx = ShapeLogicCtl.instance.mGuankaCtl13.mSelectOption.IndexOf(this);
        ShapeLogicCtl.instance.mGuankaCtl13.mSelectStation[findx].ShowBody(mdata_body[index]);
    }

    public void PlayThread(string thread_name)
    {
        StartCoroutine(thread_name);
    }

    /// <summary>
    /// Slides the panel up from y -650 to 55 at a quarter of gWidth with ease-out. Twenty steps of
    /// 0.05 are followed by a final snap.
    /// </summary>
    IEnumerator TRunIn()
    {
        ShapeLogicCtl.instance.mSound.PlayShort("素材出现通用音效");
        Vector3 pos0 = new Vector3(Common.gWidth * 0.25f, 55);
        Vector3 pos1 = new Vector3(Common.gWidth * 0.25f, -650);
        for (float p = 0; p < 1; p += 0.05f)
        {
            mRtran.anchoredPosition = Vector2.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI * 0.5f * p));
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = pos0;
    }

    /// <summary>
    /// Slides the panel from y 55 up to 650 off screen and snaps it there.
    /// </summary>
    IEnumerator TRunOut()
    {
        ShapeLogicCtl.instance.mSound.PlayShort("素材出去通用");
        Vector3 pos0 = new Vector3(Common.gWidth * 0.25f,55);
        Vector3 pos1 = new Vector3(Common.gWidth * 0.25f, 650);
        for (float p = 0; p < 1; p += 0.05f)
        {
            mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * p));
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = pos1;
    }
}
