/*
 * Runs a two-round drag-and-drop card level. Init builds the background and starts TInit, which
 * slides CAView panels in and out, shows the cards for set 11, wires a confirm button and, after a
 * delay, may add a hand hint. Update lets the player drag objects hit by raycasts on layers 10 and
 * 11 and drop them into layer-11 slots, swapping or returning cards. Releasing the button checks
 * every CANumber under dNumPar: a correct first round runs Check, which builds set 12, and a
 * correct second round runs CallBackFinish. canClick and button.raycastTarget are cleared once an
 * answer is accepted and restored only at the end of Check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanyonAdventureLevel1 : MonoBehaviour
{

    /// <summary>
    /// Number of the current card set, passed to CAView.CtrlCardShow; TInit sets it to 11 and Check
    /// sets it to 12.
    /// </summary>
    [HideInInspector]
    public int setNumber;
    /// <summary>
    /// Filled in TInit from the canyonadventure_sprite bundle in order, so index i holds the sprite
    /// named i for i from 0 to 9.
    /// </summary>
    [HideInInspector]
    public List<Sprite> spList;

    /// <summary>
    /// Gate for Update: false until TInit has wired the button, set false when an answer is
    /// accepted, and set true again at the end of Check.
    /// </summary>
    private bool canClick;

    /// <summary>
    /// True during round one; the first accepted answer clears it and starts Check, and any later
    /// accepted answer goes to CallBack.
    /// </summary>
    private bool isFirst = true;
    /// <summary>
    /// Set by the first pick-up in round one; if already true when TInit's 4-second wait ends, the
    /// hand hint is never created.
    /// </summary>
    private bool isdrag = false;

    /// <summary>
    /// Root for every object the level creates; Init builds it only once but starts a new TInit on
    /// each call.
    /// </summary>
    private RawImage bg { get; set;}
    private Image button { get; set;}

    /// <summary>
    /// Top panel: first the intro panel upPar, later upNum, whose uPar child supplies the hint's
    /// start card.
    /// </summary>
    private Transform uNumPar { get; set; }
    /// <summary>
    /// Bottom panel holding the CANumber items the button checks and the upViewlist slots; Check
    /// replaces it for round two.
    /// </summary>
    private Transform dNumPar { get; set; }

    private GameObject calculator { get; set; }
    private GameObject effect { get; set; }
    private Image hand { get; set; }

    private Vector3 wpos = Vector3.zero;

    [HideInInspector]
    public CANumber mSelectNum { get; set; }

    /// <summary>
    /// Transform being dragged, or null when nothing is held; set on the press frame and cleared on
    /// every mouse release.
    /// </summary>
    private Transform mSelect { get; set; }

    /// <summary>
    /// Last drag position in world space, used only to tell whether the pointer moved; it is never
    /// reset, so Vector3.zero only means no drag has happened yet.
    /// </summary>
    private Vector3 lastPos = Vector3.zero;

    // Use this for initialization
    public void Init ()
    {
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform,"canyonadventure_texture", "bg1", false);
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
            // Fixed canvas-space size for the background texture.
            bg.rectTransform.sizeDelta = new Vector2(1734, 960);
        }
        StartCoroutine(TInit());

    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        // The intro panel starts below view at y -600, is initialised with 10, then slides to y
        // -40 a second later.
        uNumPar = UguiMaker.newGameObject("upPar", bg.transform).transform;
        UguiMaker.InitGameObj(uNumPar.gameObject,bg.transform,"upPar",new Vector3(0,-600,0),Vector3.one);
        var cav = uNumPar.gameObject.AddComponent<CAView>();
        cav.Init(Vector3.zero, 10);
        yield return new WaitForSeconds(1f);
        cav.target = new Vector3(0, -40, 0);

        cav.CtrlMove();
        CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-1" + ApkInfo.GetTipsLastName(), 1f, true);

        yield return new WaitForSeconds(1f);
        cav.CtrlShow();

        // The intro stays on screen for 8 seconds before sliding up out of view to y 560.
        yield return new WaitForSeconds(8f);


        cav.target = new Vector3(0, 560, 0);
        cav.CtrlMove();

        // Round-one bottom panel, initialised with set 11 and target y -40, created at y -600 and
        // slid in.
        dNumPar = UguiMaker.newGameObject("downPar", bg.transform).transform;
        UguiMaker.InitGameObj(dNumPar.gameObject, bg.transform, "downPar", new Vector3(0, -600, 0), Vector3.one);
        cav = dNumPar.gameObject.AddComponent<CAView>();
        cav.Init(new Vector3(0, -40, 0), 11);

        CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);

        yield return new WaitForSeconds(0.1f);

        cav.CtrlMove();

        yield return new WaitForSeconds(0.3f);

        // The intro panel is destroyed once it has left and is replaced by upNum at the origin
        // showing the cards of set 11.
        Destroy(uNumPar.gameObject);

        yield return new WaitForSeconds(0.1f);

        uNumPar = UguiMaker.newGameObject("upNum", bg.transform).transform;
        UguiMaker.InitGameObj(uNumPar.gameObject, bg.transform, "upNum", Vector3.zero, Vector3.one);
        cav = uNumPar.gameObject.AddComponent<CAView>();
        setNumber = 11;
        cav.CtrlCardShow(setNumber);      

        spList = new List<Sprite>();
        for (int i = 0; i < 10; i++)
        {
            Sprite sp = ResManager.GetSprite("canyonadventure_sprite", i.ToString(), LoadResourcesEnum.Ab);
            spList.Add(sp);
        }
        yield return new WaitForSeconds(1f);

        button = UguiMaker.newImage("button", bg.transform, "canyonadventure_sprite", "button_up", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button.gameObject, bg.transform, "button", new Vector3(570, -380, 0), Vector3.one);

        // A bottom-centre pivot keeps the button's base in place when the sprite swaps and
        // SetNativeSize resizes it; SetAsFirstSibling draws it beneath the other children of bg.
        button.rectTransform.pivot = new Vector2(0.5f, 0);
        button.transform.SetAsFirstSibling();

        // This local particle system is parented to the button and captured by the onUp handler
        // below.
        ParticleSystem effect = ResManager.GetPrefab("canyonadventure_prefab", "effect_star").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(effect.gameObject,button.transform,"effect",Vector3.zero,Vector3.one);

        yield return new WaitForSeconds(1f);
        Sprite button_up = ResManager.GetSprite("canyonadventure_sprite", "button_up", LoadResourcesEnum.Ab);
        Sprite button_down = ResManager.GetSprite("canyonadventure_sprite", "button_down", LoadResourcesEnum.Ab);
        EventTriggerListener.Get(button.gameObject).onDown += (go) =>
        {
            button.sprite = button_down;
            button.SetNativeSize();
            CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown", 1f);
        };

        // Release checks every CANumber under dNumPar: an item with no child fails and shakes, an
        // enabled item whose child's name differs from its own fails and shakes, and a disabled
        // item holding a child is skipped. For example, items 3 and 7 holding children 3 and 7
        // pass, while 3 holding 7 fails.
        EventTriggerListener.Get(button.gameObject).onUp += (go) =>
        {
            button.sprite = button_up;
            button.SetNativeSize();
            var items = dNumPar.GetComponentsInChildren<CANumber>();
            bool canAdd = true;
            for (int i = 0; i < items.Length; i++)
            {
                Transform item = null;
                if (items[i].transform.childCount > 0)
                {
                    if (items[i].enabled == true)
                    {
                        item = items[i].transform.GetChild(0);
                        string n = item.name;
                        if (items[i].name != n)
                        {
                            canAdd = false;
                            items[i].CtrlShake();
                        }
                    }
                }
                else
                {
                    canAdd = false;
                    items[i].CtrlShake();
                }
            }

            // Accepted: dragging and further presses are blocked and all Buttons under dNumPar are
            // disabled; the star sound and effect are skipped if the effect is still playing.
            if (canAdd == true)
            {
                canClick = false;
                button.raycastTarget = false;
                GlobalParam.AddQuesCorrect();
                Button[] btnTrigger = dNumPar.GetComponentsInChildren<Button>();
                for (int i = 0; i < btnTrigger.Length; i++)
                {
                    btnTrigger[i].enabled = false;
                }

                if (!effect.isPlaying)
                {
                    CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("starEffect", 1f);
                    effect.Play();
                }
                if (isFirst)
                {
                    isFirst = false;
                    CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-3" + ApkInfo.GetTipsLastName(), 1f, true);
                    StartCoroutine(Check());
                }
                else
                {
                    CallBack();
                }
            }
            else
            {
                // Rejected: the error is counted and canClick stays true, so the player can
                // rearrange cards and press again.
                GlobalParam.AddQuesError();
                CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake", 1f);
                CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-2" + ApkInfo.GetTipsLastName(), 1f, false);
            }
        };

        // Dragging starts here, and the hint appears only if no pick-up happened during the next 4
        // seconds.
        canClick = true;
        yield return new WaitForSeconds(4f);
        if (isdrag == false)
        {
            hand = UguiMaker.newImage("hand", bg.transform, "canyonadventure_sprite", "hand", false ,LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(hand.gameObject, bg.transform, "hand", Vector3.zero, Vector3.one);
            var item = hand.gameObject.AddComponent<CAHand>();
            // The hint links the first card under upNum's uPar with the same-named child of
            // dNumPar's upViewlist; Init takes the end before the start.
            var startItem = uNumPar.Find("uPar").GetChild(0);
            var endItem = dNumPar.Find("upViewlist").Find(startItem.name);
            item.Init(hand, endItem, startItem);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (!canClick)
        {
            return;
        }

        // On the press frame something is picked up; on later frames while held, the held item
        // follows the pointer.
        if (Input.GetMouseButton(0))
        {
            if (mSelect == null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                Transform curSelect = null;

                // A layer-10 hit is picked up itself; otherwise a layer-11 slot is tried and only
                // its single child is picked up, so a slot with zero or several children picks
                // nothing.
                if (Physics.Raycast(ray, out hit, 1000, 1 << 10))
                {
                    curSelect = hit.transform;
                    mSelect = curSelect;
                }
                else if (Physics.Raycast(ray, out hit, 1000, 1 << 11))
                {
                    curSelect = hit.transform;
                    if (curSelect.childCount == 1)
                    {
                        mSelect = curSelect.GetChild(0);
                    }
                    else
                    {
                        mSelect = null;
                        curSelect = null;
                    }
                }

                if (curSelect != null)
                {
                    // The first pick-up in round one hides the hint if it is showing.
                    if (isFirst && isdrag == false)
                    {
                        isdrag = true;
                        if (hand != null && hand.gameObject.activeSelf)
                        {
                            hand.gameObject.SetActive(false);
                        }
                    }
                    // The hit object's parent, the item and then its enclosing group are moved to
                    // the end of their sibling lists so the held item draws on top; inside
                    // upViewlist the group is one level higher.
                    var parent = curSelect.parent;
                    parent.SetAsLastSibling();

                    Vector3 mpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mpos.z = 0;
                    var localPos = parent.InverseTransformPoint(mpos);
                    localPos.z = 0;
                    mSelect.transform.localPosition = localPos;
                    mSelect.SetAsLastSibling();
                    if (mSelect.parent.parent.name == "upViewlist")
                    {
                        mSelect.parent.parent.parent.SetAsLastSibling();
                    }
                    else
                    {
                        mSelect.parent.parent.SetAsLastSibling();
                    }
                }

            }
            else
            {
                Vector3 mpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                mpos.z = 0;
                // The drag sound plays only when the pointer moved since the last frame and
                // nothing else plays on that channel.
                if (mpos - lastPos != Vector3.zero && lastPos != Vector3.zero)
                {
                    if ( !CanyonAdventureCtrl.gInstanse.mSound.IsPlayingOnly())
                        CanyonAdventureCtrl.gInstanse.mSound.PlayOnlyDefaultAb("drag", 0.2f,false);
                }
                lastPos = mpos;
                // Position is converted into the parent's local space with z flattened, so the
                // item stays in the UI plane.
                var localPos = mSelect.parent.InverseTransformPoint(mpos);
                localPos.z = 0;
                mSelect.localPosition = localPos;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (mSelect != null)
            {
                mSelect.transform.localScale = Vector3.one;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                // Only a layer-11 slot accepts a drop; missing every slot sends the card back with
                // CtrlBack.
                if (Physics.Raycast(ray, out hit, 1000, 1 << 11))
                {
                    Transform hitTransform = hit.transform;

                    int childNum = hitTransform.childCount;

                    CACard a = mSelect.GetComponent<CACard>();
                    if (childNum == 1)
                    {
                        Transform item = hitTransform.GetChild(0);
                        // Dropping a card onto its own slot just recentres it.
                        if (mSelect == item)
                        {
                            mSelect.localPosition = Vector3.zero;
                            mSelect.localScale = Vector3.one;
                        }
                        else
                        {
                            // A card taken from another upViewlist slot swaps with the occupant,
                            // which moves into the card's old parent; a card from elsewhere takes
                            // the slot and the occupant is sent back with CtrlBack.
                            if (mSelect.parent.parent.name == "upViewlist")
                            {
                                var parent = mSelect.parent;
                                mSelect.SetParent(hitTransform);
                                mSelect.localPosition = Vector3.zero;
                                item.SetParent(parent);
                                item.localPosition = Vector3.zero;
                            }
                            else
                            {
                                mSelect.SetParent(hitTransform);
                                mSelect.localPosition = Vector3.zero;
                                mSelect.localScale = Vector3.one;
                                a = item.GetComponent<CACard>();
                                a.CtrlBack();
                            }
                        }
                    }
                    else if (childNum == 0)
                    {
                        // An empty slot takes the card; a slot with more than one child matches
                        // neither branch, so the card stays where it was released.
                        mSelect.SetParent(hitTransform);
                        mSelect.localPosition = Vector3.zero;
                        mSelect.localScale = Vector3.one;
                    }
                }
                else
                {
                    CACard a = mSelect.GetComponent<CACard>();
                    a.CtrlBack();
                }
            }
            // Cleared on every release, even if nothing was held or the drop changed nothing.
            mSelect = null;
        }
    }

    /// <summary>
    /// Runs after the first accepted answer: waits 13 seconds while the tip plays, slides the
    /// bottom panel down, destroys both panels, rebuilds them for set 12 as TInit did for set 11,
    /// then re-enables dragging and the button.
    /// </summary>
    IEnumerator Check()
    {
        yield return new WaitForSeconds(0.1f);
        var view = dNumPar.GetComponent<CAView>();
        // Only y changes, so the panel drops straight down to y -760 from its current x.
        view.target = dNumPar.localPosition;
        view.target.y = -760;
        yield return new WaitForSeconds(13f);

        view.CtrlMove();

        CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("out", 1f);

        yield return new WaitForSeconds(0.5f);
        Destroy(dNumPar.gameObject);

        yield return new WaitForSeconds(0.1f);

        dNumPar = UguiMaker.newGameObject("downPar", bg.transform).transform;
        UguiMaker.InitGameObj(dNumPar.gameObject, bg.transform, "downPar",new Vector3 (0,-600,0),Vector3.one);
        var cav = dNumPar.gameObject.AddComponent<CAView>();
        cav.Init(new Vector3 (0,-40,0),12);

        CanyonAdventureCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);

        yield return new WaitForSeconds(0.1f);
       
        cav.CtrlMove();

        yield return new WaitForSeconds(0.3f);

        Destroy(uNumPar.gameObject);

        CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-4" + ApkInfo.GetTipsLastName(), 1f, true);

        yield return new WaitForSeconds(0.1f);

        uNumPar = UguiMaker.newGameObject("upNum", bg.transform).transform;
        UguiMaker.InitGameObj(uNumPar.gameObject, bg.transform, "upNum", Vector3.zero, Vector3.one);
        cav = uNumPar.gameObject.AddComponent<CAView>();
        setNumber = 12;
        cav.CtrlCardShow(setNumber);
   
        yield return new WaitForSeconds(1f);
  
        canClick = true;
        button.raycastTarget = true;
    }
    void CallBack()
    {
        StartCoroutine(CallBackFinish());
      
    }

    /// <summary>
    /// Final round: plays the closing tip, waits 12 seconds and calls
    /// CanyonAdventureCtrl.CallBackFinish1; canClick stays false, so the level no longer reacts to
    /// dragging.
    /// </summary>
    IEnumerator CallBackFinish()
    {
        CanyonAdventureCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips1-2-8-5" + ApkInfo.GetTipsLastName(), 1f, false);
        yield return new WaitForSeconds(12f);
        CanyonAdventureCtrl.gInstanse.CallBackFinish1();
    }
    
}
