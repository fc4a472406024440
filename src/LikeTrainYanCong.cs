using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 烟囱图片大小注意下
/// </summary>
public class LikeTrainYanCong : MonoBehaviour {
    /// <summary>
    /// 当前选中对象
    /// </summary>
    public static LikeTrainYanCong gSelect { get; set; }
    /// <summary>
    /// 当前预设点
    /// </summary>
    Vector3 mDefPos { get; set; }
    /// <summary>
    /// 当前的缩放大小
    /// </summary>
    public float MScale { get; set; }

    /// <summary>
    /// 当前的类型
    /// </summary>
    public int mType { get; set; }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void setData(float _scale, int type) {
        mType = type;
        // Types 5 and above all share the yanchong_5 sprite and keep its native size.
        var _name = "yanchong_5";
        if (type < 5)
        {
            // For types below 5 the sprite name is built from the type, e.g. type 3 gives
            // yanchong_3.
            _name = "yanchong_" + mType;
        }
        var img = UguiMaker.newImage("yancong", transform, "liketrain_sprite", _name, true,LoadResourcesEnum.Ab);

        if (type < 5)
        {
            // Only types below 5 get a fixed size; see getYancongSize.
            img.rectTransform.sizeDelta = getYancongSize();
        }
        //设置碰撞框数据
        BoxCollider2D box = this.gameObject.AddComponent<BoxCollider2D>();
        // The 200x200 collider is scaled with the root node by localScale.
        box.size = new Vector2(200, 200);
        MScale = _scale;
        this.transform.localScale = Vector3.one * _scale;
    }

    /// <summary>
    /// 处理烟囱图片的大小
    /// </summary>
    /// <returns></returns>
    Vector2 getYancongSize()
    {
        Vector2 _backV = new Vector2(53, 150);
        // Types 2 and 4 are wider, 64 instead of 53; the height is always 150.
        if (mType == 2 || mType == 4)
        {
            _backV = new Vector3(64, 150, 0);
        }
        return _backV;
    }
    /// <summary>
    /// 设置默认坐标
    /// </summary>
    /// <param name="_pos"></param>
    public void setPos(Vector3 _pos)
    {
        mDefPos = _pos;
        setDefPos();
    }
    /// <summary>
    /// 恢复原状,应该还原到默认状态
    /// </summary>
    public void setDefPos()
    {
        transform.localPosition = mDefPos;
    }
}
