/*
 * Holds one game's progress record and moves it to and from the server types. ToTos copies the
 * local fields, except status, into a new tos_data_gamedata stamped with the current student's
 * user id. Update merges a toc_data_gamedata back in, so the record goes out through ToTos and is
 * refreshed through Update.
 */
using System;

/// <summary>
/// 单个游戏的本地进度（JsonUtility 存 PlayerPrefs），与服务器的 tos_data_gamedata / toc_data_gamedata 对应。
/// status：0 免费，1 需购买，2 已购买，3 限时免费。
/// </summary>
[Serializable]
public class AndroidGameData
{
    public string mScene;
    public string mGameNameCh;
    public string mGameNameEn;
    public string mAblity;
    public int mClass;
    public int mScoreMax;
    public int mTimeFast;
    public int mPassCount;
    public int mGuankaNum;
    public int mUseTipCount;
    public int mFullMarkCount;
    public int mFlunkCount;
    public int mCurrentTime;
    public int mCurrentScore;
    public int mCurrentReturnGuanka;
    /// <summary>
    /// Defaults to 1 for a new record; neither ToTos nor Update reads or writes it.
    /// </summary>
    public int status = 1;

    public tos_data_gamedata ToTos()
    {
        tos_data_gamedata tos = new tos_data_gamedata();
        // The id is read from StudentInfo.Get() at call time, not stored in the record, so the
        // same record sent after a student switch carries the new id.
        tos.userId = StudentInfo.Get().userid;
        tos.mScene = mScene;
        tos.mGameNameCh = mGameNameCh;
        tos.mGameNameEn = mGameNameEn;
        tos.mAblity = mAblity;
        tos.mClass = mClass;
        tos.mScoreMax = mScoreMax;
        tos.mTimeFast = mTimeFast;
        tos.mPassCount = mPassCount;
        tos.mGuankaNum = mGuankaNum;
        tos.mUseTipCount = mUseTipCount;
        tos.mFullMarkCount = mFullMarkCount;
        tos.mFlunkCount = mFlunkCount;
        tos.mCurrentTime = mCurrentTime;
        tos.mCurrentScore = mCurrentScore;
        tos.mCurrentReturnGuanka = mCurrentReturnGuanka;
        return tos;
    }

    /// <summary>
    /// 用服务器数据更新（空字段保持本地值）
    /// </summary>
    public void Update(toc_data_gamedata data)
    {
        // Strings are replaced only by a non-empty server value, so an empty name never wipes a
        // local one; mScene is never touched here.
        if (!string.IsNullOrEmpty(data.MGameNameCh)) mGameNameCh = data.MGameNameCh;
        if (!string.IsNullOrEmpty(data.MGameNameEn)) mGameNameEn = data.MGameNameEn;
        if (!string.IsNullOrEmpty(data.MAblity)) mAblity = data.MAblity;
        // The int fields are nullable on the reply: a null MScoreMax leaves a local 80 at 80,
        // while a 0 from the server overwrites it with 0.
        mClass = data.MClass ?? mClass;
        mScoreMax = data.MScoreMax ?? mScoreMax;
        mTimeFast = data.MTimeFast ?? mTimeFast;
        mPassCount = data.MPassCount ?? mPassCount;
        mGuankaNum = data.MGuankaNum ?? mGuankaNum;
        mUseTipCount = data.MUseTipCount ?? mUseTipCount;
        mFullMarkCount = data.MFullMarkCount ?? mFullMarkCount;
        mFlunkCount = data.MFlunkCount ?? mFlunkCount;
        mCurrentTime = data.MCurrentTime ?? mCurrentTime;
        mCurrentScore = data.MCurrentScore ?? mCurrentScore;
        mCurrentReturnGuanka = data.MCurrentReturnGuanka ?? mCurrentReturnGuanka;
    }
}
