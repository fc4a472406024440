/*
 * A numbered UI stone rises out of the water on Start, bobs while idle, dips when clicked, and can
 * sink and destroy itself. Init must run before Start, because every coroutine uses the images
 * Init creates. TStart chains into TIdle, which re-reads mStonePos on every step, so TOnClk can
 * shift that field to make the idling stone dip. FallDown stops all coroutines before sinking the
 * stone.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

using LitJson;

using DG.Tweening;

public class SeaAdventrueStone: MonoBehaviour {
    public  RectTransform mRtran;
    public  Image mStone;
    public  Image mWave;

    public  Image mMask;

    public  int m_number;

    public  Vector2 mStonePos = new Vector2(0,-105);

    private List<Image> mNums = new List<Image>();

    public void Init(int number) {
        this.m_number = number;
        mRtran = this.gameObject.GetComponent<RectTransform>();
        mRtran.anchorMin = new Vector2(1, 0.5f);
        mRtran.anchorMax = new Vector2(1, 0.5f);

        mMask = UguiMaker.newImage("mMask",this.transform, "seaadventrue_sprite", "stone_mask", false, LoadResourcesEnum.Ab);
        // The stone is a child of this mask, so when it is lowered, the part outside the mask
        // sprite is hidden and it looks submerged.
        mMask.gameObject.AddComponent<Mask>().showMaskGraphic = false;
        mMask.rectTransform.anchoredPosition = new Vector2(0,106.3f);

        mStone = UguiMaker.newImage("mStone", mMask.transform, "seaadventrue_sprite", "stone", true, LoadResourcesEnum.Ab);
        mStone.rectTransform.anchoredPosition = mStonePos;

        mWave = UguiMaker.newImage("mWave",this.transform, "seaadventrue_sprite", "stone_wave", false, LoadResourcesEnum.Ab);
        mWave.rectTransform.anchoredPosition = new Vector2(-2.87f,-35f);

        GameObject num = UguiMaker.newGameObject("Num", mStone.transform);
        num.transform.localScale = new Vector3(1.2f,1.2f,1);

        // Two digit images are tinted brown here; FlushImageNum is then given the number, an
        // offset and the sprite prefix.
        mNums.Add( UguiMaker.newImage("1", num.transform, "public", "input0", false, LoadResourcesEnum.Ab) );
        mNums.Add( UguiMaker.newImage("0", num.transform, "public", "input0", false, LoadResourcesEnum.Ab) );

        mNums[0].color = new Color32(116,77,53,255);
        mNums[1].color = new Color32(116,77,53,255);

        Common.FlushImageNum(mNums,
            number,
            new Vector3(0,13),
            "public", 
            "input");

        Button btn = mStone.gameObject.AddComponent<Button>();
        btn.transition = Selectable.Transition.None;
        btn.onClick.AddListener(OnClk);
    }

    private void Start() {
        StartCoroutine(TStart());
    }

    private IEnumerator TStart() {
        float p = 0.0f;
        // This runs 20 steps of 0.05 with sine easing, so the rise slows near the top. The last
        // step is i≈0.95, so the wave colour is set to full white after the loop.
        for (float i = 0.0f; i < 1.0f; i += 0.05f) {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            mStone.rectTransform.anchoredPosition =  Vector2.Lerp( new Vector2(0,  -125.5f), mStonePos , p);
            mWave.color =  Color32.Lerp(new Color32(255,255,255,0), new Color32(255,255,255,255), p);
            yield return new WaitForSeconds(0.01f);
        }
        mWave.color = Color.white;
        StartCoroutine("TIdle");
    }

    private IEnumerator TIdle() {
        float p = 0.0f;
        while (true)
        {
            // The stone bobs 4 units around mStonePos. p advances 0.1 per step, so one full cycle
            // takes about 63 steps.
            mStone.rectTransform.anchoredPosition = mStonePos + new Vector2(  0 ,  Mathf.Sin(p) * 4 );
            yield return new WaitForSeconds(0.05f);
            p += 0.1f;
        }
    }

	/// <summary>
	/// 点击时的动画效果
	/// </summary>
    private void OnClk() {
        SeaAdventrueCtl.instance.callbackOnClk(this);
        StartCoroutine(TOnClk());
    }

    private IEnumerator TOnClk() {
        for (float i = 0.0f; i < 1.0f; i += 0.05f) {
            // At i=0, sin(-π/2) is -1, so the base drops to -115 and eases back toward -105. It is
            // then reset exactly after the loop.
            mStonePos = new Vector2(0, -105 +
                                    Mathf.Sin(Mathf.PI / 2 * i -Mathf.PI / 2 ) * 10);
            yield return new WaitForSeconds(0.01f);
        }
        mStonePos = new Vector2(0, -105);
    }

    public void StopAll() {
        // This also ends the endless TIdle loop.
        StopAllCoroutines();
    }

    public void KillBtn() {
        if(mStone.GetComponent<Button>() != null) {
            mStone.GetComponent<Button>().enabled = false;
        }
    }

    public void KillNum() {
        for (int i = 0; i < mNums.Count; i++) {
            if(mNums[i] != null)
                Destroy(mNums[i].gameObject);
        }
    }

    public void FallDown() {
        StopAll();
        StartCoroutine(TFallDown());
    }

    private IEnumerator TFallDown() {
        Vector2 pos0 = mStonePos;
        Vector2 pos1 = new Vector2(mStonePos.x, -270.0f);

        for (float i = 0.0f; i < 1.0f; i += 0.02f) {
            mStone.rectTransform.anchoredPosition = Vector2.Lerp(pos0, pos1, i);
            // Because i is doubled, the wave is fully transparent by i=0.5 while the stone keeps
            // sinking.
            mWave.color = Color.Lerp(new Color(1,1,1,1), new Color(1,1,1,0), i * 2);
            yield return new WaitForSeconds(0.01f);
        }
        mStone.rectTransform.anchoredPosition = pos1;
        mWave.color = new Color(1,1,1,0);
        yield return new WaitForSeconds(0.1f);
        Destroy(this.gameObject);
    }

}
