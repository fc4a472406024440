/*
 * Drives one animal's Spine skeleton on a UI train. setData records the animal name, id and scale
 * and adds a collider, SetSpineName fills the five animation names, and PlayIdle finds the child
 * named spine on its first call. Idle loops, and its Complete callback sometimes switches to one
 * of two random idles, which then return to Idle. Success and failure animations loop a few times
 * and then also fall back to PlayIdle. Placing the animal through setPos or setDefPos also shows a
 * shadow image whose height depends on the animal name.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using AnimationState = Spine.AnimationState;

/// <summary>
/// 用来真正播放对应spine和配置的脚本
/// </summary>
public class LikeTrainSpine : MonoBehaviour {
    /// <summary>
    /// 当前选中对象
    /// </summary>
    public static LikeTrainSpine gSelect { get; set; }

    /// <summary>
    /// prefab  对应动物的名称
    /// </summary>
    public string prefab = string.Empty;
    /// <summary>
    /// 当前spine,预设好成节点装进来，只需要获取到就可以了
    /// </summary>
    public SkeletonGraphic mSpine { get; set; }

    public RectTransform mrtran { get; set; }
    public int mID { get; set; }

    /// <summary>
    /// 当前预设点
    /// </summary>
    Vector3 mDefPos { get; set; }
    /// <summary>
    /// 当前的缩放大小
    /// </summary>
    public float MScale { get; set; }


    BoxCollider2D mbox { get; set; }

    /// <summary>
    /// Animation names by fixed slot: 0 idle, 1 and 2 random idles, 3 success, 4 failure. The slots
    /// hold nulls until SetSpineName runs, so it has to be called before any Play method reads
    /// them.
    /// </summary>
    string[] spine_name = new string[5];
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    Image shadow { get; set; }
    /// <summary>
    /// 动物添加阴影
    /// </summary>
    void showShadow()
    {
        // The shadow is created once and set as first sibling so it draws behind the animal. Later
        // calls only re-enable it after closeShadow has hidden it.
        if (null == shadow)
        {
            shadow = UguiMaker.newImage("shadow", transform, "liketrain_sprite", "shadow_40", true,LoadResourcesEnum.Ab);
            shadow.transform.localPosition = getShadowPos();
            shadow.transform.SetAsFirstSibling();
        }
        else
        {
            shadow.enabled = true;
        }
    }
    public void closeShadow()
    {
        if (null != shadow)
        {
            shadow.enabled = false;
        }
    }
    /// <summary>
    /// 获取阴影放置的位置
    /// </summary>
    /// <returns></returns>
    Vector3 getShadowPos()
    {
        // Names not listed keep the default height of 20. For example, horse sits at 38 and pig at
        // 9.
        Vector3 _backV = new Vector3(0, 20, 0);
        switch (prefab)
        {
            case "tiger":
                _backV = new Vector3(0, 9, 0);
                break;
            case "bruin":
                _backV = new Vector3(0, 9, 0);
                break;
            case "cow":
                _backV = new Vector3(0, 9, 0);
                break;
            case "horse":
                _backV = new Vector3(0, 38, 0);
                break;
            case "leopard":
                _backV = new Vector3(0, 20, 0);
                break;
            case "owl":
                _backV = new Vector3(0, 15, 0);
                break;
            case "pig":
                _backV = new Vector3(0, 9, 0);
                break;
            case "pigeon":
                _backV = new Vector3(0, 23, 0);
                break;
        }
        return _backV;
    }
    /// <summary>
    /// 设置动物相关数据
    /// </summary>
    /// <param name="_prefab"></param>
    /// <param name="id"></param>
    /// <param name="_scale"></param>
    public void setData(string _prefab,int id, float _scale)
    {
        mID = id;
        prefab = _prefab;
        MScale = _scale;
        //设置碰撞框数据
        mbox = this.gameObject.AddComponent<BoxCollider2D>();
        // Size 200 with offset 80 makes the hit area run from y -20 to 180 around the pivot,
        // covering the animal's body above its feet.
        mbox.size = new Vector2(100, 200);
        mbox.offset = new Vector2(0, 80);
    }
    public void closeBox()
    {
        if (null != mbox)
        {
            mbox.enabled = false;
        }
    }
    /// <summary>
    /// 设置动物默认坐标
    /// </summary>
    /// <param name="pos"></param>
    public void setPos(Vector3 pos) {
        mDefPos = pos;
        setDefPos();
    }
    /// <summary>
    /// 恢复原状,应该还原到默认状态
    /// </summary>
    public void setDefPos() {
        transform.localPosition = mDefPos;
        showShadow();
    }

    /// <summary>
    /// 赋值spine显示动作
    /// </summary>
    public void SetSpineName()
    {
        spine_name[0] = "Idle";
        spine_name[1] = "Idle_random1";
        spine_name[2] = "Idle_random2";
        spine_name[3] = "Succeed";
        spine_name[4] = "Defeated";
    }
    /// <summary>
    /// 播放胜利动画并停止，但是不恢复原状态
    /// </summary>
    public void PlaySuc()
    {
        // This only switches if the skeleton has a Succeed animation; otherwise the current
        // animation keeps playing. Tracks are cleared so nothing from the idle chain remains, and
        // the looping entry returns to idle when its Complete handler sees loop count 3.
        Spine.Animation animation = mSpine.AnimationState.Data.SkeletonData.FindAnimation(spine_name[3]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry entryIdle = mSpine.AnimationState.SetAnimation(1, spine_name[3], true);
            entryIdle.Complete += callbackIdleSuc;
        }
    }
    /// <summary>
    /// 播放错误动画，但是不恢复原状
    /// </summary>
    public void PlayErr()
    {
        // This works the same as PlaySuc, but with Defeated, and it falls back to idle at loop
        // count 2.
        Spine.Animation animation = mSpine.AnimationState.Data.SkeletonData.FindAnimation(spine_name[4]);
        if (animation != null)
        {
            mSpine.AnimationState.ClearTracks();
            Spine.TrackEntry entryIdle = mSpine.AnimationState.SetAnimation(1, spine_name[4], true);
            entryIdle.Complete += callbackIdleErr;
        }
    }
    /// <summary>
    /// 修改播放状态为站立状态，这个函数会重新赋值
    /// </summary>
	public void PlayIdle()
    {
        // Setup on the first call caches the RectTransform and the child spine graphic. It scales
        // the graphic to 0.4, or to 0.3 when the animal is horse.
        if (null == mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            mSpine = gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
            var _scale = 0.4f;
            if (prefab == "horse")
            {
                _scale = 0.3f;
            }
            mSpine.transform.localScale = Vector3.one * _scale;
        }
        mSpine.AnimationState.ClearTracks();//播放动画必须清空之前的动画流
        Spine.TrackEntry entryIdle = mSpine.AnimationState.SetAnimation(1, spine_name[0], true);
        entryIdle.Complete += callbackIdle0;//添加动画播放后的回调函数
    }
    void callbackIdle0(AnimationState state, int trackIndex, int loopCount)
    {
        // This acts only when Idle reports loop count 2. Random.Range(0, 1000) gives 0 to 999, so
        // the even-or-odd test is close to a coin flip between the two random idles. If the chosen
        // animation is missing, PlayIdle restarts Idle on a new entry, so the count begins again.
        if (loopCount == 2)
        {
            string _aName = string.Empty;
            if (UnityEngine.Random.Range(0, 1000) % 2 == 0)
            {
                _aName = spine_name[1];
                Spine.Animation animation = mSpine.AnimationState.Data.SkeletonData.FindAnimation(_aName);
                if (animation != null)
                {
                    Spine.TrackEntry entryIdle = mSpine.AnimationState.SetAnimation(1, _aName, true);
                    entryIdle.Complete += callbackIdle1;
                }
                else
                {
                    PlayIdle();
                }
            }
            else
            {
                _aName = spine_name[2];
                Spine.Animation animation = mSpine.AnimationState.Data.SkeletonData.FindAnimation(_aName);
                if (animation != null)
                {
                    Spine.TrackEntry entryIdle = mSpine.AnimationState.SetAnimation(1, _aName, true);
                    entryIdle.Complete += callbackIdle2;
                }
                else
                {
                    PlayIdle();
                }
            }
        }
    }
    /// <summary>
    /// Each random idle hands back to Idle when it first completes, because its Complete handler
    /// calls PlayIdle.
    /// </summary>
    void callbackIdle1(AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }
    void callbackIdle2(AnimationState state, int trackIndex, int loopCount)
    {
        PlayIdle();
    }

    void callbackIdleSuc(AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 3)
        {
            PlayIdle();
        }
    }

    void callbackIdleErr(AnimationState state, int trackIndex, int loopCount)
    {
        if (loopCount == 2)
        {
            PlayIdle();
        }
    }

}
