/*
 * Copies the user's settings into fields and binds the speed, time, guide, music and mode toggles
 * so that each change updates only those fields. Save posts the fields to the server. The local
 * StudentInfo is updated only after the server replies with code 1, so a failed save leaves the
 * stored info as it was while the page keeps its pending choices.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家长中心-设置页：每天学习进度（2/3/4/5 个游戏）、每天学习时长（10/20/30 分钟/不限）、引导页、背景音乐、
/// 模式切换按钮。改动先记在本页，离开家长中心时 Save 提交服务器（PostUserSetting）并更新本地用户信息。
/// </summary>
public class StudyInfo_Setting : MonoBehaviour
{
    int mSpeed;
    int mScreenTime;
    bool mGuide;
    bool mMusic;
    bool mPattern;

    public void Show()
    {
        StudentInfo info = StudentInfo.Get();
        mSpeed = info.study_speed_level;
        mScreenTime = info.wallow_level;
        mGuide = info.guidePage == 1;
        mMusic = info.backgroundMusic == 1;
        mPattern = info.Pattern != 0;

        // Toggle i of each group stands for level i, so a stored level outside 0–3 leaves every
        // toggle of that group off.
        for (int i = 0; i < 4; i++)
        {
            // Copied per iteration so each listener captures its own level rather than the shared
            // for-loop variable.
            int level = i;
            Toggle speed = transform.Find("speed/" + i).GetComponent<Toggle>();
            // Listeners are removed before isOn is set, so restoring stored values on a repeated
            // Show neither fires old handlers nor adds duplicates.
            speed.onValueChanged.RemoveAllListeners();
            speed.isOn = i == mSpeed;
            // Only the toggle turning on writes the level; the one turning off in the same group
            // is ignored.
            speed.onValueChanged.AddListener((on) => { if (on) mSpeed = level; });

            Toggle time = transform.Find("time/" + i).GetComponent<Toggle>();
            time.onValueChanged.RemoveAllListeners();
            time.isOn = i == mScreenTime;
            time.onValueChanged.AddListener((on) => { if (on) mScreenTime = level; });
        }

        Toggle guide = transform.Find("guide").GetComponent<Toggle>();
        guide.onValueChanged.RemoveAllListeners();
        guide.isOn = mGuide;
        guide.onValueChanged.AddListener((on) => { mGuide = on; });

        Toggle music = transform.Find("music").GetComponent<Toggle>();
        music.onValueChanged.RemoveAllListeners();
        music.isOn = mMusic;
        music.onValueChanged.AddListener((on) => { mMusic = on; });

        Toggle pattern = transform.Find("pattern").GetComponent<Toggle>();
        pattern.onValueChanged.RemoveAllListeners();
        pattern.isOn = mPattern;
        pattern.onValueChanged.AddListener((on) => { mPattern = on; });
    }

    /// <summary>
    /// 提交设置
    /// </summary>
    public void Save()
    {
        StudentInfo info = StudentInfo.Get();
        tos_usersetting data = new tos_usersetting();
        data.userId = info.userid;
        data.learningRate = mSpeed;
        data.screenTime = mScreenTime;
        data.guidePage = mGuide ? 1 : 0;
        data.backgroundMusic = mMusic ? 1 : 0;
        data.Pattern = mPattern ? 1 : 0;

        toc_default<toc_login> toc = ServerManager.Instance.PostObject<toc_login>(ServerUrl.PostUserSetting, tos_default.New(), data);
        if (null == toc)
        {
            TipServer.Create().SetMsg("服务器错误");
            return;
        }
        if (toc.Code != 1)
        {
            TipServer.Create().SetMsg(toc.Message);
            return;
        }
        Debug.Log("设置已保存");
        info.study_speed_level = data.learningRate;
        info.wallow_level = data.screenTime;
        info.guidePage = data.guidePage;
        info.backgroundMusic = data.backgroundMusic;
        info.Pattern = data.Pattern;
    }
}
