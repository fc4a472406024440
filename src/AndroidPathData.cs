/*
 * Stores the course map progress for each age band, sends it as a tos_data_gamepath with the
 * current user id and refreshes it from a toc_data_gamepath reply.
 */
using System;

/// <summary>
/// 课程地图进度：每个年龄段的总站数与已玩到的位置。
/// </summary>
[Serializable]
public class AndroidPathData
{
    public int mPathFull_Xiaoban;
    public int mPathFull_Zhongban;
    public int mPathFull_Daban;
    public int mPlayIndex_Xiaoban;
    public int mPlayIndex_Zhongban;
    public int mPlayIndex_Daban;

    public tos_data_gamepath ToTos()
    {
        tos_data_gamepath tos = new tos_data_gamepath();
        tos.userId = StudentInfo.Get().userid;
        tos.mPathFullXiaoBan = mPathFull_Xiaoban;
        tos.mPathFullZhongBan = mPathFull_Zhongban;
        tos.mPathFullDaBan = mPathFull_Daban;
        tos.mPlayIndexXiaoBan = mPlayIndex_Xiaoban;
        tos.mPlayIndexZhongBan = mPlayIndex_Zhongban;
        tos.mPlayIndexDaBan = mPlayIndex_Daban;
        return tos;
    }

    /// <summary>
    /// Only the three play indices come from the server, and they are copied unconditionally, so a
    /// zero resets an index; the mPathFull totals keep their local values.
    /// </summary>
    public void Update(toc_data_gamepath data)
    {
        mPlayIndex_Xiaoban = data.MPlayIndexXiaoBan;
        mPlayIndex_Zhongban = data.MPlayIndexZhongBan;
        mPlayIndex_Daban = data.MPlayIndexDaBan;
    }
}
