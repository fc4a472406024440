/*
 * Builds and drives one tappable item in the size game: InitAwake adds an invisible button and a
 * matching BoxCollider2D, then shows either a Spine skeleton (types up to 5) or a plain sprite
 * (higher types). The item finds its KnowTheSizeCtrl through the scene manager and plays sounds
 * through it. Clicks go to the callback set with SetBtnClickCallBack. The scale tweens all
 * multiply the base fScale, so SetScale should run before them. PlayAnimation and Type1 share the
 * bPlay flag and the tweens field, and OnDestroy stops coroutines and pauses that tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;

public class KnowSizeObj : MonoBehaviour
{
    public int nType = 0;
    public int nOrder = 0;
    private KnowTheSizeCtrl mCtrl = null;
    private BoxCollider2D mbox2D = null;
    private Image imgBG = null;
    private Image mImgObj = null;
    private SkeletonGraphic mSpine = null;
    private Button mBtn = null;
    private System.Action<KnowSizeObj> mBtnClickCall = null;
    public float fScale = 1;
    public Vector3 vPos = Vector3.zero;
    public bool bHadClick = false;
    public bool bChangeMove = false;
    public bool bInStation = false;
    public bool bClickCD = false;
    /// <summary>
    /// Blocks new animations until the current one has returned to Idle.
    /// </summary>
    private bool bPlay = false;
    /// <summary>
    /// Used only as the target of Type1's two tweens, which serve as timers: the first tween runs
    /// it from 0.5 to 0, the second from 0 to 0.
    /// </summary>
    private float fDD = 0.5f;
    private Spine.Animation aanimation = null;
    private DG.Tweening.Tween tweens = null;
    //初始化
    public void InitAwake(int _type, Vector2 _size)
    {
        // Requires the current scene to be a KnowTheSizeCtrl, because the code below calls mCtrl
        // without a null check.
        mCtrl = SceneMgr.Instance.GetNowScene() as KnowTheSizeCtrl;
        nType = _type;
        imgBG = UguiMaker.newGameObject("imgbtn", transform).AddComponent<Image>();
        // Alpha is 0, so the image stays invisible but can still receive clicks for the button.
        imgBG.color = new Color(1, 0, 0, 0);
        imgBG.rectTransform.sizeDelta = _size;
        imgBG.rectTransform.anchoredPosition = new Vector2(0, _size.y *0.5f);
        mBtn = imgBG.gameObject.AddComponent<Button>();
        mBtn.transition = Selectable.Transition.None;
        mBtn.onClick.AddListener(BtnClick);
        mbox2D = gameObject.AddComponent<BoxCollider2D>();
        // The collider's size is the full hit size; only its offset differs between the two
        // branches below.
        mbox2D.size = imgBG.rectTransform.sizeDelta;
        string name = mCtrl.GetTypeObjName(_type);
        // Types 1 to 5 load a Spine prefab named by GetTypeObjName, and their hit area is raised a
        // fixed 100 units.
        if (_type <= 5)
        {
            GameObject obj = ResManager.GetPrefab("knowthesize_prefab", name, transform);
            mSpine = obj.transform.Find("spine").GetComponent<SkeletonGraphic>();
            mSpine.AnimationState.SetAnimation(1, "Idle", true);
            mbox2D.offset = new Vector2(0, 100);
            imgBG.rectTransform.anchoredPosition = new Vector2(0, 100);
        }
        else
        {
            mImgObj = UguiMaker.newImage("mImgObj", transform, "knowthesize_sprite", name, false, LoadResourcesEnum.Ab);
            // Lifts the sprite by half its height so the object's origin sits at the sprite's
            // bottom edge; the collider and the button follow that centre.
            mImgObj.transform.localPosition = new Vector3(0, mImgObj.rectTransform.sizeDelta.y * .5f, 0);
            mbox2D.offset = new Vector2(0, mImgObj.rectTransform.sizeDelta.y * .5f);
            imgBG.rectTransform.anchoredPosition = mbox2D.offset;
        }
	}

    void BtnClick()
    {
        // The callback runs on every click, even during the cooldown; bClickCD only records
        // whether one second has passed since the click that started it.
        if(mBtnClickCall != null)
        {
            mBtnClickCall(this);
        }
        if (!bClickCD)
        {
            SetClickCDTime();
        }
    }
    public void SetBtnClickCallBack(System.Action<KnowSizeObj> _call)
    {
        mBtnClickCall = _call;
    }
    void SetClickCDTime()
    {
        bClickCD = true;
        StartCoroutine(ieSetClickCDTime());
    }
    IEnumerator ieSetClickCDTime()
    {
        yield return new WaitForSeconds(1f);
        bClickCD = false;
    }
    public void ButtonActive(bool _active)
    {
        mBtn.enabled = _active;
    }
    public void Box2DActive(bool _active)
    {
        this.mbox2D.enabled = _active;
    }
    /// <summary>
    /// 获取范围的大小
    /// </summary>
    /// <returns></returns>
    public Vector2 GetBoxSize()
    {
        return this.mbox2D.size;
    }
    public Vector2 GetBoxOffset()
    {
        return this.mbox2D.offset;
    }
    public void DropSet()
    {
        // Enlarges the item to 1.3 times its base scale over 0.2 s; DropReset brings it back.
        transform.DOScale(Vector3.one * fScale * 1.3f, 0.2f);
    }
    public virtual void DropReset(System.Action _call = null)
    {
        // The optional callback runs only after the shrink back to fScale has finished.
        transform.DOScale(Vector3.one* fScale, 0.2f).OnComplete(()=> {
            if (_call != null)
                _call();
        });
    }
    public void DoScale(Vector3 vScale,float _time)
    {
        // vScale is multiplied by fScale, so Vector3.one gives the base size, not a scale of 1.
        transform.DOScale(vScale * fScale, _time);
    }
    public void SetScale(float _scale)
    {
        fScale = _scale;
        gameObject.transform.localScale = Vector3.one * fScale;
    }
    public void ShakeObj()
    {
        StartCoroutine(TScale());
    }
    /// <summary>
    /// About 20 steps of 0.05 cover sin(6πi) for i from 0 to 1, which is three swings of up to ±10
    /// degrees. The item then snaps back to zero rotation.
    /// </summary>
    IEnumerator TScale()
    {
        for (float i = 0; i < 1; i += 0.05f)
        {
            transform.localEulerAngles = new Vector3(0, 0, (Mathf.Sin(6 * Mathf.PI * i) * 10));
            yield return new WaitForSeconds(0.01f);
        }
        transform.localEulerAngles = Vector3.zero;
    }
    public void PlayAnimation(string _name)
    {
        // Sprite-only types (above 5) have no skeleton, so the call does nothing for them.
        if (mSpine == null)
        {
            return;
        }
        if (bPlay)
        {
            return;
        }
        bPlay = true;
        if(nType == 1)
        {
            Type1();
        }
        else
        {
            StopCoroutine("ResetToIdle");
            // Type 5 plays Idle_random1 instead of an animation named Click.
            if (nType == 5 && _name.CompareTo("Click")==0)
            {//公用骨骼 机器人
                _name = "Idle_random1";
            }
            aanimation = mSpine.AnimationState.Data.skeletonData.FindAnimation(_name);
            if(aanimation != null)
            {
                mSpine.AnimationState.SetAnimation(1, aanimation, false);
            }
            // Runs even when the name is not found; ResetToIdle then waits its 2 s default before
            // releasing bPlay.
            StartCoroutine(ResetToIdle());
        }
        if(nType == 4)
        {
            // Type 4 adds a sound, and type 2 adds the two-clip sequence below.
            mCtrl.SoundCtrl.PlaySortSound(ResManager.GetClip("knowthesize_sound", "s弹跳"), 1.0f);
        }
        if (nType == 2)
        {
            StartCoroutine(iePlayDaJiDan());
        }
    }
    IEnumerator ResetToIdle()
    {
        float fdelay = 2;
        if (aanimation != null)
        {
            // Waits one full pass of the chosen animation, because it was set without looping.
            fdelay = aanimation.duration;
        }
        yield return new WaitForSeconds(fdelay);
        mSpine.AnimationState.SetAnimation(1, "Idle", true);
        bPlay = false;
    }
    IEnumerator iePlayDaJiDan()
    {
        AudioClip mcp = ResManager.GetClip("knowthesize_sound", "s打鸡蛋");
        mCtrl.SoundCtrl.PlaySortSound(mcp);
        // The second clip starts 0.4 s after the first ends and plays at volume 0.3.
        yield return new WaitForSeconds(mcp.length + 0.4f);
        AudioClip mcp1 = ResManager.GetClip("knowthesize_sound", "s煎鸡蛋");
        mCtrl.SoundCtrl.PlaySortSound(mcp1, 0.3f);
    }

    public void Type1()
    {
        // Plays Click, freezes the skeleton after 0.5 s, holds it for 1 s, then resumes Idle
        // looping and clears bPlay. Each tween is kept in tweens so OnDestroy can pause it.
        mSpine.AnimationState.SetAnimation(1, "Click", false);
        tweens=DOTween.To(() => fDD, x => fDD = x, 0, 0.5f).OnComplete(()=> {
            mSpine.timeScale = 0f;
            tweens = DOTween.To(() => fDD, x => fDD = x, 0, 1f).OnComplete(() => {
                mSpine.timeScale = 1f;
                mSpine.AnimationState.SetAnimation(1, "Idle", true);
                bPlay = false;
            });
        });
    }

    #region system methods
    private void OnDestroy()
    {
        StopCoroutine("ResetToIdle");
        StopAllCoroutines();
        if(tweens != null)
        {
            // Pausing keeps the OnComplete callbacks from touching the skeleton after the object
            // is gone.
            tweens.Pause();
        }
    }
    #endregion
    public void ChangeMove()
    {
        // Stays true while the 0.3 s move to vPos is running.
        bChangeMove = true;
        mCtrl.SoundCtrl.PlaySortSound(ResManager.GetClip("knowthesize_sound", "s连上对调位置"), 0.6f);
        this.transform.DOLocalMove(vPos, 0.3f).OnComplete(()=> {
            bChangeMove = false;
        });
    }
    public void PlayScaleEffect()
    {
        // A 0.4 s pulse: up to 1.2 times fScale, then back.
        this.transform.DOScale(Vector3.one * fScale * 1.2f, 0.2f).OnComplete(()=>{
            this.transform.DOScale(Vector3.one * fScale, 0.2f);
        });
    }
}
