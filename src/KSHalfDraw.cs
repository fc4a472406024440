/*
 * Paints round brush dabs into a texture that shows through a half-circle mask. The caller
 * supplies rawtex2D and a matching currColors buffer. SetRawColor maps a level-space point to
 * texture pixels, writes a disc of colour into the buffer, uploads the whole buffer and marks the
 * shape as painted.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第三关里一个可涂色的半圆形：mMask 是半圆形状的遮罩，遮罩下的 mRaw 显示画布 rawtex2D，
/// mImg 是盖在最上面的轮廓线，mbox 供射线选中。笔刷画在 currColors 上再写回贴图。
/// </summary>
public class KSHalfDraw : MonoBehaviour
{
    [HideInInspector]
    public int index;
    [HideInInspector]
    public Mask mMask;
    [HideInInspector]
    public RawImage mRaw;
    [HideInInspector]
    public Image mImg;
    [HideInInspector]
    public BoxCollider mbox;
    [HideInInspector]
    public Texture2D rawtex2D;
    /// <summary>
    /// Pixel buffer for rawtex2D, stored row by row from the bottom, so its length must equal width
    /// times height.
    /// </summary>
    [HideInInspector]
    public Color[] currColors;
    /// <summary> 是否已经涂过颜色 </summary>
    [HideInInspector]
    public bool mIsDraw = false;

    /// <summary> 笔刷半径（像素） </summary>
    private int brush = 15;

    public void Init()
    {
        mIsDraw = false;
        // Only mbox is meant to be hit, so both graphics ignore raycasts.
        mRaw.raycastTarget = false;
        mImg.raycastTarget = false;
        // The outline is drawn over the paint.
        mImg.transform.SetAsLastSibling();
    }

    /// <summary>
    /// 在 _pos 处涂上 _color。_pos 是关卡（shapePar 的父物体）坐标系里的点。
    /// </summary>
    public void SetRawColor(Color _color, Vector3 _pos)
    {
        // The point goes up two parents to the level, then down into mRaw's space, so the shape
        // must sit two levels under the level object.
        Vector3 world = transform.parent.parent.TransformPoint(_pos);
        Vector3 local = mRaw.transform.InverseTransformPoint(world);
        int w = rawtex2D.width;
        int h = rawtex2D.height;
        // One local unit is taken as one pixel, with mRaw's origin at the centre of the texture.
        // In a 200-pixel-wide texture, local x 0 gives column 100 and x -100 gives column 0.
        int cx = (int)(local.x + w * 0.5f);
        int cy = (int)(local.y + h * 0.5f);
        for (int y = cy - brush; y <= cy + brush; y++)
        {
            if (y < 0 || y >= h)
                continue;
            for (int x = cx - brush; x <= cx + brush; x++)
            {
                if (x < 0 || x >= w)
                    continue;
                // Only pixels within brush distance are painted, giving a disc of radius 15. Rows
                // and columns that fall off the texture are skipped.
                if ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= brush * brush)
                {
                    currColors[y * w + x] = _color;
                }
            }
        }
        rawtex2D.SetPixels(currColors);
        rawtex2D.Apply();
        // This is set even when the whole dab fell off the texture.
        mIsDraw = true;
    }
}
