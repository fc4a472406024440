/*
 * Keeps the two sides of a seesaw in a Unity UI. Left pieces go to contain21 (totype 1) or
 * contain22, and right pieces to contain11 (totype 1) or contain12, each row with its own start
 * point, spacing and capacity. setLeft and setRight take a piece only if its row has room, add its
 * mNum to mNum1 or mNum2, and animate it into the next slot through TsetSpinePos. drogLeft and
 * drogRight subtract the piece's mNum and slide the pieces listed in spinesCurr back into
 * consecutive slots. initData (or resetData) must run before the other methods, since they read
 * the four containers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class ToGangGan : MonoBehaviour {
    /// <summary>
    /// Bundles a piece with its target local position, because the string form of StartCoroutine
    /// passes only one argument.
    /// </summary>
    public class SeesawData
    {
        public SeesawData(TortoiseBlanceSpine _spine,Vector3 _pos)
        {
            spine = _spine;
            pos = _pos;
        }
        public TortoiseBlanceSpine spine { get; set; }
        public Vector3 pos { get; set; }
    }
    /// <summary>
    /// Slot 0 of each row; left rows grow toward +x and right rows toward -x from these points.
    /// </summary>
    private Vector3 startPos21 = new Vector3(-297f, 12f, 0f);
    private Vector3 startPos22 = new Vector3(-342,-29f,0f);
    private Vector3 startPos11 = new Vector3(319f,12f,0f);
    private Vector3 startPos12 = new Vector3(335f,-29f,0f);
    /// <summary>
    /// Running sums of mNum for the pieces accepted on the left (mNum1) and right (mNum2) sides.
    /// </summary>
    public int mNum1=0;
    public int mNum2=0;
    GameObject contain11{get;set;}
    GameObject contain12{get;set;}

    GameObject contain21{get;set;}
    GameObject contain22{get;set;}

    /// <summary>
    /// Right-side pieces in the order they were placed, split by totype, used to relay out the
    /// right rows after a removal.
    /// </summary>
    private List<TortoiseBlanceSpine> spinesBig=new List<TortoiseBlanceSpine>();
    private List<TortoiseBlanceSpine> spinesSmall=new List<TortoiseBlanceSpine>();

    /// <summary>
    /// Points at spinesBig, spinesSmall or a fresh left-row list, depending on the most recent
    /// set/drog call.
    /// </summary>
    private List<TortoiseBlanceSpine> spinesCurr=new List<TortoiseBlanceSpine>();
    public int bigNum{get;set;}
    public int smallNum{get;set;}

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void initData()
    {
        RawImage ri = UguiMaker.newRawImage("bg", transform, "tortoiseblance_texture", "ganggan", false);
        resetData();
    }

    /// <summary>
    /// Destroying each old container also destroys the pieces parented under it; only contain11 is
    /// checked because all four are created together.
    /// </summary>
    public void resetData()
    {
        if(null!=contain11)
        {
           Destroy(contain11);
           Destroy(contain12);
           Destroy(contain21);
           Destroy(contain22);
        }

        contain11 = UguiMaker.newGameObject("contain11", transform);
        contain12 = UguiMaker.newGameObject("contain12", transform);
        contain21 = UguiMaker.newGameObject("contain21", transform);
        contain22 = UguiMaker.newGameObject("contain22", transform);
        spinesBig.Clear();
        spinesSmall.Clear();
        spinesCurr.Clear();
    }

    /// <summary>
    /// Hands every piece in the left big row and the right small row to the controller's
    /// SpineToDemo.
    /// </summary>
    public void SpineToDemo()
    {
        List<TortoiseBlanceSpine> list1 = new List<TortoiseBlanceSpine>();

        List<TortoiseBlanceSpine> list2 = new List<TortoiseBlanceSpine>();
        int len = contain21.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain21.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            list1.Add(tbs);
        }

        len = contain12.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain12.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            list2.Add(tbs);
        }
        StartCoroutine(TMOveToDemo(list1,list2));      

    }

    private IEnumerator TMOveToDemo(List<TortoiseBlanceSpine> list1,List<TortoiseBlanceSpine> list2)
    {
        TortoiseBlanceCtr.mTransform.playMoveSound();
        for(int i=0;i<list1.Count;i++)
        {
            TortoiseBlanceCtr.mTransform.SpineToDemo(list1[i]);
        }
        TortoiseBlanceCtr.mTransform.playMoveSound();
        for(int i=0;i<list2.Count;i++)
        {
            TortoiseBlanceCtr.mTransform.SpineToDemo(list2[i]);
        }
        // The only yield comes after both loops, so both groups are handed over in the same frame.
        yield return new WaitForSeconds(0.01f);
    }


    /// <summary>
    /// Capacity and spacing depend on totype. For example, a third small piece gets ci 2 and lands
    /// at (-342+140, -29, 0) = (-202, -29, 0).
    /// </summary>
    public void setLeft(TortoiseBlanceSpine _spine)
    {
        GameObject parent = null;
        Vector3 startPos = Vector3.zero;

        float dis = 70f;
        int _maxNum = 5;

        if(_spine.totype == 1)
        {
            parent = contain21;
            startPos = startPos21;
            dis = 170f;
            _maxNum = 2;
        }
        else
        {
            parent = contain22;
            startPos = startPos22;
        }

        if(parent.transform.childCount < _maxNum)
        {
            mNum1 += _spine.mNum;
            // The parent setter keeps the world position, so the animation starts from where the
            // piece visually is.
            _spine.transform.parent = parent.transform;
            Vector3 ep = _spine.transform.localEulerAngles;
            ep.z = 0f;
            _spine.transform.localEulerAngles = ep;
            // The piece is already a child here, so childCount-1 is its own slot index.
            int ci = parent.transform.childCount - 1;
            Vector3 toPos = startPos + new Vector3(ci * dis, 0f, 0f);

            StartCoroutine("TsetSpinePos", new SeesawData(_spine, toPos));
        }
        else
        {
            // A piece that does not fit on the left is destroyed, not returned.
            Destroy(_spine.gameObject);
            TortoiseBlanceCtr.mTransform.PlayTipsMall();
        }
    }


    /// <summary>
    /// Subtracts the piece's value, destroys it and slides the rest of its row back into
    /// consecutive slots.
    /// </summary>
    public void drogLeft(TortoiseBlanceSpine _spine)
    {
       
        mNum1 -= _spine.mNum;

        GameObject parent = null;
        Vector3 startPos = Vector3.zero;

        float dis = 70f;
        if(_spine.totype == 1)
        {
            parent = contain21;
            startPos = startPos21;
            dis = 170f;
        }
        else
        {
            parent = contain22;
            startPos = startPos22;
        }

        List<TortoiseBlanceSpine> leftList = new List<TortoiseBlanceSpine>();
        // After its animation, TsetSpinePos makes each placed piece the first child, so child 0 is
        // the newest. Walking from the last child therefore lists the pieces oldest first, which
        // matches slot 0 upward.
        for(int i=parent.transform.childCount-1;i>=0;i--)
        {
            TortoiseBlanceSpine tbs = parent.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            if(tbs != _spine) leftList.Add(tbs);
        }
        spinesCurr = leftList;
        // Destroy takes effect at the end of the frame, which is before the delayed relayout reads
        // childCount.
        Destroy(_spine.gameObject);
        StartCoroutine(TresetContainChildPos(parent,startPos,dis));

    }

    /// <summary>
    /// Calls PlaySuc on every child of all four rows; playErr does the same with PlayErr.
    /// </summary>
    public void playSuc()
    {
        int len = contain11.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain11.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            tbs.PlaySuc();
        }

        len = contain12.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain12.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            tbs.PlaySuc();
        }

        len = contain21.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain21.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            tbs.PlaySuc();
        }

        len = contain22.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain22.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            tbs.PlaySuc();
        }

    }

    public void playErr()
    {
        int len = contain11.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain11.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            tbs.PlayErr();
        }
        
        len = contain12.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain12.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            tbs.PlayErr();
        }
        
        len = contain21.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain21.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            tbs.PlayErr();
        }
        
        len = contain22.transform.childCount;
        for(int i=0;i<len;i++)
        {
            TortoiseBlanceSpine tbs = contain22.transform.GetChild(i).gameObject.GetComponent<TortoiseBlanceSpine>();
            tbs.PlayErr();
        }
    
    }


    /// <summary>
    /// Mirrors setLeft but shifts slots toward -x. For example, the third big piece gets ci 2 and
    /// lands at (319-200, 12, 0) = (119, 12, 0).
    /// </summary>
    public void setRight(TortoiseBlanceSpine _spine)
    {
        GameObject parent = null;
        Vector3 startPos = Vector3.zero;
        
        float dis = 70f;
        int _maxNum = 5;
        // Aliasing the row list means the Add below updates spinesBig or spinesSmall itself.
        spinesCurr = spinesSmall;
        if(_spine.totype == 1)
        {
            parent = contain11;
            startPos = startPos11;
            dis = 100f;
            _maxNum = 3;
            spinesCurr = spinesBig;
        }
        else
        {
            parent = contain12;
            startPos = startPos12;
        }
        
        if(parent.transform.childCount < _maxNum)
        {
            mNum2 += _spine.mNum;
            _spine.transform.parent = parent.transform;
            _spine.transform.localEulerAngles = Vector3.zero;
            int ci = parent.transform.childCount-1;
            Vector3 toPos = startPos + new Vector3(-ci*dis,0f,0f);
            StartCoroutine("TsetSpinePos",new SeesawData(_spine, toPos));
            spinesCurr.Add(_spine);
        }
        else
        {
            // A rejected right-side piece is kept and sent back to its default position instead of
            // being destroyed.
            _spine.moveToDefPos();
            _spine.openBox();
            TortoiseBlanceCtr.mTransform.PlayTipsMall();
        }
    }

    /// <summary>
    /// Returns the slot the next right-side piece would occupy, using the same spacing as setRight.
    /// With two small pieces already present it gives (335-140, -29, 0) = (195, -29, 0).
    /// </summary>
    public Vector3 getEndPos(TortoiseBlanceSpine _spine)
    {
        Vector3 endPos = Vector3.zero;
        GameObject parent = null;
        Vector3 startPos = Vector3.zero;
        
        float dis = -70;
        if(_spine.totype == 1)
        {
            parent = contain11;
            startPos = startPos11;
            dis = -100f;
        }
        else
        {
            parent = contain12;
            startPos = startPos12;
        }
        endPos = startPos + new Vector3(parent.transform.childCount*dis,0f,0f);
        return endPos;
    }

    /// <summary>
    /// Only removes the piece from its tracking list and subtracts its value; the piece is not
    /// destroyed or reparented here.
    /// </summary>
    public void drogRight(TortoiseBlanceSpine _spine)
    {
        mNum2 -= _spine.mNum;
        
        GameObject parent = null;
        Vector3 startPos = Vector3.zero;
        
        float dis = -70f;
        spinesCurr = spinesSmall;
        if(_spine.totype == 1)
        {
            parent = contain11;
            startPos = startPos11;
            dis = -100f;
            spinesCurr = spinesBig;
        }
        else
        {
            parent = contain12;
            startPos = startPos12;
        }

        // spinesCurr still aliases the row list, so this Remove also shrinks spinesBig or
        // spinesSmall for later relayouts.
        spinesCurr.Remove(_spine);
        StartCoroutine(TresetContainChildPos(parent,startPos,dis));
    }

    
    /// <summary>
    /// Waits 0.02 seconds before relaying out the row, then lines up the pieces in spinesCurr from
    /// slot 0. The right side keeps spinesCurr up to date, and a left-side removal fills it with
    /// the remaining pieces of that left row.
    /// </summary>
    private IEnumerator TresetContainChildPos(GameObject _parent,Vector3 _startPos,float _dis)
    {
        yield return new WaitForSeconds(0.02f);
        // This count is only logged; the layout itself follows spinesCurr.
        int len = _parent.transform.childCount-1;
        Debug.Log("len : "+len);
        int index = 0;
        for(int i=0;i<spinesCurr.Count;i++)
        {
            TortoiseBlanceSpine tbs = spinesCurr[i];
            // Moving each piece in list order to first sibling leaves the last listed piece as
            // child 0, keeping the newest-first child order.
            tbs.transform.SetAsFirstSibling();
            Vector3 pos1 = tbs.transform.localPosition;
            Vector3 pos2 = _startPos + new Vector3(index*_dis,0f,0f);
            StartCoroutine(TMoveToUsePos(tbs,pos1,pos2));
            index ++;
        }
    }

    /// <summary>
    /// Lerps in steps of 0.1 with a 0.01 second wait each, so about ten steps with at least one
    /// frame per step.
    /// </summary>
    private IEnumerator TMoveToUsePos(TortoiseBlanceSpine spine,Vector3 _pos1,Vector3 _pos2)
    {
        for(float i=0;i<1f;i+=0.1f)
        {
            spine.transform.localPosition = Vector3.Lerp(_pos1,_pos2,i);
            yield return new WaitForSeconds(0.01f);
        }
        // Snaps to the exact target, since the float loop can end just short of t = 1.
        spine.transform.localPosition = _pos2;
    }

    /// <summary>
    /// Moves a newly accepted piece into its slot, then makes it the first child and calls openBox
    /// on it.
    /// </summary>
    private IEnumerator TsetSpinePos(SeesawData data)
    {
        Vector3 pos1 = data.spine.transform.localPosition;
        Vector3 pos2 = data.pos;
        for(float i=0;i<1f;i+=0.1f)
        {
            data.spine.transform.localPosition = Vector3.Lerp(pos1,pos2,i);
            yield return new WaitForSeconds(0.01f);
        }
        data.spine.transform.localPosition = pos2;

        data.spine.transform.localPosition = data.pos;
        data.spine.transform.SetAsFirstSibling();
        data.spine.openBox();
    }
}
