/*
 * Works out which medals the current student has newly earned. Check scans every stored game
 * record, turns the totals into candidate ids and keeps only ids that are neither stored nor
 * hidden. New ids are saved only when at least one exists, and the reward's medal count is then
 * set to the size of the saved list. StudentInfo.Get() is read on every call, so the result
 * follows whichever student is current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏结束时检查勋章（GameOverCtl 在 SaveGameData 之后调用，所以能看到这一局的成绩）。
/// 勋章编号与 txt/config_medals、medal_sprite 的图片名一致，共 39 个（0-38）：
/// 0 第一次通关；1-18 小班/中班/大班 × 集合/数/量/形/空/时间 领域全部通关（编号 = 1 + 班级*6 + 领域）；
/// 19-21 小班/中班/大班全部通关；22-24 通关不同游戏 10/30/60 个；25-27 累计通关 20/50/100 次；
/// 28-30 满分 1/10/30 次；31-33 金币 100/500/1000；34-36 同一游戏通关 3/5/10 次；37 一分钟内通关；38 一天完成 5 个游戏。
/// 已经得到的勋章按用户存在 PlayerPrefs（keyHead + "CheckMedal"），不会重复发放。
/// </summary>
public static class CheckMedal
{
    [Serializable]
    public class MedalSave
    {
        /// <summary>
        /// Ids in the order they were earned, not sorted; Check keeps duplicates out.
        /// </summary>
        public List<int> medals = new List<int>();
    }

    /// <summary>
    /// 勋章墙不显示的勋章，不发放
    /// </summary>
    private static List<int> hide_medals = new List<int>() { 27, 30, 33, 34, 38 };

    /// <summary>
    /// 领域顺序与 ThreePackCtl.ClkLeftBtn 相同
    /// </summary>
    private static string[] ablitys = new string[] { "set", "number", "quantity", "shape", "space", "time" };

    /// <summary>
    /// 返回这一局新得到的勋章编号（从小到大），并记下来
    /// </summary>
    public static List<int> Check()
    {
        StudentInfo info = StudentInfo.Get();
        MedalSave save = Load(info);
        List<int> result = new List<int>();

        int pass_game = 0;//通关过的游戏个数
        int pass_count = 0;//累计通关次数
        int full_mark = 0;//累计满分次数
        int pass_max = 0;//同一游戏最多通关次数
        bool fast = false;//有没有1分钟内通关的游戏
        int[,] group_all = new int[3, 6];//班级*领域 的游戏个数
        int[,] group_pass = new int[3, 6];//班级*领域 已通关的游戏个数
        foreach (KeyValuePair<SceneEnum, AndroidGameData> item in info.mDataGame)
        {
            // Training games are skipped entirely and add to no count, group or total.
            if (GlobalParam.training_game.Contains(item.Key)) continue;//练习田的游戏不算勋章
            AndroidGameData data = item.Value;
            // An unknown mAblity gives -1; like a class outside 0 to 2, it keeps the game out of
            // the grid while it still counts toward the totals.
            int ablity = Array.IndexOf(ablitys, data.mAblity);
            bool in_group = 0 <= data.mClass && data.mClass < 3 && 0 <= ablity;
            if (in_group)
            {
                group_all[data.mClass, ablity]++;
            }
            if (0 < data.mPassCount)
            {
                pass_game++;
                if (in_group)
                {
                    group_pass[data.mClass, ablity]++;
                }
            }
            // Counts every pass, so one game passed 3 times adds 3 here but only 1 to pass_game.
            pass_count += data.mPassCount;
            full_mark += data.mFullMarkCount;
            if (data.mPassCount > pass_max)
            {
                pass_max = data.mPassCount;
            }
            // A zero mTimeFast counts as no recorded time; only a passed game timed at 1 to 60
            // seconds sets fast.
            if (0 < data.mPassCount && 0 < data.mTimeFast && data.mTimeFast <= 60)
            {
                fast = true;
            }
        }

        List<int> reach = new List<int>();
        if (0 < pass_game) reach.Add(0);
        for (int c = 0; c < 3; c++)
        {
            bool class_all = true;
            int class_num = 0;
            for (int a = 0; a < ablitys.Length; a++)
            {
                class_num += group_all[c, a];
                // 没有游戏的领域不能得这块勋章
                if (0 < group_all[c, a] && group_pass[c, a] == group_all[c, a])
                {
                    // Middle class (c = 1) with shape (a = 3) gives 1 + 6 + 3 = 10.
                    reach.Add(1 + c * 6 + a);
                }
                // Any unpassed grouped game clears class_all, so medals 19 to 21 need every
                // grouped game of the class passed and at least one game in it.
                if (group_pass[c, a] < group_all[c, a])
                {
                    class_all = false;
                }
            }
            if (0 < class_num && class_all)
            {
                reach.Add(19 + c);
            }
        }
        // Thresholds are checked independently, so 35 passed games add both 22 and 23 in the same
        // call.
        AddByCount(reach, pass_game, 22, new int[] { 10, 30, 60 });
        AddByCount(reach, pass_count, 25, new int[] { 20, 50, 100 });
        AddByCount(reach, full_mark, 28, new int[] { 1, 10, 30 });
        // Coins count as 0 when no reward data is loaded.
        AddByCount(reach, null == info.mDataReward ? 0 : info.mDataReward.coin, 31, new int[] { 100, 500, 1000 });
        AddByCount(reach, pass_max, 34, new int[] { 3, 5, 10 });
        if (fast) reach.Add(37);
        if (null != info.playTime && 5 <= info.playTime.play_game_count) reach.Add(38);

        // reach is not in id order (19 comes after 1 to 6 but before 7), so result is sorted
        // afterwards; owned and hidden ids are skipped, so each medal is reported once.
        for (int i = 0; i < reach.Count; i++)
        {
            if (hide_medals.Contains(reach[i]) || save.medals.Contains(reach[i]))
                continue;
            save.medals.Add(reach[i]);
            result.Add(reach[i]);
        }
        result.Sort();

        // Nothing is written when nothing is new, so the stored save stays as it was.
        if (0 < result.Count)
        {
            PlayerPrefs.SetString(info.keyHead + "CheckMedal", JsonUtility.ToJson(save));
            if (null != info.mDataReward)
            {
                // Set to the total saved; hidden ids never enter the list, so they are never
                // counted.
                info.mDataReward.medal = save.medals.Count;
            }
        }
        return result;
    }

    /// <summary>
    /// value 达到 limits[i] 就得到勋章 first_id + i
    /// </summary>
    private static void AddByCount(List<int> reach, int value, int first_id, int[] limits)
    {
        for (int i = 0; i < limits.Length; i++)
        {
            if (value >= limits[i])
            {
                reach.Add(first_id + i);
            }
        }
    }

    private static MedalSave Load(StudentInfo info)
    {
        MedalSave save = null;
        string key = info.keyHead + "CheckMedal";
        // A missing key, a null parse result or a missing list all fall back to an empty list, so
        // Check can always add to it.
        if (PlayerPrefs.HasKey(key))
        {
            save = JsonUtility.FromJson<MedalSave>(PlayerPrefs.GetString(key));
        }
        if (null == save)
        {
            save = new MedalSave();
        }
        if (null == save.medals)
        {
            save.medals = new List<int>();
        }
        return save;
    }
}
