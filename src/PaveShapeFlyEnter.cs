/*
 * Judges a tile placed in a shape slot by comparing its own name with its parent's name prefix. A
 * mismatch plays an error tip and shakes the tile out; a match lays a pave image in the slot,
 * fades the tile, lights the slot and reports PavingFinish. The check runs from Init and again on
 * each later re-enable, and the tile deactivates itself when either animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PaveShapeFlyEnter : MonoBehaviour {
    //タイルを置く
    Vector3 initPos = Vector3.one;

    public PaveShapeFlyEnter() { }

    private void OnEnable()
    {
        if (initPos != Vector3.one)
        {
            transform.localPosition = initPos;

            SetShapePos();
        }
    }

    void Start ()
    {

        initPos = Vector3.zero;
	}

    //本体から呼ばれる用
    public void Init()
    {
        SetShapePos();
    }

    //対応した形に置く
    private void SetShapePos()
    {
        //軌跡が擦れちゃうので
        transform.localPosition = Vector3.zero;

        //親名前(554とか)
        string _pname = transform.parent.name.Split('_')[0];
        string _name = transform.name;

        //違う形のとき
        if (!_pname.Equals(_name))
        {
            //効果音再生
            PaveBridgeCtrl.gInstanse.mSound.PlayShortDefaultAb("shapeShake");

            StartCoroutine(Shake());

            GlobalParam.AddQuesError();
        }
        //合っている形の時
        else
        {
            StartCoroutine(PavingShape());

            GlobalParam.AddQuesCorrect();
        }
    }

    IEnumerator Shake()
    {
        yield return new WaitForSeconds(0.1f);

        //tip2
        //効果音再生
        string[] errorTip = new string[] { "game-tips3-4-3-8",  "game-tips3-4-3-9" };

        // Range(0, 1000) % 2 gives 0 or 1, choosing one of the two error tips.
        int ran = Random.Range(0, 1000) % 2;

        PaveBridgeCtrl.gInstanse.mSound.PlayTipDefaultAb(errorTip[ran] + ApkInfo.GetTipsLastName());

        Transform shape = transform.parent;
        BoxCollider bc = shape.GetComponent<BoxCollider>();
        // The slot's collider is off during the shake and is turned back on only after the tile
        // has stopped moving.
        bc.enabled = false;

        yield return new WaitForSeconds(0.1f);

        Vector3 targetPos = Vector3.zero;

        float p = 0f;

        //右に20で振動
        float k = 20f;

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 temp = Vector3.zero;
        for (float i = 0f; i <= 1f; i += 0.08f)
        {
            // sin(4πi) over i = 0..about 1 makes two full swings of ±20 along x.
            p = Mathf.Sin(Mathf.PI * 4 * i);
            temp.x = k * p;

            transform.localPosition = temp;

            yield return wf;
        }

        transform.localPosition = Vector3.zero;

        bc.enabled = true;

        gameObject.SetActive(false);
    }

    IEnumerator PavingShape()
    {
        Transform shape = transform.parent;
        BoxCollider bc = shape.GetComponent<BoxCollider>();
        // Unlike Shake, the collider is never re-enabled here, so a paved slot stays closed.
        bc.enabled = false;

        yield return new WaitForSeconds(0.1f);

        //効果音再生
        PaveBridgeCtrl.gInstanse.mSound.PlayShortDefaultAb("setok");

        Image thickImg = GetComponent<Image>();
        
        float p = 0f;

        //下にシェープを置く
        string sp = shape.name.Split('_')[0];
        Image img = UguiMaker.newImage(sp + "_pave", shape, "pavebridge_sprite", sp + "_pave");
        img.SetNativeSize();
        Vector3 scale = Vector3.one * 0.98f;
        if (sp == "square")
        {
            scale = Vector3.one * 0.97f;
        }
        UguiMaker.InitGameObj(img.gameObject, shape, shape.name + "_pave", Vector3.zero, scale);

        //だんだん透明に
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0f; i < 1f ; i += 0.08f)
        {
            p = Mathf.Sin(Mathf.PI * 0.5f * i);
            // Alpha follows 1 - sin(πi/2): 255 at i = 0, about 80 at i = 0.48, near 0 at the last
            // step.
            thickImg.color = new Color32(255,255,255, (byte)((1f - p) * 255f));

            yield return wf;
        }

        //効果音再生
        PaveBridgeCtrl.gInstanse.mSound.PlayTipDefaultAb(sp + ApkInfo.GetTipsLastName());

        Transform _parent = transform.parent;

        //光のライトを付ける
        string _lightName = _parent.name.Split('_')[0] + "_lights";
        Transform lightParent = _parent.Find(_lightName);
        lightParent.gameObject.SetActive(true);

        SurroundLight _sl = lightParent.GetComponent<SurroundLight>();
        _sl.LightShineCtrl();


        yield return new WaitForSeconds(1f);

        //次へ進む
        PaveBridgeCtrl.gInstanse.PBF.PavingFinish();

        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Deactivating mid-animation abandons it; both Shake and PavingShape deactivate the tile
        // as their last step.
        StopAllCoroutines();
    }
}
