/*
 * Holds static state shared across game scenes: screen metrics read through Common, the current
 * class and level, per-class scene path lists, round timing and a running tally of correct and
 * wrong answers. A round is scored by setting begin_time, counting answers through AddQuesCorrect
 * and AddQuesError, then calling SaveGameData. SaveGameData turns the tally and the elapsed time
 * into the StudentInfo mDataGame record for ApkInfo.g_begin_scene. ResetQuesCount clears the tally
 * between rounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalParam {

    //单人版
    public static List<SceneEnum> training_game = new List<SceneEnum>() { SceneEnum.ChookPk, SceneEnum.AnimalCanFly
        , SceneEnum.ClassifyFruit, SceneEnum.PandaWaiter, SceneEnum.AnimalLogic
        , SceneEnum.ExchangeFood, SceneEnum.NumberReasoning, SceneEnum.ShapeLogic1
        , SceneEnum.ShapeLogic2, SceneEnum.ShapeLogic3, SceneEnum.ShapeLogic4
        , SceneEnum.AnimalRotate, SceneEnum.SquarePuzzle, SceneEnum.FoodShape
        , SceneEnum.GraphicChange, SceneEnum.AnimalNumOnly, SceneEnum.RotatingShape ,
        SceneEnum.Fishing
        };


    public static int screen_height { get { return Common.gHeight; } }
    public static int screen_width { get { return Common.gWidth; } }
    /// <summary>
    /// Shifts down by half the screen height and adds 400 back, so a 1080-high screen gives an
    /// offset of (0, -140).
    /// </summary>
    public static Vector2 adjust_offset { get { return new Vector2(0, -0.5f * Common.gHeight + 400); } }

    public static int current_class { get; set; }

    /// <summary> 当前金币总数 </summary>
    public static int ComMoney { get { return StudentInfo.Get().mDataReward.coin; } }

    public static Dictionary<int, List<SceneEnum>> mDataPathEnum_One = new Dictionary<int, List<SceneEnum>>();
    /// <summary>
    /// UploadData indexes this by current_class, so an entry for each class value in use must be
    /// present before it runs.
    /// </summary>
    public static Dictionary<int, List<SceneEnum>> mDataPathEnum_Two = new Dictionary<int, List<SceneEnum>>();
    /// <summary>
    /// SaveGameData sets end_time from Time.timeSinceLevelLoad, truncated to whole units, and
    /// stores end_time - begin_time as the round time.
    /// </summary>
    public static int begin_time = 0;
    public static int end_time = 0;
    public static int current_guanka = 0;

    public static int drag_reset_aspeed = 3;

    private static string[] _number_order_en;


    /// <summary>
    /// Writes this round into the mDataGame entry for g_begin_scene, which must exist.
    /// </summary>
    public static void SaveGameData(bool is_complete_game)
    {
        GlobalParam.end_time = (int)Time.timeSinceLevelLoad;
        AndroidGameData gameData = StudentInfo.Get().mDataGame[ApkInfo.g_begin_scene];

        if (is_complete_game)
        {
            // Percentage of correct answers, rounded to nearest: 7 correct and 3 wrong gives 70.
            // The two checks after it clamp the result to 0..100.
            int _score = Mathf.RoundToInt(100f * GlobalParam.count_correct / (GlobalParam.count_correct + GlobalParam.count_error));
            if (_score < 0) _score = 0;
            if (100 < _score) _score = 100;
            // The best score only ever rises, while mCurrentScore always takes this round's value.
            if (_score > gameData.mScoreMax)
            {
                gameData.mScoreMax = _score;
            }
            gameData.mCurrentScore = _score;
            //更新进度
            gameData.mCurrentReturnGuanka = gameData.mGuankaNum + 1;//AndroidData
            gameData.mPassCount++;
            gameData.mCurrentTime = end_time - begin_time;
            // A best time below 1 counts as unset, so the first finished round always records its
            // time.
            if (gameData.mCurrentTime < gameData.mTimeFast ||
                1 > gameData.mTimeFast)
            {
                gameData.mTimeFast = gameData.mCurrentTime;
            }

            // Exactly 100 counts as full marks and anything under 60 as a flunk; scores from 60 to
            // 99 touch neither counter.
            if (100 == gameData.mCurrentScore)
                gameData.mFullMarkCount++;
            if (60 > gameData.mCurrentScore)
                gameData.mFlunkCount++;
        }
        else
        {
            // An unfinished round scores 0 and keeps current_guanka as the level to return to.
            // Best score, pass count and best time are left unchanged.
            StudentInfo.Get().mDataGame[ApkInfo.g_begin_scene].mCurrentScore = 0;
            StudentInfo.Get().mDataGame[ApkInfo.g_begin_scene].mCurrentTime = GlobalParam.end_time - GlobalParam.begin_time;
            StudentInfo.Get().mDataGame[ApkInfo.g_begin_scene].mCurrentReturnGuanka = GlobalParam.current_guanka;
        }
    }



    public static string[] number_order_en
    {
        get
        {
            // Built on first read and reused after that. Index n gives the English ordinal, so 3
            // is "third" and 0 is "zero".
            if (GlobalParam._number_order_en == null)
            {
                _number_order_en = new string[] { "zero", "first", "second", "third", "fourth", "fifth", "sixth", "seventh", "eighth", "ninth", "tenth" };
            }
            return _number_order_en;
        }
    }

    public static string GetColorEn(string color_name)
    {
        // Any name not listed, including null, falls to default and gives an empty string.
        switch (color_name)
        {
            case "白":
                return "white";
            case "红":
                return "red";
            case "粉":
                return "pink";
            case "蓝":
                return "blue";
            case "黄":
                return "yellow";
            case "紫":
                return "purple";
            case "绿":
                return "green";
            default:
                return string.Empty;
        }
    }


    #region 个人答题统计

    public static int count_correct = 0;
    public static int count_error = 0;
    private static Dictionary<string, int> deq;

    public static void ResetQuesCount()
    {
        count_correct = 0;
        count_error = 0;
    }
    public static void AddQuesCorrect()
    {
        count_correct++;
    }
    public static void AddQuesError()
    {
        count_error++;
    }
    public static string QuesToString()
    {
        // 3 correct and 1 wrong gives "correct=3|error=1".
        string ret = "correct=" + count_correct + "|" + "error=" + count_error;
        return ret;
    }


    #endregion
}
