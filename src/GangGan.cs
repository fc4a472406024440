/*
 * Runs a two-sided seesaw board. setInit builds the board image, a hidden demo image and two
 * containers, contain1 for the left side and contain2 for the right, and it must run before
 * animals are placed. setLeft and setRight reparent an animal into a container, add its mNum to
 * mNum1 or mNum2, and tween it into a slot; slots are 70 units apart. drogleft and drogRight only
 * subtract the weight. playSuc and playErr play the success or failure clip on every animal on
 * both sides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GangGan : MonoBehaviour {

    /// <summary>
    /// Bundles an animal with its target slot, because the string form of StartCoroutine passes a
    /// single argument.
    /// </summary>
    public class SeesawData
    {
        public SeesawData(AnimalSeesawSpine _spine, Vector3 _pos)
        {
            this.spine = _spine;
            this.pos = _pos;
        }

        public AnimalSeesawSpine spine { get; set; }
        public Vector3 pos { get; set; }
    }
    public int mNum1;
    public int mNum2;
    /// <summary>
    /// Left slots step rightward from startPosleft, and right slots step leftward from startPos.
    /// </summary>
    Vector3 startPosleft = new Vector3(-354, -9, 0);
    Vector3 startPos = new Vector3(354, 6, 0);

    private GameObject contain1 { get; set; }
    private GameObject contain2 { get; set; }

    public int numLfet { get; set; }
    public int numRight { get; set; }
    
	void Start () {
       
	}

	
	void Update () {
	
	}

    private RawImage bg { get; set; }
    private RawImage demo { get; set; }

    public void setInit()
    {
        if (null == bg)
        {
            bg = UguiMaker.newRawImage("ganggan", this.transform, "animalseesaw_texture", "ganggan", true);
        }

        // Calling setInit again discards both sides and their animals, and resets mNum1
        // and mNum2. Each call also makes another demo image without removing the previous one.
        this.mNum1 = 0;
        this.mNum2 = 0;
        if (null != contain1)
        {
            GameObject.Destroy(contain1);
        }
        if (null != contain2)
        {
            GameObject.Destroy(contain2);
        }

        var demo_texture_name = "demo_1";
        demo = UguiMaker.newRawImage("demo", this.transform, "animalseesaw_texture", demo_texture_name, true);
        demo.transform.localPosition = new Vector3(236, 17, 0);
        demo.enabled = false;

        contain1 = UguiMaker.newGameObject("contain1", this.transform);
        contain2 = UguiMaker.newGameObject("contain2", this.transform);

        
    }


    /// <summary>
    /// Each pass has five half-second waits: off, on, off, on, then a wait that joins the first
    /// wait of the next pass. The image therefore stays visible for 1 s between passes.
    /// </summary>
    IEnumerator TPlayDemo()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            this.demo.enabled = false;
            yield return new WaitForSeconds(0.5f);
            this.demo.enabled = true;
            yield return new WaitForSeconds(0.5f);
            this.demo.enabled = false;
            yield return new WaitForSeconds(0.5f);
            this.demo.enabled = true;
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void playDemo()
    {
        StartCoroutine("TPlayDemo");
    }
    public void closeDemo()
    {
        // Stops only the name-started blink and leaves the demo hidden.
        StopCoroutine("TPlayDemo");
        this.demo.enabled = false;
    }

    public void setLeft(AnimalSeesawSpine _spine)
    {
        this.mNum1 += _spine.mNum;
        // Assigning parent keeps the world position, so the tween starts from where the animal
        // already is on screen.
        _spine.transform.parent = contain1.transform;
        _spine.transform.localEulerAngles = Vector3.zero;
   
        // Counted after reparenting, so the new animal is included. The first animal gets index 0
        // at (-354, -9), and the third gets index 2 at (-214, -9).
        var index = contain1.transform.childCount - 1;
        var posEnd = startPosleft + new Vector3(index * 70, 0, 0);
        StartCoroutine("TsetSpinePos", new SeesawData(_spine, posEnd));
            
    }

    public void setRight(AnimalSeesawSpine _spine)
    {
        this.mNum2 += _spine.mNum;
        _spine.transform.parent = contain2.transform;
        _spine.transform.localEulerAngles = Vector3.zero;
  
        var index = contain2.transform.childCount - 1;
        // The right side steps leftward: index 1 lands at (284, 6).
        var posEnd = startPos + new Vector3(-index * 70, 0, 0);

        StartCoroutine("TsetSpinePos", new SeesawData(_spine, posEnd));
    }

    public void playSuc()
    {
        var count = contain1.transform.childCount;
        for (var i = 0; i < count; i++)
        {
            var spine = contain1.transform.GetChild(i).gameObject.GetComponent<AnimalSeesawSpine>();
            spine.PlaySuc();
        }
        count = contain2.transform.childCount;
        for (var i = 0; i < count; i++)
        {
            var spine = contain2.transform.GetChild(i).gameObject.GetComponent<AnimalSeesawSpine>();
            spine.PlaySuc();
        }
    }

    public void playErr()
    {
        var count = contain1.transform.childCount;
        for (var i = 0; i < count; i++)
        {
            var spine = contain1.transform.GetChild(i).gameObject.GetComponent<AnimalSeesawSpine>();
            spine.PlayErr();
        }
        count = contain2.transform.childCount;
        for (var i = 0; i < count; i++)
        {
            var spine = contain2.transform.GetChild(i).gameObject.GetComponent<AnimalSeesawSpine>();
            spine.PlayErr();
        }
	}

    /// <summary>
    /// 重新调整右侧位置
    /// </summary>
    public void resetAnimalPos()
    {
        
        {
            // Recomputes right-side slots in child order without a tween, closing gaps left by
            // removed animals. The left side is not repositioned.
            var hehe = contain2;
            var resetPos = startPos;
            var dir = -1;
            var count = hehe.transform.childCount;
            for (var j = 0; j < count; j++)
            {
                var spine = hehe.transform.GetChild(j).gameObject.GetComponent<AnimalSeesawSpine>();
                spine.transform.localPosition = resetPos + new Vector3(dir * j * 70, 0, 0);
            }
        }
    }

	public void drogRight(AnimalSeesawSpine _spine)
    {
        // Only subtracts the weight. The animal stays a child of contain2, so it still counts
        // toward slot indices until it is moved.
        this.mNum2 -= _spine.mNum;
       
    }

	public void drogleft(AnimalSeesawSpine _spine) {
        this.mNum1 -= _spine.mNum;
    }


    IEnumerator TsetSpinePos(SeesawData data)
    {
        Vector3 pos1 = data.spine.transform.localPosition;
        Vector3 pos2 = data.pos;
        // About ten steps of 0.1, each waiting at least 0.01 s and one frame.
        for (var j = 0f; j < 1; j += 0.1f)
        {
            data.spine.transform.localPosition = Vector3.Lerp(pos1, pos2, j);
            yield return new WaitForSeconds(0.01f);
        }
        data.spine.transform.localPosition = pos2;
        data.spine.transform.localPosition = data.pos;
        // Re-enables the animal's collider now that it sits in its slot.
        data.spine.openBox();
    }

    private AnimalSeesawSpine getSpine(string _prefab, Transform _parent, float _scale)
    {
        // Order matters here. setData finds the skeletons, SetSpineName fills the clip names, and
        // only then can PlayIdle look up Idle. The animal starts at y = -1000 with a uniform scale
        // of _scale.
        var spine = ResManager.GetPrefab("animalseesaw_prefab", _prefab).AddComponent<AnimalSeesawSpine>();
        UguiMaker.InitGameObj(spine.gameObject, _parent, _prefab, new Vector3(0, -1000f, 0f), Vector3.one * _scale);
        spine.setData(_prefab);
        spine.SetSpineName();
        spine.PlayIdle();
        return spine;
    }

}
