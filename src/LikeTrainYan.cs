using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 烟动画
/// </summary>
public class LikeTrainYan : MonoBehaviour {
    /// <summary>
    /// 当前选中对象
    /// </summary>
    public static LikeTrainYan gSelect { get; set; }
    /// <summary>
    /// 当前预设点
    /// </summary>
    Vector3 mDefPos { get; set; }
    /// <summary>
    /// 当前的缩放大小
    /// </summary>
    public float MScale { get; set; }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// The type argument is ignored; every smoke piece uses the same sprite.
    /// </summary>
    public void setData(float _scale, int type) {
        var img = UguiMaker.newImage("yan", transform, "liketrain_sprite", "yan", true,LoadResourcesEnum.Ab);
        //设置碰撞框数据
        BoxCollider2D box = this.gameObject.AddComponent<BoxCollider2D>();
        // The box size is in unscaled units and shrinks or grows with localScale below.
        box.size = new Vector2(180, 130);
        MScale = _scale;
        this.transform.localScale = Vector3.one * _scale;
    }
    /// <summary>
    /// 设置默认坐标
    /// </summary>
    /// <param name="_pos"></param>
    public void setPos(Vector3 _pos)
    {
        // The default position is kept so setDefPos can snap the smoke back after a drag.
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
