/*
 * Builds a wheel piece as UI images under this object, gives it a box collider for hit tests, and
 * remembers a default local position it can be put back to. setData must run first, since it
 * creates the images and collider and applies the scale; setPos then stores the position and moves
 * the object there, and setDefPos can be called again later to return it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 车轮子，小轮子和尾巴上的轮子
/// </summary>
public class LikeTrainLunZi : MonoBehaviour {
    /// <summary>
    /// 当前选中对象
    /// </summary>
    public static LikeTrainLunZi gSelect { get; set; }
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
    public void setData(float _scale,int _carid) {
        var img = UguiMaker.newImage("lunzi1", transform, "liketrain_sprite", "lunzi_1", true, LoadResourcesEnum.Ab);

        // Car ids below 5 get a three-wheel set: lunzi_1 is moved to x -70, and two lunzi_2 images
        // are added at x 22 and 105. Id 5 or higher keeps only the single lunzi_1 image at its
        // default spot.
        if (_carid < 5)
        {
            img.transform.localPosition = new Vector3(-70, 6, 0);
            var img2 = UguiMaker.newImage("lunzi2", transform, "liketrain_sprite", "lunzi_2", true, LoadResourcesEnum.Ab);
            img2.transform.localPosition = new Vector3(22, -2, 0);
            var img3 = UguiMaker.newImage("lunzi3", transform, "liketrain_sprite", "lunzi_2", true, LoadResourcesEnum.Ab);
            img3.transform.localPosition = new Vector3(105, -2, 0);
        }
        //设置碰撞框数据
        BoxCollider2D box = this.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(300, 200);
        MScale = _scale;
        this.transform.localScale = Vector3.one * _scale;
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
