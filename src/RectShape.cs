/*
 * Builds a rectangle from four line images placed under a "rect" child, then runs animated
 * sequences on it: a slide-in, a shake, a blink of each side, corner markers, and two fold
 * sequences. Each public Ctrl method only starts a coroutine, and most coroutines first wait 0.1
 * s. Init must run first, because the other sequences use the rect field or the "rect" child it
 * creates. The fold sequences pass control through Spine completion callbacks and coroutines.
 * While they run, the real rect is hidden and animations or copies stand in for it; afterwards
 * rect is shown again, or RF.CallFinish is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RectShape : MonoBehaviour
{
    /// <summary>
    /// Parent image created by TInit. The four side lines are its children, and the fold sequences
    /// hide and re-show it.
    /// </summary>
    Image rect { get; set; }
    /// <summary>
    /// Dash line created by CtrlRectCollapse. It starts horizontal, and Play_LeftToRight later
    /// turns it 90° to vertical.
    /// </summary>
    Image dash { get; set; }

    /// <summary>
    /// Spine graphics for the two fold animations. Each is loaded from its prefab only on first use
    /// and reused after that; skgD plays first and skgL second.
    /// </summary>
    SkeletonGraphic skgL { get; set; }
    SkeletonGraphic skgD { get; set; }

    public void Init()
    {
        StartCoroutine(TInit());
    }

    /// <summary>
    /// After 0.1 s, creates the rect image and adds one side every 0.02 s, then starts the
    /// slide-in. Odd i uses line_1 for the horizontal sides (i=1 bottom, i=3 top) and even i uses
    /// line_2 for the vertical sides (i=2 left, i=4 right), matching the order of posList.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);

        rect = UguiMaker.newImage("rect", transform, "rectangularfeature_sprite", "rect", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(rect.gameObject, transform, "rect", Vector3.zero, Vector3.one);

        List<Vector3> posList = new List<Vector3>()
        {
            new Vector3(0f,-104.3f,0f),
            new Vector3(-152.3f,0f,0f),
            new Vector3(0f,104.5f,0f),
            new Vector3(152.4f,0f,0f),
        };

        WaitForSeconds wf = new WaitForSeconds(0.02f);
        int _index = 0;
        for (int i = 1; i <= 4; i++)
        {
            if (i % 2 == 0)
            {
                _index = 2;
            }
            else
            {

                _index = 1;
            }
            Image line = UguiMaker.newImage("line" + i.ToString(), rect.transform, "rectangularfeature_sprite", "line_" + _index.ToString(), false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(line.gameObject, rect.transform, "line" + i.ToString(), posList[i - 1], Vector3.one);

            // The explicit sizes below override the native size: horizontal sides are about 314 x
            // 9 and vertical sides 9 x 200, so the lines meet at the ±152 / ±104 positions.
            line.SetNativeSize();

            if (i == 1)
            {
                line.rectTransform.sizeDelta = new Vector2(314.3f, 9f);
            }
            else if (i == 2)
            {
                line.rectTransform.sizeDelta = new Vector2(9f, 200f);
            }
            else if (i == 3)
            {
                line.rectTransform.sizeDelta = new Vector2(314f, 9f);
            }
            else
            {
                line.rectTransform.sizeDelta = new Vector2(9f, 200f);
            }

            yield return wf;


        }

        RectEnterCtrl();
    }

    public void RectEnterCtrl()
    {
        StartCoroutine(RectEnter());
    }

    /// <summary>
    /// Eases from the current local position to (178, 52) with p = sin(π/2·i), which moves fast at
    /// first and slows at the end. i steps by 0.05, giving about 21 frames 0.01 s apart. Float
    /// accumulation can leave the last step just short of 1, so the position is snapped to target
    /// afterwards.
    /// </summary>
    IEnumerator RectEnter()
    {
        yield return new WaitForSeconds(0.1f);

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        float p = 0f;
        Vector3 init = transform.localPosition;
        Vector3 target = new Vector3(178f,52f,0f);
        for (float i = 0f; i <= 1f; i = i + 0.05f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            transform.localPosition = Vector3.Lerp(init, target, p);

            yield return wf;
        }
        transform.localPosition = target;
    }

    public void CtrlShake()
    {
        StartCoroutine(Shake());
    }

    /// <summary>
    /// Rocks the shape about z with angle 5·sin(4πi), which is two full swings of ±5°. With i
    /// stepping by 0.08 from 0 to 0.96 this takes 13 frames. At the end all Euler angles are set to
    /// zero, not back to the starting x and y.
    /// </summary>
    IEnumerator Shake()
    {
        yield return new WaitForSeconds(0.1f);

        // Needs the scene controller's Awake to have set gInstanse, and its mSound to exist.
        RectangularFeatureCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");

        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 5f;
        for (float i = 0f; i <= 1f; i = i + 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 4 * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;

            yield return wf;
        }
        transform.localEulerAngles = Vector3.zero;
    }

    public void CtrlBlink()
    {
        StartCoroutine(Blink());
    }

    /// <summary>
    /// Blinks each side of the rect in child order: tint it yellow, toggle enabled 8 times at 0.1 s
    /// each, then set it back to white. That is 0.8 s per side, and the even count leaves the image
    /// enabled as before. After the last side, calls CtrlDown(true) on the RNumber found under the
    /// parent.
    /// </summary>
    IEnumerator Blink()
    {
        yield return new WaitForSeconds(0.1f);

        // Looks the child up by name, so it gets the rect built by TInit and not the "left" or
        // "corner" objects.
        Transform rect = transform.Find("rect");
        int childCount = rect.childCount;
        int blinkNum = 8;
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        for (int i = 0; i < childCount; i++)
        {
            Image img = rect.GetChild(i).GetComponent<Image>();
            img.color = new Color32(255, 237, 0, 255);

            for (int j = 0; j < blinkNum; j++)
            {
                img.enabled = !img.enabled;

                yield return wfs;
            }

            img.color = new Color32(255, 255, 255, 255);

        }

        RNumber rn = transform.parent.GetComponentInChildren<RNumber>();
        rn.CtrlDown(true);
    }

    /// <summary>
    /// Calls CtrlDown(false) on the RNumber under the parent, then builds a "corner" object holding
    /// a RectCorner. It adds four images c0–c3 at bottom-left, top-left, top-right and
    /// bottom-right. The images start fully transparent (alpha 0), and rc.Init is called only after
    /// all four are children of corner.
    /// </summary>
    public void CtrlCornerAngle()
    {

        RNumber mRN = transform.parent.GetComponentInChildren<RNumber>();
        mRN.CtrlDown(false);

        Transform corner = UguiMaker.newGameObject("corner", transform).transform;
        UguiMaker.InitGameObj(corner.gameObject, transform, "corner", Vector3.zero, Vector3.one);

        RectCorner rc = corner.gameObject.AddComponent<RectCorner>();

        Image img = null;
        Vector3[] pos = new Vector3[]
        {
            new Vector3(-152.4f,-103.5f,0f),
            new Vector3(-152.3f,104.3f,0f),
            new Vector3(151.5f,103.6f,0f),
            new Vector3(152.7f,-103.2f,0f)
        };
        for (int i = 0; i < 4; i++)
        {
            img = UguiMaker.newImage("corner", corner.transform, "rectangularfeature_sprite", "c" + i.ToString(), false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, corner.transform, i.ToString(), pos[i], Vector3.one);

            img.color = new Color32(255, 255, 255, 0);
        }

        rc.Init();
    }

    /// <summary>
    /// Starts the first fold. A 400 x 4 horizontal dash is placed across the middle, the downup
    /// Spine animation plays at 0.4 speed, and rect is hidden while it runs. When the non-looping
    /// track 0 completes, Play_UpToDown is called. Each call creates a new dash image and
    /// overwrites the field.
    /// </summary>
    public void CtrlRectCollapse()
    {
        dash = UguiMaker.newImage("dash1", transform, "rectangularfeature_sprite", "dash", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(dash.gameObject, transform, "dash1", Vector3.zero, Vector3.one);

        int t = Random.Range(101, 1001) % 10;
        dash.rectTransform.sizeDelta = new Vector2(400f, 4f);

        if (skgD == null)
        {
            GameObject downup = ResManager.GetPrefab("rectangularfeature_prefab", "downup");
            UguiMaker.InitGameObj(downup, transform, "downup", new Vector3(3, -108f, 0), Vector3.one);

            skgD = downup.GetComponent<SkeletonGraphic>();
        }

        skgD.gameObject.SetActive(true);
        skgD.AnimationState.TimeScale = 0.4f;
        Spine.TrackEntry trackEntry = skgD.AnimationState.SetAnimation(0, "animation", false);
        trackEntry.Complete += Play_UpToDown;

        rect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Spine completion handler: shows rect again and continues through WaitForLeft.
    /// </summary>
    void Play_UpToDown(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        rect.gameObject.SetActive(true);

        StartCoroutine(WaitForLeft());
    }

    /// <summary>
    /// Hides the dash, waits 1 s, then starts the second fold.
    /// </summary>
    IEnumerator WaitForLeft()
    {
         dash.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);

        Play_LeftToRight();
    }

    /// <summary>
    /// Turns the same dash vertical and plays the leftright animation at 0.4 speed, which calls
    /// Play_RightToLeft on completion. skgD and rect are hidden here only on the first load of
    /// skgL, so on a repeat run the downup graphic stays active.
    /// </summary>
    void Play_LeftToRight()
    {
        dash.gameObject.SetActive(true);
        dash.transform.localEulerAngles = new Vector3(0f, 0f, 90f);

        if (skgL == null)
        {
            GameObject leftright = ResManager.GetPrefab("rectangularfeature_prefab", "leftright");
            UguiMaker.InitGameObj(leftright, transform, "leftright", new Vector3(3, -108f, 0), Vector3.one);

            skgL = leftright.GetComponent<SkeletonGraphic>();

            skgD.gameObject.SetActive(false);
            rect.gameObject.SetActive(false);
        }

        skgL.AnimationState.TimeScale = 0.4f;
        Spine.TrackEntry trackEntry = skgL.AnimationState.SetAnimation(0, "animation", false);
        trackEntry.Complete += Play_RightToLeft;
    }

    void Play_RightToLeft(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        StartCoroutine(End());
    }

    /// <summary>
    /// One second after the second fold ends, shows rect again and tells the level-one controller
    /// RF that this step is finished.
    /// </summary>
    IEnumerator End()
    {
        yield return new WaitForSeconds(1f);

        rect.gameObject.SetActive(true);


        RectangularFeatureCtrl.gInstanse.RF.CallFinish();
    }

    /// <summary>
    /// Moves the given side to last sibling so it draws over the others, then flips it 0→180° about
    /// x with the same sine easing, about 100 frames 0.01 s apart. It is tinted pink only on a
    /// frame whose angle rounds up to exactly 90. The side is then snapped to 180 and passed to
    /// RecoverUpToDown.
    /// </summary>
    IEnumerator RectCollapseDownToUp(Transform down)
    {
        yield return new WaitForSeconds(0.1f);

        down.SetAsLastSibling();
        Image img = down.GetComponent<Image>();
        Vector3 eular = down.localEulerAngles;
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0f; i <= 1f; i = i + 0.01f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            eular.x = Mathf.Lerp(0f, 180f, p);
            if (Mathf.CeilToInt(eular.x) == 90)
            {
                img.color = new Color32(255, 129, 129, 255);
            }
            down.localEulerAngles = eular;

            yield return wf;

        }
        down.localEulerAngles = new Vector3(180f, 0f, 0f);

        CtrlRecoverUpToDown(down);
    }

    void CtrlRecoverUpToDown(Transform down)
    {
        StartCoroutine(RecoverUpToDown(down));
    }

    /// <summary>
    /// After 1 s, flips the side back from 180° to 0° about x, restoring white on a frame whose
    /// angle rounds down to 85. It then shows rect, hides the dash field, and 0.5 s later starts
    /// the left-to-right fold.
    /// </summary>
    IEnumerator RecoverUpToDown(Transform down)
    {
        yield return new WaitForSeconds(1f);

        down.SetAsLastSibling();
        Image img = down.GetComponent<Image>();
        down.localEulerAngles = new Vector3(180f, 0f, 0f);

        Vector3 eular = Vector3.zero;
        eular.x = down.localEulerAngles.x;
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0f; i <= 1f; i = i + 0.01f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            eular.x = Mathf.Lerp(180f, 0f, p);
            eular.y = 0f;
            eular.z = 0f;

            if (Mathf.FloorToInt(eular.x) == 85)
            {
                img.color = new Color32(255, 255, 255, 255);
            }
            down.localEulerAngles = eular;


            yield return wf;
        }

        rect.gameObject.SetActive(true);
        dash.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        CtrlLeftToRight();
    }


    /// <summary>
    /// Builds a "left" container with two 157-wide halves of the rectangle, each with its own
    /// border lines, plus a vertical dash at the centre, and hides the real rect. The left half has
    /// pivot (1, 0.5) at x 0, so it spans the left side and turns about the centre line.
    /// FoldLeftToRight then folds it over the right half, which sits at x 80.
    /// </summary>
    public void CtrlLeftToRight()
    {
        Transform left = UguiMaker.newGameObject("left", this.transform).transform;
        UguiMaker.InitGameObj(left.gameObject, transform, "left", Vector3.zero, Vector3.one);

        Image img = UguiMaker.newImage("hrect", left, "rectangularfeature_sprite", "vhrect", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img.gameObject, left, "hleft", new Vector3(0f, 0f, 0f), Vector3.one);

        RectTransform r = img.rectTransform;
        img.SetNativeSize();
        r.pivot = new Vector2(1f, 0.5f);
        r.sizeDelta = new Vector2(157f, 201.2f);

        Transform hrect = img.transform;

        Image _img = UguiMaker.newImage("line2", img.transform, "rectangularfeature_sprite", "line_2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(_img.gameObject, img.transform, "line2", new Vector3(-75.5f, -0f, 0), Vector3.one);
        r = _img.rectTransform;
        r.sizeDelta = new Vector2(9f, 214f);

        _img = UguiMaker.newImage("line1", img.transform, "rectangularfeature_sprite", "line_1", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(_img.gameObject, img.transform, "line1", new Vector3(0f, -105.2f, 0), Vector3.one);
        r = _img.rectTransform;
        r.sizeDelta = new Vector2(157f, 9f);

        _img = UguiMaker.newImage("line1", img.transform, "rectangularfeature_sprite", "line_1", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(_img.gameObject, img.transform, "line1", new Vector3(0f, 104f, 0), Vector3.one);
        r = _img.rectTransform;
        r.sizeDelta = new Vector2(157f, 9f);

        
        img = UguiMaker.newImage("hrect", left, "rectangularfeature_sprite", "vhrect", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img.gameObject, left, "hright", new Vector3(80f, 0f, 0), Vector3.one);

        r = img.rectTransform;
        r.sizeDelta = new Vector2(157f, 201f);

        _img = UguiMaker.newImage("line2", img.transform, "rectangularfeature_sprite", "line_2", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(_img.gameObject, img.transform, "line2", new Vector3(76f, 0f, 0), Vector3.one);
        r = _img.rectTransform;
        r.sizeDelta = new Vector2(9f, 214f);

        _img = UguiMaker.newImage("line1", img.transform, "rectangularfeature_sprite", "line_1", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(_img.gameObject, img.transform, "line4", new Vector3(0f, -105.2f, 0), Vector3.one);
        r = _img.rectTransform;
        r.sizeDelta = new Vector2(157f, 9f);

        _img = UguiMaker.newImage("line1", img.transform, "rectangularfeature_sprite", "line_1", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(_img.gameObject, img.transform, "line1", new Vector3(0f, 104f, 0), Vector3.one);
        r = _img.rectTransform;
        r.sizeDelta = new Vector2(157f, 9f);

        // Local dash, separate from the dash field. It stays under left and is hidden with that
        // container at the end.
        Image dash = UguiMaker.newImage("dash1", left, "rectangularfeature_sprite", "dash", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(dash.gameObject, left, "dash2", Vector3.zero, Vector3.one);
        dash.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        rect.gameObject.SetActive(false);

        StartCoroutine(FoldLeftToRight(hrect));
    }

    /// <summary>
    /// Folds the left half 0→180° about y around its right-edge pivot over about 100 eased frames.
    /// It is tinted pink on a frame whose angle rounds up to 90, then snapped to 180 and passed to
    /// RecoverRightToleft.
    /// </summary>
    IEnumerator FoldLeftToRight(Transform left)
    {
        yield return new WaitForSeconds(0.1f);

        left.SetAsLastSibling();
        Image img = left.GetComponent<Image>();
        Vector3 eular = left.localEulerAngles;
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0f; i <= 1f; i = i + 0.01f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);

            eular.y = Mathf.Lerp(0f, 180f, p);

            if (Mathf.CeilToInt(eular.y) == 90)
            {
                img.color = new Color32(255, 129, 129, 255);
            }

            left.localEulerAngles = eular;
            yield return wf;
        }
        left.localEulerAngles = new Vector3(0f, 180, 0f);

        CtrlRecoverRightToleft(left);
    }

    void CtrlRecoverRightToleft(Transform left)
    {
        StartCoroutine(RecoverRightToleft(left));
    }

    /// <summary>
    /// After 1 s, unfolds the half from 180° to 0° about y, restoring white on a frame whose angle
    /// rounds down to 85. It then zeroes the rotation, shows rect again and deactivates the whole
    /// left container.
    /// </summary>
    IEnumerator RecoverRightToleft(Transform left)
    {
        yield return new WaitForSeconds(1f);

        Vector3 eular = Vector3.zero;
        Image img = left.GetComponent<Image>();
        eular.x = left.localEulerAngles.x;
        float p = 0f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0f; i <= 1f; i = i + 0.01f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);

            eular.y = Mathf.Lerp(180f, 0f, p);

            if (Mathf.FloorToInt(eular.y) == 85)
            {
                img.color = new Color32(255, 255, 255, 255);
            }

            left.localEulerAngles = eular;
            yield return wf;
        }


        left.localEulerAngles = Vector3.zero;

        rect.gameObject.SetActive(true);
        left.parent.gameObject.SetActive(false);
    }
}
