/// <summary>
/// Game result records in two shapes with the same sixteen fields: one uses plain ints and
/// lower-case names, the other nullable ints and capitalised names, so there an unset count can be
/// told apart from zero. Each field has a counterpart in the other class differing only in
/// first-letter case. Scores, times and counts are ints; scene, the two game names and ability are
/// strings.
/// </summary>
public class tos_data_gamedata
{
    public System.Int32 userId; 
    public System.String mScene; 
    public System.String mGameNameCh; 
    public System.String mGameNameEn; 
    public System.String mAblity; 
    public System.Int32 mClass; 
    public System.Int32 mScoreMax; 
    public System.Int32 mTimeFast; 
    public System.Int32 mPassCount; 
    public System.Int32 mGuankaNum; 
    public System.Int32 mUseTipCount; 
    public System.Int32 mFullMarkCount; 
    public System.Int32 mFlunkCount; 
    public System.Int32 mCurrentTime; 
    public System.Int32 mCurrentScore; 
    public System.Int32 mCurrentReturnGuanka; 
}
public class toc_data_gamedata
{
    public System.Nullable<System.Int32> UserId; 
    public System.String MScene; 
    public System.String MGameNameCh; 
    public System.String MGameNameEn; 
    public System.String MAblity; 
    public System.Nullable<System.Int32> MClass; 
    public System.Nullable<System.Int32> MScoreMax; 
    public System.Nullable<System.Int32> MTimeFast; 
    public System.Nullable<System.Int32> MPassCount; 
    public System.Nullable<System.Int32> MGuankaNum; 
    public System.Nullable<System.Int32> MUseTipCount; 
    public System.Nullable<System.Int32> MFullMarkCount; 
    public System.Nullable<System.Int32> MFlunkCount; 
    public System.Nullable<System.Int32> MCurrentTime; 
    public System.Nullable<System.Int32> MCurrentScore; 
    public System.Nullable<System.Int32> MCurrentReturnGuanka; 
}
