/*
 * Builds and animates one UI car that carries up to ten monster figures in fixed slots, plus wheel
 * spin, a two-arrow button, a number image and blinking slot markers. setInitData must run first,
 * because it creates the contain, monsterContain and wheel objects that almost every other method
 * uses. New monsters are inserted as the first child of monsterContain, so child order is newest
 * first. Index-based methods either reverse that order (showMonster) or read slot positions by
 * child count (addMonster, addNull, addHas). The wheel, pop-in, slide, pulse and blink animations
 * are all coroutines run on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterCar : MonoBehaviour
{
    /// <summary>
    /// Monster count that addMonster and desMonster adjust; addMonster stops adding once it reaches
    /// 10.
    /// </summary>
    public int mNum = 0;
    public int mOkNum = 0;
    private Vector3 startPos = new Vector3(-102, 69, 0);
    /// <summary>
    /// Ten slot positions inside monsterContain: four on the bottom row (y 55), then three at y 123
    /// and three at y 190. Their count matches the cap of 10 in addMonster.
    /// </summary>
    private List<Vector3> monsterPoss = new List<Vector3>()
    {
        new Vector3(-119, 55, 0),
        new Vector3(-36, 55, 0),
        new Vector3(46, 55, 0),
        new Vector3(128, 55, 0),
        new Vector3(-89, 123, 0),
        new Vector3(7, 123, 0),
        new Vector3(101, 123, 0),
        new Vector3(-89, 190, 0),
        new Vector3(7, 190, 0),
        new Vector3(101, 190, 0)
    };
    private float speed = -10;
    /// <summary>
    /// Static, so one value is shared by every MonsterCar instance.
    /// </summary>
    public static MonsterCar gSelect
    {
        get;set;
    }
    private void Start()
    {
    }
    private void Update()
    {

    }
    /// <summary>
    /// Needs setInitData to have run first, since contain is null until then.
    /// </summary>
    public void resetCarContain()
    {
        contain.transform.localScale = Vector3.one;
    }
    public GameObject contain
    {
        get; set;
    }
    GameObject monsterContain
    {
        get; set;
    }
    Image lunzi1
    {
        get; set;
    }
    Image lunzi2
    {
        get; set;
    }
    /// <summary>
    /// In demo mode, okNum monsters are placed in their slots but start hidden, and showMonster
    /// reveals them later. In other modes the car starts empty, and a hidden arrow button is
    /// created instead. Either way, the wheels start turning.
    /// </summary>
    public void setInitData(int okNum,bool isdemo)
    {
        contain = UguiMaker.newGameObject("contain", transform);

        monsterContain = UguiMaker.newGameObject("monsterContain", contain.transform);

        Image carbox = UguiMaker.newImage("carbox", contain.transform, "monstertravel_sprite", "carbox");
        lunzi1 = UguiMaker.newImage("lunzi1", contain.transform, "monstertravel_sprite", "lunzi");
        lunzi1.transform.localPosition = new Vector3(-69, -37, 0);
        lunzi2 = UguiMaker.newImage("lunzi2", contain.transform, "monstertravel_sprite", "lunzi");
        lunzi2.transform.localPosition = new Vector3(69, -37, 0);
        this.mOkNum = okNum;
        if (isdemo)
        {
            mNum = okNum;
            for (int i = 0; i < okNum; i++)
            {
                MonsterSpine spine = createMonster(i);
                spine.transform.localPosition = getIndexPos(i);
                spine.gameObject.active = false;
            }
        }
        else
        {
            createMirrButton();
        }
        Run();
    }
    public Vector3 getIndexPos(int index)
    {
        return monsterPoss[index];
    }
    /// <summary>
    /// createMonster puts each new monster first, so child order is the reverse of creation order.
    /// For example, with three demo monsters created as 0, 1, 2, the children are ordered 2, 1, 0,
    /// and showMonster(0) picks child 3 - 1 - 0 = 2, which is monster 0.
    /// </summary>
    public void showMonster(int index)
    {
        int returnIndex = monsterContain.transform.childCount - 1 - index;
        StartCoroutine(TShowMonster(monsterContain.transform.GetChild(returnIndex)));
    }
    /// <summary>
    /// Moves the monster 800 units up, shows it for 0.05 seconds, then returns it to its slot.
    /// </summary>
    IEnumerator TShowMonster(Transform spine)
    {
        Vector3 endpos = spine.localPosition;
        Vector3 startPos = new Vector3(0, 800, 0);
        spine.localPosition = startPos;
        spine.gameObject.active = true;
        yield return new WaitForSeconds(0.05f);
        spine.localPosition = endpos;
    }

    public void scalebutton()
    {
        StartCoroutine(tScaleMirr());
    }
    /// <summary>
    /// Grows the arrow button to 1.3 times its size and back, in roughly ten 0.1 steps each way.
    /// The last line sets the scale to exactly one, because the float loop can stop short of t = 1.
    /// </summary>
    IEnumerator tScaleMirr()
    {
        var scale1 = Vector3.one;
        var scale2 = Vector3.one * 1.3f;
        for (float i = 0; i < 1; i += 0.1f)
        {
            mirrGo.transform.localScale = Vector3.Lerp(scale1, scale2, i);
            yield return new WaitForSeconds(0.01f);
        }
        for (float i = 0; i < 1; i += 0.1f)
        {
            mirrGo.transform.localScale = Vector3.Lerp(scale2, scale1, i);
            yield return new WaitForSeconds(0.01f);
        }
        mirrGo.transform.localScale = scale1;
    }
    GameObject mirrGo
    {
        get; set;
    }
    /// <summary>
    /// The button is made at most once and is parented to this object rather than to contain, so
    /// resetCarContain's scale does not affect it. Each arrow gets a 60 by 60 BoxCollider2D.
    /// SetAsLastSibling draws the button above its siblings, and it ends up hidden until
    /// showMirrButton runs.
    /// </summary>
    private void createMirrButton()
    {
        if(null == mirrGo)
        {
            mirrGo = UguiMaker.newGameObject("mirrGo", transform);

            Image up = UguiMaker.newImage("mirr_up", mirrGo.transform, "monstertravel_sprite", "mirr_up");
            up.transform.localPosition = new Vector3(0, 36, 0);
            BoxCollider2D upCollider = up.gameObject.AddComponent<BoxCollider2D>();
            upCollider.size = new Vector2(60,60);

            Image down = UguiMaker.newImage("mirr_down", mirrGo.transform, "monstertravel_sprite", "mirr_down");
            down.transform.localPosition = new Vector3(0, -36, 0);
            BoxCollider2D downCollider = down.gameObject.AddComponent<BoxCollider2D>();
            downCollider.size = new Vector2(60, 60);
        }
        mirrGo.transform.localPosition = new Vector3(0, -140, 0);
        mirrGo.transform.SetAsLastSibling();
        closeMirrButton();
    }
    public void showMirrButton()
    {
        if(null != mirrGo)
        {
            StartCoroutine(TShowMirrBtn());
        }
    }
    /// <summary>
    /// Slides the button up from y -322 to its resting y of -140, the same position
    /// createMirrButton sets.
    /// </summary>
    IEnumerator TShowMirrBtn()
    {
        var pos1 = new Vector3(0, -322, 0);
        var pos2 = new Vector3(0, -140, 0);
        mirrGo.transform.localPosition = pos1;
        mirrGo.active = true;
        for (float i = 0; i < 1; i += 0.1f)
        {
            mirrGo.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        mirrGo.transform.localPosition = pos2;
    }
    public void closeMirrButton()
    {
        if(null != mirrGo)
        {
            mirrGo.active = false;
        }
    }
    /// <summary>
    /// The coroutine is started by name, because StopCoroutine with a string only stops coroutines
    /// that were started with that string, which is what stop relies on.
    /// </summary>
    public void Run()
    {
        StartCoroutine("TRunLunzi");
    }
    public void stop()
    {
        StopCoroutine("TRunLunzi");
    }
    /// <summary>
    /// Both wheels take the angle read from lunzi1, so they stay in step. Adding -10 degrees every
    /// 0.02 seconds is about 500 degrees per second, and the negative z direction turns them
    /// clockwise.
    /// </summary>
    IEnumerator TRunLunzi()
    {
        while(true)
        {
            float angle = lunzi1.transform.localEulerAngles.z;
            angle += speed;
            lunzi1.transform.localEulerAngles = new Vector3(0, 0, angle);
            lunzi2.transform.localEulerAngles = new Vector3(0, 0, angle);
            yield return new WaitForSeconds(0.02f);
        }
    }
    /// <summary>
    /// Reverses the child order. For example, children A, B, C become A, B, C after C is moved
    /// last, then A, C, B, then C, B, A.
    /// </summary>
    void resetLayOut()
    {
        int childCount = monsterContain.transform.childCount - 1;
        for (int i = childCount; i > -1; i--)
        {
            monsterContain.transform.GetChild(i).SetAsLastSibling();
        }
    }
    /// <summary>
    /// Picks the prefab by slot row: indexes 0 to 3 use monster_1, 4 to 6 use monster_2, and 7 and
    /// above use monster_3. With effect set, the monster starts at zero scale so TAddMonster can
    /// grow it to the 0.2 scale used here.
    /// </summary>
    private MonsterSpine createMonster(int index, bool effect = false)
    {
        int monsterIndex = 1;
        if(index < 4)
        {
            monsterIndex = 1;
        }else if(index > 3 && index < 7)
        {
            monsterIndex = 2;
        }else
        {
            monsterIndex = 3;
        }
        MonsterSpine ms = ResManager.GetPrefab("monstertravel_prefab", "monster_" + monsterIndex).AddComponent<MonsterSpine>();
        UguiMaker.InitGameObj(ms.gameObject, monsterContain.transform, "monster_" + monsterIndex, Vector3.zero, Vector3.one * 0.2f);
        if(effect)
        {
            ms.transform.localScale = Vector3.zero;
        }
        ms.transform.SetAsFirstSibling();
        ms.setData("monster_" + monsterIndex);
        ms.SetSpineName();
        ms.PlayIdle();
        return ms;
    }
    public void addMonster()
    {
        if(mNum < 10)
        {
            // The current child count is used as the next free slot, so the first added monster
            // goes to slot 0, the next to slot 1, and so on.
            int index = monsterContain.transform.childCount;
            MonsterSpine ms = createMonster(index,true);
            ms.transform.localPosition = monsterPoss[index];
            StartCoroutine(TAddMonster(ms));
            mNum++;
        }
    }
    /// <summary>
    /// Grows from zero to 0.2 scale in steps of 0.2. The last line fixes the exact end scale.
    /// </summary>
    IEnumerator TAddMonster(MonsterSpine monster)
    {
        var startScale = Vector3.zero;
        var endScale = Vector3.one * 0.2f;
        for (float i = 0; i < 1; i += 0.2f)
        {
            monster.transform.localScale = Vector3.Lerp(startScale, endScale, i);
            yield return new WaitForSeconds(0.01f);
        }
        monster.transform.localScale = endScale;
    }
    /// <summary>
    /// Child 0 is the most recently created monster, so this removes the newest one.
    /// </summary>
    public void desMonster()
    {
        int index = 0;
        if(mNum > 0)
        {
            GameObject.Destroy(monsterContain.transform.GetChild(index).gameObject);
            mNum--;
        }
    }
    public void playSuc()
    {
        StartCoroutine(TPlayEffect());
    }
    public void playErr()
    {
        StartCoroutine(TPlayEffect(false));
    }
    /// <summary>
    /// Plays the success or error animation on each monster, newest first, starting the next one
    /// 0.1 seconds after the previous.
    /// </summary>
    IEnumerator TPlayEffect(bool isSuc = true)
    {
        float delay = 0.1f;
        if(isSuc)
        {
            for (int i = 0; i < monsterContain.transform.childCount; i++)
            {
                MonsterSpine monster = monsterContain.transform.GetChild(i).gameObject.GetComponent<MonsterSpine>();
                monster.PlaySuc();
                yield return new WaitForSeconds(delay);
            }
        }
        else
        {
            for (int i = 0; i < monsterContain.transform.childCount; i++)
            {
                MonsterSpine monster = monsterContain.transform.GetChild(i).gameObject.GetComponent<MonsterSpine>();
                monster.PlayErr();
                yield return new WaitForSeconds(delay);
            }
        }
    }
    Image NumImage
    {
        get; set;
    }
    /// <summary>
    /// Created only once. The sprite name comes from mOkNum, so with mOkNum 3 the sprite is
    /// default3 in the public atlas.
    /// </summary>
    public void showNum()
    {
        if(null == NumImage)
        {
            NumImage = UguiMaker.newImage("NumImage", transform, "public", "default" + mOkNum);
            NumImage.transform.localPosition = new Vector3(0, 17, 0);
            NumImage.transform.localScale = Vector3.one * 0.3f;
        }
    }

    /// <summary>
    /// Marks the next empty slot (index equal to the child count), 40 units above its position.
    /// </summary>
    public void addNull()
    {
        Image line = UguiMaker.newImage("line", transform, "monstertravel_sprite", "line_null");
        line.transform.localScale = Vector3.one * 0.8f;
        int index = monsterContain.transform.childCount;
        line.transform.localPosition = monsterPoss[index] + new Vector3(0, 40, 0);
        StartCoroutine("TEffectLine",line);
    }
    /// <summary>
    /// Marks the last filled slot (child count minus one), 40 units above its position.
    /// </summary>
    public void addHas()
    {
        Image line = UguiMaker.newImage("line", transform, "monstertravel_sprite", "line_has");
        line.transform.localScale = Vector3.one * 0.85f;
        int index = monsterContain.transform.childCount - 1;
        line.transform.localPosition = monsterPoss[index] + new Vector3(0, 40, 0);
        StartCoroutine("TEffectLine", line);
    }
    /// <summary>
    /// Switches the marker on and off four times at 0.2 second intervals, about 1.4 seconds in
    /// total, before the Destroy call.
    /// </summary>
    IEnumerator TEffectLine(Image line)
    {
        line.enabled = true;
        yield return new WaitForSeconds(0.2f);
        line.enabled = false;
        yield return new WaitForSeconds(0.2f);
        line.enabled = true;
        yield return new WaitForSeconds(0.2f);
        line.enabled = false;
        yield return new WaitForSeconds(0.2f);
        line.enabled = true;
        yield return new WaitForSeconds(0.2f);
        line.enabled = false;
        yield return new WaitForSeconds(0.2f);
        line.enabled = true;
        yield return new WaitForSeconds(0.2f);
        line.enabled = false;
        GameObject.Destroy(line);
    }
}
