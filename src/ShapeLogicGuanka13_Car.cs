/*
 * Builds a vehicle out of UI images at runtime and animates it. Init creates the body, wheels,
 * chimney, a stretchable arm bar with two swinging claw groups, and rows of small heads from the
 * station data. Update then moves the claws, bar and wheels every frame from the shared phase p.
 * The coroutines are started by name through PlayThread: they drive the car in and out, raise and
 * lower the chimney, and in TPushOutStation lift stations out three at a time and arc them onto a
 * 3x3 grid before the car drives off. Update uses images that only Init creates, so Init has to
 * run before the component's first Update.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShapeLogicGuanka13_Car:MonoBehaviour
{
    public RectTransform mRtran;
    public RectTransform mYancong;
    public RectTransform mLeft;
    public RectTransform mRight;
    Image mBody0;
    Image mLunzi0;
    Image mLunzi1;
    Image mYancong0;
    Image mYancong1;
    Image mHandbg;
    Image mHandbgAnchor0;
    Image mHandbgAnchor1;
    Image mHandLeft;
    Image mHandRight;
    Image mShootLeft0;
    Image mShootLeft1;
    Image mShootRight0;
    Image mShootRight1;
    /// <summary>
    /// Animation phase shared by every Update motion. It grows by 0.15 per frame, so speed follows
    /// the frame rate rather than elapsed time.
    /// </summary>
    float p = 0;
    List<RectTransform> mHeads = new List<RectTransform>();
    /// <summary>
    /// Gates the wheel spin in Update. TRunIn clears it once the car has parked and TRunOut sets it
    /// again.
    /// </summary>
    bool play_lunzi = true;

    void Update()
    {
        // c swings in [-1,1] and b = |c|*33 in [0,33] degrees. The two claws of each pair take +b
        // and -b, so they open and close like pincers. Example: at p = π/2, c = 1 and b = 33, so
        // Left0 is at 33° and Left1 at -33°.
        float c = Mathf.Sin(p);
        float b = Mathf.Abs(c*33);
        mShootLeft0.rectTransform.localEulerAngles = new Vector3(0, 0, b);
        mShootLeft1.rectTransform.localEulerAngles = new Vector3(0, 0, -b);
        mShootRight0.rectTransform.localEulerAngles = new Vector3(0, 0, b);
        mShootRight1.rectTransform.localEulerAngles = new Vector3(0, 0, -b);

        // The bar width oscillates between 730 and 830. mLeft and mRight are anchored to the bar's
        // ends, so they slide in and out with the width. The 800 set in Init is replaced on the
        // first frame.
        mHandbg.rectTransform.sizeDelta = new Vector2(780 + c*50, 36);
        // The arms mirror each other. At c = 1 the left arm is at -10° and the right at 10°. At c
        // = -1 they are at 40° and -40°.
        mLeft.localEulerAngles = new Vector3(0, 0, -c * 25+15);
        mRight.localEulerAngles = new Vector3(0, 0, c * 25-15);

        if (play_lunzi)
        {
            // Both wheels turn by p*30 degrees, which is 4.5° per frame.
            mLunzi0.rectTransform.localEulerAngles = new Vector3(0, 0, -p * 30);
            mLunzi1.rectTransform.localEulerAngles = new Vector3(0, 0, -p * 30);
        }
        p += 0.15f;
    }

    /// <summary>
    /// Called once per car. Every child image is created here, and the positions are local offsets
    /// tuned to the sprites.
    /// </summary>
    public void Init(List<ShapeLogicGuanka13.StationData> data)
    {
        play_lunzi = true;
        mRtran = gameObject.GetComponent<RectTransform>();
        mRtran.localScale = new Vector3(0.85f, 0.85f, 1);

        mYancong = UguiMaker.newGameObject("mYancong",transform).GetComponent<RectTransform>();
        mYancong0 = UguiMaker.newImage("mYancong0", mYancong.transform, "shapelogic_sprite", "guanka13_car_yancong0", false, LoadResourcesEnum.Ab);
        mYancong1 = UguiMaker.newImage("mYancong1", mYancong.transform, "shapelogic_sprite", "guanka13_car_yancong1", false, LoadResourcesEnum.Ab);

        mHandbg = UguiMaker.newImage("mHandbg", transform, "shapelogic_sprite", "guanka13_car_hand0", false, LoadResourcesEnum.Ab);
        mLeft = UguiMaker.newGameObject("mLeft", mHandbg.transform).GetComponent<RectTransform>();
        mRight = UguiMaker.newGameObject("mRight", mHandbg.transform).GetComponent<RectTransform>();
        mShootLeft0 = UguiMaker.newImage("mShootLeft0", mLeft, "shapelogic_sprite", "guanka13_car_jiazi", false, LoadResourcesEnum.Ab);
        mShootLeft1 = UguiMaker.newImage("mShootLeft1", mLeft, "shapelogic_sprite", "guanka13_car_jiazi", false, LoadResourcesEnum.Ab);
        mShootRight0 = UguiMaker.newImage("mShootRight0", mRight, "shapelogic_sprite", "guanka13_car_jiazi", false, LoadResourcesEnum.Ab);
        mShootRight1 = UguiMaker.newImage("mShootRight1", mRight, "shapelogic_sprite", "guanka13_car_jiazi", false, LoadResourcesEnum.Ab);
        mHandLeft= UguiMaker.newImage("mHandLeft", mLeft, "shapelogic_sprite", "guanka13_car_hand1", false, LoadResourcesEnum.Ab);
        mHandRight = UguiMaker.newImage("mHandRight", mRight, "shapelogic_sprite", "guanka13_car_hand1", false, LoadResourcesEnum.Ab);
        mHandbgAnchor0 = UguiMaker.newImage("mHandbgAnchor0", mHandbg.transform, "shapelogic_sprite", "guanka13_car_hand2", false, LoadResourcesEnum.Ab);
        mHandbgAnchor1 = UguiMaker.newImage("mHandbgAnchor1", mHandbg.transform, "shapelogic_sprite", "guanka13_car_hand2", false, LoadResourcesEnum.Ab);

        mBody0 = UguiMaker.newImage("mBody0", transform, "shapelogic_sprite", "guanka13_car_body0", false, LoadResourcesEnum.Ab);
        mLunzi0 = UguiMaker.newImage("mLunzi", transform, "shapelogic_sprite", "guanka13_car_lunzi", false, LoadResourcesEnum.Ab);
        mLunzi1 = UguiMaker.newImage("mLunzi", transform, "shapelogic_sprite", "guanka13_car_lunzi", false, LoadResourcesEnum.Ab);

        mYancong.anchoredPosition = new Vector2(0, 166.5f);
        mYancong0.rectTransform.anchoredPosition = new Vector2(-2.2f, 54.31f);
        mYancong1.rectTransform.anchoredPosition = new Vector2(0, 0);

        // Sliced mode lets Update change the bar's width without stretching its end caps.
        mHandbg.type = Image.Type.Sliced;
        mHandbg.rectTransform.sizeDelta = new Vector2(800, 36);
        mHandbg.rectTransform.anchoredPosition = new Vector2(0, -7.3f);
        // Each arm container is anchored to one end of the bar, with its pivot near the bottom (y
        // 0.1). The rotations set in Update therefore swing the arms from their lower end.
        mLeft.sizeDelta = new Vector2(100, 150);
        mLeft.anchorMax = new Vector2(0, 0.5f);
        mLeft.anchorMin = new Vector2(0, 0.5f);
        mLeft.pivot = new Vector2(0.5f, 0.1f);
        mLeft.anchoredPosition = new Vector2(-1.81f, 0);
        mRight.sizeDelta = new Vector2(100, 150);
        mRight.anchorMax = new Vector2(1, 0.5f);
        mRight.anchorMin = new Vector2(1, 0.5f);
        mRight.pivot = new Vector2(0.5f, 0.1f);
        mRight.anchoredPosition = new Vector2(0, 0);
        // The claws hang from the top centre of their arm and rotate about pivot (0.3, 0.1). The
        // "0" claw of each pair is flipped by x scale -1 so the two claws face each other.
        mShootLeft0.rectTransform.anchorMax= new Vector2(0.5f, 1);
        mShootLeft0.rectTransform.anchorMin = new Vector2(0.5f, 1);
        mShootLeft0.rectTransform.pivot = new Vector2(0.3f, 0.1f);
        mShootLeft0.rectTransform.anchoredPosition = new Vector2(-0.1f, -18);
        mShootLeft0.rectTransform.localScale = new Vector3(-1, 1, 1);
        mShootLeft1.rectTransform.anchorMax = new Vector2(0.5f, 1);
        mShootLeft1.rectTransform.anchorMin = new Vector2(0.5f, 1);
        mShootLeft1.rectTransform.pivot = new Vector2(0.3f, 0.1f);
        mShootLeft1.rectTransform.anchoredPosition = new Vector2(2.2f, -18);
        mShootRight0.rectTransform.anchorMax = new Vector2(0.5f, 1);
        mShootRight0.rectTransform.anchorMin = new Vector2(0.5f, 1);
        mShootRight0.rectTransform.pivot = new Vector2(0.3f, 0.1f);
        mShootRight0.rectTransform.anchoredPosition = new Vector2(-0.1f, -18);
        mShootRight0.rectTransform.localScale = new Vector3(-1, 1, 1);
        mShootRight1.rectTransform.anchorMax = new Vector2(0.5f, 1);
        mShootRight1.rectTransform.anchorMin = new Vector2(0.5f, 1);
        mShootRight1.rectTransform.pivot = new Vector2(0.3f, 0.1f);
        mShootRight1.rectTransform.anchoredPosition = new Vector2(2.2f, -18);
        // The two anchor caps sit on the bar's left and right edges, so they follow its width
        // changes.
        mHandbgAnchor0.rectTransform.anchorMax = new Vector2(0, 0.5f);
        mHandbgAnchor0.rectTransform.anchorMin = new Vector2(0, 0.5f);
        mHandbgAnchor0.rectTransform.anchoredPosition = new Vector2(0,0);
        mHandbgAnchor1.rectTransform.anchorMax = new Vector2(1, 0.5f);
        mHandbgAnchor1.rectTransform.anchorMin = new Vector2(1, 0.5f);
        mHandbgAnchor1.rectTransform.anchoredPosition = new Vector2(0, 0);

        mLunzi0.rectTransform.anchoredPosition = new Vector2(-145.31f, -167.5f);
        mLunzi1.rectTransform.anchoredPosition = new Vector2(149, -167.5f);

        //头计算偏移
        List<Vector3> offset_lu = Common.PosSortByWidth(400, 4, 79);
        // Heads are split between two offset lists. The first four go into offset_lu and the rest
        // into offset_left.
        List<Vector3> offset_left = Common.PosSortByWidth(400, 5, -39);

        // count runs across all heads in both loops. It picks the offset list and the index within
        // it.
        int count = 0;
        // The whole data list is laid out three times, so each head look appears three times. With
        // three entries, nine heads are made. Counts 0..3 use offset_lu[0..3] and counts 4..8 use
        // offset_left[0..4].
        for(int i=0;i<3;++i)
        {
            for (int j = 0; j < data.Count; ++j)
            {
                RectTransform rtran = UguiMaker.newGameObject("head", transform).GetComponent<RectTransform>();
                Image bg = UguiMaker.newImage("bg", rtran, "shapelogic_sprite", "guanka13_station_head", false, LoadResourcesEnum.Ab);
                Image hair = UguiMaker.newImage("hair", rtran, "shapelogic_sprite", "guanka13_station_hair" + data[j].hair, false, LoadResourcesEnum.Ab);
                Image face = UguiMaker.newImage("face", rtran, "shapelogic_sprite", "guanka13_station_face" + data[j].face, false, LoadResourcesEnum.Ab);
                rtran.localScale = new Vector3(0.6f, 0.6f, 1);
                hair.rectTransform.anchoredPosition = new Vector2(-4.30f, 33.5f);
                face.rectTransform.anchoredPosition = new Vector2(-1.35f, -7.93f);

                if (count <4 )
                {
                    rtran.anchoredPosition3D = offset_lu[count];
                }
                else
                {
                    rtran.anchoredPosition3D = offset_left[count - 4];
                }
                mHeads.Add(rtran);
                ++count;
            }
        }
        // Empties the caller's list after the heads are built, so the caller cannot reuse that
        // data.
        data.Clear();    
    }

    public void PushOutStation(List<ShapeLogicGuanka13_Station> stations)
    {
        StartCoroutine(TPushOutStation(stations));
    }

    /// <summary>
    /// Reads stations[0..8], three per pass, so the list needs at least nine entries.
    /// </summary>
    IEnumerator TPushOutStation(List<ShapeLogicGuanka13_Station> stations)
    {
        // Target grid of nine slots, filled row by row. With w=350 and h=250 the columns are at x
        // -350, 0 and 350 and the rows at y 130, -120 and -370. Example: index 4 is (0,-120).
        List<Vector3> poss = new List<Vector3>();

        int w = 350;
        int h = 250;
        Vector3 begin_pos = new Vector3(-w, h - 120, 0);
        for (int i=0;i<3;++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                poss.Add(begin_pos + new Vector3(j * w, i * -h, 0));
            }
        }

        // Shrinks every station and parks it at pos0 inside the car before the lift starts.
        for(int i=0;i<stations.Count;++i)
        {
            stations[i].mRtran.localScale = new Vector3(0.7f, 0.7f, 1);
            stations[i].mRtran.anchoredPosition = new Vector2(-3.6f, -127.5f);
        }

        yield return new WaitForSeconds(1);

        Vector3 pos0 = new Vector3(-3.6f, -127.5f, 0);
        Vector3 pos1 = new Vector3(-3.6f, 90, 0);
        // Each pass raises the chimney, lifts its three stations from pos0 to pos1, then flies
        // them to their grid slots.
        for (int i=0;i<3;++i)
        {
            PlayThread("TYancongOut");

            ShapeLogicGuanka13_Station station0 = stations[i * 3 + 0];
            ShapeLogicGuanka13_Station station1 = stations[i * 3 + 1];
            ShapeLogicGuanka13_Station station2 = stations[i * 3 + 2];

            for (float p=0;p<1;p+=0.1f)
            {
                Vector3 pos = Vector3.Lerp(pos0, pos1, p);
                station0.mRtran.anchoredPosition3D = pos;
                station1.mRtran.anchoredPosition3D = pos;
                station2.mRtran.anchoredPosition3D = pos;
                yield return new WaitForSeconds(0.01f);
            }

            // Starts the chimney's return concurrently with the flight below.
            PlayThread("TYancongIn");

            // SetParent keeps world position by default. The anchoredPosition3D read just after is
            // therefore in mPlace's space, and the arc starts where the station already appears.
            station0.mRtran.SetParent(ShapeLogicCtl.instance.mGuankaCtl13.mPlace);
            station1.mRtran.SetParent(ShapeLogicCtl.instance.mGuankaCtl13.mPlace);
            station2.mRtran.SetParent(ShapeLogicCtl.instance.mGuankaCtl13.mPlace);

            Vector3 pos_station_begin0 = station0.mRtran.anchoredPosition3D;
            Vector3 pos_station_begin1 = station1.mRtran.anchoredPosition3D;
            Vector3 pos_station_begin2 = station2.mRtran.anchoredPosition3D;
            Vector3 pos_station_end0 = poss[i * 3 + 0];
            Vector3 pos_station_end1 = poss[i * 3 + 1];
            Vector3 pos_station_end2 = poss[i * 3 + 2];

            // Read after reparenting, so it carries any scale correction from the new parent. It
            // is applied to all three stations as they grow to one.
            Vector3 scale0 = station0.mRtran.localScale;
            ShapeLogicCtl.instance.mSound.PlayShort("素材出现通用音效");
            for (float p=0;p<1;p+=0.06f)
            {
                // Vertical hop that is zero at both ends and peaks at 150 when p = 0.5.
                Vector3 pos_station_sin = new Vector3(0, Mathf.Sin(Mathf.PI * p) * 150, 0);

                Vector3 pos_station0 = Vector3.Lerp(pos_station_begin0, pos_station_end0, p) + pos_station_sin;
                Vector3 pos_station1 = Vector3.Lerp(pos_station_begin1, pos_station_end1, p) + pos_station_sin;
                Vector3 pos_station2 = Vector3.Lerp(pos_station_begin2, pos_station_end2, p) + pos_station_sin;

                Vector3 scale = Vector3.Lerp(scale0, Vector3.one, p);

                station0.mRtran.anchoredPosition3D = pos_station0;
                station1.mRtran.anchoredPosition3D = pos_station1;
                station2.mRtran.anchoredPosition3D = pos_station2;

                station0.mRtran.localScale = scale;
                station1.mRtran.localScale = scale;
                station2.mRtran.localScale = scale;

                yield return new WaitForSeconds(0.01f);
            }

            // The loop stops before p reaches 1, so the stations are snapped to their exact slots.
            station0.mRtran.anchoredPosition3D = pos_station_end0;
            station1.mRtran.anchoredPosition3D = pos_station_end1;
            station2.mRtran.anchoredPosition3D = pos_station_end2;
        }

        //车开出去
        PlayThread("TRunOut");
    }

    /// <summary>
    /// Starts a coroutine of this component by its method name, such as "TRunIn", "TRunOut",
    /// "TYancongOut" or "TYancongIn".
    /// </summary>
    public void PlayThread(string thread_name)
    {
        StartCoroutine(thread_name);
    }

    /// <summary>
    /// Slides the car from x = -1284 to 0 with ease-out, using sin(π/2·p). Example: at p = 0.5 the
    /// factor is about 0.707, giving x ≈ -376. The step of 0.009 gives over a hundred frames of at
    /// least 0.01 s each.
    /// </summary>
    IEnumerator TRunIn()
    {
        ShapeLogicCtl.instance.mSound.PlayTipListDefaultAb(new List<string>() { "car_run", "car_run" }, new List<float>() { 1, 1 }, false);
        Vector2 pos0 = new Vector2(-1284, -211.74f);
        Vector2 pos1 = new Vector2(0, -211.74f);
        for (float p = 0; p < 1; p += 0.009f)
        {
            mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * p));
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = pos1;

        // The wheels stop only once the car is parked. The level controller is notified after
        // that.
        play_lunzi = false;

        ShapeLogicCtl.instance.mGuankaCtl13.callback_car_runin();
    }

    /// <summary>
    /// Notifies the level controller first, then restarts the wheels and eases the car from x = 0
    /// to 1284.
    /// </summary>
    IEnumerator TRunOut()
    {
        ShapeLogicCtl.instance.mSound.PlayTipListDefaultAb(new List<string>() { "car_run", "car_run" }, new List<float>() { 1, 1 }, false);
        ShapeLogicCtl.instance.mGuankaCtl13.callback_car_runout();

        play_lunzi = true;

        Vector2 pos0 = new Vector2(0, -211.74f);
        Vector2 pos1 = new Vector2(1284, -211.74f);
        for (float p = 0; p < 1; p += 0.01f)
        {
            mRtran.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * p));
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.anchoredPosition = pos1;
    }

    /// <summary>
    /// Raises the chimney 23.6 units, from y 166.5 to 190.1, with the same ease-out curve.
    /// </summary>
    IEnumerator TYancongOut()
    {
        Vector2 pos0 = new Vector2(0, 166.5f);
        Vector2 pos1 = new Vector2(0, 190.1f);
        for (float p = 0; p < 1; p += 0.1f)
        {
            mYancong.anchoredPosition = Vector2.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * p));
            yield return new WaitForSeconds(0.01f);
        }
        mYancong.anchoredPosition = pos1;
    }

    /// <summary>
    /// Lowers the chimney from 190.1 back to 166.5 and snaps it there at the end.
    /// </summary>
    IEnumerator TYancongIn()
    {
        Vector2 pos0 = new Vector2(0, 166.5f);
        Vector2 pos1 = new Vector2(0, 190.1f);
        for(float p=0;p<1;p+=0.1f)
        {
            mYancong.anchoredPosition = Vector2.Lerp(pos1, pos0, Mathf.Sin(Mathf.PI * 0.5f * p));
            yield return new WaitForSeconds(0.01f);
        }
        mYancong.anchoredPosition = pos0;
    }
}
