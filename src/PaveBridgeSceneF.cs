/*
 * Level one of the game. Init builds the background, lotus and chosen bridge image. TInit then
 * adds the Bridge lamps, a row of shape pits that fly in, a shared button panel and a hint hand,
 * and only then allows input. Update raycasts clicks: layer-10 hits are pits, which move or toggle
 * the button panel, and layer-11 hits are shape buttons, which call PavingShape to lay a thick
 * shape into the pit. PavingFinish acts only once every pit holds its "_pave" child. It then dims
 * the screen, adds effects, blocks input and makes the bridge lamps blink.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PaveBridgeSceneF : MonoBehaviour {

    RawImage bg
    {
        get;
        set;
    }

    GameObject buttonP{
        get;
        set;
    }

    Transform hand{
        get;
        set;
    }
    public void Init (int bridge_index = 0) {

        // The images are built once per instance, but TInit runs on every Init call.
        if (bg == null)
        {
            this.bg = UguiMaker.newRawImage("bg", this.transform, "pavebridge_texture", "bg", false);
            UguiMaker.InitGameObj(bg.gameObject, this.transform, "bg", Vector3.zero, Vector3.one);
            RawImage rl = UguiMaker.newRawImage("lotus", bg.transform, "pavebridge_texture", "lotus", false);
            UguiMaker.InitGameObj(rl.gameObject, bg.transform, "lotus", new Vector3(0f, -270f, 0f), Vector3.one);
            RawImage rb = UguiMaker.newRawImage("br" + bridge_index, bg.transform, "pavebridge_texture", "br" + bridge_index, false);
            UguiMaker.InitGameObj(rb.gameObject, bg.transform, "br" + bridge_index, new Vector3(0f, 0f, 0f), Vector3.one);
        }
		StartCoroutine (TInit ());
    }

    IEnumerator TInit(){
        
        yield return new WaitForSeconds (0.1f);
        // Lotus is child 0 and the bridge image child 1 of bg. The new object is named like
        // "br3_B" so that Bridge.InitLight can read the prefix.
        Transform br = this.transform.Find("bg").GetChild(1);
        GameObject _br = UguiMaker.newGameObject(br.name + "_B", br);
        Bridge bridge = _br.AddComponent<Bridge>();
        PaveBridgeCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips3-4-3-5" + ApkInfo.GetTipsLastName(), 1f, true);

        GameObject paveParent = UguiMaker.newGameObject("paveShapeParent", this.transform);
        // PavingFinish looks this object up by the name "paveParent" passed here.
        UguiMaker.InitGameObj(paveParent, this.transform, "paveParent", new Vector3(0f, 120f, 0f), Vector3.one);
        List<string> shapes = new List<string>() {
			"circle",
			"square",
			"rectangle",
			"triangle"
		};

        int shapeNumber = 0;
        string _shape = string.Empty;
        int _ran = 0;
        // With shapeNumber at 0 this loop adds nothing, so the list keeps its four distinct
        // shapes.
        for (int i = 0; i < shapeNumber; i++)
        {
            _ran = Random.Range(101, 1201) % 4;
            _shape = shapes[_ran];
            shapes.Add(_shape);
        }
        shapes = Common.BreakRank(shapes);


        Vector3 initPos = Vector3.zero;
        initPos.y -= 10f;
        float deltaX = 1280f / shapes.Count;
        // With 4 shapes, deltaX = 320 and initX = -(2 - 1) * 320 - 10 = -330.
        float initX = -(shapes.Count / 2f - 1) * deltaX - 10;

        WaitForSeconds wfs = new WaitForSeconds(0.5f);
        Vector3 _init = new Vector3(-800f, 100f, 0f);
        for (int i = 0; i < shapes.Count; i++)
        {
            // Continuing the example, x = -330 + 320 * (i - 0.5) gives -490, -170, 150 and 470.
            initPos.x = initX + deltaX * (i - 1 + 0.5f);
            _shape = shapes[i];
			Image _img = UguiMaker.newImage(shapes[i] + "_pit",paveParent.transform, "pavebridge_sprite", shapes[i] + "_pit", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj (_img.gameObject, paveParent.transform, shapes[i] + "_pit", initPos, Vector3.one * 0.8f);
            PBShape pb = _img.gameObject.AddComponent<PBShape>();
            // Each pit flies from (-800, 100) to its slot and settles at scale 0.8; the 0.5 s wait
            // staggers the arrivals.
            pb.Init(initPos, _init , 0.8f);
			// Update treats layer 10 as a click on a pit.
			_img.gameObject.layer = 10;
            
			GameObject surLight = UguiMaker.newGameObject (shapes [i] + "_lights", _img.transform);
			UguiMaker.InitGameObj (surLight, _img.transform, shapes [i] + "_lights", Vector3.zero, Vector3.one * 0.8f);
            SurroundLight sl = surLight.AddComponent<SurroundLight>();
            sl.Init();
			// The surrounding light is built but stays hidden.
			surLight.SetActive (false);

            yield return wfs;
        }

        buttonP = UguiMaker.newGameObject("button_Parent", paveParent.transform);
		buttonP = UguiMaker.InitGameObj (buttonP, paveParent.transform, "button_Parent", Vector3.zero, Vector3.zero);
        ShapeButtonCtrl sbc = buttonP.AddComponent<ShapeButtonCtrl>();
        sbc.Init();

        yield return new WaitForSeconds(0.2f);
        hand = UguiMaker.newGameObject("hand", transform).transform;
        UguiMaker.InitGameObj(hand.gameObject, transform, "hand", Vector3.zero, Vector3.one);
        Image img_hand = UguiMaker.newImage("handImg", hand.transform, "public", "hand_up0", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(img_hand.gameObject, hand.transform, "hand", Vector3.zero, Vector3.one);
        Sprite down = ResManager.GetSprite("public", "hand_down0", LoadResourcesEnum.Ab);
        Sprite up = ResManager.GetSprite("public", "hand_up0", LoadResourcesEnum.Ab);
        CTSHand sph = hand.gameObject.AddComponent<CTSHand>();
        // The hint hand is placed over the first pit. Its world position is converted into this
        // object's local space, z is cleared, and the hand is nudged by (25, -10).
        Vector3 initpos = paveParent.transform.GetChild(0).position;
        initPos = this.transform.InverseTransformPoint(initpos);
        initPos.z = 0;
        initPos += new Vector3(25, -10, 0);
        hand.localPosition = initPos;
        sph.CtrlPlay(img_hand, down, up);

        // Clicks are handled only after everything above exists.
        canSelect = true;
    }


    bool canSelect;

    public void Update()
    {
        if (!canSelect)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Physics.Raycast needs 3D colliders, so a pit responds only after its fly-in has
            // added its BoxCollider.
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(r, out hit))
            {
                // The first click that hits anything hides the hint hand for good.
                if (hand != null && hand.gameObject.activeSelf)
                {
                    hand.gameObject.SetActive(false);
                }
                Transform tr = hit.transform;
                
                if (tr.gameObject.layer == 10)
                {
					// Find checks only direct children of this object. When it returns null, the
					// panel is hidden, reparented under the clicked pit and shown again.
					Transform bp = this.transform.Find ("button_Parent");
					if (bp == null) {
						this.buttonP.SetActive (false);
						this.buttonP.transform.SetParent (tr);
						this.buttonP.SetActive (true);
					} else {
						if (!buttonP.activeSelf) {
							this.buttonP.SetActive (true);
						} else {
							this.buttonP.SetActive (false);
						}
					}
                    PaveBridgeCtrl.gInstanse.mSound.PlayTipDefaultAb("shapePitClick", 1f, false);
                }
                else if (tr.gameObject.layer == 11)
                {
                    PaveBridgeCtrl.gInstanse.mSound.PlayTipDefaultAb("shapeSelect", 1f, false);
                    PavingShape(tr);
                }
            }
        }
    }

    void PavingShape(Transform _temp)
    {
        // A button sits under button_Parent, which sits under the pit. Disabling the pit's
        // collider stops further clicks on that pit.
        Transform shape = _temp.parent.parent;
        BoxCollider bc = shape.GetComponent<BoxCollider>();
        bc.enabled = false;
		Transform _canSelect = _temp.parent;
		_canSelect.gameObject.SetActive (false);
        // The part after the first underscore names the shape. A name with no underscore makes [1]
        // throw IndexOutOfRangeException.
        string nameT = _temp.name.Split(new char[] { '_' })[1];
        string shapeName = shape.name.Split('_')[0];
		// An image left by earlier paving of this pit is shown again; otherwise a thick shape
		// image is created and flown in.
		Transform paveShape = shape.Find(nameT);

		if (paveShape == null)
		{
			Image img = UguiMaker.newImage(nameT, shape, "pavebridge_sprite", nameT + "_thick" , false , LoadResourcesEnum.Ab);
			img.SetNativeSize();
			PaveShapeFlyEnter sb = img.gameObject.AddComponent<PaveShapeFlyEnter>();
			sb.Init();
		}
		else
		{
			paveShape.gameObject.SetActive (true);
        }

    }

    public void PavingFinish()
    {
        Transform paveShape = this.transform.Find("paveParent");
        Transform _t = null;
        string tname = string.Empty;
        // This returns as soon as any pit lacks a child named its own name plus "_pave", so
        // nothing below runs until every pit is paved.
        for (int i = 0; i < paveShape.childCount; i++)
        {
            _t = paveShape.GetChild(i);
            tname = _t.name + "_pave";
            Transform t = _t.Find(tname);
            if (t == null)
            {
                return;
            }
        }

		Image img = UguiMaker.newImage ("mask", this.transform, "pavebridge_sprite", "white", false , LoadResourcesEnum.Ab);
		UguiMaker.InitGameObj (img.gameObject, this.transform, "mask", Vector3.zero, Vector3.one);
		img.rectTransform.sizeDelta = new Vector2 (1734f, 960f);
		// Black at alpha 136 of 255 dims the scene by about half.
		img.color = new Color32 (0, 0, 0, 136);

		for (int i = 0; i < 6; i++) {
			GameObject go = ResManager.GetPrefab ("effect_yinghuochong", "effect_yinghuochong");
			// Six effects are stacked vertically at y = -395, -295, …, 105.
			go = UguiMaker.InitGameObj (go, img.transform, "effect", new Vector3 (0f, -395 + i * 100f), Vector3.one);
		}
        // Input is blocked so no clicks happen during the finish.
        canSelect = false;

        Transform bg = this.transform.Find("bg");
        Bridge bridge = bg.GetComponentInChildren<Bridge>();
        // The lamps blink, and then Bridge reports the finish to PaveBridgeCtrl.
        bridge.LightShineCtrl();
    }

    
}
