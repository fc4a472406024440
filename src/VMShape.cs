/*
 * Animates a UI piece through coroutines: it moves and scales between initPos/tarPos and
 * initScale/tarScale, shakes, pulses its scale, opens a child named "moneyUp", fades in child
 * Images, blinks its own Image and builds a wallet of coin images. Callers set the public position
 * and scale fields before the matching call. Calls start coroutines without stopping earlier ones,
 * except CtrlScale, which stops them all first. The isShake flag keeps shakes from overlapping and
 * is cleared wherever coroutines are stopped. Most animations wait 0.1 s, then step with 0.01 s
 * waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG;

public class VMShape : MonoBehaviour {

    BoxCollider bc
    {
        get;
        set;
    }
    #region 移动
    public void CtrlMove(float _step = 0.08f)
    {
        StartCoroutine(Move(_step));
    }
    /// <summary>
    /// Eases with p = sin(πi/2). The default step of 0.08 gives 13 steps before the final snap; a
    /// step of 0.25 gives 4 (i = 0, 0.25, 0.5, 0.75).
    /// </summary>
    IEnumerator Move(float _step = 0.08f)
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = tarPos;
        float p = 0;
        for (float i = 0; i < 1; i += _step)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            yield return wf;
        }
        transform.localPosition = _tar;
    }

    public void CtrlScaMove(float _step=0.08f)
    {
        StartCoroutine(ScaMove(_step));
    }
    /// <summary>
    /// Position and scale share one p, so both arrive together. The positions are copied at the
    /// start, but the scale fields are read on every step.
    /// </summary>
    IEnumerator ScaMove(float _step = 0.08f)
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = tarPos;
        float p = 0;
        for (float i = 0; i < 1; i += _step)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }
        transform.localPosition = _tar;
        transform.localScale = tarScale;
    }
    #endregion

    /// <summary>
    /// Set at the start of Shake and cleared at its end, by CtrlScale and by OnDisable, because a
    /// stopped Shake never reaches its own reset.
    /// </summary>
    bool isShake=false;
    #region 晃动
    public void CtrlShake()
    {
        if (!isShake)
        {
            StartCoroutine(Shake());
        }
    }
    IEnumerator Shake()
    {
        // This runs synchronously inside StartCoroutine, so a second CtrlShake in the same frame
        // already sees true and is refused.
        isShake = true;
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 initEular = transform.localEulerAngles;
        float A = 10;
        for (float i = 0; i <= 1; i += 0.08f)
        {
            // sin(4πi) goes through two full periods, so the z angle swings ±10 degrees twice.
            p = Mathf.Sin(4 * Mathf.PI * i);
            initEular.z = A * p;
            transform.localEulerAngles = initEular;
            yield return wf;
        }
        // Resetting to identity clears all three axes, not only the z angle set in the loop.
        transform.rotation = Quaternion.identity;
        isShake = false;
    }
    #endregion
    #region 比例缩放
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 tarPos = Vector3.zero;
    [HideInInspector]
    public Vector3 initScale = Vector3.zero;
    [HideInInspector]
    public Vector3 tarScale = Vector3.zero;
    public void CtrlScale()
    {
        // Stopping everything also stops a running Shake, so isShake is cleared here or later
        // shakes would be refused.
        StopAllCoroutines();
        isShake = false;
        // Growth always starts from the current scale; tarScale must already be set by the caller.
        initScale = transform.localScale;
        StartCoroutine(Scale());
    }
    IEnumerator Scale()
    {
        yield return new WaitForSeconds(0.1f);
        
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            transform.localScale = Vector3.Lerp(initScale, tarScale, p);
            yield return wf;
        }
    }
    #endregion
    #region 倍数放大
    public void CtrlBlinkScale()
    {
        initScale = transform.localScale;
        StartCoroutine(BlinkScale());
    }
    IEnumerator BlinkScale()
    {
        float p = 0;
        float k = 0.3f;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1; i += 0.02f)
        {
            // abs(sin(4πi)) makes four humps: the scale rises to 1.3 times initScale (k = 0.3) and
            // falls back four times, with no start delay.
            p = Mathf.Abs(Mathf.Sin(4 * Mathf.PI * i));
            transform.localScale = initScale * (1 + p * k);
            yield return wf;
        }
    }
    #endregion
    #region 开启
    public void CtrlOpen()
    {
        StartCoroutine(Open());
    }
    IEnumerator Open()
    {
        yield return new WaitForSeconds(0.1f);
        float p = 0;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 eular = Vector3.zero;
        float a = 70;
        float b = 10;
        // Rotates the child "moneyUp" rather than this object, easing it to 70 degrees on x and 10
        // on y, where it stays.
        Transform frame = transform.Find("moneyUp");
        for (float i = 0; i <= 1; i += 0.08f)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            eular.x = a * p;
            eular.y = b * p;
            frame.localEulerAngles = eular;
            yield return wf;
        }
    }
    #endregion
    #region 淡入淡出
    public void InitScreen()
    {
        // GetComponentsInChildren includes this object's own Image, so every image in the
        // hierarchy becomes fully transparent, ready for CtrlScreen to fade them in.
        Image[] imgs = GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].color = new Color32(255, 255, 255, 0);
        }
    }
    public void CtrlScreen()
    {
        StartCoroutine(Screen());
    }
    IEnumerator Screen()
    {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Image[] imgs = GetComponentsInChildren<Image>();
        float p = 0;
        Color32 c = new Color32(255,255,255, 0);
        for (float i = 0; i <= 1; i += 0.04f)
        {
            p = Mathf.Sin(0.5f * Mathf.PI * i);
            // Alpha climbs as 255·sin(πi/2), truncated by the byte cast. Step 0.04 gives about 26
            // steps, the first fully transparent.
            c.a = (byte)(255 * p);
            for (int j = 0; j < imgs.Length; j++)
            {
                imgs[j].color = c;
            }
            yield return wf;
        }
    }
    #endregion
    #region 钱包有钱流动
    public void InitWallet()
    {
        StartCoroutine(TInitWallet());
    }
    IEnumerator TInitWallet()
    {
        yield return new WaitForSeconds(0.1f);
        // Builds a "rect" image and an empty "money" container under this object; the container is
        // moved to sibling index 1 so it draws after the first child.
        Image reds = UguiMaker.newImage(string.Empty,transform,"vendingmachine_sprite","rect", false, LoadResourcesEnum.Ab);
        UguiMaker.InitGameObj(reds.gameObject,transform,"rect",Vector3.zero, Vector3.one);
        Transform money = UguiMaker.newGameObject("money", transform).transform;
        UguiMaker.InitGameObj(money.gameObject, transform, "money",Vector3.zero, Vector3.one);
        money.SetSiblingIndex(1);
        // Each entry holds three counts for the "5", "2" and "1" slots. Weighted 5, 2 and 1, every
        // entry totals 9.
        List<string> tList = new List<string>() { "1_2_0", "1_1_2", "1_0_4", "0_4_1", "0_3_3", "0_2_5", "0_1_7", "0_0_9" };
        // The first four entries of the list returned by Common.BreakRank are summed field by
        // field; for example 1_2_0, 0_4_1, 0_0_9 and 1_1_2 give m5 = 2, m2 = 7, m1 = 12.
        tList = Common.BreakRank<string>(tList);
        string[] str1 = tList[0].Split('_');
        string[] str2 = tList[1].Split('_');
        string[] str3 = tList[2].Split('_');
        string[] str4 = tList[3].Split('_');
        int m5 = int.Parse(str1[0]) + int.Parse(str2[0]) + int.Parse(str3[0]) + int.Parse(str4[0]);
        int m2 = int.Parse(str1[1]) + int.Parse(str2[1]) + int.Parse(str3[1]) + int.Parse(str4[1]);
        int m1 = int.Parse(str1[2]) + int.Parse(str2[2]) + int.Parse(str3[2]) + int.Parse(str4[2]);
        CreateMoney(m5, m2, m1);
    }
    void CreateMoney(int m5,int m2,int m1)
    {
        Transform money = transform.Find("money");
        
        Vector3[] allPos = null;
        Transform tempRect = null;
        BoxCollider bc = null;

        // With no fives, only the "2" and "1" slots are built. money.Find("5") below then finds
        // nothing, but its loop runs zero times and never uses it.
        if (m5 == 0)
        {
            string[] l0 = new string[] { "2", "1" };
            Vector3[] l0_s = new Vector3[] { new Vector3(200, 300,0), new Vector3(280, 300) };
            allPos = new Vector3[] { new Vector3(-220, 20, 0), new Vector3(33, 20, 0) };
            for (int i = 0; i < l0.Length; i++)
            {
                tempRect = UguiMaker.newGameObject(string.Empty, money).transform;
                UguiMaker.InitGameObj(tempRect.gameObject,money,l0[i], allPos[i], Vector3.one);
                bc = tempRect.gameObject.AddComponent<BoxCollider>();
                bc.center = Vector3.zero;
                bc.size = l0_s[i];
                tempRect.gameObject.layer = 11;
            }
        }
        else
        {
            string[] l0 = new string[] { "5", "2", "1" };
            Vector3[] l0_s = new Vector3[] { new Vector3(200, 300, 0),new Vector3(200, 300, 0), new Vector3(280, 300) };
            allPos = new Vector3[] {new Vector3(-243, 20, 0), new Vector3(-40, 20, 0), new Vector3(205, 20, 0) };
            for (int i = 0; i < l0.Length; i++)
            {
                tempRect = UguiMaker.newGameObject(string.Empty, money).transform;
                UguiMaker.InitGameObj(tempRect.gameObject, money, l0[i], allPos[i], Vector3.one);
                bc = tempRect.gameObject.AddComponent<BoxCollider>();
                bc.center = Vector3.zero;
                bc.size = l0_s[i];
                tempRect.gameObject.layer = 11;
            }
        }

        Image moneys = null;
        float pos = 0;
        float posY = 0;
        Transform parent = money.Find("5");
        pos = 90;
        posY = 30;
        // Fives stack downward from y = 90 in 30-unit steps, so the third sits at 90 - 2·30 = 30.
        // Each gets a VMMoney whose tar is its own position.
        for (int i = 0; i < m5; i++)
        {
            moneys = UguiMaker.newImage(string.Empty, parent, "vendingmachine_sprite", "m5", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(moneys.gameObject, parent, "5", new Vector3(0, pos - i * posY, 0), Vector3.one);
            VMMoney vmm = moneys.gameObject.AddComponent<VMMoney>();
            vmm.tar = new Vector3(0, pos - i * posY, 0);
        }
        pos = 90;
        posY = 15;
        parent = money.Find("2");
        // Twos stack more tightly, 15 units apart, from the same top of 90.
        for (int i = 0; i < m2; i++)
        {
            moneys = UguiMaker.newImage(string.Empty, parent, "vendingmachine_sprite", "m2", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(moneys.gameObject, parent, "2", new Vector3(0, pos - i * posY, 0), Vector3.one);
            VMMoney vmm = moneys.gameObject.AddComponent<VMMoney>();
            vmm.tar = new Vector3(0, pos - i * posY, 0);
        }

        pos = 90;
        float posx = 41;
        float posx_ = 36;
        posY = 15;
        parent = money.Find("1");
        Vector3 posXY = new Vector3(posx, pos, 0);
        float k=0;
        float j=0;
        for (int i = 0; i < m1; i++)
        {
            // Integer division happens before the float assignment, so ones fill rows of three: i
            // = 4 gives row k = 1 and column j = 1, at (41 - 36, 90 - 15) = (5, 75).
            k = i / 3;
            j = i % 3;
            posXY = new Vector3(posx - j * posx_, pos - k * posY, 0);
            moneys = UguiMaker.newImage(string.Empty, parent, "vendingmachine_sprite", "m1", false, LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(moneys.gameObject, parent, "1", posXY, Vector3.one);
            VMMoney vmm = moneys.gameObject.AddComponent<VMMoney>();
            vmm.tar = new Vector3(0, pos - i * posY, 0);
        }
    }
    #endregion    
    #region 透明到不透明  
    public void CtrlAlpha()
    {
        StartCoroutine(Alpha());
    }
    IEnumerator Alpha()
    {
        Color32 init = new Color32(255, 255, 255, 0);
        Color32 tar = new Color32(255, 255, 255, 255);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Image img = GetComponent<Image>();
        float p = 0;
        for (float i = 0; i <= 1; i += 0.04f)
        {
            // abs(sin(4πi)) takes the image from transparent to opaque and back four times over
            // about 26 steps. The image is then left opaque, with no start delay.
            p = Mathf.Abs(Mathf.Sin(4 * Mathf.PI * i));
            img.color = Color32.Lerp(init, tar, p);
            yield return wf;
        }
        img.color = tar;
    }
    #endregion
    void OnDisable()
    {
        StopAllCoroutines();
        isShake = false;
    }
}
