/*
 * Builds a two-pan balance scale out of UGUI images and animates it tilting according to the
 * numbers held by its two TianPingPan pans. Init creates every child and must run before any other
 * method, since all the referenced fields are assigned there. setData hands a number to both pans,
 * then Pk compares their mNum values against the tilt state stored in currWeightType and picks
 * either a tilt coroutine or a small shake. The tilt coroutines move the pans, rotate the beam and
 * the pointer, and mark NumberBalanceCtr.mTransform.inPass while running. At the end they record
 * the new tilt state and either report success on reaching level or call playFlash and playErr.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class TianPingCtr : MonoBehaviour
{
    /// <summary>
    /// Tilt state of the beam: "left" means the left pan is lowered, "right" the right pan, "midd"
    /// level. Pk reads it to pick a transition, and each coroutine except TPaidong writes it when
    /// it finishes.
    /// </summary>
    public string currWeightType = "midd";
    /// <summary>
    /// Vertical travel of each pan at full tilt. With the sine peaking at 1, the left pan goes from
    /// y -60 down to -130 while the right one rises to 10.
    /// </summary>
    private float deep = 70f;
    /// <summary>
    /// Step of the loop variable in the main swings. A half swing from 0 to 0.5 is about 50 steps,
    /// each waiting at least 0.01 s.
    /// </summary>
    private float speed = 0.01f;
    /// <summary>
    /// Beam rotation in degrees at full tilt. The pointer turns further, by ofsetAngle + 20 = 30
    /// degrees.
    /// </summary>
    private float ofsetAngle = 10f;
    private RawImage ganggan { get; set; }
    private Image zhizhen { get; set; }
    /// <summary>
    /// Left pan, placed at x -357; topanContain2 is the right pan at x 360.
    /// </summary>
    private TianPingPan topanContain1 { get; set; }
    private TianPingPan topanContain2 { get; set; }
    /// <summary>
    /// Set to true by the public move methods. Cleared by resetPing and at the end of the
    /// coroutines that finish tilted left or right.
    /// </summary>
    public bool isPlaying {get;set;}

    /// <summary>
    /// Children are created in sibling order, so later ones draw on top in UGUI.
    /// </summary>
    public void Init() {
        ganggan = UguiMaker.newRawImage("ganggan",this.transform,"numberbalance_texture", "ganggan");
        ganggan.transform.localPosition =new Vector3(0f,-30f,0f);

        RawImage diZuo = UguiMaker.newRawImage("dizuo",this.transform,"numberbalance_texture","dizuo");
        diZuo.transform.localPosition = new Vector3(15f,-203f,0f);
        Image famaBg = UguiMaker.newImage("famabg",this.transform,"numberbalance_sprite","famabg");
        famaBg.transform.localPosition = new Vector3(0f,8f,0f);

        Image zhizhenbg = UguiMaker.newImage("zhizhenbg",this.transform,"numberbalance_sprite","zhizhenbg");
		zhizhenbg.transform.localPosition = new Vector3(-2f,-80f,0f);

        zhizhen = UguiMaker.newImage("zhizhen",this.transform,"numberbalance_sprite","zhizhen");
        zhizhen.transform.localPosition = new Vector3(-2f,-106f,0f);
        // Bottom-centre pivot makes the pointer swing about its base when its z angle is set.
        zhizhen.rectTransform.pivot = new Vector2(0.5f,0f);

        Image deng = UguiMaker.newImage("deng",this.transform,"numberbalance_sprite", "deng");
        deng.transform.localPosition = new Vector3(0f,93f,0f);

        // Each pan is an empty GameObject with a TianPingPan added; the positions here are
        // repeated in resetPing and in every coroutine as the rest pose.
        topanContain1 = UguiMaker.newGameObject("topanContain1", this.transform).AddComponent<TianPingPan>();
        topanContain1.transform.localPosition = new Vector3(-357f,-60f,0f);
        topanContain2 = UguiMaker.newGameObject("topanContain2", this.transform).AddComponent<TianPingPan>();
        topanContain2.transform.localPosition = new Vector3(360f,-60f,0f);
        // Same position as the base but created after the pans, so this top part renders above
        // them.
        RawImage dizuoTop = UguiMaker.newRawImage("dizuotop", this.transform,"numberbalance_texture","dizuo_top");
        dizuoTop.transform.localPosition = new Vector3(15f,-203f,0f);
    }

    private void Start() {
        
    }

    private void Update() {
    }

    /// <summary>
    /// Both pans get the same number, with side index 1 for the left pan and 2 for the right.
    /// </summary>
    public void setData(int _num) {
        topanContain1.setData(_num, 1);
        topanContain2.setData(_num, 2);
    }
    /// <summary>
    /// Does nothing in guanka 2. Otherwise, when both pans hold a nonzero mNum, it counts an error,
    /// flashes both pans, and in guanka 1 also plays playFamaErr on the right pan.
    /// </summary>
    void playFlash()
    {
        if (NumberBalanceCtr.mTransform.mGuanka.guanka == 2) return;
        if (topanContain1.mNum != 0 && topanContain2.mNum != 0) {
            NumberBalanceCtr.mTransform.addErr();
            topanContain1.flashShow();
            topanContain2.flashShow();
            if (NumberBalanceCtr.mTransform.mGuanka.guanka == 1)
            {
                topanContain2.playFamaErr();
            }
        }
    }

    /// <summary>
    /// The target is the right pan's getfamaPos result.
    /// </summary>
    public Vector3 getHandEndPos()
    {
        return topanContain2.getfamaPos();
    }

    /// <summary>
    /// Calls showSuanshi on the pans only in guanka 1.
    /// </summary>
    void showSuanshi()
    {
        if (NumberBalanceCtr.mTransform.mGuanka.guanka == 1)
        {
            topanContain1.showSuanshi();
            topanContain2.showSuanshi();
        }
    }

    /// <summary>
    /// Snaps pans, beam and pointer back to the level pose. It does not stop running coroutines and
    /// does not change currWeightType.
    /// </summary>
    public void resetPing()
    {
        isPlaying = false;
        var posLeft = new Vector3(-357f,-60f,0f);
        var posRight = new Vector3(360f, -60f, 0f);
        topanContain1.transform.localPosition = posLeft;
        topanContain2.transform.localPosition = posRight;
        ganggan.transform.localEulerAngles = Vector3.zero;
        zhizhen.transform.localEulerAngles = Vector3.zero;
    }
    /// <summary>
    /// panindex = 0 左盘
    /// panindex = 1 右盘
    /// </summary>
    public bool Pk(int panindex, string where = "stage")
    {
        // Any panindex other than 1 selects the left pan. Pk returns true only when the two counts
        // are equal.
        var unPan = panindex == 1 ? topanContain2 : topanContain1;
        bool ok = false;
        // Equal counts: from a tilted state the beam animates back to level and success is
        // reported when that coroutine ends. When already level, it plays the small TPaidong
        // bounce and reports success at once.
        if (topanContain1.mNum == topanContain2.mNum)
        {
            if (currWeightType == "left")
            {
                leftMoveToMidd();
            }else if (currWeightType == "right")
            {
                rightMoveToMidd();

            }else
            {
                StartCoroutine(TPaidong());
                NumberBalanceCtr.mTransform.playSuc();
                showSuanshi();
                NumberBalanceCtr.mTransform.chooseOk();
                // In guanka 2 a balanced result also calls cleanwen on the left pan.
                if (NumberBalanceCtr.mTransform.mGuanka.guanka == 2) topanContain1.cleanwen();
            }
            ok = true;
        }
        else if (topanContain1.mNum > topanContain2.mNum)
        {
            // Left pan heavier. From level it tilts left and from right it swings through to left.
            // When already tilted left it only shakes the chosen pan, and it plays the error sound
            // only when where is "stage".
            if (currWeightType == "midd")
            {
                moveToLeft();
            }else if (currWeightType == "right")
            {
                rightMoveToLeft();
            }else
            {
                if (where == "stage")
                {
                    NumberBalanceCtr.mTransform.playErr();
                }
                StartCoroutine(TDouDongPan(unPan));
                playFlash();
            }
        }
        else
        {
            // Right pan heavier, mirroring the branch above. In guanka 2 the error sound plays
            // here only when the left pan reports getFull.
            if (currWeightType == "midd")
            {
                moveToRight();
            }else if (currWeightType == "left")
            {
                leftMoveToRight();
            }else
            {
                if (where == "stage")
                {
                    if (NumberBalanceCtr.mTransform.mGuanka.guanka == 2)
                    {
                        if (topanContain1.getFull()) NumberBalanceCtr.mTransform.playErr();
                    }else
                    {
                        NumberBalanceCtr.mTransform.playErr();
                    }
                }
                StartCoroutine(TDouDongPan(unPan));
                playFlash();
            }
        }
        return ok;
    }

    /// <summary>
    /// Runs only if the pan holds something. sin(i*PI) rises and falls, so the pan dips by up to 3
    /// units (i = 0.5 gives -3) and returns. It is then put back exactly at its captured position.
    /// </summary>
    IEnumerator TDouDongPan(TianPingPan pan)
    {
        if (pan.mNum>0)
        {
            var pos = pan.transform.localPosition;
            for (float i = 0; i < 1; i += 0.1f)
            {
                var mathtime = Mathf.Sin(i * Mathf.PI);
                pan.transform.localPosition = pos + new Vector3(0f, -mathtime * 3f, 0f);
                yield return new WaitForSeconds(0.01f);
            }
            pan.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Passes str through to NumberBalanceCtr. The transitions that cross the level point pass
    /// "-1", the others the empty default.
    /// </summary>
    void playBalance(string str="")
    {
        NumberBalanceCtr.mTransform.playBalance(str);
    }

    /// <summary>
    /// Each public move method follows the same order: set isPlaying, play the balance sound, then
    /// start the matching coroutine.
    /// </summary>
    public void leftMoveToMidd()
    {
        isPlaying = true;
        playBalance();
        StartCoroutine(TLeftMoveToMidd());
    }
    public void leftMoveToRight()
    {
        isPlaying = true;
        playBalance("-1");
        StartCoroutine(TLeftMoveToRight());
    }
    public void rightMoveToMidd()
    {
        isPlaying = true;
        playBalance();
        StartCoroutine(TRightMoveToMidd());
    }
    public void rightMoveToLeft()
    {
        isPlaying = true;
        playBalance("-1");
        StartCoroutine(TRightMoveToLeft());
    }

    public void moveToLeft()
    {
        isPlaying = true;
        playBalance();
        StartCoroutine(TMoveToLeft());
    }

    public void moveToRight()
    {
        isPlaying = true;
        playBalance();
        StartCoroutine(TMoveToRight());
    }

    /// <summary>
    /// First loop: i runs 0 to 0.5, so the sine climbs from 0 to about 1. At i = 0.25 the sine is
    /// 0.707, putting the left pan at y -60 - 49.5 = -109.5 and the beam at about 7 degrees.
    /// </summary>
    IEnumerator TMoveToLeft() {
        NumberBalanceCtr.mTransform.inPass = true;
        var pos1 = new Vector3(-357f, -60f, 0f);
        var pos2 = new Vector3(360f, -60f, 0f);
        for (float i = 0; i < 0.5f; i += speed)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos1 + new Vector3(0f, -mathtime * deep, 0f);
            topanContain2.transform.localPosition = pos2 + new Vector3(0f, mathtime * deep, 0f);
            ganggan.transform.localEulerAngles = Vector3.Lerp(Vector3.zero,new Vector3(0f, 0f, ofsetAngle),mathtime);
            zhizhen.transform.localEulerAngles = new Vector3(0f,0f,mathtime*(ofsetAngle+20f));
            yield return new WaitForSeconds(0.01f);
        }
        // The second phase is a recoil measured from the pose actually reached, since the loop may
        // stop just short of sin = 1.
        Vector3 pos11 = topanContain1.transform.localPosition;
        Vector3 pos21 = topanContain2.transform.localPosition;
        Vector3 ggAngle = ganggan.transform.localEulerAngles;
        Vector3 zzAngle = zhizhen.transform.localEulerAngles;
        float deep1 = 14f;
        float ofangle1 = 2f;
        // sin(i*PI) over 0..1 is roughly 100 steps. The left pan lifts by up to 14 and the beam
        // eases back 2 degrees, then both return to the captured pose.
        for (float i = 0; i < 1; i+=0.01f)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos11 + new Vector3(0f, mathtime * deep1, 0f);
            topanContain2.transform.localPosition = pos21 + new Vector3(0f, -mathtime * deep1, 0f);
            ganggan.transform.localEulerAngles = ggAngle + Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, -ofangle1), mathtime);
            zhizhen.transform.localEulerAngles = zzAngle + new Vector3(0f, 0f, -mathtime * (ofangle1 + 5f));
            yield return new WaitForSeconds(0.01f);
        }
        // Finishes tilted left. playFlash and the error sound both run only when neither pan is
        // empty.
        NumberBalanceCtr.mTransform.inPass = false;
        currWeightType = "left";
        playFlash();
        if (topanContain1.mNum != 0 && topanContain2.mNum != 0) NumberBalanceCtr.mTransform.playErr();
        isPlaying = false;
    }

    /// <summary>
    /// Mirror of TMoveToLeft: the left pan rises, the right pan falls, and the beam and pointer
    /// turn negative.
    /// </summary>
    IEnumerator TMoveToRight()
    {
        NumberBalanceCtr.mTransform.inPass = true;
        var pos1 = new Vector3(-357f, -60f, 0f);
        var pos2 = new Vector3(360f, -60f, 0f);
        for (float i = 0; i < 0.5f; i += speed)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos1 + new Vector3(0f, mathtime * deep, 0f);
            topanContain2.transform.localPosition = pos2 + new Vector3(0f, -mathtime * deep, 0f);
            ganggan.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, -ofsetAngle), mathtime);
            zhizhen.transform.localEulerAngles = new Vector3(0f, 0f, -mathtime * (ofsetAngle + 20f));
            yield return new WaitForSeconds(0.01f);
        }
        Vector3 pos11 = topanContain1.transform.localPosition;
        Vector3 pos21 = topanContain2.transform.localPosition;
        // localEulerAngles reads back in the 0..360 range, so -10 returns as about 350. Adding
        // small offsets to it still gives the same orientation.
        Vector3 ggAngle = ganggan.transform.localEulerAngles;
        Vector3 zzAngle = zhizhen.transform.localEulerAngles;
        float deep1 = 14f;
        float ofangle1 = 2f;
        // Here i runs 0.5 to 1 with sin(2*PI*i), which goes 0 to -1 and back in about 50 steps. At
        // i = 0.75 the left pan sits 14 below the captured pose and the beam is 2 degrees back
        // toward level.
        for (float i = 0.5f; i < 1; i += 0.01f)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI * 2);
            topanContain1.transform.localPosition = pos11 + new Vector3(0f, mathtime * deep1, 0f);
            topanContain2.transform.localPosition = pos21 + new Vector3(0f, -mathtime * deep1, 0f);
            ganggan.transform.localEulerAngles = ggAngle + new Vector3(0f, 0f,-(mathtime * ofangle1));
            zhizhen.transform.localEulerAngles = zzAngle + new Vector3(0f, 0f, -mathtime *(ofangle1+5f));
            yield return new WaitForSeconds(0.01f);
        }
        NumberBalanceCtr.mTransform.inPass = false;
        currWeightType = "right";
        playFlash();
        if (topanContain1.mNum != 0 && topanContain2.mNum != 0) NumberBalanceCtr.mTransform.playErr();
        isPlaying = false;
    }
    
    /// <summary>
    /// Starts from the full right tilt: with i from 0.5 to 1, sin(i*PI) falls from 1 to 0, bringing
    /// everything back to level.
    /// </summary>
    IEnumerator TRightMoveToMidd()
    {
        NumberBalanceCtr.mTransform.inPass = true;
        var pos1 = new Vector3(-357f, -60f, 0f);
        var pos2 = new Vector3(360f, -60f, 0f);

        for (float i = 0.5f; i < 1; i += speed)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos1 + new Vector3(0f, mathtime * deep, 0f);
            topanContain2.transform.localPosition = pos2 + new Vector3(0f, -mathtime * deep, 0f);
            ganggan.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, -ofsetAngle), mathtime);
            zhizhen.transform.localEulerAngles = new Vector3(0f, 0f, -mathtime * (ofsetAngle + 20f));
            yield return new WaitForSeconds(0.01f);
        }
        Vector3 pos11 = topanContain1.transform.localPosition;
        Vector3 pos21 = topanContain2.transform.localPosition;
        Vector3 ggAngle = ganggan.transform.localEulerAngles;
        Vector3 zzAngle = zhizhen.transform.localEulerAngles;
        float deep1 = 14f;
        float ofangle1 = 2f;
        // Overshoot past level: as in TMoveToRight's recoil, the left pan dips up to 14 below the
        // captured pose and the beam moves 2 degrees, then both return.
        for (float i = 0.5f; i < 1; i += 0.01f)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI * 2);
            topanContain1.transform.localPosition = pos11 + new Vector3(0f, mathtime * deep1, 0f);
            topanContain2.transform.localPosition = pos21 + new Vector3(0f, -mathtime * deep1, 0f);
            ganggan.transform.localEulerAngles = ggAngle + new Vector3(0f, 0f, -(mathtime * ofangle1));
            zhizhen.transform.localEulerAngles = zzAngle + new Vector3(0f, 0f, -mathtime * (ofangle1 + 5f));
            yield return new WaitForSeconds(0.01f);
        }
        // Ends by reporting success rather than by writing inPass or isPlaying.
        currWeightType = "midd";
        showSuanshi();
        NumberBalanceCtr.mTransform.playSuc();
        NumberBalanceCtr.mTransform.chooseOk();
    }
    /// <summary>
    /// Mirror of TRightMoveToMidd for a beam tilted left, with a smaller recoil of 10 units and 1
    /// degree. It clears inPass at the end but does not write isPlaying.
    /// </summary>
    IEnumerator TLeftMoveToMidd()
    {
        NumberBalanceCtr.mTransform.inPass = true;
        var pos1 = new Vector3(-357f, -60f, 0f);
        var pos2 = new Vector3(360f, -60f, 0f);
        for (float i = 0.5f; i < 1; i += speed)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos1 + new Vector3(0f, -mathtime * deep, 0f);
            topanContain2.transform.localPosition = pos2 + new Vector3(0f, mathtime * deep, 0f);
            ganggan.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, ofsetAngle), mathtime);
            zhizhen.transform.localEulerAngles = new Vector3(0f, 0f, mathtime * (ofsetAngle + 20f));
            yield return new WaitForSeconds(0.01f);
        }

        Vector3 pos11 = topanContain1.transform.localPosition;
        Vector3 pos21 = topanContain2.transform.localPosition;
        Vector3 ggAngle = ganggan.transform.localEulerAngles;
        Vector3 zzAngle = zhizhen.transform.localEulerAngles;
        float deep1 = 10f;
        float ofangle1 = 1f;
        for (float i = 0.5f; i < 1; i += 0.01f)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI * 2);
            topanContain1.transform.localPosition = pos11 + new Vector3(0f, -mathtime * deep1, 0f);
            topanContain2.transform.localPosition = pos21 + new Vector3(0f, mathtime * deep1, 0f);
            ganggan.transform.localEulerAngles = ggAngle + new Vector3(0f, 0f, (mathtime * ofangle1));
            zhizhen.transform.localEulerAngles = zzAngle + new Vector3(0f, 0f, mathtime * (ofangle1 + 5f));
            yield return new WaitForSeconds(0.01f);
        }
        NumberBalanceCtr.mTransform.inPass = false;
        currWeightType = "midd";
        showSuanshi();
        NumberBalanceCtr.mTransform.playSuc();
        NumberBalanceCtr.mTransform.chooseOk();
    }

    /// <summary>
    /// Both pans rise together by up to 3 units over about 20 steps of 0.05, then snap to their
    /// rest positions. Beam and pointer are not touched.
    /// </summary>
    IEnumerator TPaidong()
    {
        var pos1 = new Vector3(-357f, -60f, 0f);
        var pos2 = new Vector3(360f, -60f, 0f);
        for (float i = 0; i < 1; i += 0.05f)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos1 + new Vector3(0f, mathtime * 3f, 0f);
            topanContain2.transform.localPosition = pos2 + new Vector3(0f, mathtime * 3f, 0f);
            yield return new WaitForSeconds(0.01f);

        }
        topanContain1.transform.localPosition = pos1;
        topanContain2.transform.localPosition = pos2;
    }
    /// <summary>
    /// Three phases: undo the left tilt (sine falling 1 to 0), tilt fully right as in TMoveToRight,
    /// then the same right-side recoil.
    /// </summary>
    IEnumerator TLeftMoveToRight()
    {
        NumberBalanceCtr.mTransform.inPass = true;
        var pos1 = new Vector3(-357f, -60f, 0f);
        var pos2 = new Vector3(360f, -60f, 0f);
        for (float i = 0.5f; i < 1; i += speed)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos1 + new Vector3(0f, -mathtime * deep, 0f);
            topanContain2.transform.localPosition = pos2 + new Vector3(0f, mathtime * deep, 0f);
            ganggan.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, ofsetAngle), mathtime);
            zhizhen.transform.localEulerAngles = new Vector3(0f, 0f, mathtime * (ofsetAngle + 20f));
            yield return new WaitForSeconds(0.01f);
        }
        // This phase starts from level, so it restarts from the fixed rest positions rather than
        // the previous pose.
        for (float i = 0; i < 0.5f; i += speed)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos1 + new Vector3(0f, mathtime * deep, 0f);
            topanContain2.transform.localPosition = pos2 + new Vector3(0f, -mathtime * deep, 0f);
            ganggan.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, -ofsetAngle), mathtime);
            zhizhen.transform.localEulerAngles = new Vector3(0f, 0f, -mathtime * (ofsetAngle + 20f));
            yield return new WaitForSeconds(0.01f);
        }
        Vector3 pos11 = topanContain1.transform.localPosition;
        Vector3 pos21 = topanContain2.transform.localPosition;
        Vector3 ggAngle = ganggan.transform.localEulerAngles;
        Vector3 zzAngle = zhizhen.transform.localEulerAngles;
        float deep1 = 14f;
        float ofangle1 = 2f;
        for (float i = 0.5f; i < 1; i += 0.01f)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI*2);
            topanContain1.transform.localPosition = pos11 + new Vector3(0f, mathtime * deep1, 0f);
            topanContain2.transform.localPosition = pos21 + new Vector3(0f, -mathtime * deep1, 0f);
            ganggan.transform.localEulerAngles = ggAngle + new Vector3(0f, 0f, -mathtime * ofangle1);
            zhizhen.transform.localEulerAngles = zzAngle + new Vector3(0f, 0f, -mathtime *(ofangle1+5f));
            yield return new WaitForSeconds(0.01f);
        }
        currWeightType = "right";
        NumberBalanceCtr.mTransform.inPass = false;
        playFlash();
        // The error rule matches Pk's right-heavier branch: in guanka 2 it applies only when the
        // left pan reports getFull.
        if (topanContain1.mNum != 0 && topanContain2.mNum != 0)
        {
            if (NumberBalanceCtr.mTransform.mGuanka.guanka == 2)
            {
                if (topanContain1.getFull()) NumberBalanceCtr.mTransform.playErr();
            }else NumberBalanceCtr.mTransform.playErr();
        }
        isPlaying = false;
    }
    /// <summary>
    /// Mirror of TLeftMoveToRight: undo the right tilt, tilt fully left, then recoil with the left
    /// pan lifting up to 14 and the beam easing 2 degrees back.
    /// </summary>
    IEnumerator TRightMoveToLeft()
    {
        NumberBalanceCtr.mTransform.inPass = true;
        var pos1 = new Vector3(-357f, -60f, 0f);
        var pos2 = new Vector3(360f, -60f, 0f);
        for (float i = 0.5f; i < 1; i += speed)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos1 + new Vector3(0f, mathtime * deep, 0f);
            topanContain2.transform.localPosition = pos2 + new Vector3(0f, -mathtime * deep, 0f);
            ganggan.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, -ofsetAngle), mathtime);
            zhizhen.transform.localEulerAngles = new Vector3(0f, 0f, -mathtime * (ofsetAngle + 20f));
            yield return new WaitForSeconds(0.01f);
        }
        for (float i = 0; i < 0.5f; i += speed)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI);
            topanContain1.transform.localPosition = pos1 + new Vector3(0f, -mathtime * deep, 0f);
            topanContain2.transform.localPosition = pos2 + new Vector3(0f, mathtime * deep, 0f);
            ganggan.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, ofsetAngle), mathtime);
            zhizhen.transform.localEulerAngles = new Vector3(0f, 0f, mathtime * (ofsetAngle + 20f));
            yield return new WaitForSeconds(0.01f);
        }
        Vector3 pos11 = topanContain1.transform.localPosition;
        Vector3 pos21 = topanContain2.transform.localPosition;
        Vector3 ggAngle = ganggan.transform.localEulerAngles;
        Vector3 zzAngle = zhizhen.transform.localEulerAngles;
        float deep1 = 14f;
        float ofangle1 = 2f;
        for (float i = 0.5f; i < 1; i += 0.01f)
        {
            var mathtime = Mathf.Sin(i * Mathf.PI * 2);
            topanContain1.transform.localPosition = pos11 + new Vector3(0f, -mathtime * deep1, 0f);
            topanContain2.transform.localPosition = pos21 + new Vector3(0f, mathtime * deep1, 0f);
            ganggan.transform.localEulerAngles = ggAngle + new Vector3(0f, 0f, mathtime*ofangle1);
            zhizhen.transform.localEulerAngles = zzAngle + new Vector3(0f, 0f, mathtime *(ofangle1 +5f));
            yield return new WaitForSeconds(0.01f);
        }
        NumberBalanceCtr.mTransform.inPass = false;
        currWeightType = "left";
        // Here the error sound is played before playFlash, while the other tilting coroutines call
        // playFlash first.
        if(topanContain1.mNum!=0 && topanContain2.mNum!=0)
            NumberBalanceCtr.mTransform.playErr();
        playFlash();
        isPlaying = false;
    }
}
