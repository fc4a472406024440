/*
 * Runs a counting question: a school of identical fish swims into a formation, and the player taps
 * the one of four numbered buttons that matches the count. Init builds the background layers once
 * and starts TInit. TInit spawns bubbles on the first run, places fishNum fish and creates buttons
 * whose GameObject names are their numbers. Update raycasts presses on layer 10 and compares the
 * released button's name with fishNum. A right first answer makes ChangeQueue and ChangeFinish
 * regroup the same fish for a second question. A right second answer hands control back to the
 * controller through CallBackFinish1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AmazingAquariumLevel1 : MonoBehaviour {
    private List<string> fishList;
    private List<int> numList;
    private Transform bg { get; set; }
    private Transform fishPar { get; set; }
    private Transform bubPar { get; set; }
    private Transform btnPar { get; set; }
    private bool canClick;
    private Transform mSelect { get; set; }
    private int fishNum;
    private int type;
    private Vector3 initPos = Vector3.zero;
    private Vector3 initScale = Vector3.zero;

    /// <summary>
    /// Stays true until the first correct answer. It decides whether ToSmall regroups the fish or
    /// ends the level, and whether TInit spawns bubbles.
    /// </summary>
    private bool isFirst = true;
    
    private void Awake()
    {
        // Picks the starting formation, 0 to 3, for InitFormLeft. Awake runs when AddComponent
        // attaches this component, so it comes before Init.
        type = Random.Range(101, 1001) % 4;
    }

    public void Init()
    {
        // A non-null bg marks the layers as built. fishPar and bubPar are created before bg1_2, so
        // that image is drawn over the fish and bubbles.
        if(bg == null)
        {
            bg = UguiMaker.newGameObject("bg", transform).transform;
            UguiMaker.InitGameObj(bg.gameObject, transform, "bg", Vector3.zero, Vector3.one);
            RawImage ri = UguiMaker.newRawImage(string.Empty, bg, "amazingaquarium_texture", "bg1_1");
            UguiMaker.InitGameObj(ri.gameObject, bg, "bg1_1", Vector3.zero, Vector3.one);
            ri.SetNativeSize();
            fishPar = UguiMaker.newGameObject("fishPar", bg).transform;
            UguiMaker.InitGameObj(fishPar.gameObject, bg, "fishPar", Vector3.zero, Vector3.one);
            bubPar = UguiMaker.newGameObject("bubPar", bg.transform).transform;
            UguiMaker.InitGameObj(bubPar.gameObject, bg.transform, "bubPar", Vector3.zero, Vector3.one);
            RawImage _ri = UguiMaker.newRawImage(string.Empty, bg, "amazingaquarium_texture", "bg1_2");
            UguiMaker.InitGameObj(_ri.gameObject, bg, "bg1_2", new Vector3(0f, 50f, 0f), Vector3.one);
            _ri.SetNativeSize();
        }
        StartCoroutine(TInit()); 
    }
    private IEnumerator TInit()
    {
        // This delay also lets the controller create its SoundManager before the first sound
        // below.
        yield return new WaitForSeconds(0.1f);
        if(isFirst)
        {
            Vector3[] bubblePos = new Vector3[] { 
           new Vector3(-640f,10f,0f),new Vector3(-550f, -160f, 0f),new Vector3(-610f,-77f,0f),new Vector3(260f, -153f, 0f),
            new Vector3(318f,-160f,0f),new Vector3(363f,-225f,0f),new Vector3(593f,-226f,0f),new Vector3(650, -175f,0f)};
            AABubble _bubbleFly = null;
            WaitForSeconds wf = new WaitForSeconds(0.1f);
            AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("bubble");
            for (int i = 0; i < bubblePos.Length; i++)
            {
                Image img = UguiMaker.newImage("bubble" + i.ToString(), bubPar, "amazingaquarium_sprite", "bubble_grey");
                GameObject _go = UguiMaker.InitGameObj(img.gameObject, bubPar, "bubble" + i.ToString(), bubblePos[i], Vector3.one);
                int bubbleNumber = Random.Range(101, 1001) % 4 + 1;
                _bubbleFly = _go.AddComponent<AABubble>();
                _bubbleFly.CtrlCreateBubble();
                yield return wf;
            }
        }
        else
        {
            // Later runs skip the bubbles and advance to the next formation instead.
            type++;
            type %= 4;
        }

        if(fishList == null)
        {
            fishList = new List<string>()
            { "fish_diao" ,"fish_ht" ,"fish_fei","fish_hudie","fish_jin" ,"fish_kongque" ,"fish_ankang",
            "fish_dai" ,"fish_jianyu"   ,"fish_yingwu" };
        }
        // fishList lives as long as the component, and the chosen species is removed after
        // spawning. A species therefore does not come back on later runs.
        fishList = Common.BreakRank<string>(fishList);
        int fishIndex = Random.Range(101, 1001) % fishList.Count;
        // The count is 4 to 8. For example, a draw of 537 gives 537 % 5 = 2, so six fish.
        fishNum = Random.Range(101, 1001) % 5 + 4;
        List<Vector3> posList = InitFormLeft(fishNum);
        Vector3 temp = Vector3.zero;
        GameObject fish = null;

        AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        // The first fish comes from the prefab and receives AAFish here. The clones copy it,
        // component included, and use scale 0.2 instead of 0.15. Each fish starts 500 units left
        // of its formation slot and receives that slot as its target.
        fish = ResManager.GetPrefab("amazingaquarium_prefab", fishList[fishIndex]);
        temp = posList[0];
        temp.x -= 500f;
            UguiMaker.InitGameObj(fish, fishPar, fishList[fishIndex], temp,Vector3.one * 0.15f);
        var aaf = fish.AddComponent<AAFish>();
        aaf.Init(posList[0]);
        for (int i = 1;i<fishNum;i++)
        {
            GameObject _fish = Instantiate(fish) as GameObject;
            temp = posList[i];
            temp.x -= 500f;
            UguiMaker.InitGameObj(_fish, fishPar, fishList[fishIndex]+i.ToString() ,temp, Vector3.one * 0.2f);
            aaf = _fish.GetComponent<AAFish>();
            aaf.Init(posList[i]);
            yield return new WaitForSeconds(0.1f);
        }
        fishList.RemoveAt(fishIndex);

        btnPar = UguiMaker.newGameObject("btnPar", transform).transform;
        UguiMaker.InitGameObj(btnPar.gameObject, transform, "btnPar", Vector3.zero, Vector3.one);
       
        // For fishNum 6 this builds {4, 5, 7, 8}. One of these is dropped at random, 6 is added,
        // and the four values are shuffled along with the four slots at y -330. For 8, the list
        // uses 5, 6, 7 and 9.
        if (fishNum == 0)
        {
            numList = new List<int>() { 1, 2, 3, 4 };
        }
        else if (fishNum == 1)
        {
            numList = new List<int>() { 0, 2, 3, 4 };
        }
        else if (fishNum == 8)
        {
            numList = new List<int>() { 9, 7, 6, 5 };
        }
        else
        {
            numList = new List<int>() { fishNum - 2, fishNum - 1, fishNum + 1, fishNum + 2 };
        }
        numList.RemoveAt(Random.Range(0, 1000) % numList.Count);
        numList.Add(fishNum);
        numList = Common.BreakRank<int>(numList);
        Vector3 tar = Vector3.zero;
        List<Vector3> mposList = Common.PosSortByWidth(Common.gWidth, 4, new Vector3(0f, -330f, 0f));
        mposList = Common.BreakRank<Vector3>(mposList);
        AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        yield return new WaitForSeconds(1f);
        AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-1" + ApkInfo.GetTipsLastName(),1f,true);
        for (int i = 0; i < 4; i++)
        {
            // The button's name holds its number for the fishNum check. Layer 10 and a collider
            // sized to the image make the button hittable by the raycast.
            Image btn = UguiMaker.newImage(string.Empty, btnPar, "amazingaquarium_sprite", "circle");
            UguiMaker.InitGameObj(btn.gameObject, btnPar, numList[i].ToString(), mposList[i], Vector3.one);
           var bc =btn.gameObject.AddComponent<BoxCollider>();
            bc.center = Vector3.zero;
            bc.size = btn.rectTransform.sizeDelta;
            btn.gameObject.layer = 10;
            var aan = btn.gameObject.AddComponent<AANumber>();
            tar = mposList[i];
            aan.Init(tar);

            Image num = UguiMaker.newImage(string.Empty, btn.transform, "amazingaquarium_sprite", numList[i].ToString());
            UguiMaker.InitGameObj(num.gameObject, btn.transform, numList[i].ToString(), Vector3.zero, Vector3.one); 

            // Yielding a plain value waits one frame, which staggers the buttons.
            yield return 1;
        } 
        yield return new WaitForSeconds(1f);
        canClick = true;
    }
    private List<Vector3> InitFormLeft(int _num)
    {
        
        List<Vector3> list = new List<Vector3>();
        // Case 0 builds a diagonal of _num + 1 points, each 100 left and 70 below the last,
        // starting at (270, 240). The other cases are fixed layouts of eight or nine points,
        // enough for up to eight fish.
        switch(type)
        {
            case 0:
                initPos = new Vector3(270f, 240f, 0f);
                list.Add(initPos);
                for (int i = 0; i < _num; i++)
                {
                    initPos.y -= 70f;
                    initPos.x -= 100f;
                    list.Add(initPos);
                }
                break;
            case 1:
                list = new List<Vector3>()
                {new Vector3(0f,240f,0f),new Vector3(0f,-200f,0f),new Vector3(-220f, 40f, 0f),
                new Vector3(220f,40f,0f),new Vector3(190f,150f,0f),new Vector3(200f,-100f,0f),
                new Vector3(-180f, 150f, 0f),new Vector3(-220f,-80f,0f)};
                break;
            case 2:
                list = new List<Vector3>()
                {new Vector3(0f,245f, 0f),new Vector3(-250f,30f,0f),new Vector3(250f,30f,0f),
                new Vector3(120f,-60f,0f),new Vector3(-120f,-60f,0f),new Vector3(0f,-30f,0f),
                new Vector3(240f,-180f,0f),new Vector3(-250f, -170f, 0f),new Vector3(240f,-180f,0f)};
                break;
            case 3:
                list = new List<Vector3>()
                {new Vector3(0f,240f, 0f),new Vector3(0f,50f,0f),new Vector3(-200f,30f,0f),
                new Vector3(200f,30f,0f),new Vector3(0f,-30f,0f),new Vector3(0f,130f,0f),
                new Vector3(0f,-170f,0f),new Vector3(0f,-100f,0f)};
                break;
            case 4:
                list = new List<Vector3>()
                {new Vector3(0f,245f, 0f),new Vector3(0f,-30f,0f),new Vector3(-120f,-60f,0f),
                new Vector3(120f,-60f,0f),new Vector3(0f,130f,0f),new Vector3(-300f,-200f,0f),
                new Vector3(-236f,-240f,0f),new Vector3(214f,-130f,0f),new Vector3(290f, -200f, 0f)};
                break;
            default:
                break;
        }

        return list;
    }
    
	void Update ()
    {
        if(!canClick)
        {
            return;
        }
        // Only one button can be held at a time. The pressed button grows to 1.2x, and its
        // previous scale is kept for the release.
        if(Input.GetMouseButtonDown(0) && mSelect == null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if(Physics.Raycast(ray,out hit, 1000f, 1 << 10))
            {
                AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown");
                Transform _hit = hit.transform;
                mSelect = _hit;
                initScale = _hit.localScale;
                _hit.localScale = initScale * 1.2f;

            }
        }
        // A release anywhere resolves the held button, so dragging off it still counts as a pick.
        if(Input.GetMouseButtonUp(0))
        {
            if(mSelect != null)
            {
                mSelect.localScale = initScale;
                if(mSelect.name == fishNum.ToString())
                {
                    // Clicks stay blocked until ChangeFinish switches them back on or the next
                    // level takes over.
                    canClick = false;
                    AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-" + (Random.Range(101,1001) % 2 + 4).ToString() + ApkInfo.GetTipsLastName());
                    if (isFirst)
                    {
                        CtrlShowRight(mSelect);
                    }
                    else
                    {
                        CtrlShowRight(mSelect);
                    }
                    GlobalParam.AddQuesCorrect();
                }
                else
                { 
                    // A wrong pick shakes the button, plays one of two error tips and leaves
                    // clicking on.
                    var _aan = mSelect.GetComponent<AANumber>();
                    _aan.CtrlShake();
                    AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-" + (Random.Range(101, 1001) % 2 + 2).ToString() + ApkInfo.GetTipsLastName());
                    GlobalParam.AddQuesError();
                }
            }
            mSelect = null;
        }
	}
    private void CtrlShowRight(Transform _right)
    {
        StartCoroutine(ShowRight(_right));
    }
    private IEnumerator ShowRight(Transform _r)
    {
        yield return new WaitForSeconds(0.1f);
        // The chosen button stays while the others shrink. After 3 s it jumps to (0, -300), its
        // name selects the spoken number clip, and it pulses before ToSmall runs.
        var aan = btnPar.GetComponentsInChildren<AANumber>();
        AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
        for(int i= 0;i<aan.Length;i++)
        {
            if(aan[i].transform != _r)
            {
                aan[i].CtrlScaleZero();
            }
        }
        yield return new WaitForSeconds(3f);
        Vector3 _temp = _r.localPosition;
        _r.localPosition = _temp;
        _temp.x = 0f;
        _temp.y = -300f;
        _r.localPosition = _temp;
        AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb(_r.name + ApkInfo.GetTipsLastName());
        var _aan = _r.GetComponent<AANumber>();
        _aan.CtrlScale();
        yield return new WaitForSeconds(1f);
        CtrlScale();
    }
    private void CtrlScale()
    {
        StartCoroutine(ToSmall());
    }
    private IEnumerator ToSmall()
    {
        yield return new WaitForSeconds(1f);
        var aan = btnPar.GetComponentsInChildren<AANumber>();
        // In the first round the buttons drop away and the fish regroup. In the second round the
        // level ends.
        if(isFirst)
        {
            isFirst = false;
            AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("out");
            for (int i = 0; i < aan.Length; i++)
            {
                aan[i].CtrlLeave();
            } 
            ChangeQueue();
        }
        else
        {
            CallBackFinish();
        }
    }
    public void ChangeQueue()
    {
        var aaf = fishPar.GetComponentsInChildren<AAFish>(); 
        // Advances to the next formation and gives each fish, in child order, a new slot. The fish
        // count is unchanged, so the layout has enough slots.
        type++;
        type %= 4;
        List<Vector3> posList = InitFormLeft(fishNum);
        for (int i = 0; i < aaf.Length; i++)
        {
            aaf[i].CtrlChangeQueue(posList[i]);
        }
    }
    public void ChangeFinish()
    {
        // Returns early until every fish reports isStop. Only a call made after the last fish
        // settles brings the buttons back.
        var aaf = fishPar.GetComponentsInChildren<AAFish>();
        for (int i = 0; i < aaf.Length; i++)
        {
            if(!aaf[i].isStop)
            {
                return;
            }
        }
        var aan = btnPar.GetComponentsInChildren<AANumber>();
        AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        List<Vector3> mposList = Common.PosSortByWidth(Common.gWidth, 4, new Vector3(0f, -330f, 0f));
        mposList = Common.BreakRank<Vector3>(mposList);
        for (int i = 0; i < aan.Length; i++)
        {
            if(aan[i].name != fishNum.ToString())
            {
                // Index 1 skips the button's own circle Image, which GetComponentsInChildren
                // returns first, and reaches the number child.
                Image img = aan[i].GetComponentsInChildren<Image>()[1];
                img.sprite = ResManager.GetSprite("amazingaquarium_sprite", numList[i].ToString());
                img.SetNativeSize();
            }
            // Buttons move to reshuffled slots. Init then takes that spot as its start and replays
            // Enter, whose final scale of one restores the buttons ScaleZero shrank.
            aan[i].transform.localPosition = mposList[i];
        }
        for (int i = 0; i < aan.Length; i++)
        {
            Vector3 _tar = aan[i].transform.localPosition;
            _tar.y = -330f;
            aan[i].Init(_tar);

        }
         AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-1" + ApkInfo.GetTipsLastName(),1f,true);
        canClick = true;
    }

    private void CallBackFinish()
    {
        StartCoroutine(Finish());
    }
    private IEnumerator Finish()
    {
        float wait = 3f;
        // Chinese builds play an extra closing tip and wait 8 s instead of 3 s before moving to
        // level 2.
        if(ApkInfo.IsChinese())
        {
            wait = 8f;
            AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-9", 2f, true);
        }
        yield return new WaitForSeconds(wait);
        AmazingAquariumCtrl.gInstanse.CallBackFinish1();
    }
}
