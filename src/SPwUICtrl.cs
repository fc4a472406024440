/*
 * Runs the sorting puzzle UI: a tray of four numbered wheels in shuffled order, a row of four drop
 * boxes numbered ascending or descending, and a check button. TInit builds and animates these in
 * sequence and only then sets canSelect, which gates the drag handling in Update. Wheels are
 * picked by raycast on layer 10 and boxes on layer 11; a dropped wheel becomes the box's child, so
 * TCheck compares each box's number with its child's name. A correct check runs UIHide, which
 * plays the wheels out and finally tells PushWheelS to send the animals away.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SPwUICtrl : MonoBehaviour
{
    /// <summary>
    /// can select
    /// </summary>
    private bool canSelect;
    /// <summary>
    /// the order of two UI
    /// 双序号判断
    /// </summary>
    private int numberOrder;
    /// <summary>
    /// Wheel being dragged; null while the button is up.
    /// </summary>
    private Transform mSelect { get; set; }

    /// <summary>
    /// Tray parent; a wheel whose parent is this is not in any box.
    /// </summary>
    private Transform wheelImgPr { get; set; }
    private Transform boxRectPar { get; set; }

    private SoundManager soundMgr { get; set; }

    /// <summary>
    /// Starts as zero, and the drag sound is skipped while it is zero.
    /// </summary>
    private Vector3 lastPos { get; set; }

    /// <summary>
    /// Scale of the wheel before it was enlarged for dragging; restored on release.
    /// </summary>
    private Vector3 initScale { get; set; }

    public void Init(int _order = 0)
    {
        numberOrder = _order;
        // StartCoroutine runs TInit only up to its first wait, so soundMgr is assigned below
        // before TInit uses it.
        StartCoroutine(TInit(_order));
        if (soundMgr == null)
        {
            // Uses the sound manager owned by PushWheelS, reached through PushWheelCtrl.
            soundMgr = PushWheelCtrl.gInstanse.PWS.soundMgr;
        }
    }
    /// <summary>
    /// ui 显示
    /// </summary>
    /// <returns></returns>
    private IEnumerator TInit(int _order = 0)
    {
        yield return new WaitForSeconds(0.1f);

        GameObject wheelImgParent = UguiMaker.newGameObject("wheelImgPrent", transform);
        UguiMaker.InitGameObj(wheelImgParent.gameObject, transform, "wheelImgPrent", new Vector3(0, 100, 0), Vector3.one);
        wheelImgPr = wheelImgParent.transform;
        //车轮生成
        Image img = null;
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        int random = 0;
        for (int i = 1; i <= 4; i++)
        {
            GameObject whP = UguiMaker.newGameObject(i.ToString() + "_wheeP", wheelImgParent.transform);
            // Wheel holders start at zero scale; the grow animation below brings them up to about
            // 0.7.
            whP = UguiMaker.InitGameObj(whP, wheelImgParent.transform,i.ToString()+"_wheeP",Vector3.zero,Vector3.zero);
            Image shadow = UguiMaker.newImage("shadow", whP.transform, "pushwheel_sprite", "shadow");
            UguiMaker.InitGameObj(shadow.gameObject, whP.transform, "shadow", new Vector3(0, -55, 0), Vector3.one);
            img = UguiMaker.newImage(i.ToString(), whP.transform, "pushwheel_sprite", i.ToString());
            UguiMaker.InitGameObj(img.gameObject, whP.transform, i.ToString(), Vector3.zero, Vector3.one);

            random = UnityEngine.Random.Range(0, 1000);
            // About half the wheels move to the front of the tray, shuffling the order they are
            // laid out in below.
            if (random % 2 == 1)
            {
                whP.transform.SetAsFirstSibling();
            }
            BoxCollider bc = whP.AddComponent<BoxCollider>();
            RectTransform rt = whP.GetComponent<RectTransform>();
            bc.center = Vector3.zero;
            // The collider matches the RectTransform size so the layer-10 raycast in Update can
            // pick the wheel.
            bc.size = rt.sizeDelta;
            whP.layer = 10;
            // The shadow is moved behind the wheel image.
            shadow.transform.SetAsFirstSibling();
            yield return wfs;
        }
        //给车轮添加工具
        //add imgWheel component
        Transform temp = null;
        Vector3 initPos = new Vector3(-336, 0, 0);
        // Positions follow sibling order, so the shuffled order becomes left to right at x = -336,
        // -125, 86, 297.
        for (int i = 0; i < wheelImgParent.transform.childCount; i++)
        {
            temp = wheelImgParent.transform.GetChild(i);
            temp.localPosition = initPos;
            initPos.x += 211f;

            ImgWheelObject iwo = temp.gameObject.AddComponent<ImgWheelObject>();
        }
        //车轮缩放动画
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (int i = 0; i < wheelImgParent.transform.childCount; i++)
        {
            temp = wheelImgParent.transform.GetChild(i);
            // j steps by 0.08, giving about 13 frames of a sine ease-out from zero towards 0.7.
            for (float j = 0; j <= 1; j += 0.08f)
            {
                p = Mathf.Sin((Mathf.PI / 2) * j);
                temp.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 0.7f, p);
                yield return wf;
            }
            yield return wfs;
        }

        //rect box
        GameObject boxRectParent=UguiMaker.newGameObject("boxRectParent", transform);
        UguiMaker.InitGameObj(boxRectParent, transform, "boxRectParent", new Vector3(0, -620, 0), Vector3.one);
        initPos = new Vector3(-340, 0, 0);
        
        BoxCollider rbc = null;
        int box_order=1;
        soundMgr.PlayShort("pushwheel_sound","boxFrameEnter",0.5f);
        // With _order 1 the boxes are named 4_rect to 1_rect from left to right, otherwise 1_rect
        // to 4_rect; x runs -340, -126, 88, 302.
        for (int i = 1; i <= 4; i++)
        {
            if (_order == 1)
            {
                box_order = 5 - i;
            }
            else
            {
                box_order = i;
            }
            Image rect = UguiMaker.newImage(box_order.ToString()+"_rect", boxRectParent.transform, "pushwheel_sprite", "rect");
            UguiMaker.InitGameObj(rect.gameObject, boxRectParent.transform, box_order.ToString() + "_rect", initPos, Vector3.one);
            rbc = rect.gameObject.AddComponent<BoxCollider>();
            rbc.center = Vector3.zero;
            rbc.size = rect.rectTransform.sizeDelta;
            initPos.x += 214;
            // Layer 11 is the drop target layer tested on release.
            rect.gameObject.layer = 11;
            yield return wfs;
        }
        // First sibling so the boxes draw behind the tray and the button.
        boxRectParent.transform.SetAsFirstSibling();
        boxRectPar = boxRectParent.transform;
        //button=====================================
        Image img_button = UguiMaker.newImage("button", transform, "pushwheel_sprite", "button_up", true);
        UguiMaker.InitGameObj(img_button.gameObject, transform, "button", new Vector3(482, -346, 0), Vector3.one);
        img_button.rectTransform.pivot = new Vector2(0.5f, 0);
        img_button.SetNativeSize();

        Sprite sp_down = ResManager.GetSprite("pushwheel_sprite", "button_down");
        Sprite sp_up = ResManager.GetSprite("pushwheel_sprite", "button_up");
        GameObject effect = ResManager.GetPrefab("pushwheel_prefab", "effect_star");
        UguiMaker.InitGameObj(effect,img_button.transform,"effect",Vector3.zero,Vector3.one);
        // Press and release swap the button sprite; only release runs TCheck.
        EventTriggerListener.Get(img_button.gameObject).onDown += (GameObject go) =>
        {
            img_button.sprite = sp_down;
            img_button.SetNativeSize();
            soundMgr.PlayShort("pushwheel_sound", "buttonDown", 0.5f);
        };
        EventTriggerListener.Get(img_button.gameObject).onUp += (GameObject go) =>
        {
            img_button.sprite = sp_up;
            img_button.SetNativeSize();
            soundMgr.PlayShort("pushwheel_sound", "buttonUp", 0.5f);
            TCheck(img_button,effect);
        };

        // RectBoxParent slides the box row up from y=-620 towards -150.
        RectBoxParent rbp = boxRectParent.AddComponent<RectBoxParent>();

        //增加动画
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            img_button.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, p);
            yield return wf;
        }
        // The loop stops just short of p=1, so the scale is then set exactly to one; only after
        // that are drags enabled.
        soundMgr.PlayShort("pushwheel_sound","buttonEnter",0.2f);
        //end
        img_button.transform.localScale=Vector3.one;

        //操作开始
        canSelect = true;
    }

    private void Update()
    {
        // Nothing is handled until TInit has finished building the UI, nor after a correct answer.
        if (!canSelect)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            //拖动物体===================
            if (mSelect == null)
            {
                //ray detect
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit rayhit;
                // Mask 1<<10 hits only wheel colliders, up to 1000 units away.
                if (Physics.Raycast(ray, out rayhit, 1000, 1 << 10))
                {
                    mSelect = rayhit.transform;
                    Transform tempShadow = mSelect.Find("shadow");
                    tempShadow.gameObject.SetActive(false);
                    // For a wheel already in a box, that box is raised above the other boxes so
                    // the dragged wheel draws on top.
                    if (mSelect.parent != wheelImgPr)
                    {
                        mSelect.parent.SetAsLastSibling();
                    }
                    initScale = mSelect.transform.localScale;
                    // Enlarged to 1.2 while dragged; the scale before this is kept in initScale.
                    mSelect.localScale = Vector3.one * 1.2f;
                    mSelect.SetAsLastSibling();
                }

            }
            else
            {
                Vector3 nowPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                nowPos.z = 0;
                // The drag sound plays only when the pointer moved, not while lastPos still holds
                // its initial zero, and not over a sound already playing.
                if (nowPos - lastPos != Vector3.zero && lastPos != Vector3.zero)
                {
                    if (!soundMgr.IsPlayingOnly())
                    {
                        soundMgr.PlayOnly("pushwheel_sound", "drag",0.2f,false);
                    }
                }
                lastPos = nowPos;
                Vector3 releasePos = Vector3.zero;
                Transform temp = mSelect.parent;
                // The world point is converted into the current parent's space, so the wheel
                // follows the pointer whether it sits in the tray or in a box.
                releasePos = temp.InverseTransformPoint(nowPos);
                releasePos.z = 0;
                mSelect.localPosition = releasePos;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit rayhit;
                if (Physics.Raycast(ray, out rayhit, 1000, 1 << 11))
                {
                    Transform ctrl = rayhit.transform;
                    int childN = ctrl.childCount;
                    // Empty box: the wheel becomes its child and snaps to its centre.
                    if (childN == 0)
                    {
                        mSelect.transform.SetParent(ctrl);
                        mSelect.localPosition = Vector3.zero;
                    }
                    else
                    {
                        Transform temp = ctrl.GetChild(0);
                        // Dropped back onto its own box: it is just recentred.
                        if (temp == mSelect)
                        {
                            mSelect.localPosition = Vector3.zero;
                        }
                        else
                        {
                            // Another wheel occupies the box: that one runs BackPos and the
                            // dragged wheel takes its place.
                            ImgWheelObject tempIw = temp.GetComponent<ImgWheelObject>();
                            tempIw.StartCoroutine(tempIw.BackPos());
                            mSelect.transform.SetParent(ctrl);
                            mSelect.transform.localPosition = Vector3.zero;
                        }
                    }
                }
                else
                {
                    // Released outside every box: the wheel runs BackPos.
                    ImgWheelObject iw = mSelect.GetComponent<ImgWheelObject>();
                    iw.StartCoroutine(iw.BackPos());
                }
                mSelect.localScale = initScale;
            }
            // Cleared on every release, even with nothing selected.
            mSelect = null;
        }


    }

    /// <summary>
    /// Button release handler. Example: box 3_rect holding 2_wheeP gives key1 "3" and key2 "2", so
    /// that wheel shakes and the tip plays.
    /// </summary>
    private void TCheck(Image _btn,GameObject _effect)
    {
        Transform rectChild = null;
        Transform rect_childch = null;
        string key1 = string.Empty;
        string key2 = string.Empty;
        ImgWheelObject temp_imgObj = null;
        bool isPlaySound = false;

        //check the contain  true
        for (int i = 0; i < boxRectPar.childCount; i++)
        {
            rectChild = boxRectPar.GetChild(i);
            // The number is the name text before the first underscore, for boxes and wheels alike.
            key1 = rectChild.name.Split("_"[0])[0];
            #region  to check , no wheel in the box, tip
            // An empty box flags the tip and skips the comparison.
            if (rectChild.childCount == 0)
            {
                isPlaySound = true;
                continue;
            }
            #endregion
            rect_childch = rectChild.GetChild(0);
            key2 = rect_childch.name.Split("_"[0])[0];

            if (key1 != key2)
            {
                #region  if not match , shake the wheel
             
                isPlaySound = true;
                temp_imgObj = rect_childch.GetComponent<ImgWheelObject>();
                temp_imgObj.StartCoroutine(temp_imgObj.Shake());
                #endregion
            }

        }


        //check the wheels int the wheels parent,true
        for (int i = 0; i < wheelImgPr.childCount; i++)
        {
            rectChild = wheelImgPr.GetChild(i);
            temp_imgObj = rectChild.GetComponent<ImgWheelObject>();
            temp_imgObj.StartCoroutine(temp_imgObj.Shake());
            isPlaySound = true;
        }

        //tip
        if (wheelImgPr.childCount != 0)
        {
            isPlaySound = true;
            GlobalParam.AddQuesError();
            
        }
        else
        {
            // Tray empty: each box is compared again, and the first mismatch plays the tip, counts
            // an error and returns, skipping the tip at the end.
            for (int i = 0; i < boxRectPar.childCount; i++)
            {
                rectChild = boxRectPar.GetChild(i);
                key1 = rectChild.name.Split("_"[0])[0];
                rect_childch = rectChild.GetChild(0);
                key2 = rect_childch.name.Split("_"[0])[0];

                if (key1 != key2)
                {
                    isPlaySound = true;
                    soundMgr.StopTip();
                    soundMgr.PlayTip("pushwheel_sound", "game-tips3-3-2-4-1" + ApkInfo.GetTipsLastName(), 1, false);
                    GlobalParam.AddQuesError();
                    return;
                }
            }
            //right answer 
            canSelect = false;
            _btn.raycastTarget = false;
            ParticleSystem ps=_effect.GetComponent<ParticleSystem>();
            if (!ps.isPlaying)
            {
                soundMgr.PlayShort("pushwheel_sound", "stareffect", 0.5f);
                ps.Play();
            }          
            StartCoroutine(UIHide());

            GlobalParam.AddQuesCorrect();

        }

        // Tip for any failure flagged above; the mismatch branch has already returned.
        if (isPlaySound)
        {
            soundMgr.StopTip();
            soundMgr.PlayTip("pushwheel_sound", "game-tips3-3-2-4-1" + ApkInfo.GetTipsLastName(), 1, false);
        }
    }
    /// <summary>
    ///隐藏
    /// </summary>
    private IEnumerator UIHide()
    {
        Transform boxRect = this.transform.Find("boxRectParent");
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        float p = 0;
        for (float i = 0; i <= 1; i += 0.01f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            // Each step lerps from the current position by a growing factor, so the row eases to
            // the centre; the loop breaks once it is within 0.1.
            boxRect.localPosition = Vector3.Lerp(boxRect.localPosition, Vector3.zero, p);
            if (Vector3.Distance(boxRect.localPosition, Vector3.zero) < 0.1f)
                break;
            yield return wfs;
        }
        Transform btn = this.transform.Find("button");
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            btn.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, p);

            yield return wfs;
        }

        Transform wheelp = this.transform.Find("wheelImgPrent");
        // The tray parent is moved up to y=250.
        wheelp.transform.localPosition = new Vector3(0, 250, 0);

        ImgWheelObject[] iwos = new ImgWheelObject[4];
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initScale = Vector3.zero;
        Transform rCh = null;
        int num = 0;
        for (int i = 0; i < boxRect.childCount; i++)
        {
            // Boxes are visited by number, 1 to 4, or 4 to 1 with numberOrder 1, so iwos[i] holds
            // the wheel pulsed i-th.
            if (numberOrder == 1)
            {
                num = 4 - (i);
            }
            else
            {
                num = i + 1;
            }
            rCh = boxRect.Find(num.ToString() + "_rect").GetChild(0);
            iwos[i] = rCh.GetComponentInChildren<ImgWheelObject>();
            initScale = rCh.localScale;
            soundMgr.PlayOnly("pushwheel_sound", "down_"+num.ToString(), 0.3f, false);
            for (float j = 0; j <= 1; j += 0.02f)
            {
                p = Mathf.Sin((Mathf.PI / 2) * j);
                // Scale swells to 1.5 times at j=0.5 and returns, over 50 steps of 0.02.
                rCh.localScale = initScale * (1 + 0.5f * Mathf.Sin((Mathf.PI) * j));
                yield return wf;
            }

        }
        for (int i = 0; i < iwos.Length; i++)
        {
            // Each wheel gets its pulse position i.
            iwos[i].StartCoroutine(iwos[i].BackPosForPush(i));
        }

        p = 0;
        wfs = new WaitForSeconds(0.01f);
        // The box row eases down off screen to y=-989 before the animals are told to leave.
        Vector3 _tar = new Vector3(0, -989, 0);
        for (float i = 0; i <= 1; i += 0.01f)
        {
            p = Mathf.Sin((Mathf.PI / 2) * i);
            boxRect.localPosition = Vector3.Lerp(boxRect.localPosition, _tar, p);
            if (Vector3.Distance(boxRect.localPosition, _tar) < 0.1f)
                break;
            yield return wfs;
        }
        PushWheelCtrl.gInstanse.PWS.AnimalLeave();
    }
}
