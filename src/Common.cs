/*
 * Shared helpers for the 800-high design canvas: random picks and shuffles, evenly spaced layout
 * positions, mouse-to-local conversion, image-based number display, angle normalisation and a
 * parabola through two points. The random helpers draw from UnityEngine.Random and copy their
 * input lists before consuming them, so callers' lists stay intact.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 通用工具：设计尺寸、随机、排列位置、鼠标位置、角度
/// </summary>
public static class Common
{
    /// <summary>
    /// 设计高度固定800，宽度随屏幕宽高比（画布原点在中心，边缘在±gWidth/2、±gHeight/2）
    /// </summary>
    public static int gHeight = 800;
    /// <summary>
    /// Computed once when the class loads. Example: a 1920x1080 screen gives 800*1920/1080 = 1422
    /// after truncation.
    /// </summary>
    public static int gWidth = (int)(gHeight * Screen.width * 1f / Screen.height);

    /// <summary>
    /// 窄屏（宽高比不超过1.6，如4:3、16:10的平板），界面要缩小一些
    /// </summary>
    public static bool gIsMinProcess = Screen.width * 1f / Screen.height <= 1.6f;

    #region 随机
    /// <summary>
    /// 打乱顺序，返回新的列表（原列表不变）
    /// </summary>
    public static List<T> BreakRank<T>(this List<T> list)
    {
        List<T> temp = new List<T>(list);
        List<T> result = new List<T>();
        while (temp.Count > 0)
        {
            // Picks uniformly from what remains and removes it, so every order has an equal
            // chance.
            int index = Random.Range(0, temp.Count);
            result.Add(temp[index]);
            temp.RemoveAt(index);
        }
        return result;
    }

    /// <summary>
    /// min到max之间的随机数，包括max
    /// </summary>
    public static int GetRandValue(int min, int max)
    {
        // Unity's integer Random.Range excludes the upper bound, hence max + 1.
        return Random.Range(min, max + 1);
    }

    /// <summary>
    /// min到max之间的随机数，包括max
    /// </summary>
    public static int GetRandNumber(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    /// <summary>
    /// 在min和max（包括）之间随机取count个互不相同的值
    /// </summary>
    public static List<int> GetMutexValue(int min, int max, int count)
    {
        List<int> temp = new List<int>();
        for (int i = min; i <= max; i++)
            temp.Add(i);
        return GetMutexValue(temp, count);
    }
    /// <summary>
    /// 从列表里随机取count个不同位置的值（原列表不变）
    /// </summary>
    public static List<int> GetMutexValue(List<int> from, int count)
    {
        List<int> temp = new List<int>(from);
        List<int> result = new List<int>();
        // Stops early when values run out, so asking for more than are available returns all of
        // them in random order; a count of 0 returns an empty list.
        for (int i = 0; i < count && temp.Count > 0; i++)
        {
            int index = Random.Range(0, temp.Count);
            result.Add(temp[index]);
            temp.RemoveAt(index);
        }
        return result;
    }

    /// <summary>
    /// 在_from到_to（包括）之间随机取_count个不同的数，剔除_unGet
    /// </summary>
    public static List<int> GetIDList(int _from, int _to, int _count, int _unGet)
    {
        List<int> temp = new List<int>();
        for (int i = _from; i <= _to; i++)
        {
            // If _unGet lies outside the range, nothing is removed.
            if (i != _unGet)
                temp.Add(i);
        }
        return GetMutexValue(temp, _count);
    }
    #endregion

    #region 鼠标
    /// <summary>
    /// 鼠标在_space本地坐标系下的位置（z为0）
    /// </summary>
    public static Vector3 getMouseLocalPos(Transform _space)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 pos = _space.InverseTransformPoint(world);
        // z is zeroed so the point lies on the space's local plane whatever depth the camera
        // conversion used.
        pos.z = 0;
        return pos;
    }

    /// <summary>
    /// 从鼠标位置沿镜头方向射线检测到的全部3D碰撞体
    /// </summary>
    public static RaycastHit[] getMouseRayHits()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        return Physics.RaycastAll(ray);
    }
    #endregion

    #region 排列
    /// <summary>
    /// 在宽度width内均分count个位置（每个占width/count，整体居中），y为pos_y
    /// </summary>
    public static List<Vector3> PosSortByWidth(float width, int count, float pos_y = 0)
    {
        return PosSortByWidth(width, count, new Vector3(0, pos_y, 0));
    }
    public static List<Vector3> PosSortByWidth(float width, int count, Vector3 offset)
    {
        List<Vector3> result = new List<Vector3>();
        // Example: width 1500 and count 10 give points 150 apart, from -675 to 675. A count of 0
        // returns an empty list because the loop never runs.
        float dis = width / count;
        float x = (count - 1) * dis * -0.5f;
        for (int i = 0; i < count; i++)
        {
            result.Add(new Vector3(x + i * dis, 0, 0) + offset);
        }
        return result;
    }

    /// <summary>
    /// 在高度height内从上到下均分count个位置（整体居中），x为pos_x
    /// </summary>
    public static List<Vector3> PosSortByHeight(float height, int count, float pos_x = 0)
    {
        List<Vector3> result = new List<Vector3>();
        float dis = height / count;
        // Example: height 300 and count 3 give y values of 100, 0 and -100.
        float y = (count - 1) * dis * 0.5f;
        for (int i = 0; i < count; i++)
        {
            result.Add(new Vector3(pos_x, y - i * dis, 0));
        }
        return result;
    }

    /// <summary>
    /// 圆上均分count个点，从正右方开始逆时针
    /// </summary>
    public static List<Vector3> GetCircleOrderPosList(int count, float radius)
    {
        List<Vector3> result = new List<Vector3>();
        float angle = 360f / count;
        for (int i = 0; i < count; i++)
        {
            // Example: a count of 4 gives angles 0, 90, 180 and 270, that is right, top, left and
            // bottom.
            float rad = i * angle * Mathf.Deg2Rad;
            result.Add(new Vector3(radius * Mathf.Cos(rad), radius * Mathf.Sin(rad), 0));
        }
        return result;
    }
    #endregion

    #region 数字
    /// <summary>
    /// 用图片显示数字：第i张图显示从高位数起的第i位（图片名 prefix+数字，原始大小），
    /// 以pos为中心横向排开，多余的图片隐藏，图片不够时在第一张的父节点下补。返回数字总宽度
    /// </summary>
    public static float FlushImageNum(List<Image> images, int number, Vector3 pos, string atlas, string prefix = "default")
    {
        List<int> digits = GetDigitfromIntDesc(number);
        // With no images there is no parent to add to, so nothing is drawn and a width of 0 is
        // returned.
        if (images.Count == 0)
            return 0;

        Transform parent = images[0].transform.parent;
        while (images.Count < digits.Count)
        {
            // Added images copy the first image's colour and scale so the new digits match.
            Image img = UguiMaker.newImage(images.Count.ToString(), parent, atlas, prefix + "0", false);
            img.color = images[0].color;
            img.transform.localScale = images[0].transform.localScale;
            images.Add(img);
        }

        float width = 0;
        for (int i = 0; i < digits.Count; i++)
        {
            images[i].gameObject.SetActive(true);
            images[i].sprite = ResManager.GetSprite(atlas, prefix + digits[i]);
            // Native size makes each digit as wide as its sprite, so widths may differ from digit
            // to digit.
            images[i].SetNativeSize();
            width += images[i].rectTransform.sizeDelta.x;
        }
        for (int i = digits.Count; i < images.Count; i++)
        {
            images[i].gameObject.SetActive(false);
        }

        // Lays the digits left to right, centred on pos.x. Example: widths 40 and 30 give a total
        // of 70, a start at -35, and centres at -15 and 20.
        float x = pos.x - width * 0.5f;
        for (int i = 0; i < digits.Count; i++)
        {
            float w = images[i].rectTransform.sizeDelta.x;
            images[i].rectTransform.anchoredPosition = new Vector2(x + w * 0.5f, pos.y);
            x += w;
        }
        return width;
    }

    /// <summary>
    /// 数字的各位，从高位到低位，如 305 -> 3,0,5（负数取绝对值）
    /// </summary>
    public static List<int> GetDigitfromIntDesc(int number)
    {
        List<int> result = new List<int>();
        // Widened to long so that negating int.MinValue does not overflow.
        long n = number < 0 ? -(long)number : number;
        // The do-while makes 0 yield a single digit 0. Example: for 305, the digits 5, then 0,
        // then 3 are inserted at the front.
        do
        {
            result.Insert(0, (int)(n % 10));
            n /= 10;
        }
        while (n > 0);
        return result;
    }
    #endregion

    #region 角度
    /// <summary>
    /// 各角度换到(-180,180]，插值时不绕远路
    /// </summary>
    public static Vector3 Parse180(this Vector3 angle)
    {
        return new Vector3(To180(angle.x), To180(angle.y), To180(angle.z));
    }
    static float To180(float a)
    {
        a = To360(a);
        // Example: 270 becomes -90, and -190 becomes 170.
        if (a > 180)
            a -= 360;
        return a;
    }

    /// <summary>
    /// 各角度换到[0,360)
    /// </summary>
    public static Vector3 Parse360(Vector3 angle)
    {
        return new Vector3(To360(angle.x), To360(angle.y), To360(angle.z));
    }
    static float To360(float a)
    {
        // C# % keeps the sign of the dividend, so -30 % 360 is -30 and needs the +360.
        a = a % 360;
        if (a < 0)
            a += 360;
        return a;
    }
    #endregion

    #region 抛物线
    /// <summary>
    /// 求过p0、p1两点且顶点横坐标为top_x的抛物线 y = a*x*x + b*x + c
    /// </summary>
    public static void ParaCurveCalculateParam(out float a, out float b, out float c, Vector3 p0, Vector3 p1, float top_x)
    {
        // With b = -2a*top_x the vertex sits at top_x, and subtracting the two point equations
        // leaves p0.y - p1.y = a*d.
        float d = (p0.x - p1.x) * (p0.x + p1.x - 2 * top_x);
        if (Mathf.Abs(d) < 0.0001f)
        {
            //两点相对顶点对称（或重合），没有唯一解，取过两点的直线
            a = 0;
            // Equal x values give a flat line through p0, with a and b at 0 and c = p0.y.
            b = Mathf.Abs(p0.x - p1.x) < 0.0001f ? 0 : (p0.y - p1.y) / (p0.x - p1.x);
        }
        else
        {
            // Example: p0 (0,0), p1 (2,4) and top_x 3 give d 8, a -0.5, b 3 and c 0, so y at x = 2
            // is 4 and the vertex is (3, 4.5).
            a = (p0.y - p1.y) / d;
            b = -2 * a * top_x;
        }
        c = p0.y - a * p0.x * p0.x - b * p0.x;
    }
    public static float ParaCurve(float a, float b, float c, float x)
    {
        return a * x * x + b * x + c;
    }
    #endregion
}
