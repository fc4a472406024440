/*
 * Runs a two-round counting puzzle. TInit builds three numbered rows of balls with one row left
 * empty, a refilling pile of balls below them, and a check button. Update lets the player drag
 * balls from the pile into the empty row or back out of it. The button's release handler compares
 * that row's ball count with its number and starts CheckSuc or ChecFail. Fields carry the shared
 * state: num and order fix the target row and the physics layer the pointer may hit, canClick
 * gates all dragging, and playTimes picks the round value from numlist. A first correct answer
 * rebuilds the scene through Init; a second one calls Success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class CatchTheSheepLevel1:MonoBehaviour
{
    /// <summary>
    /// Round values, indexed by playTimes; filled once and kept across rounds, so both rounds read
    /// the same list.
    /// </summary>
    List<int> numlist;

    RawImage bg
    { get; set; }

    /// <summary>
    /// 数字排列
    /// </summary>
    Transform numPar
    { get; set; }

    /// <summary>
    /// Parent of the draggable ball pile under the rows. TInit's row loop declares a local of the
    /// same name, so only the later assignment sets this property.
    /// </summary>
    Transform ballP
    { get; set; }

    /// <summary>
    /// Ball currently held by the pointer; null while nothing is dragged. A press only picks a new
    /// ball while this is null.
    /// </summary>
    RectTransform mSelect
    { get; set; }

    Image button
    { get; set; }
    Image hand
    { get; set; }
    Sprite btnUp
    { get; set; }

    Sprite btnDown
    { get; set; }

    /// <summary>
    /// Bouncy material shared by the row balls; CheckSuc and ChecFail also give it to dropped balls
    /// that have none.
    /// </summary>
    PhysicsMaterial2D pm
    { get; set; }


    Vector3 wpos=Vector3.zero;
    /// <summary>
    /// Last pointer world position, used only to detect movement for the drag sound; zero means no
    /// earlier sample.
    /// </summary>
    Vector3 lastPos=Vector3.zero;

    /// <summary>
    /// Offset from the pointer to the held ball's anchored position, kept for the whole drag so the
    /// ball does not jump to the cursor.
    /// </summary>
    Vector3 dir=Vector3.zero;
    Vector3 dtdir = Vector3.zero;
    ParticleSystem effect
    { get; set; }
    /// <summary>
    /// Set on the first drag and never cleared, so the hint hand appears only until the player has
    /// dragged once, across both rounds.
    /// </summary>
    bool isdrag;
    /// <summary>
    /// Gates all input in Update; false while building a round and during the success and failure
    /// animations.
    /// </summary>
    bool canClick;
    /// <summary>
    /// Index (0–2) of the empty row; also picks the layer "b"+order, the only layer the pointer
    /// raycast hits.
    /// </summary>
    int order;
    /// <summary>
    /// Number of the row being built; after TInit's loop it is three past the first row's number,
    /// and CheckSuc subtracts the 3 back.
    /// </summary>
    int num;
    /// <summary>
    /// The empty row's number, which is also the ball count it needs to be correct.
    /// </summary>
    int rightNum;
    /// <summary>
    /// Rounds finished so far; 0 in the first round, 1 in the second.
    /// </summary>
    int playTimes;

    /// <summary>
    /// Creates the background only the first time and then builds the round; CheckSuc calls this
    /// again for round two after destroying every child but the first.
    /// </summary>
    public void Init()
    {
        if (bg == null)
        {


            bg = UguiMaker.newRawImage("bg", transform, "catchthesheep_texture", "bg1", false);
            UguiMaker.InitGameObj(bg.gameObject, this.transform, "bg1", Vector3.zero, Vector3.one);
        }
        StartCoroutine(TInit());
    }

    /// <summary>
    /// Builds one round step by step, with short waits so the rows, the pile and the button appear
    /// in turn.
    /// </summary>
    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        numPar = UguiMaker.newGameObject("numPar", this.transform).transform;
        UguiMaker.InitGameObj(numPar.gameObject, this.transform, "numPar", Vector3.zero, Vector3.one);
        if (numlist == null)
        {
            numlist = Common.GetMutexValue(2, 7, 3);
        }
        Image img = null;
        Vector3[] posList = new Vector3[] { new Vector3(0, 147, 0), new Vector3(0, -8, 0), new Vector3(0, -164, 0) };
        // For example, a round value of 5 gives num = 4, so the rows are named "4", "5" and "6"
        // from top to bottom.
        num = numlist[playTimes]-1;
        // The range 101–1000 taken mod 3 gives 0, 1 or 2, picking which row stays empty.
        order = Random.Range(101, 1001) % 3;
        pm = new PhysicsMaterial2D("material");
        pm.bounciness = 0.6f;
        pm.friction = 0.5f;
        BoxCollider2D box2d = null;
        List<int> layers = new List<int>();
        CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb("enter",1f);
        for (int i=0;i <3;i++)
        {
            // Each row is named after its number; later code finds rows with numPar.Find(number)
            // and reads rightNum back from this name.
            Transform trans = UguiMaker.newGameObject(num.ToString(), numPar).transform;
            UguiMaker.InitGameObj(trans.gameObject, numPar, num.ToString(), posList[i], Vector3.one);

            Vector3 v3 = posList[i];
            v3.x = -590;
            v3.y = 0;



            img = UguiMaker.newImage(string.Empty, trans, "catchthesheep_sprite", num.ToString(), false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, trans, num.ToString(), v3, Vector3.one);
            // Ball holder starts 1400 units to the right; the CTSObjCtrl added below slides it to
            // x = 0.
            Transform ballP = UguiMaker.newGameObject("ballPar", trans).transform;
            UguiMaker.InitGameObj(ballP.gameObject, trans, "ballPar", new Vector3(1400, 0), Vector3.one);
           
            // Only the rows other than order get balls: row i gets num balls at x = -455 +
            // 130*index, e.g. 4 balls at -455, -325, -195 and -65.
            if (order != i)
            {
             
                for (int index = 0; index < num; index++)
                {
                    Transform obj = UguiMaker.newGameObject("ball", ballP).transform;
                    UguiMaker.InitGameObj(obj.gameObject, ballP, "ball", new Vector3(-455+ 130 * index, 0f,0f), Vector3.one);
                    img = UguiMaker.newImage(string.Empty, obj, "catchthesheep_sprite", "ball", false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(img.gameObject, obj, index.ToString(), Vector3.zero, Vector3.one*0.9f);
              
                     // Colliders start disabled and bodies kinematic so the balls stay still until
                     // CheckSuc or ChecFail turns physics on.
                     box2d = obj.gameObject.AddComponent<BoxCollider2D>();
                     box2d.offset = Vector2.zero;
                     box2d.size = Vector2.one * 100;
                     box2d.sharedMaterial = pm;
                     box2d.enabled = false;
                  
                    // Each row's balls and floor share layer "b"+i, so the pointer raycast on
                    // "b"+order never picks balls from the filled rows.
                    obj.gameObject.layer = LayerMask.NameToLayer("b" + i.ToString());
                    Rigidbody2D rigid = obj.gameObject.AddComponent<Rigidbody2D>();
                    rigid.useAutoMass = true;
                    rigid.drag = 0.05f;
                    rigid.angularDrag = 0.05f;
                    rigid.isKinematic = true;
                    rigid.interpolation = RigidbodyInterpolation2D.Interpolate;
                    rigid.sleepMode = RigidbodySleepMode2D.NeverSleep;
                    rigid.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
                    img = UguiMaker.newImage(string.Empty, obj, "catchthesheep_sprite", "ball_shadow", false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(img.gameObject, obj, "shadow", new Vector3(0, -40, 0), Vector3.one * 0.8f);
                    img.rectTransform.SetAsFirstSibling();

                }
   
            }
            CTSObjCtrl cts = ballP.gameObject.AddComponent<CTSObjCtrl>();
            cts.initPos = new Vector3(1400, 0, 0);
            cts.tarPos = Vector3.zero;
            cts.initScale =cts.tarScale= Vector3.one;
            cts.CtrlMove();


    

            

            // Thin floor 70 units below the row's balls that the balls can land on once physics is
            // enabled; Update skips it by name when it is hit.
            Transform floor = UguiMaker.newGameObject("floor", trans).transform;
            UguiMaker.InitGameObj(floor.gameObject, trans, "floor", new Vector3(0, -70), Vector3.one);
            box2d = floor.gameObject.AddComponent<BoxCollider2D>();
            box2d.offset = Vector2.zero;
            box2d.size = new Vector2(1280, 10);
            floor.gameObject.layer = LayerMask.NameToLayer("b" + i.ToString());
            // Moves on to the next row's number, so rows are consecutive: 4, 5, 6 in the example
            // above.
            num++;
        }
        CatchTheSheepCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-2-3-2"+ApkInfo.GetTipsLastName(),1f,true);



        

        // Drop zone: the empty row's ball holder gets a wide collider on layer 12, which is the
        // only layer the drop raycast in Update tests.
        Transform boxSet = numPar.GetChild(order).Find("ballPar");

        // The row's name is its number, so with order = 1 in the example rightNum is 5.
        rightNum = int.Parse(boxSet.parent.name);

        box2d = boxSet.gameObject.AddComponent<BoxCollider2D>();
        box2d.offset = new Vector2(50, 0);
        box2d.size = new Vector2(1200, 120);
        boxSet.gameObject.layer = 12;

        // Draws the drop zone above the row's number image.
        boxSet.SetAsLastSibling();



        yield return new WaitForSeconds(0.1f);
        // Pile of balls the player drags from, below the rows.
        ballP = UguiMaker.newGameObject("ballP", this.transform).transform;

        UguiMaker.InitGameObj(ballP.gameObject, this.transform, "ballP",new Vector3(0f,-330f,0f), Vector3.one);

       
        Transform _bp = UguiMaker.newGameObject("ball", ballP).transform;
        UguiMaker.InitGameObj(_bp.gameObject, ballP, "ball", new Vector3(0f, -150f, 0f), Vector3.one);
        img = UguiMaker.newImage(string.Empty, _bp, "catchthesheep_sprite", "ball", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img.gameObject, _bp,"ball", Vector3.zero, Vector3.one);
        // Pile balls share the target row's layer, so the press raycast in Update can hit them.
        _bp.gameObject.layer = LayerMask.NameToLayer("b" + order.ToString());

        box2d = _bp.gameObject.AddComponent<BoxCollider2D>();
        box2d.size = Vector2.one * 100;
        box2d.offset = Vector2.zero;
        CTSObjCtrl ctobj = _bp.gameObject.AddComponent<CTSObjCtrl>();
        ctobj.initPos = new Vector3(0f, -150f, 0f);
        ctobj.tarPos = new Vector3(0, 0f, 0);
        ctobj.initScale = ctobj.tarScale = Vector3.one;
        ctobj.CtrlMove();

        img = UguiMaker.newImage(string.Empty, _bp, "catchthesheep_sprite", "ball_shadow" , false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img.gameObject, _bp, "shadow",new Vector3 (0,-40), Vector3.one * 0.8f);
        img.rectTransform.SetAsFirstSibling();

      
        // Pile balls show no shadow; the shadow turns on only when a ball is dropped into the row.
        img.gameObject.SetActive(false);

        CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);

        yield return new WaitForSeconds(1f);
        Transform buttonPar = UguiMaker.newGameObject("buttonPar", this.transform).transform;
        UguiMaker.InitGameObj(buttonPar.gameObject, this.transform, "buttonPar", new Vector3(450, -500, 0), Vector3.one *1.2f);
        button = UguiMaker.newImage("button", buttonPar, "catchthesheep_sprite", "button_up", true, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(button.gameObject, buttonPar, "button_up", Vector3.zero, Vector3.one);
        // Local sprites used by the button's down and up handlers; they shadow the properties of
        // the same name, which stay unset.
        Sprite btnUp = ResManager.GetSprite("catchthesheep_sprite", "button_up", LoadResourcesEnum.Ab);
        Sprite btnDown = ResManager.GetSprite("catchthesheep_sprite", "button_down", LoadResourcesEnum.Ab);
     
        effect = ResManager.GetPrefab("catchthesheep_prefab", "effect_star").GetComponent<ParticleSystem>();
        UguiMaker.InitGameObj(effect.gameObject, button.transform, "effect", Vector3.zero,Vector3.one);

        // Swaps to the pressed sprite; the up handler swaps back and then judges the answer.
        EventTriggerListener.Get(button.gameObject).onDown = delegate (GameObject go)
         {
             button.sprite = btnDown;
         };
        EventTriggerListener.Get(button.gameObject).onUp = delegate (GameObject go)
        {

           
            button.sprite = btnUp;
            bool isSuc = false;
            // The local num shadows the field; it is the target row found by its number.
            Transform num = numPar.Find(rightNum.ToString());
            Transform box = num.Find("ballPar");
          
            // Correct only when the empty row holds exactly rightNum balls, e.g. 5 balls in row
            // "5".
            if (box.childCount == rightNum)
            {
          
                canClick = false;

                button.raycastTarget = false;


                GlobalParam.AddQuesCorrect();
                StartCoroutine(CheckSuc());
            }
            else
            {
                // Wrong answers keep the button active; ChecFail blocks input only until its
                // animation ends.
                GlobalParam.AddQuesError();

                StartCoroutine(ChecFail());
            }

        };
        yield return new WaitForSeconds(0.1f);
        // Slides the button up from y = -500 to y = -330 after it is built.
        CTSObjCtrl bcts= buttonPar.gameObject.AddComponent<CTSObjCtrl>();
        bcts.initPos = new Vector3(450, -500, 0);
        bcts.tarPos = new Vector3(450f, -330f, 0f);
        bcts.initScale = bcts.tarScale =Vector3.one*1.2f;
        bcts.CtrlMove();
        CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
        // Dragging is allowed only after the rows, pile and button are all in place.
        canClick = true;
        if (!isdrag)
        {
            hand = UguiMaker.newImage("hand", this.transform, "catchthesheep_sprite", "hand", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(hand.gameObject, this.transform, "hand", Vector3.zero, Vector3.one);
            var cts1 = hand.gameObject.AddComponent<CTSHand>();
            // The hint hand moves between the first slot of the empty row (x = -455) and the pile.
            Vector3 pos1 = numPar.GetChild(order).TransformPoint(new Vector3(-455, 0, 0));
            Vector3 pos2 = ballP.position;
            cts1.Init(hand, pos1, pos2);
        }
    }

    /// <summary>
    /// Polled drag handling: a press picks a ball, holding moves it, and release either drops it
    /// into the row, returns it to the pile or snaps it back.
    /// </summary>
    public void Update()
    {
        if (canClick)
        {
            if (Input.GetMouseButton(0))
            {
                // Only the first frame of a press with nothing held does the raycast and pick.
                if (mSelect == null)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                    Transform tempTrans = null;
                    // Only layer "b"+order is tested, which holds the pile, the balls already
                    // dropped into the empty row, and that row's floor.
                    tempTrans = Physics2D.Raycast(ray.origin, ray.direction, 1000, 1 << LayerMask.NameToLayer("b" + order.ToString())).transform;
                    // The empty row's floor shares the layer, so it is excluded by name.
                    if (tempTrans != null&& tempTrans.name!="floor")
                    {
                        CTSObjCtrl cts = null;
                        mSelect = tempTrans.GetComponent<RectTransform>();
                   
                        // isTake marks the ball as held, so it is not reused as the pile's next
                        // ball below.
                        cts = mSelect.GetComponent<CTSObjCtrl>();
                        cts.isTake = true;
                        Transform par = mSelect.parent;
                        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        pos.z = 0;
                        Vector3 pos2 = par.InverseTransformPoint(pos);
                        pos2.z = 0;
                        // Pointer and ball are compared in the parent's local space, so dir is the
                        // offset from the pointer to the ball's anchored position.
                        dir=CalculatePos(pos2, mSelect);
                        mSelect.anchoredPosition3D = pos2 + dir;
                        mSelect.SetAsLastSibling();

                        // Raises the whole row or pile above its siblings so the dragged ball
                        // draws over the other rows.
                        mSelect.parent.parent.SetAsLastSibling();
                        mSelect.localScale = Vector3.one;
                        mSelect.Find("shadow").gameObject.SetActive(false);


                        if (!isdrag)
                        {
                            isdrag = true;
                            if (hand != null && hand.gameObject.activeSelf)
                            {
                                hand.gameObject.SetActive(false);
                            }
                        }
                        CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb("button_down", 1f);
                        // Taking a ball from the pile refills it: an untaken child is moved to the
                        // front or, if every child is taken, a new ball is built with the same
                        // layer, collider, controller and hidden shadow.
                        if (tempTrans.parent.name == "ballP")
                        {
                            Transform _box = tempTrans.parent;
                            Transform _b = null;
                            for (int i = 0; i < _box.childCount; i++)
                            {
                                Transform obj = _box.GetChild(i);
                                cts = obj.GetComponent<CTSObjCtrl>();
                                if (!cts.isTake)
                                {
                                    _b = obj;
                                    break;
                                }
                            }
                            if (_b == null)
                            {
                                Transform b = UguiMaker.newGameObject("ball", _box).transform;
                                UguiMaker.InitGameObj(b.gameObject, _box, "ball", Vector3.zero, Vector3.one);
                                Image img = UguiMaker.newImage(string.Empty, b, "catchthesheep_sprite", "ball", false, LoadResourcesEnum.Ab);
                                UguiMaker.InitGameObj(img.gameObject, b, "ball", Vector3.zero, Vector3.one);
                                b.gameObject.layer = LayerMask.NameToLayer("b" + order.ToString());
                                BoxCollider2D bc2d = b.gameObject.AddComponent<BoxCollider2D>();
                                bc2d.size = Vector2.one * 100;
                                bc2d.offset = Vector2.zero;
                                cts = b.gameObject.AddComponent<CTSObjCtrl>();
                                img = UguiMaker.newImage(string.Empty, b, "catchthesheep_sprite", "ball_shadow", false, LoadResourcesEnum.Ab);
                                UguiMaker.InitGameObj(img.gameObject, b, "shadow", new Vector3(0, -40, 0), Vector3.one * 0.8f);
                                img.rectTransform.SetAsFirstSibling();
                                img.gameObject.SetActive(false);
                                _b = b.transform;
                    

                              
                            }
                            else {
                                cts = _b.GetComponent<CTSObjCtrl>();
                                cts.isTake = false;
                            }
                            // Moves the refill ball to the first child slot in the pile before
                            // calling SetBoxYes on its controller.
                            _b.SetAsFirstSibling();
                            cts.SetBoxYes();

                        }









                    }
                }
                else
                {
                    // While held, the ball follows the pointer in its parent's local space plus
                    // the offset from the press.
                    Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    pos.z = 0;
                    // The drag sound plays only after a real move; a zero lastPos is treated as
                    // having no earlier sample.
                    if (pos - lastPos != Vector3.zero&&lastPos!=Vector3.zero)
                    {
                        if (!CatchTheSheepCtrl.gInstanse.mSound.IsPlayingOnly())
                        {
                            CatchTheSheepCtrl.gInstanse.mSound.PlayOnlyDefaultAb("drag",0.2f,false);
                        }
                    }
                    lastPos = pos;
                 
                    
                    Vector3 pos2 = mSelect.parent.InverseTransformPoint(pos);
                    pos2.z = 0;
                    mSelect.anchoredPosition3D = pos2+dir;


                }


            }

            // Release decides where the held ball ends up and always clears mSelect.
            if (Input.GetMouseButtonUp(0))
            {
                if (mSelect != null)
                {


                    CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb("button_up", 1f);
                    CTSObjCtrl cts = mSelect.GetComponent<CTSObjCtrl>();

                    // The ball was taken from the empty row: wherever it is released, it goes back
                    // to the pile. Every row child, including this one before it leaves, is
                    // re-laid at x = -455 + 125*i.
                    if (mSelect.parent.name == "ballPar")
                    {
                        Transform boxP = mSelect.parent;
                        for (int i = 0; i < boxP.childCount; i++)
                        {
                            Transform trans = boxP.GetChild(i);
                            trans.localPosition = new Vector3(-455 + 125 * i, 0f, 0f);
                        }
                        mSelect.SetParent(ballP);
                        mSelect.anchoredPosition3D = Vector3.zero;
                        mSelect.localScale = Vector3.one;
                        mSelect.transform.rotation = Quaternion.identity;
                        Transform shadow = mSelect.Find("shadow");
                        shadow.gameObject.SetActive(false);
                        Transform b = mSelect.Find("ball");
                        b.localScale = Vector3.one;
                        cts.isTake = false;

                    }
                    else
                    {
                       // A pile ball is dropped by casting from its own screen position against
                       // layer 12, the drop zone.
                       Vector3 screenPos= Camera.main.WorldToScreenPoint(mSelect.position);
                        screenPos.z = 0;
                      
                        Ray ray = Camera.main.ScreenPointToRay(screenPos);
                        RaycastHit2D hit2d = Physics2D.Raycast(ray.origin, ray.direction, 1000, 1 << 12) ;
                      

                        if (hit2d)
                        {
                            Transform par = hit2d.transform;
                            // The new slot is the row's count before reparenting: with 2 balls
                            // already placed, the ball lands at x = -455 + 130*2 = -195.
                            int ind = par.childCount;
                            mSelect.transform.SetParent(par);
                            mSelect.anchoredPosition3D = new Vector3(-455 + 130 * ind, 0, 0);
                            mSelect.localScale = Vector3.one;

                            Transform shadow = mSelect.Find("shadow");
                            shadow.gameObject.SetActive(true);
                            Transform b = mSelect.Find("ball");
                            b.localScale = Vector3.one*0.9f;
                        }
                        else {
                            mSelect.localScale = Vector3.one;
                            Transform shadow = mSelect.Find("shadow");
                            shadow.gameObject.SetActive(false);
                            Transform b = mSelect.Find("ball");
                            b.localScale = Vector3.one;
                            cts.backpos0 = Vector3.zero;
                            cts.CtrlBack();
                        }
                    }
                    // Clearing the selection lets the next press pick a new ball.
                    mSelect = null;
                }
            }
        }
    }


    /// <summary>
    /// Returns the ball's anchored position minus the pointer, both in the same local space; a ball
    /// at (0,0) pressed at (20,10) gives (-20,-10).
    /// </summary>
    Vector3 CalculatePos(Vector3 mousePos, RectTransform rt)
    {

        Vector3 v3 = Vector3.zero;


            v3 = rt.anchoredPosition3D  - mousePos;
        

        return v3;
    }


    /// <summary>
    /// Success sequence: star effect, voice tips for the three numbers, bouncing balls row by row,
    /// dotted circles, and then the next round or finish.
    /// </summary>
    IEnumerator CheckSuc()
    {
        if (!effect.isPlaying)
        {
            CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb("effect", 1f);
            effect.Play();
        }


        yield return new WaitForSeconds(2f);
        // Hides the button by making it fully transparent; the up handler had already stopped its
        // raycasts.
        button.color = new Color32(255, 255, 255, 0);
     

    
        List<string> numtiplist = new List<string>();
        // Restores num to the first row's number (7 - 3 = 4 in the example), so num + i names row
        // i.
        num -= 3;
        for (int i=0;i<3;i++)
        {
            numtiplist.Add((num+i).ToString()+ ApkInfo.GetTipsLastName());
        }
        numtiplist.Add("game-tips3-2-3-3"+ ApkInfo.GetTipsLastName());

        CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(numtiplist, new List<float>() { 1f, 1f, 1f, 1f},false);
        Transform bp = numPar.Find(rightNum.ToString()).Find("ballPar");
        BoxCollider2D box2d = bp.GetComponent<BoxCollider2D>();
        // Turns off the drop zone so the balls falling inside it are not caught.
        box2d.enabled = false;
        WaitForSeconds wfs = new WaitForSeconds(1);
        // Rows bounce in order of their numbers, one second apart; dropped balls get the shared
        // material and a new body, and every body is freed to fall with X frozen, so the balls
        // only hop up and down.
        for (int i = 0; i < numPar.childCount; i++)
        {
            Transform nump = numPar.Find((num + i).ToString());
            nump.SetAsLastSibling();
            nump = nump.Find("ballPar");
            CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb("jump", 1f);
            for (int j = 0; j < nump.childCount; j++)
            {
                Transform b = nump.GetChild(j);
                box2d = b.GetComponent<BoxCollider2D>();
                Transform shadow = b.Find("shadow");
                shadow.gameObject.SetActive(false);
                if (box2d.sharedMaterial == null)
                {
                    box2d.sharedMaterial = pm;
                    b.gameObject.layer = LayerMask.NameToLayer("b" + order.ToString());
                }

                box2d.enabled = true;
                Rigidbody2D rd2 = b.GetComponent<Rigidbody2D>();
                if (rd2 == null)
                {
                    rd2 = b.gameObject.AddComponent<Rigidbody2D>();
                    rd2.useAutoMass = true;
                    rd2.gravityScale = 1;
                    rd2.drag = 1f;
                    rd2.angularDrag = 1f;
                    rd2.interpolation = RigidbodyInterpolation2D.Interpolate;
                    rd2.sleepMode = RigidbodySleepMode2D.NeverSleep;
                    rd2.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
                }
                rd2.isKinematic = false;
                rd2.constraints = RigidbodyConstraints2D.FreezePositionX;
                rd2.AddForce(Vector3.up * Random.Range(0.1f, 0.18f), ForceMode2D.Impulse);

            }
            yield return wfs;
        }
        yield return new WaitForSeconds(5);
        // After the bounce, the last ball of the rows numbered num+2 and then num+1 gets another
        // impulse, one second apart.
        for (int i = numPar.childCount - 1; i >= 1; i--)
        {

            Transform child = numPar.Find((num + i).ToString()).Find("ballPar");
            int _index = child.childCount-1;
            child = child.GetChild(_index);


            box2d = child.GetComponent<BoxCollider2D>();
            if (box2d.sharedMaterial == null)
            {
                box2d.sharedMaterial = pm;
                child.gameObject.layer = LayerMask.NameToLayer("b" + order.ToString());
            }

            box2d.enabled = true;
            Rigidbody2D rd2 = child.GetComponent<Rigidbody2D>();
            if (rd2 == null)
            {
                rd2 = child.gameObject.AddComponent<Rigidbody2D>();
                rd2.useAutoMass = true;
                rd2.gravityScale = 1;
                rd2.drag = 1f;
                rd2.angularDrag = 1f;
                rd2.interpolation = RigidbodyInterpolation2D.Interpolate;
                rd2.sleepMode = RigidbodySleepMode2D.NeverSleep;
                rd2.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
            }
            rd2.isKinematic = false;
            rd2.constraints = RigidbodyConstraints2D.FreezePositionX;
            rd2.AddForce(Vector3.up * Random.Range(0.1f, 0.18f), ForceMode2D.Impulse);

            yield return wfs;
        }
        yield return new WaitForSeconds(2);
        // Rows num+1 and then num get a dotted circle in the next free slot; row "4" with 4 balls
        // gets it at x = -455 + 520 = 65.
        for (int i = numPar.childCount - 2; i >= 0; i--)
        {
            Transform nump = numPar.Find((num + i).ToString()).Find("ballPar");
            
            int _count = nump.childCount;
            Image img = UguiMaker.newImage(string.Empty, nump.parent, "catchthesheep_sprite", "dotcircle", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, nump.parent, "dotcircle", new Vector3(-455 + 130 * _count, 0f, 0f), Vector3.one * 0.9f);

            img.gameObject.AddComponent<CTSDraw>();
            yield return wfs;


        }
        yield return wfs;
        // Post-increment: the first win (playTimes 0 to 1) rebuilds the scene, and the second win
        // finishes.
        if (playTimes++ < 1)
        {
            // Destroys every child except child 0, the background Init created, so Init builds a
            // fresh set of rows.
            for (int i = 1; i < this.transform.childCount; i++)
            {

                Destroy(this.transform.GetChild(i).gameObject);
            }
            yield return new WaitForSeconds(0.1f);
            Init();
        }
        else
        {
            StartCoroutine(Success());
        }
       
       


   }


    /// <summary>
    /// Failure sequence: blocks input, plays the voice tip with the target number, knocks the empty
    /// row's balls to the right, then returns them all to the pile.
    /// </summary>
    IEnumerator ChecFail()
    {

        canClick = false;
        button.raycastTarget = false;

        Transform bp = numPar.Find(rightNum.ToString()).Find("ballPar");

        BoxCollider2D box2d = bp.GetComponent<BoxCollider2D>();
        // Disabled drop zone so the balls pushed out are not caught while they move.
        box2d.enabled = false;
        WaitForSeconds wf = new WaitForSeconds(0.12f);
        Transform child = null;
        Rigidbody2D rd2 = null;
        // Jump sound only when there are balls to knock away; an empty row just plays the voice
        // tip.
        if (bp.childCount > 0)
        {
            CatchTheSheepCtrl.gInstanse.mSound.PlayShortDefaultAb("jump", 1f);
        }
        if (ApkInfo.IsChinese())
        {
            CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { "错啦数字", bp.parent.name, "后面应该要填", bp.parent.name, "个球" }, new List<float>() { 1f, 1f, 1f, 1f, 1f },false);
        }
        else
        {
            CatchTheSheepCtrl.gInstanse.mSound.PlayTipListDefaultAb(new List<string>() { "错啦你应该要填_en", bp.parent.name+ ApkInfo.GetTipsLastName(), "球在这个数字后面_en", bp.parent.name+ ApkInfo.GetTipsLastName() }, new List<float>() { 1f, 1f, 1f, 1f, 1f },false);
        }
      
        // Balls are pushed from the last to the first, 0.12 s apart; with no X freeze they slide
        // right.
        for (int i = bp.childCount-1; i >=0; i--)
        {
            child = bp.GetChild(i);
            box2d = child.GetComponent<BoxCollider2D>();
            if (box2d.sharedMaterial == null)
            {
                box2d.sharedMaterial = pm;
                child.gameObject.layer = LayerMask.NameToLayer("b" + order.ToString());
            }
            rd2= child.GetComponent<Rigidbody2D>();
            if (rd2 == null)
            {
                rd2 = child.gameObject.AddComponent<Rigidbody2D>();
                rd2.useAutoMass = true;
                rd2.gravityScale = 1;
                rd2.drag = 1f;
                rd2.angularDrag = 1f;
                rd2.interpolation = RigidbodyInterpolation2D.Interpolate;
                rd2.sleepMode = RigidbodySleepMode2D.NeverSleep;
                rd2.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
            }
            rd2.isKinematic = false;
            rd2.AddForce(Vector3.right *0.7f, ForceMode2D.Impulse);

            yield return wf;

        }
        yield return new WaitForSeconds(1);

        // After one second, every ball is stopped, reset and moved back to the pile, which empties
        // the row for another try.
        for (int i = bp.childCount - 1; i >= 0; i--)
        {
            child = bp.GetChild(i);
            child.rotation = Quaternion.identity;
            rd2 = child.GetComponent<Rigidbody2D>();
            rd2.isKinematic = true;
            rd2.velocity = Vector2.zero;
            rd2.angularVelocity = 0f;
            child.SetParent(ballP);
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.one;

     
            Transform shadow = child.Find("shadow");
            shadow.gameObject.SetActive(false);
            Transform b = child.Find("ball");
            b.localScale = Vector3.one;
            CTSObjCtrl cts = child.GetComponent<CTSObjCtrl>();
            cts.isTake = false;
        }
        // Turns the drop zone, dragging and the button back on so the player can retry.
        box2d = bp.GetComponent<BoxCollider2D>();
        box2d.enabled = true;
        canClick = true;
        button.raycastTarget = true;
    }
    

    /// <summary>
    /// Reports completion to the controller after a short delay.
    /// </summary>
    IEnumerator Success()
    {
        yield return new WaitForSeconds(0.1f);
        CatchTheSheepCtrl.gInstanse.CallBackFinish1();
    }

}
