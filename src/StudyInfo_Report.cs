/*
 * Fills the parent-center report from two independent server requests. One writes total minutes
 * and days into the time and days texts. The other rebuilds one text row per game result under
 * list and toggles the empty hint. Without a network connection it shows the empty hint and
 * requests nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家长中心-学习报告：累计学习时长、学习天数（TotalTime），每个玩过的游戏的成绩（AllGameData）。
/// 没有成绩时显示空白提示。
/// </summary>
public class StudyInfo_Report : MonoBehaviour
{
    List<GameObject> mItems = new List<GameObject>();

    public void Show()
    {
        if (!IsConnect.NetAvailable)
        {
            StudyInfoCtl.instance.ShowEmpty(true);
            return;
        }

        ServerManager.Instance.GetAsync(ServerUrl.TotalTime, tos_default.New().AddUserId(), json =>
        {
            toc_default<toc_data_totaltime> toc = JsonManager.Json2Object<toc_default<toc_data_totaltime>>(json);
            // A failed or non-success reply leaves the previous texts in place.
            if (null == toc || toc.Code != 1 || null == toc.Data)
                return;
            transform.Find("time").GetComponent<Text>().text = "累计学习 " + (toc.Data.LearningTime / 60) + " 分钟";
            transform.Find("days").GetComponent<Text>().text = "学习天数 " + toc.Data.LearningDays + " 天";
        });

        // The loading overlay covers only the game-data request; the time request updates its
        // texts whenever it returns.
        Global.Get().ShowLoading();
        ServerManager.Instance.GetAsync(ServerUrl.AllGameData, tos_default.New().AddUserId(), json =>
        {
            Global.Get().HideLoading();
            toc_default<toc_data_gamedata[]> toc = JsonManager.Json2Object<toc_default<toc_data_gamedata[]>>(json);

            // Old rows are removed before new ones are built, so calling Show again does not stack
            // duplicates.
            for (int i = 0; i < mItems.Count; i++)
                Destroy(mItems[i]);
            mItems.Clear();

            Transform list = transform.Find("list");
            if (null != toc && null != toc.Data)
            {
                for (int i = 0; i < toc.Data.Length; i++)
                {
                    toc_data_gamedata d = toc.Data[i];
                    Text txt = UguiMaker.newTextUI("item" + i, list);
                    txt.fontSize = 30;
                    txt.color = new Color32(81, 59, 21, 255);
                    txt.rectTransform.sizeDelta = new Vector2(1000, 50);
                    // Rows stack downward 60 units apart, e.g. the third row (i = 2) sits at y =
                    // -120.
                    txt.rectTransform.anchoredPosition = new Vector2(0, -60 * i);
                    // Falls back to the scene name when there is no Chinese name; missing counts
                    // show as their default value through GetValueOrDefault.
                    txt.text = (string.IsNullOrEmpty(d.MGameNameCh) ? d.MScene : d.MGameNameCh) + "  最高分 " + d.MScoreMax.GetValueOrDefault() +
                        "  通关 " + d.MPassCount.GetValueOrDefault() + " 次  满分 " + d.MFullMarkCount.GetValueOrDefault() + " 次";
                    mItems.Add(txt.gameObject);
                }
            }
            StudyInfoCtl.instance.ShowEmpty(mItems.Count == 0);
        });
    }
}
