/// <summary>
/// 三角形拼拼乐:盒子里一块三角形的位置（第几格）和朝向（第几个 60 度）
/// </summary>
public class TriangleOrder
{
    public int mIndex;
    public int mRot;

    /// <summary>
    /// Keeps both values as passed; neither is checked or wrapped here.
    /// </summary>
    public TriangleOrder(int index, int rot)
    {
        mIndex = index;
        mRot = rot;
    }
}
