/*
 * Runs a drag-and-drop puzzle where shape pieces are dropped onto matching pits to pave a bridge.
 * Init builds the background once, then TInit spawns shuffled pits on layer 10 and pieces on layer
 * 11, adds a pointer-hand demo and opens input through canSelect. Update picks a piece with a
 * layer-11 raycast, drags it, and on release raycasts layer 10 to judge the drop. A match calls
 * CallBack, which lights that pit and, once every pit holds a pave, shows the finale and closes
 * input.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;


public class PaveBridgeSceneS : MonoBehaviour
{
    private RawImage bg { get; set; }

    //登場する手手
    private Image hand { get; set; }

    private GameObject buttonP { get; set; }
    
    //選択された形
    private Transform mSelect { get; set; }

    //前の位置
    private Vector3 lastPos { get; set; }

    //最初の本体の大きさ
    private Vector3 initScale { get; set; }

    //下の四角
    private GameObject bottomShapeParent { get; set; }


    /// <summary>
    /// Stays false until TInit has built pits, pieces and the hand, and is cleared when the bridge
    /// is finished; Update ignores all input while it is false.
    /// </summary>
    private bool canSelect = false;

    /// <summary>
    /// The background, lotus and bridge are created only while bg is null, so later calls only
    /// rerun TInit; bridge_index picks which bridge sprite is loaded.
    /// </summary>
    public void Init(int bridge_index = 0)
    {
        if (bg == null)
        {
            bg = UguiMaker.newRawImage("bg", transform, "pavebridge_texture", "bg");
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);

            RawImage lotus = UguiMaker.newRawImage("lotus", bg.transform, "pavebridge_texture", "lotus");
            UguiMaker.InitGameObj(lotus.gameObject, bg.transform, "lotus", new Vector3(0f, -270f), Vector3.one);
            Vector2 size = lotus.rectTransform.sizeDelta;
            lotus.rectTransform.sizeDelta = size;

            RawImage bridge = UguiMaker.newRawImage("br" + bridge_index.ToString(), bg.transform, "pavebridge_texture", "br" + bridge_index.ToString());
            UguiMaker.InitGameObj(bridge.gameObject, bg.transform, "br" + bridge_index.ToString(), new Vector3(0f, 0f, 0f), Vector3.one);
            size = bridge.rectTransform.sizeDelta;
            bridge.rectTransform.sizeDelta = size;
        }

        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        yield return new WaitForSeconds(0.1f);
        // Child 1 of bg is the bridge image, because Init adds the lotus first and the bridge
        // second; the Bridge component goes on a new child of it.
        Transform br = transform.Find("bg").GetChild(1);
        GameObject _br = UguiMaker.newGameObject(br.name+ "_B", br);
        Bridge bridge = _br.AddComponent<Bridge>();

        //tip1
        //効果音再生
        PaveBridgeCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-3-6" + ApkInfo.GetTipsLastName(), 1f, true);

        //シェープの親
        GameObject paveParent = UguiMaker.newGameObject("paveShapeParent", transform);
        UguiMaker.InitGameObj(paveParent, transform, "paveParent", new Vector3(0f, 120), Vector3.one);

        //select
        List<string> shapes = new List<string>{ "square","circle","triangle","rectangle"};

        //間違ったシェープの数
        int shapeNumber = 0;

        //シェープの名前
        string _shape = string.Empty;

        //ランダムで作りたい形を抽選
        int _ran = 0;
        for (int k = 0; k < shapeNumber; k++)
        {
            //0123
            _ran = (UnityEngine.Random.Range(101, 1201) ) % 4;
            _shape = shapes[_ran];
            shapes.Add(_shape);
        }

        //順番をシャッフル
        shapes = Common.BreakRank(shapes);

        Vector3 initPos = Vector3.zero;

        float deltaX = 1280 / (float)shapes.Count;

        float initX = -(shapes.Count / 2.0f - 1.0f) * deltaX;

        WaitForSeconds wfs = new WaitForSeconds(0.5f);
        Vector3 _init = new Vector3(-800, 100);
        for (int k = 0; k < shapes.Count; k++)
        {
            // Pits spread over a 1280-wide band: with four shapes deltaX is 320 and initX is -320,
            // so x = -320 + 320·(k - 0.5) gives -480, -160, 160 and 480 for k = 0..3.
            initPos.x = initX + deltaX * (k -1 + 0.5f);
            _shape = shapes[k];


            Image _img = UguiMaker.newImage(shapes[k] + "_pit", paveParent.transform, "pavebridge_sprite", shapes[k] + "_pit");
            UguiMaker.InitGameObj(_img.gameObject, paveParent.transform, shapes[k] + "_pit", initPos, Vector3.one * 0.8f);
            PBShape pb = _img.gameObject.AddComponent<PBShape>();

            pb.Init(initPos, _init, 0.8f);
            // Layer 10 marks drop targets; the release raycast in Update uses mask 1 << 10, so
            // only pits can receive a piece.
            _img.gameObject.layer = 10;

            //周りのライト
            GameObject surLight = UguiMaker.newGameObject(shapes[k] + "_lights", _img.transform);
            UguiMaker.InitGameObj(surLight,  _img.transform, shapes[k] + "_lights", Vector3.zero, Vector3.one*0.8f);
            SurroundLight sl = surLight.AddComponent<SurroundLight>();
            sl.Init();
            surLight.SetActive(false);

            yield return wfs;
        }
        

        //下に置いておく用
        GameObject bottomShapeParent = UguiMaker.newGameObject("bottom", transform);
        UguiMaker.InitGameObj(bottomShapeParent, transform, "bottom", Vector3.zero, Vector3.one);

        //下の本体を初期化
        initPos = Vector3.zero;
        // Piece slots are shuffled apart from the pits, so the order along the bottom is drawn
        // independently; posList needs at least as many entries as shapes.
        List<Vector3> posList = new List<Vector3>{new Vector3(-470f, -250f),new Vector3(-146, -286), new Vector3(161, -271), new Vector3(440,-271) };

        //下の本体用の初期位置
        _init = new Vector3(-800f, -400f);
        posList = Common.BreakRank(posList);
        for (int k = 0; k < shapes.Count; k++)
        {
            _shape = shapes[k];

            //  pit
            Image _img = UguiMaker.newImage(shapes[k] + "_pit", bottomShapeParent.transform, "pavebridge_sprite", shapes[k] + "_thick");
            UguiMaker.InitGameObj(_img.gameObject, bottomShapeParent.transform, shapes[k] + "_pit", posList[k], Vector3.one);
            PBShape pb = _img.gameObject.AddComponent<PBShape>();
            pb.Init(posList[k], _init, 0.8f);

            // Layer 11 marks draggable pieces, the only layer the press raycast (1 << 11) can
            // pick.
            _img.gameObject.layer = 11;
            yield return wfs;
        }

        yield return new WaitForSeconds(1f);

        hand = UguiMaker.newImage("hand", transform, "public", "hand");
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        hand.rectTransform.pivot = new Vector2(0f, 1f);

        //haedを設定
        CTSHand sph = hand.gameObject.AddComponent<CTSHand>();

        //最初の動き-------

        //target
        Transform _ani = paveParent.transform.GetChild(0);
        // The hand demo runs from the piece named like the first pit to that pit; both world
        // positions are converted into this object's local space with z cleared.
        Vector3 postar = _ani.position;
        postar = transform.InverseTransformPoint(postar);
        postar.z = 0f;

        //ini
        Vector3 posinit = bottomShapeParent.transform.Find(_ani.name).position;
        posinit = transform.InverseTransformPoint(posinit);
        posinit.z = 0f;

        Vector3 initp = posinit;
        Vector3 targetp = postar;

        sph.InitGes(hand, targetp, initp);


        //選択可能
        canSelect = true;
    }


    public void Update()
    {
        if (!canSelect)
        {
            return;
        }

        //マウスを押す
        if (Input.GetMouseButton(0))
        {
            // A new pick happens only while nothing is held; once mSelect is set, later frames
            // with the button down take the drag branch.
            if (mSelect == null)
            {
                //クリックした場所からレイを発射
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                //レイが何かに当たる
                if (Physics.Raycast(ray, out hit, 1000f, 1 << 11))
                {
                    //当たった物を保存
                    Transform _select = hit.transform;

                    //当たった物を選択状態に
                    mSelect = _select;

                    //選択状態の親
                    Transform _parent = _select.parent;

                    //クリック時のマウスのスクリーン座標
                    Vector3 ms = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    ms.z = 0f;
                    // The mouse world point is converted into the parent's space so the piece
                    // jumps under the cursor at once.
                    Vector3 mParent = _parent.InverseTransformPoint(ms);
                    mParent.z = 0f;

                    //位置を戻す
                    mSelect.transform.localPosition = mParent;

                    // Held pieces grow to 1.2 and move to the last sibling so they draw above the
                    // others; release restores scale one.
                    mSelect.transform.localScale = Vector3.one * 1.2f;

                    mSelect.SetAsLastSibling();

                    if (hand != null && hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(false);
                    }

                }
            }
            else
            {
                //クリック時のマウスのスクリーン座標
                Vector3 ms = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                ms.z = 0f;
                
                // The drag sound plays only when the pointer moved since the previous frame, a
                // previous point exists and the sound is not already playing; lastPos starting at
                // zero skips the first drag frame.
                if (ms - lastPos != Vector3.zero && lastPos != Vector3.zero)
                {
                    //再生していなければ
                    if (!PaveBridgeCtrl.gInstanse.mSound.IsPlayingOnly())
                    {
                        PaveBridgeCtrl.gInstanse.mSound.PlayOnlyDefaultAb("drag", 0.2f);
                    }
                }

                lastPos = ms;

                //選択状態の親
                Transform _parent = mSelect.parent;

                //クリック時のマウスのスクリーン座標
                Vector3 mParent = _parent.InverseTransformPoint(ms);
                mParent.z = 0f;


                //位置を戻す
                mSelect.transform.localPosition = mParent;

            }
        }

        // Release is handled even with nothing held; mSelect is cleared at the end in every case
        // so the next press starts a fresh pick.
        if (Input.GetMouseButtonUp(0))
        {
            //置けるかどうか
            if (mSelect != null)
            {
                //置けなかった時大きさを戻す
                mSelect.transform.localScale = Vector3.one;

                //クリックした場所からレイを発射
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                //レイが何かに当たる
                if (Physics.Raycast(ray, out hit,1000f,1<<10))
                {
                    //当たった物を保存
                    Transform _select = hit.transform;

                    // The piece is reparented and centred on the hit pit before the match is
                    // judged, so a wrong piece is already on that pit when Shake starts.
                    mSelect.SetParent(_select);
                    mSelect.localPosition = Vector3.zero;

                    //選択した形が間違っていたら
                    if (mSelect.name.Split('_')[0] != _select.name.Split('_')[0])
                    {
                        PBShape pb = mSelect.GetComponent<PBShape>();
                        pb.StartCoroutine(pb.Shake());

                        GlobalParam.AddQuesError();
                    }
                    //合ってたら
                    else
                    {
                        // A correct drop adds a '<shape>_pave' image in the pit, scaled 0.98 (0.97
                        // for squares), hides the piece and disables the pit's BoxCollider so
                        // later raycasts miss this pit.
                        string _pave = mSelect.name.Split('_')[0]+ "_pave";
                        Image _img = UguiMaker.newImage(_pave, _select, "pavebridge_sprite", _pave, true);
                        Vector3 scale = Vector3.one * 0.98f;
                        if (_pave.Split('_')[0] == "square")
                        {
                            scale = Vector3.one * 0.97f;
                        }

                        UguiMaker.InitGameObj(_img.gameObject, _select, _pave, Vector3.zero, scale);

                        //選択したオブジェクトを非表示
                        mSelect.gameObject.SetActive(false);

                        //当たった物のコライダーを切る
                        BoxCollider _box = _select.GetComponent<BoxCollider>();
                        _box.enabled = false;

                        //あたりならコールバック
                        CallBack(_img.transform);

                        //true
                        GlobalParam.AddQuesCorrect();
                    }
                }
                else
                {
                    PBShape pb = mSelect.GetComponent<PBShape>();
                    pb.StartCoroutine(pb.BackPos());
                }
            }

            mSelect = null;
        }
    }

    /// <summary>
    /// Runs after each correct drop with the new pave image: lights the pit holding it, plays that
    /// shape's tip, then checks all pits; only when every pit is paved does it add the mask and
    /// effects, close input and light the bridge.
    /// </summary>
    void CallBack(Transform t)
    {
        //効果音再生
        PaveBridgeCtrl.gInstanse.mSound.PlayShortDefaultAb( "setok");

        Transform _parent = t.parent;
        string _lightName = _parent.name.Split('_')[0] + "_lights";
        Transform lightParent = _parent.Find(_lightName);
        lightParent.gameObject.SetActive(true);

        SurroundLight _sl = lightParent.GetComponent<SurroundLight>();
        _sl.LightShineCtrl();

        Transform paveP = transform.Find("paveParent");

        //効果音再生
        PaveBridgeCtrl.gInstanse.mSound.PlayTipDefaultAb(t.name.Split('_')[0] + ApkInfo.GetTipsLastName());

        // Any pit without its '<shape>_pave' child returns here, so the finale below runs only on
        // the drop that fills the last pit.
        for (int t1 = 0; t1 < paveP.childCount; t1++)
        {
            Transform tr = paveP.GetChild(t1);
            //名前の統一
            string _p = tr.name.Split('_')[0];
            _p += "_pave";

            tr = tr.Find(_p);
            if (tr == null)
            {
                //置かれたシェープが無かった
                //流れを止める
                return;
            }
        }

        //マスク
        Image mask = UguiMaker.newImage("mask", transform, "pavebridge_sprite", "white");
        UguiMaker.InitGameObj(mask.gameObject, transform, "mask", Vector3.zero, Vector3.one);
        // A 1734 × 960 black overlay at alpha 136 of 255, about 53 %, dims the scene behind the
        // effects.
        mask.rectTransform.sizeDelta = new Vector2(1734, 960);
        mask.color = new Color32(000, 000, 000, 136);

        // Five effects stack up the mask at y = -395, -295, -195, -95 and 5.
        for (int kk = 0; kk < 5; kk++)
        {
            //エフェクトを出す
            GameObject effect = ResManager.GetPrefab("effect_yinghuochong","effect_yinghuochong");
            effect = UguiMaker.InitGameObj(effect, mask.transform, "effect", new Vector3(0f, -395 + kk * 100), Vector3.one);
        }


        //終了
        canSelect = false;
        Transform br = transform.Find("bg");
        Bridge _b = br.GetComponentInChildren<Bridge>();
        _b.LightShineCtrl();
    }

}
