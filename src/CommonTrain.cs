/*
 * Helpers for question prefabs laid out on a 2732x1536 canvas centred on the origin. They cover
 * mouse ray picks in 3D and 2D with a drag offset, thin wrappers over Common for randomness and
 * layout, grid positions, a reusable selection frame, and Chinese month and weekday text. The pick
 * helpers return the matching component plus the offset that keeps the grab point under the cursor
 * while dragging.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 测评系统题目用的工具：设计尺寸2732x1536（原点在中心）、鼠标射线、随机、排列位置、选择框、日期文字
/// </summary>
public static class CommonTrain
{
    /// <summary>
    /// 题目界面的设计尺寸；场景根节点缩放后正好铺满1423x800
    /// </summary>
    public static float gWidth = 2732;
    public static float gHeight = 1536;
    /// <summary>
    /// 右下角、底边中点（OK按钮的显示/隐藏位置以它们为基准）
    /// </summary>
    public static Vector2 gBottomRight = new Vector2(gWidth * 0.5f, gHeight * -0.5f);
    /// <summary>
    /// These rely on gWidth and gHeight being declared above them, because static initialisers run
    /// in text order and would otherwise read 0. The values are (1366, -768) and (0, -768).
    /// </summary>
    public static Vector2 gBottom = new Vector2(0, gHeight * -0.5f);

    #region 鼠标
    /// <summary>
    /// 鼠标在_space本地坐标系下的位置（z为0）
    /// </summary>
    public static Vector3 getMouseLocalPos(Transform _space)
    {
        return Common.getMouseLocalPos(_space);
    }

    /// <summary>
    /// 鼠标位置沿镜头方向的全部3D碰撞
    /// </summary>
    public static RaycastHit[] getMouseRayHits()
    {
        return Common.getMouseRayHits();
    }

    /// <summary>
    /// 鼠标位置下的全部2D碰撞
    /// </summary>
    public static RaycastHit2D[] getMouseRayHits2D()
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A zero direction turns the raycast into a point test at the cursor.
        return Physics2D.RaycastAll(new Vector2(world.x, world.y), Vector2.zero);
    }

    /// <summary>
    /// 鼠标下第一个带T的3D碰撞体；offset = 物体在父节点下的位置 - 鼠标在父节点下的位置（拖动时保持抓取点）。
    /// 没有碰到时obj为null，offset不变
    /// </summary>
    public static void getMouseHitObj<T>(out T obj, ref Vector3 offset) where T : Component
    {
        obj = null;
        // Unity does not sort RaycastAll hits by distance, so "first" means first in the returned
        // array, not nearest.
        foreach (RaycastHit hit in getMouseRayHits())
        {
            // obj is overwritten on every hit, so it ends null when no hit carries T.
            obj = hit.collider.GetComponent<T>();
            if (null != obj)
            {
                offset = GetOffset(obj.transform);
                return;
            }
        }
    }
    /// <summary>
    /// out形式的offset（没碰到时为0）
    /// </summary>
    public static void getMouseHitObj(out DragItem obj, out Vector3 offset)
    {
        // Reset first so callers get zero when nothing is hit.
        offset = Vector3.zero;
        getMouseHitObj<DragItem>(out obj, ref offset);
    }
    public static void getMouseHitObj(out DragItemStation obj, out Vector3 offset)
    {
        offset = Vector3.zero;
        getMouseHitObj<DragItemStation>(out obj, ref offset);
    }

    /// <summary>
    /// 2D版本
    /// </summary>
    public static void getMouseHitObj2D<T>(out T obj, ref Vector3 offset) where T : Component
    {
        obj = null;
        foreach (RaycastHit2D hit in getMouseRayHits2D())
        {
            if (null == hit.collider)
                continue;
            obj = hit.collider.GetComponent<T>();
            if (null != obj)
            {
                offset = GetOffset(obj.transform);
                return;
            }
        }
    }

    /// <summary>
    /// 世界坐标pos处第一个带T的3D碰撞体
    /// </summary>
    public static void getHitObj<T>(Vector3 pos, out T obj) where T : Component
    {
        obj = null;
        // Casts from the camera through the point's screen position, so any collider along that
        // ray in front of the point can also match.
        Vector3 screen = Camera.main.WorldToScreenPoint(pos);
        foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(screen)))
        {
            obj = hit.collider.GetComponent<T>();
            if (null != obj)
                return;
        }
    }

    static Vector3 GetOffset(Transform tran)
    {
        // Without a parent, the offset is taken in world space against the mouse's world point.
        if (null == tran.parent)
            return tran.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return tran.localPosition - getMouseLocalPos(tran.parent);
    }
    #endregion

    #region 随机
    /// <summary>
    /// 打乱顺序，返回新的列表
    /// </summary>
    public static List<T> BreakRank<T>(List<T> list)
    {
        return Common.BreakRank(list);
    }

    /// <summary>
    /// 把这些物体的位置互相打乱
    /// </summary>
    public static void PossBreak<T>(T[] comps) where T : Component
    {
        List<Vector3> poss = new List<Vector3>();
        for (int i = 0; i < comps.Length; i++)
            poss.Add(comps[i].transform.localPosition);
        // Positions are shuffled among the same objects, so the set of positions is unchanged.
        poss = BreakRank(poss);
        for (int i = 0; i < comps.Length; i++)
            comps[i].transform.localPosition = poss[i];
    }

    /// <summary>
    /// min到max（包括）之间count个互不相同的值
    /// </summary>
    public static List<int> GetMutexValue(int min, int max, int count)
    {
        return Common.GetMutexValue(min, max, count);
    }

    /// <summary>
    /// min到max之间的随机数，包括max
    /// </summary>
    public static int GetRandNumber(int min, int max)
    {
        return Common.GetRandNumber(min, max);
    }
    #endregion

    #region 排列
    /// <summary>
    /// 在宽度width内均分count个位置（整体居中），y为pos_y
    /// </summary>
    public static List<Vector3> PosSortByWidth(float width, int count, float pos_y)
    {
        return Common.PosSortByWidth(width, count, pos_y);
    }
    /// <summary>
    /// 在高度height内从上到下均分count个位置，x为pos_x
    /// </summary>
    public static List<Vector3> PosSortByHeight(float height, int count, float pos_x)
    {
        return Common.PosSortByHeight(height, count, pos_x);
    }
    /// <summary>
    /// width x height 内 col列 row行 的格子中心，按行从上到下、每行从左到右
    /// </summary>
    public static List<Vector3> PosSort(float width, int col, float height, int row)
    {
        List<Vector3> result = new List<Vector3>();
        // Example: width 200 with 2 columns and height 100 with 2 rows gives (-50,25), (50,25),
        // (-50,-25) and (50,-25).
        List<Vector3> ys = PosSortByHeight(height, row, 0);
        for (int r = 0; r < row; r++)
            foreach (Vector3 p in PosSortByWidth(width, col, ys[r].y))
                result.Add(p);
        return result;
    }
    /// <summary>
    /// 同PosSort（参数顺序 宽、高、列、行），再整体加上offset
    /// </summary>
    public static List<Vector3> PosSort_Cross0(float width, float height, int col, int row, Vector3 offset)
    {
        List<Vector3> result = PosSort(width, col, height, row);
        for (int i = 0; i < result.Count; i++)
            result[i] += offset;
        return result;
    }
    #endregion

    #region 界面
    /// <summary>
    /// 选择框：第一次创建（public_mathf_test_system/select，九宫格），放到target下居中，设大小并显示；
    /// 名字为 "select=" + target名字
    /// </summary>
    public static void SetSelectImage(ref Image select, Vector2 size, Transform target)
    {
        // Passed by ref so the frame is created once and then moved between targets.
        if (null == select)
        {
            select = UguiMaker.newImage("select", target, "public_mathf_test_system", "select", false, LoadResourcesEnum.Ab);
            select.type = Image.Type.Sliced;
            select.raycastTarget = false;
        }
        select.transform.SetParent(target);
        select.transform.localPosition = Vector3.zero;
        select.transform.localScale = Vector3.one;
        // Made the last sibling so it draws over the target's other children.
        select.transform.SetAsLastSibling();
        select.rectTransform.sizeDelta = size;
        select.gameObject.name = "select=" + target.name;
        select.gameObject.SetActive(true);
    }

    /// <summary>
    /// 角度换到0~360
    /// </summary>
    public static Vector3 Parse360(Vector3 euler)
    {
        return Common.Parse360(euler);
    }

    static string[] gNum = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十", "十一", "十二" };
    /// <summary>
    /// 1~12 -> "一月"~"十二月"
    /// </summary>
    public static string MonthConvert_ToChines(int month)
    {
        // month must be 0 to 12, otherwise indexing gNum throws.
        return gNum[month] + "月";
    }
    /// <summary>
    /// (int)DayOfWeek -> "日","一",...,"六"
    /// </summary>
    public static string WeekdayConvert_ToChines(int dayOfWeek)
    {
        // DayOfWeek numbers Sunday as 0, which gets its own character, while 1 to 6 reuse the
        // digit names.
        return 0 == dayOfWeek ? "日" : gNum[dayOfWeek];
    }
    #endregion
}
