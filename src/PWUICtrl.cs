/*
 * Builds the flower-placing stage and runs its mouse input. The stage has a column of ellipse
 * slots, one per animal, a flowerbed holding a red and a yellow flower, a push button and a
 * guiding hand. Update drags flowers on layer 10 and drops them onto empty slots on layer 12;
 * pressing a filled slot sends its flower back to the bed. Releasing the button starts TCheck,
 * which passes only if the slot at index max shows red and the slot at index min shows yellow.
 * Init must run first, since it sets those indices and starts the build.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using LitJson;
using System.Collections;

public class PWUICtrl : MonoBehaviour
{

    #region 属性参数

    /// <summary>
    /// Flower currently being dragged from the flowerbed. It is set on the first held frame whose
    /// ray hits layer 10 and cleared on every release.
    /// </summary>
    private Transform mSelect { get; set; }

    /// <summary>
    /// Slot last pressed to take its flower back. It stays scaled to 1.5 until the mouse button is
    /// released.
    /// </summary>
    private Transform mCircle { get; set; }

    /// <summary>
    /// Flowerbed transform. Drag positions are converted into its local space, and flowers sent
    /// back to the bed are looked up under it by name.
    /// </summary>
    private Transform parterreTr { get; set; }

    /// <summary>
    /// Guide hand. While it is active, the first flower picked up hides it and stops this
    /// component's coroutines, which ends the hint pulses.
    /// </summary>
    private Image hand { get; set; }

    /// <summary>
    /// max and min are child indices under ellipseParent: the slot at max must end up showing the
    /// red flower and the slot at min the yellow one, as TCheck tests.
    /// </summary>
    private int max { get; set; }

    private int min { get; set; }

    /// <summary>
    /// Borrowed from the level object reached through PushWheelCtrl.gInstanse rather than created
    /// here.
    /// </summary>
    private SoundManager soundMgr { get; set; }
    #endregion 属性、参数

    #region 函数
    /// <summary>
    /// Stores the slot indices before starting the build. TInitGuaka waits 0.1 s before doing
    /// anything, so soundMgr is assigned below before any slot, flower or button exists to trigger
    /// a sound.
    /// </summary>
    public void Init(int _number,int _min = 1,int _max = 1)
    {
        max = _max;
        min = _min;
        StartCoroutine(TInitGuaka(_number));
        if (soundMgr == null)
        {
            soundMgr = PushWheelCtrl.gInstanse.PWF.soundMgr;
        }

    }

    /// <summary>
    /// Builds the stage across frames. Slots appear one per 0.1 s and then grow in; next come the
    /// flowerbed, flowers, button and hand. Last, if no flower has been picked up after 4 s the red
    /// flower pulses, and after 4 s more the yellow one.
    /// </summary>
    private IEnumerator TInitGuaka(int _num)
    {
        yield return new WaitForSeconds(0.1f);
        Image img = null;
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        GameObject ellipseParent = UguiMaker.newGameObject("ellipseParent", transform);
        Vector3 pos = new Vector3(-400, 274, 0);
        if (PushWheelCtrl.gInstanse.PWF.isFirst)
        {
            pos = new Vector3(-400, 180, 0);
        }
        ellipseParent = UguiMaker.InitGameObj(ellipseParent.gameObject, transform, "ellipseParent", pos, Vector3.one);
        Vector3 initPos = new Vector3(300, 100, 0);
        BoxCollider bc = null;
        // Each slot sits 163 units below the last, starting from y 100, so slots 0 to 3 land at y
        // -63, -226, -389 and -552 inside ellipseParent. This child order is the order that min
        // and max index into.
        for (int i = 0; i < _num; ++i)
        {

            img = UguiMaker.newImage("ellipse_" + i, ellipseParent.transform, "pushwheel_sprite", "ellipse", false, LoadResourcesEnum.Ab);
            initPos.y -= 163;
            UguiMaker.InitGameObj(img.gameObject, ellipseParent.transform, "ellipse_" + i, initPos, Vector3.zero);
            img.SetNativeSize();

            // Hidden red and yellow markers inside each slot. A drop shows the one named like the
            // dragged flower, and the active marker is what TCheck and the slot-press handler
            // read.
            Image cred = UguiMaker.newImage("red", img.transform, "pushwheel_sprite", "red", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(cred.gameObject, img.transform, "red", Vector3.zero, Vector3.one);
            cred.gameObject.SetActive(false);

            Image cyellow = UguiMaker.newImage("yellow", img.transform, "pushwheel_sprite", "yellow", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(cyellow.gameObject, img.transform, "yellow", Vector3.zero, Vector3.one);
            cyellow.gameObject.SetActive(false);

            // The slot collider is 20 units wider and taller than the sprite, so a 200 by 100
            // sprite gets a 220 by 120 box. Layer 12 is the mask Update raycasts against for
            // slots.
            bc = img.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = img.rectTransform.sizeDelta + new Vector2(20, 20);
            img.gameObject.layer = 12;
            yield return wfs;
        }
        // Only active images are returned, so the hidden markers are left out and just the slot
        // images are scaled in.
        Image[] temps = ellipseParent.GetComponentsInChildren<Image>();
        float value = 0;
        // Eases all slots in together with sin(π/2·i). i stops at 0.96 after 13 steps, so scale
        // only reaches about 0.995 here.
        for (float i = 0; i <= 1; i += 0.08f)
        {
            value = Mathf.Sin(Mathf.PI / 2 * i);
            for (int j = 0; j < temps.Length; ++j)
            {
                temps[j].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, value);
            }

            yield return new WaitForSeconds(0.01f);
        }
        // Sets each slot to full scale one after another, 0.01 s apart. Because sin(π/2) is 1,
        // every slot ends on exactly Vector3.one after the eased loop above.
        for (int i = 0; i < temps.Length; ++i)
        {
            for (float j = 0; j <= 1; j += 0.08f)
            {
                value = Mathf.Sin(Mathf.PI / 2);
                temps[i].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, value);
            }
            yield return new WaitForSeconds(0.01f);
        }
        // The flowerbed and its two flowers rise into place through FlowerBedShow. Those
        // coroutines run on their own objects, so this component's StopAllCoroutines does not stop
        // them.
        Image parterre = UguiMaker.newImage("parterre", transform, "pushwheel_sprite", "flowerbed", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(parterre.gameObject, transform, "parterre", new Vector3(360, -450, 0), Vector3.one);
        parterre.raycastTarget = false;
        FlowerBedShow fbs = null;
        fbs = parterre.gameObject.AddComponent<FlowerBedShow>();
        Vector3 targetPos = new Vector3(360, -350, 0);
        fbs.StartCoroutine(fbs.FlowerShowUp(targetPos));
        parterreTr = parterre.transform;
        Image red = UguiMaker.newImage("red", parterre.transform, "pushwheel_sprite", "flower_red", false, LoadResourcesEnum.Ab);
        red.raycastTarget = false;
        UguiMaker.InitGameObj(red.gameObject, parterre.transform, "red", new Vector3(-50, -75, 0), Vector3.one);
        fbs = red.gameObject.AddComponent<FlowerBedShow>();
        fbs.StartCoroutine(fbs.FlowerShowUp(new Vector3(-50, 30, 0)));
        // Flowers use layer 10, the layer Update picks draggable objects from. Their names, red
        // and yellow, match the marker names inside each slot.
        red.gameObject.layer = 10;
        Image yellow = UguiMaker.newImage("yellow", parterre.transform, "pushwheel_sprite", "flower_yellow", false, LoadResourcesEnum.Ab);
        yellow.raycastTarget = false;
        UguiMaker.InitGameObj(yellow.gameObject, parterre.transform, "yellow", new Vector3(30, -75, 0), Vector3.one);
        fbs = yellow.gameObject.AddComponent<FlowerBedShow>();
        fbs.StartCoroutine(fbs.FlowerShowUp(new Vector3(30, 30, 0)));
        yellow.gameObject.layer = 10;


        Image parterreMask = UguiMaker.newImage("parterremask", parterre.transform, "pushwheel_sprite", "flowerMask", false, LoadResourcesEnum.Ab);
        parterreMask.raycastTarget = false;
        UguiMaker.InitGameObj(parterreMask.gameObject, parterre.transform, "parterremask", new Vector3(0, -15, 0), Vector3.one);

        Image gressmask = UguiMaker.newImage("gressmask", parterreMask.transform, "pushwheel_sprite", "mask", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(gressmask.gameObject, parterreMask.transform, "gressmask", new Vector3(-47, -42, 0), Vector3.one);

        // Flower colliders match the sprite size without padding.
        bc = red.gameObject.AddComponent<BoxCollider>();
        bc.center = Vector3.zero;
        bc.size = red.rectTransform.sizeDelta;
        bc = yellow.gameObject.AddComponent<BoxCollider>();
        bc.size = yellow.rectTransform.sizeDelta;
        bc.center = Vector3.zero;

        Image buttonUp = UguiMaker.newImage("buttonUp", parterre.transform, "pushwheel_sprite", "button_up", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(buttonUp.gameObject, parterre.transform, "buttonUp", new Vector3(195, -28, 0), Vector3.one);
        // A bottom pivot keeps the button's lower edge fixed when SetNativeSize resizes it for the
        // pressed and released sprites.
        buttonUp.rectTransform.pivot = new Vector2(0.5f, 0);
        buttonUp.SetNativeSize();
        Sprite sp_down = ResManager.GetSprite("pushwheel_sprite", "button_down", LoadResourcesEnum.Ab);
        Sprite sp_up = ResManager.GetSprite("pushwheel_sprite", "button_up", LoadResourcesEnum.Ab);
        GameObject effect = ResManager.GetPrefab("pushwheel_prefab", "effect_star");
        UguiMaker.InitGameObj(effect, buttonUp.transform, "effect", Vector3.zero, Vector3.one);
        EventTriggerListener.Get(buttonUp.gameObject).onDown += (GameObject go) =>
        {
            soundMgr.PlayShort("pushwheel_sound","buttonDown",0.5f);
            buttonUp.sprite = sp_down;
            buttonUp.SetNativeSize();
        };
        // Release restores the up sprite and starts TCheck. Each release starts a new check, until
        // the success branch turns off raycastTarget.
        EventTriggerListener.Get(buttonUp.gameObject).onUp += (GameObject go) =>
        {
            soundMgr.PlayShort("pushwheel_sound","buttonUp",0.5f);
            buttonUp.sprite = sp_up;
            buttonUp.SetNativeSize();
            StartCoroutine(TCheck(effect, buttonUp));


        };

        // The hand gesture runs from the red flower's spot in the bed towards the slot at index
        // max. Both points are world positions turned into this transform's local space with z
        // cleared, and the start is shifted 100 units right of the flower.
        hand = UguiMaker.newImage("hand", transform, "public", "hand", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        hand.rectTransform.pivot = new Vector2(0, 1);
        CTSHand sph = hand.gameObject.AddComponent<CTSHand>();
        Transform max_child = ellipseParent.transform.GetChild(max);
        Vector3 postar =   max_child.position;//红色椭圆的Position
        
        postar = transform.InverseTransformPoint(postar);
        postar.z = 0;
        Transform _red = parterre.transform.Find("red");
        Vector3 posinit = _red.position;//花盆红色花的Position
        posinit = transform.InverseTransformPoint(posinit);
        posinit.z = 0;
        posinit.x += 100;
        Vector3 initp = posinit;
        Vector3 targetp = postar;
        sph.InitGes(hand, targetp, initp);//小手引导
        // Picking up a flower while the hand is active stops this coroutine through
        // StopAllCoroutines. That also skips the yellow pulse if it has not started yet.
        yield return new WaitForSeconds(4f);
        if (!isClicked)
        {
            StartCoroutine(Scale(red.transform));
            yield return new WaitForSeconds(4f);
            StartCoroutine(Scale(yellow.transform));
        }
    }
    #endregion 函数

    #region 点击事件
    /// <summary>
    /// Set once a flower is picked up while the hand exists; it only gates the hint pulses.
    /// </summary>
    private bool isClicked = false;
    /// <summary>
    /// Handles three mouse phases each frame. A press on a slot returns its flower to the bed,
    /// holding drags a flower, and release drops it into the slot under the cursor.
    /// </summary>
    private void Update()
    {
        // Pressing a slot switches off all its markers. If one of them was active, the slot scales
        // up, a sound plays and the matching flower is sent back to the bed.
        if (Input.GetMouseButtonDown(0))//选择花朵
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, 1 << 12))
            {
                Transform go = hit.transform;
                var temp = go;
                Transform currentTemp = null;
               // If more than one marker is active, the last one in child order wins, but every
               // marker is switched off either way.
               for(int i=0;i<go.childCount;i++)
               {
                   temp = go.GetChild(i);
                   if(temp.gameObject.activeSelf)
                   {
                       currentTemp = temp;
                       go.localScale = Vector3.one * 1.5f;
                       mCircle = go;
                       soundMgr.PlayShort("pushwheel_sound","choose_error",0.7f);
                   }
                   temp.gameObject.SetActive(false);
               }
               if(currentTemp != null)
               {
                   string currentName = currentTemp.name;
                   if (parterreTr != null)
                   {
                       // The bed flower with the same name is shown again, put back with ResetPos
                       // and raised to y 30.
                       var t = parterreTr.Find(currentName);
                       t.gameObject.SetActive(true);
                       FlowerBedShow fbs = t.GetComponent<FlowerBedShow>();
                       fbs.ResetPos();
                       Vector3 targetPos = fbs.transform.localPosition;
                       targetPos.y = 30;
                       fbs.StartCoroutine(fbs.FlowerShowUp(targetPos));
                   }
               }
            }
        }
        if (Input.GetMouseButton(0))
        {
            // The first held frame that hits a layer 10 flower picks it up and snaps it to the
            // cursor; later frames just follow the cursor.
            if (mSelect == null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000, 1 << 10))
                {
                    mSelect = hit.transform;
                    Vector3 curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    curPos.z = 0;
                    // The flower is a child of parterreTr, so the cursor's world point is
                    // converted into that local space before setting localPosition.
                    Vector3 curPosInParent = parterreTr.InverseTransformPoint(curPos);
                    curPosInParent.z = 0;
                    mSelect.localPosition = curPosInParent;
                    if (hand != null)
                    {
                        isClicked = true;
                        if (hand.gameObject.activeSelf)
                        {
                            hand.gameObject.SetActive(false);
                            // This ends TInitGuaka's pending hint pulses and any running Scale on
                            // this component, and would also stop a TCheck in progress.
                            StopAllCoroutines();
                        }
                    }
                }
            }
            else
            {
                Vector3 curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                curPos.z = 0;
                // The drag sound starts only when the cursor moved since the last frame, no
                // exclusive sound is already playing and lastPos is non-zero. lastPos starts at
                // zero and is not cleared on release, so a later drag compares with where the
                // previous one ended.
                if(curPos - lastPos != Vector3.zero )
                {
                    if(!soundMgr.IsPlayingOnly() && lastPos != Vector3.zero)
                        soundMgr.PlayOnly("pushwheel_sound","drag",0.8f,false);
                }
                lastPos = curPos;
                Vector3 curPosInParent = parterreTr.InverseTransformPoint(curPos);
                curPosInParent.z = 0;
                mSelect.localPosition = curPosInParent;
                // The dragged flower is shown at 1.5 scale; release puts it back to one.
                mSelect.transform.localScale = Vector3.one * 1.5f;
            }
        }
        // On release the pressed slot returns to normal size. A dragged flower is dropped into the
        // layer 12 slot under the cursor if that slot is empty.
        if (Input.GetMouseButtonUp(0))
        {
            if (mCircle != null)
            {
                mCircle.localScale = Vector3.one;
            }
            if (mSelect != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000, 1 << 12))
                {
                    Transform go = hit.transform;
                    go.localScale = Vector3.one;
                    bool b = false;
                    var subgos =     go.GetComponentsInChildren<Transform>();
                    // Index 0 of GetComponentsInChildren is the slot itself, so the loop starts at
                    // 1 and looks only at its markers. Any active marker means the slot is taken.
                    for(int i = 1; i<subgos.Length;i++)
                    {
						if(subgos[i].gameObject.activeSelf)
						{
						    b = true;
						    break;
						}
            
                    }
                      // On an empty slot, the marker named like the dragged flower is shown and
                      // the flower is sent back with ResetPos. On a taken slot or off every slot,
                      // no marker changes and the flower stays where it was released.
                      if (!b)
                    {
                        string selectname = mSelect.name;
                        var sp = go.Find(selectname);
                        sp.gameObject.SetActive(true);
                        FlowerBedShow fbs = mSelect.GetComponent<FlowerBedShow>();
                        fbs.ResetPos();
                    }
                }
                mSelect.localScale = Vector3.one;
            }
            mSelect = null;
        }
    }
    #endregion 点击事件
    /// <summary>
    /// Cursor world position from the previous dragged frame, used to detect movement for the drag
    /// sound.
    /// </summary>
    Vector3 lastPos;

    /// <summary>
    /// A wrong answer resets every slot and counts an error. A right one plays the star effect,
    /// clears the stage and sends the animals off.
    /// </summary>
    private IEnumerator TCheck(GameObject _effect, Image _btn)
    {
        Transform ellipseParent = transform.Find("ellipseParent");
        Transform max_child = ellipseParent.GetChild(max);
        Transform red = max_child.Find("red");
        Transform min_child = ellipseParent.GetChild(min);
        Transform yellow = min_child.Find("yellow");
        Transform allPar = transform.parent.Find("allAnimalParent");
        WAnimalObjectCtrl[] waocs = allPar.GetComponentsInChildren<WAnimalObjectCtrl>();

        // A missing marker on either slot counts as wrong, including a flower placed in the other
        // colour's slot.
        if (!red.gameObject.activeSelf ||  !yellow.gameObject.activeSelf)
        {

            PushWheelCtrl.gInstanse.PWF.soundMgr.StopTip();
            PushWheelCtrl.gInstanse.PWF.soundMgr.PlayTip("pushwheel_sound","game-tips3-3-2-4-1"+ApkInfo.GetTipsLastName(),0.6f,false);

            for (int i = 0; i < waocs.Length; ++i)
            {
                waocs[i].PlayAniamtion_Faceno();
            }
            // Every marker in every slot is switched off, and both bed flowers are raised to y 30
            // again so the child can retry.
            Transform temp = null;
            for (int j = 0; j < ellipseParent.childCount; ++j)
            {
                temp = ellipseParent.GetChild(j);
                for (int i = 0; i < temp.childCount; ++i)
                {
                    temp.GetChild(i).gameObject.SetActive(false);
                }
            }
            Transform parterre = transform.Find("parterre");
            Vector3 targetPos = Vector3.zero;
            FlowerBedShow fbs = parterre.Find("red").GetComponent<FlowerBedShow>();
            targetPos = fbs.transform.localPosition;
            targetPos.y = 30;
            fbs.StartCoroutine(fbs.FlowerShowUp(targetPos));
            FlowerBedShow fbsy = parterre.Find("yellow").GetComponent<FlowerBedShow>();
            targetPos = fbsy.transform.localPosition;
            targetPos.y = 30;
            fbsy.StartCoroutine(fbsy.FlowerShowUp(targetPos));
            // The button stays pressable, so each wrong release records another error.
            GlobalParam.AddQuesError();
        }
        else
        {
            // Turning off raycastTarget stops further presses, so the correct answer is counted
            // once.
            _btn.raycastTarget = false;
            ParticleSystem ps = _effect.GetComponent<ParticleSystem>();
            if (!ps.isPlaying)
            {
                soundMgr.PlayShort("pushwheel_sound","stareffect",0.2f);
                ps.Play();
            }
            float value = 0;
            // This loop has no yield, so the slot column goes from full size to zero within the
            // same frame, matching the line after it.
            for (float i = 0; i <= 1; i += 0.02f)
            {
                value = Mathf.Sin(Mathf.PI / 2 * i);
                ellipseParent.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, value);

            }
            ellipseParent.localScale = Vector3.zero;
            for (int i = 0; i < waocs.Length; ++i)
            {
                waocs[i].PlayAniamtion_Faceyes();
            }
            // Waits 2 s while the animals show the yes animation, then shrinks the button in one
            // frame the same way and lowers the flowerbed.
            yield return new WaitForSeconds(2f);
            Transform parterre = transform.Find("parterre");
            Transform button = parterre.Find("buttonUp");
            value = 0;
            for (float i = 0; i <= 1; i += 0.02f)
            {
                value = Mathf.Sin(Mathf.PI / 2 * i);
                button.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, value);
            }
            FlowerBedShow fbs = parterre.GetComponent<FlowerBedShow>();
            fbs.StartCoroutine(fbs.FlowerShowDown());
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < waocs.Length; ++i)
            {
                // After 1 s more, each animal is told to leave and the correct answer is recorded.
                waocs[i].LeaveOut(990);
            }
            GlobalParam.AddQuesCorrect();
        }

    }
    
	/// <summary>
	/// Pulses a transform twice around its current scale. value is |sin(2π·i)| for i stepping by
	/// 0.04 every 0.01 s, so the scale goes 1, 2, 1, 2, 1 times the start, peaking near i 0.25 and
	/// 0.75, and is then restored exactly.
	/// </summary>
	private IEnumerator Scale(Transform tmp)
	{
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		Vector3 sc = tmp.localScale;
		float value = 0;
		for(float i=0;i<=1;i+=0.04f)
		{
			value = Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * i));
			tmp.localScale = sc*(1+value);
			yield return wf;
		}
		tmp.localScale = sc;
	}
}
