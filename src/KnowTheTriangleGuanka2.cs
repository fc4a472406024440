/*
 * Runs a tracing exercise in which the player drags an arrow along the three sides of each of
 * three triangles in turn, painting colour into a texture for each side. TInit builds the layout
 * for the triangle indexed by m_progress: a faint background, three side images, a mask holding
 * invisible corner markers p0..p2, and the draggable arrow. Update handles mouse input only while
 * m_update is true, moving the arrow from mCurPoint towards mNextPoint and stepping
 * m_progress_write through the sides. After the third side, TNextPng animates the finished
 * triangle aside and then either calls TInit for the next one or starts the next stage. If no
 * input happens for three seconds, TPlayJiantouAphla loops a translucent ghost arrow along the
 * remaining sides.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class KnowTheTriangleGuanka2 : MonoBehaviour
{
    /// <summary>
    /// Holds one container per triangle built so far; TInit appends to it. m_progress indexes the
    /// current one, and finished entries stay in the list so they can be laid out together at the
    /// end.
    /// </summary>
    List<Transform> mWrite = new List<Transform>();
    /// <summary>
    /// Gives the corner where the current side starts, found by name under the current container.
    /// It is only valid while m_progress is less than mWrite.Count.
    /// </summary>
    Transform mCurPoint { get { return mWrite[m_progress].Find("mask/p" + m_progress_write); } }
    /// <summary>
    /// Gives the corner where the current side ends. The modulo makes the third side (write 2) run
    /// from p2 back to p0.
    /// </summary>
    Transform mNextPoint { get { return mWrite[m_progress].Find("mask/p" + ((m_progress_write + 1) % 3)); } }

    RawImage mTriangleSmall;
    Image mJiantou;
    Image mJiantouAphla;
    /// <summary>
    /// Holds the side images of the current triangle, one per side, which are replaced on each
    /// TInit. Their textures are painted directly.
    /// </summary>
    RawImage[] mWritePng = new RawImage[3];
    /// <summary>
    /// Holds the texture being painted, which is the texture of mWritePng[m_progress_write];
    /// GetPixels and SetPixel are called on it.
    /// </summary>
    Texture2D mTex2D;
    /// <summary>
    /// Holds the pen shape stamped by FillColor; only pixels with alpha of at least 0.01 paint.
    /// </summary>
    Texture2D mTexPen;

    AudioSource mAudioXie;

    /// <summary>
    /// Tracks the distance already drawn along the current side, measured from its start corner. It
    /// only grows and is reset to 0 for each new side.
    /// </summary>
    float m_draglen = 0f;
    int m_progress = 0;
    int m_progress_write = 0;
    bool m_update = false;
    bool m_select = false;

    /// <summary>
    /// Holds the paint colour; its alpha is replaced by the target pixel's alpha when stamping.
    /// </summary>
    Color m_color = new Color(1f, 0.3254902f, 0.3254902f, 1f);

    /// <summary>
    /// Makes the triangle background transparent while it is traced; cTriangle1 makes it opaque
    /// once all three sides are done.
    /// </summary>
    Color32 cTriangle0 = new Color32(129, 255, 203, 0);
    Color32 cTriangle1 = new Color32(129, 255, 203, 255);

    /// <summary>
    /// Records the time of the last release or TInit; the ghost arrow starts three seconds after
    /// it.
    /// </summary>
    float m_jiantou_time = 0;
    bool m_jiangtou_playing = false;

    void Start()
    {
        UguiMaker.newRawImage("mBg", transform, "knowthetriangle_texture", "bg1");
        UguiMaker.newRawImage("mBackbroad", transform, "knowthetriangle_texture", "brackbroad");

        mTexPen = ResManager.GetTexture2D("knowthetriangle_texture", "pen");

        // StartCoroutine runs TInit at once up to its final yield break, so the layout exists
        // before the first Update.
        StartCoroutine(TInit());

        mAudioXie = gameObject.AddComponent<AudioSource>();
        mAudioXie.clip = ResManager.GetClip("knowthetriangle_sound", "拉动弓弩的声音");
        mAudioXie.loop = true;
        mAudioXie.volume = 1f;
    }

    void Update()
    {
        // m_update is false between triangles, when m_progress has already advanced but mWrite has
        // no entry for it yet, so mCurPoint must not be read then.
        if (!m_update) return;

        Transform begin = mCurPoint;
        Transform end = mNextPoint;
        Vector3 mousepos = Common.getMouseLocalPos(mWrite[m_progress]);

        if (Input.GetMouseButtonDown(0))
        {
            m_select = false;
            // A press only selects when the ray hits the arrow's BoxCollider added in TInit; on
            // selection the pen is stamped once at the arrow and the ghost stops.
            foreach (RaycastHit hit in Common.getMouseRayHits())
            {
                if (hit.collider.gameObject.name.Equals("mJiantou")) m_select = true;
            }
            if (m_select)
            {
                mTex2D = mWritePng[m_progress_write].texture as Texture2D;
                FillColor();
                KnowTheTriangleCtl.Get().mSound.PlayShort("同步硝化反硝化1");

                StopAnimation();
            }
        }
        else if (Input.GetMouseButton(0) && m_select)
        {
            // Measures from the start corner, so the arrow can only move forward along the side,
            // never back.
            float mouse2cur = Vector3.Distance(mousepos, mCurPoint.localPosition);
            //角度偏离写该层点位检测
            float deltaangle = GetAngle(begin.localPosition, mousepos).z - GetAngle(begin.localPosition, end.localPosition).z;
            while (true)
            {
                if (deltaangle > 180f) deltaangle -= 360f;
                else if (deltaangle < -180f) deltaangle += 360f;
                else break;
            }


            // Progress happens only when the mouse is farther along than the drawn length and
            // within 60 degrees of the side's direction.
            if (0f < mouse2cur - m_draglen
                && 60f > Mathf.Abs(deltaangle))
            {
                if (!mAudioXie.isPlaying) mAudioXie.Play();

                // Caps the advance at 50 units per frame so a fast drag cannot skip ahead; with
                // m_draglen 100 and the mouse at 180, the result is 150.
                mouse2cur = Mathf.Min(mouse2cur, 50f + m_draglen);
                m_draglen = mouse2cur;

                // Puts the arrow on the side line itself at the drawn distance, ignoring any
                // sideways offset of the mouse.
                Vector3 target = begin.localPosition + mouse2cur * (mNextPoint.localPosition - mCurPoint.localPosition).normalized;
                mJiantou.transform.localPosition = target;
                FillColor();

                //终点判断
                if (m_draglen >= Vector3.Distance(end.localPosition, begin.localPosition) - 50f)
                {
                    mJiantou.transform.localPosition = end.localPosition;
                    KnowTheTriangleCtl.Get().mSound.PlayShort("按钮点击正确");
                    //角搞成白色
                    Color[] colors = mTex2D.GetPixels();
                    for (int i = 0; i < colors.Length; i++)
                    {
                        colors[i].r = 1f;
                        colors[i].g = 1f;
                        colors[i].b = 1f;
                    }
                    mTex2D.SetPixels(colors);
                    mTex2D.Apply();
                    mWritePng[m_progress_write].color = m_color;
                    m_progress_write += 1;
                    // After the third side, the preview fades, the side images hide, the
                    // background turns opaque, the arrow shrinks and input stops.
                    if (m_progress_write == 3)
                    {
                        if (mAudioXie.isPlaying) mAudioXie.Stop();

                        KnowTheTriangleCtl.Get().mSound.PlayShort("消除小星星");
                        GameObject particle = UguiMaker.InitGameObj(ResManager.GetPrefab("effect_star0", "effect_star3"), mWrite[m_progress].transform, "effect_star3", Vector3.zero, Vector3.one);
                        particle.GetComponent<ParticleSystem>().Play();
                        DOTween.To(
                            () => { return mTriangleSmall.GetComponent<RawImage>().color; }, 
                            c => { mTriangleSmall.GetComponent<RawImage>().color = c; }, 
                            new Color(1f, 1f, 1f, 0f), 
                            0.5f);
                        for(int i = 0; i < mWritePng.Length; i++)
                        {
                            mWritePng[i].gameObject.SetActive(false);
                        }
                        mWrite[m_progress].transform.Find("bg").GetComponent<RawImage>().color = cTriangle1;
                        m_update = false;
                        mJiantou.transform.DOScale(Vector3.zero, 0.3f);
                        // m_progress is advanced before TNextPng, which refers to the finished
                        // triangle as m_progress - 1.
                        m_progress += 1;
                        StartCoroutine(TNextPng());

                    }
                    else
                    {
                        m_draglen = 0f;
                        mTex2D = mWritePng[m_progress_write].texture as Texture2D;

                        // Adding the unit vectors from the end corner towards the previous start
                        // and towards the next corner gives the corner's bisector; negating it
                        // points away from the angle.
                        Vector3 center = Vector3.Normalize(Vector3.Normalize(begin.localPosition - end.localPosition) +
                            Vector3.Normalize(mNextPoint.localPosition - end.localPosition)) * (-1f);
                        // Stamps the pen 20 units along that outward direction from the corner on
                        // the new side's texture, so the joint between the two sides is covered.
                        center = 20f * center.normalized + end.localPosition;
                        FillColor((int)center.x, (int)center.y);

                        mJiantou.transform.localPosition = mCurPoint.localPosition;
                        // Snaps the arrow to the new start and turns it from the old side's
                        // direction to the new one.
                        StartCoroutine(TRotJiantou(GetAngle(begin.localPosition, end.localPosition), GetAngle(mCurPoint.localPosition, mNextPoint.localPosition)));
                    }
                }
            }
            else
            {
                if (mAudioXie.isPlaying) mAudioXie.Stop();
            }

        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A release keeps m_draglen, so the drawn part stays and dragging resumes from it; it
            // also restarts the idle timer.
            mJiantou.transform.localScale = Vector3.one;
            mJiantou.transform.localEulerAngles = GetAngle(begin.localPosition, end.localPosition);
            m_select = false;
            if (mAudioXie.isPlaying) mAudioXie.Stop();

            m_jiantou_time = Time.timeSinceLevelLoad;
        }
        else if (!m_jiangtou_playing && 3f < Time.timeSinceLevelLoad-m_jiantou_time)
        {
            // Started by name so that StopAnimation can stop it by the same name.
            StartCoroutine("TPlayJiantouAphla");
        }
        
    }

    /// <summary>
    /// Returns in z the signed angle in degrees from +x to end - begin, between -180 and 180, with
    /// the sign taken from the cross product. For example, a direction of (0,1) gives 90 and (0,-1)
    /// gives -90.
    /// </summary>
    Vector3 GetAngle(Vector3 begin, Vector3 end)
    {
        Vector3 a = end - begin;
        return new Vector3(0f, 0f, Vector3.Angle(Vector3.right, a) * Mathf.Sign(Vector3.Cross(Vector3.right, a).z));
    }

    /// <summary>
    /// Stamps the pen centred on the arrow, treating one local unit as one pixel and the image
    /// centre as the texture centre. Pixels outside the texture are skipped. Target alpha is kept
    /// so the side's shape is preserved, and Apply runs once after the loop.
    /// </summary>
    void FillColor()
    {
        for (int y = 0; y < mTexPen.height; y++)
        {
            for (int x = 0; x < mTexPen.width; x++)
            {
                Color c = mTexPen.GetPixel(x, y);
                if (c.a < 0.01f) continue;
                int xx = (int)(mJiantou.transform.localPosition.x + (x - mTexPen.width * 0.5f) + mTex2D.width * 0.5f);
                int yy = (int)(mJiantou.transform.localPosition.y + (y - mTexPen.height * 0.5f) + mTex2D.height * 0.5f);
                if (xx >= 0 && xx < mTex2D.width && yy >= 0 && yy < mTex2D.height)
                {
                    Color t = mTex2D.GetPixel(xx, yy);
                    Color tt = m_color;
                    tt.a = t.a;
                    mTex2D.SetPixel(xx, yy, tt);
                }
            }
        }
        mTex2D.Apply();
    }

    /// <summary>
    /// Does the same stamping as the version above, but at an explicit centre; it is used for the
    /// corner joint.
    /// </summary>
    void FillColor(int centerx, int centery)
    {
        for (int y = 0; y < mTexPen.height; y++)
        {
            for (int x = 0; x < mTexPen.width; x++)
            {
                Color c = mTexPen.GetPixel(x, y);
                if (c.a < 0.01f) continue;
                int xx = (int)(centerx + (x - mTexPen.width * 0.5f) + mTex2D.width * 0.5f);
                int yy = (int)(centery + (y - mTexPen.height * 0.5f) + mTex2D.height * 0.5f);
                if (xx >= 0 && xx < mTex2D.width && yy >= 0 && yy < mTex2D.height)
                {
                    Color t = mTex2D.GetPixel(xx, yy);
                    Color tt = m_color;
                    tt.a = t.a;
                    mTex2D.SetPixel(xx, yy, tt);
                }
            }
        }
        mTex2D.Apply();
    }

    /// <summary>
    /// Clears the flag so that the idle branch in Update can start the ghost again later.
    /// </summary>
    void StopAnimation()
    {
        m_jiangtou_playing = false;
        StopCoroutine("TPlayJiantouAphla");
        if(null != mJiantouAphla)
            mJiantouAphla.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the triangle for m_progress, whose corner table allows only 0..2. It removes the
    /// previous preview, arrow and ghost and resets m_progress_write before rebuilding.
    /// </summary>
    IEnumerator TInit()
    {
        KnowTheTriangleCtl.Get().PlayKbao(new string[] { "greet", "wait" });
        KnowTheTriangleCtl.Get().mSound.PlayTipDefaultAb("顺着箭头方向，我们一起来画三角形吧", 1f, true);
        m_update = false;
        m_progress_write = 0;

        if (null != mTriangleSmall) Destroy(mTriangleSmall.gameObject);
        if (null != mJiantou) Destroy(mJiantou.gameObject);
        if (null != mJiantouAphla) Destroy(mJiantouAphla.gameObject);

        mTriangleSmall = UguiMaker.newRawImage("mBg", transform, "knowthetriangle_texture", "bg_san" + m_progress);
        // Scales the preview so that its longer side becomes 100 units; for example, 400x300 gives
        // 0.25.
        mTriangleSmall.transform.localScale = Vector3.one * ((mTriangleSmall.rectTransform.sizeDelta.x < mTriangleSmall.rectTransform.sizeDelta.y) ? 100f / mTriangleSmall.rectTransform.sizeDelta.y : 100f / mTriangleSmall.rectTransform.sizeDelta.x);
        mTriangleSmall.transform.localPosition = new Vector3(-266f, 211f, 0f);
        mTriangleSmall.color = cTriangle1;

        Transform mask1 = UguiMaker.newGameObject("mWrite", transform).transform;
        mask1.localPosition = new Vector3(0f, 50f, 0f);
        RawImage png0 = UguiMaker.newRawImage("bg", mask1, "knowthetriangle_texture", "bg_san" + m_progress);
        png0.color = cTriangle0;

        for (int j = 0; j < 3; j++)
        {
            string pngname = "bg_san" + m_progress + "-" + j;	//bg_san1-0
            mWritePng[j] = UguiMaker.newRawImage(pngname, mask1, "knowthetriangle_texture", pngname);
            mWritePng[j].color = Color.white;
        }

        // The corner markers are made children of this mask, which is why the lookups use the path
        // mask/pN.
        Mask mask = UguiMaker.newRawImage("mask", mask1, "knowthetriangle_texture", "bg_san" + m_progress).gameObject.AddComponent<Mask>();
        mask.showMaskGraphic = false;

        // Lists corner positions per triangle, traced in the order p0, p1, p2 and back to p0.
        Vector3[][] vec = new Vector3[][] {
                new Vector3[]{new Vector3(0f, 145.7f, 0f), new Vector3(-178.8f, -164f, 0f), new Vector3(179.1f, -164f, 0f)},
                new Vector3[]{new Vector3(-152f, 145f, 0f), new Vector3(-152f, -170f, 0f), new Vector3(132f, -170f, 0f)},
                new Vector3[]{new Vector3(0f, 90f, 0f), new Vector3(-254f, -94f, 0f), new Vector3(254f, -94f, 0f)}};

        for (int j = 0; j < 3; j++)
        {
            Image point = UguiMaker.newImage("p" + j, mask.transform, "public", "shadow");
            point.color = Color.red;
            point.transform.localPosition = vec[m_progress][j];
            point.rectTransform.sizeDelta = new Vector2(38f, 35f);
            // Ends with the markers invisible; they serve only as position references.
            point.color = Color.clear;
        }
        // Sizes the container to the background so that TNextPng can compute scales from
        // sizeDelta.
        mask1.GetComponent<RectTransform>().sizeDelta = png0.rectTransform.sizeDelta;
        mWrite.Add(mask1);

        // Added last so it renders above the side images; the ghost later takes its sibling index.
        mJiantou = UguiMaker.newImage("mJiantou", mask1, "knowthetriangle_sprite", "jiangtou");
        mJiantou.transform.localPosition = vec[m_progress][0];
        mJiantou.transform.localEulerAngles = GetAngle(mCurPoint.localPosition, mNextPoint.localPosition);

        BoxCollider collider = mJiantou.gameObject.AddComponent<BoxCollider>();
        // Gives the hit test a 130x130 grab area around the arrow.
        collider.size = new Vector3(130f, 130f, 1f);

        m_draglen = 0f;
        m_update = true;
        m_jiantou_time = Time.timeSinceLevelLoad;
        yield break;
    }


    /// <summary>
    /// Wraps both angles in 180-degree steps, then lerps z directly over about 1/8 second (f
    /// advances by 8 per second) and finally sets the exact end angle.
    /// </summary>
    IEnumerator TRotJiantou(Vector3 begin_angle, Vector3 end_angle)
    {
        Debug.LogError("TRotJiantou");
        while (begin_angle.z > 180f)
            begin_angle.z -= 180f;
        while (begin_angle.z < -180f)
            begin_angle.z += 180f;
        while (end_angle.z > 180f)
            end_angle.z -= 180f;
        while (end_angle.z < -180f)
            end_angle.z += 180f;
        for (float f = 0f; f < 1f; f += Time.deltaTime * 8f)
        {
            mJiantou.transform.localEulerAngles = Vector3.Lerp(begin_angle, end_angle, f);
            yield return new WaitForEndOfFrame();
        }
        mJiantou.transform.localEulerAngles = end_angle;
    }

    /// <summary>
    /// Flashes the corner highlight of the finished triangle. Because f advances by 0.2 per second,
    /// the flash lasts about five seconds.
    /// </summary>
    IEnumerator TNextPng()
    {
        //动态效果
        TopTitleCtl.instance.mSoundTipData.Clean();
        KnowTheTriangleCtl.Get().PlayKbao(new string[] { "Somersault", "wait" });
        RawImage png_jiao = UguiMaker.newRawImage("png_jiao", mWrite[m_progress - 1].transform, "knowthetriangle_texture", "bg_san" + (m_progress - 1) + "_jiao", false);
        png_jiao.transform.SetAsFirstSibling();
        Color c0 = new Color(1f, 0f, 0f, 0f);
        Color c1 = new Color(1f, 0f, 0f, 1f);

        png_jiao.color = c0;
        // m_progress here is 1..3 after the increment, and it selects the voice lines and the
        // highlight position.
        switch (m_progress)
        {
            case 1:
                KnowTheTriangleCtl.Get().mSound.PlayTipListDefaultAb(new List<string>() { "这个是三角形", "这个是锐角三角形" }, new List<float>() { 1f, 1f }, false);
                png_jiao.transform.localPosition = new Vector3(0f, -45.53f, 0f);
                break;
            case 2:
                KnowTheTriangleCtl.Get().mSound.PlayTipListDefaultAb(new List<string>() { "这个也是三角形", "这个是直角三角形" }, new List<float>() { 1f, 1f }, false);
                png_jiao.transform.localPosition = new Vector3(-112.9f, -130.5f, 0f);
                break;
            case 3:
                KnowTheTriangleCtl.Get().mSound.PlayTipListDefaultAb(new List<string>() { "这个还是三角形", "这个是钝角三角形" }, new List<float>() { 1f, 1f }, false);
                png_jiao.transform.localPosition = new Vector3(0f, 25.5f, 0f);
                break;
        }
        for (float f = 0f; f < 1f; f += Time.deltaTime * 0.2f)
        {
            // Since |sin(6πf)| peaks six times as f goes from 0 to 1, this gives six pulses.
            png_jiao.color = Color.Lerp(c0, c1, Mathf.Abs(Mathf.Sin(2f * Mathf.PI * 3f * f)));
            yield return new WaitForEndOfFrame();
        }
        png_jiao.color = c0;

        
        if (m_progress == 3)
        {
            KnowTheTriangleCtl.Get().mSound.PlayShort("素材出现通用音效");
            RectTransform[] png = {mWrite[0].GetComponent<RectTransform>(),
                mWrite[1].GetComponent<RectTransform>(),
                mWrite[2].GetComponent<RectTransform>()};
            Vector3[] begScale = { mWrite[0].transform.localScale,
                mWrite[1].transform.localScale,
                mWrite[2].transform.localScale };
            // Scales so the longer side becomes 150 units, or 190 for the third triangle.
            Vector3[] endScale = {Vector3.one * ((png[0].sizeDelta.x < png[0].sizeDelta.y) ? 150f / png[0].sizeDelta.y : 150f / png[0].sizeDelta.x),
                Vector3.one * ((png[1].sizeDelta.x < png[1].sizeDelta.y) ? 150f / png[1].sizeDelta.y : 150f / png[1].sizeDelta.x),
                Vector3.one * ((png[2].sizeDelta.x < png[2].sizeDelta.y) ? 190f / png[2].sizeDelta.y : 190f / png[2].sizeDelta.x)};
            Vector3[] begPos = { png[0].anchoredPosition3D, png[1].anchoredPosition3D, png[2].anchoredPosition3D };
            List<Vector3> endPos = Common.PosSortByWidth(600f, 3, 50f);

            // Eases out over about one second, because sin(90° · f) rises quickly and then
            // flattens.
            for (float f = 0f; f < 1f; f += Time.deltaTime)
            {
                float p = Mathf.Sin((90f * Mathf.Deg2Rad) * f);
                for (int i = 0; i < 3; i++)
                {
                    png[i].anchoredPosition3D = Vector3.Lerp(begPos[i], endPos[i], p);
                    png[i].transform.localScale = Vector3.Lerp(begScale[i], endScale[i], p);
                }
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < 3; i++)
            {
                png[i].anchoredPosition3D = endPos[i];
                png[i].transform.localScale = endScale[i];
            }

            //显示星星
            TopTitleCtl.instance.AddStar();
            TopTitleCtl.instance.mSoundTipData.Clean();
            KnowTheTriangleCtl.Get().mSound.PlayTipDefaultAb("它们都是三角形，都有3条边，3个角", 1f, false);
            KnowTheTriangleCtl.Get().PlayKbao(new string[] { "greet", "read", "read", "read", "read", "wait" });
            yield return new WaitForSeconds(5.5f);

            // Hands over to the next stage after a 5.5-second wait for the voice line.
            KnowTheTriangleCtl.Get().StartGuanka(3);
        }
        else
        {
            KnowTheTriangleCtl.Get().mSound.PlayShort("素材出现通用音效");
            //每次都在显示之前的一幅图
            RectTransform png = mWrite[m_progress - 1].GetComponent<RectTransform>();
            Vector3 endScale = Vector3.one * ((png.sizeDelta.x < png.sizeDelta.y) ? 100f / png.sizeDelta.y : 100f / png.sizeDelta.x);
            Vector3 begPos = png.anchoredPosition3D;
            // Places each finished triangle in a row, so the first goes to x -299 and the second
            // to x -189, with the longer side scaled to 100.
            Vector3 endPos = new Vector3(-299 + (m_progress - 1) * 110, -142f, 0f);
            for (float f = 0f; f < 1f; f += Time.deltaTime)
            {
                float p = Mathf.Sin((90f * Mathf.Deg2Rad) * f);
                png.anchoredPosition3D = Vector3.Lerp(begPos, endPos, p);
                png.transform.localScale = Vector3.Lerp(Vector3.one, endScale, p);
                yield return new WaitForEndOfFrame();
            }
            png.anchoredPosition3D = endPos;
            png.transform.localScale = endScale;
            yield return new WaitForSeconds(0.5f);

            // Builds the next triangle, since m_progress is now 1 or 2 here.
            StartCoroutine(TInit());
        }

    }


    /// <summary>
    /// Creates the ghost once at alpha 0.4 and reparents it to the current container. It takes the
    /// arrow's sibling index, which pushes the arrow one place up so the ghost draws just beneath
    /// it.
    /// </summary>
    IEnumerator TPlayJiantouAphla()
    {
        m_jiangtou_playing = true;
        if(null == mJiantouAphla)
        {
            mJiantouAphla = UguiMaker.newImage("mJiantouAphla", transform, "knowthetriangle_sprite", "jiangtou");
            mJiantouAphla.color = new Color(1f, 1f, 1f, 0.4f);
        }
        mJiantouAphla.gameObject.SetActive(true);
        mJiantouAphla.transform.SetParent(mWrite[m_progress]);
        mJiantouAphla.transform.SetSiblingIndex(mJiantou.transform.GetSiblingIndex());
        mJiantouAphla.transform.localPosition = mJiantou.transform.localPosition;
        mJiantouAphla.transform.localEulerAngles = mJiantou.transform.localEulerAngles;

        while (true)
        {
            mJiantouAphla.transform.localPosition = mJiantou.transform.localPosition;
            mJiantouAphla.transform.localEulerAngles = mJiantou.transform.localEulerAngles;

            // Traces only the sides not yet completed, starting from the arrow's current position.
            for (int i = m_progress_write; i < 3; i++)
            {
                Vector3 begin = mJiantouAphla.transform.localPosition;
                Vector3 end = mWrite[m_progress].Find("mask/p" + ((1 + i) % 3)).localPosition;
                Vector3 speed = (end - begin).normalized * 6f;
                mJiantouAphla.transform.localEulerAngles = GetAngle(begin, end);
                // Moves 6 units per frame, so stopping within 6 units always terminates; the ghost
                // then snaps to the corner and pauses 0.5 s before repeating.
                while (Vector3.Distance(end, mJiantouAphla.transform.localPosition) > 6f)
                {
                    mJiantouAphla.transform.localPosition += speed;
                    yield return 1;
                }
                mJiantouAphla.transform.localPosition = end;
            }

            yield return new WaitForSeconds(0.5f);
        }
        
    }
}
