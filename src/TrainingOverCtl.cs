/*
 * Builds the result page in Start. It stops the background music, adds one centred text line per
 * score key, stacked by Common.PosSortByHeight over 420 units and lifted 60 up, and places an
 * again button at y = -300 that calls TrainingCtl.Reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Last training screen: one line per topic with the points collected (TrainingCtl.mScore) and a
/// button that goes back to the age choice (TrainingCtl.Reset).
/// </summary>
public class TrainingOverCtl : MonoBehaviour
{
    /// <summary>
    /// Display names for topic keys; a key not listed here is shown as it is.
    /// </summary>
    static readonly Dictionary<string, string> gTopicName = new Dictionary<string, string>()
    {
        { "set", "集合" }, { "number", "数" }, { "quantity", "量" }, { "shape", "形状" }, { "time", "时间" }, { "space", "空间" },
    };

    void Start()
    {
        SoundManager.instance.StopBg();
        TrainingCtl.instance.mSound.PlayShort("素材出现通用音效");
        // The lines follow the order in which the score table enumerates its keys.
        List<string> keys = new List<string>(TrainingCtl.instance.mScore.Keys);
        List<Vector3> poss = Common.PosSortByHeight(420f, keys.Count, 0f);
        for (int i = 0; i < keys.Count; i++)
        {
            Text text = UguiMaker.newText("score_" + keys[i], transform);
            text.rectTransform.sizeDelta = new Vector2(500, 60);
            text.alignment = TextAnchor.MiddleCenter;
            text.fontSize = TrainingCtl.instance.mdata_title_font_size;
            text.color = new Color32(58, 58, 58, 255);
            text.text = (gTopicName.ContainsKey(keys[i]) ? gTopicName[keys[i]] : keys[i]) + "：" + TrainingCtl.instance.mScore[keys[i]];
            text.transform.localPosition = poss[i] + new Vector3(0, 60f, 0);
        }
        Image again = UguiMaker.newImage("again", transform, "training_sprite", "btn_ok_up", true, LoadResourcesEnum.Ab);
        again.transform.localPosition = new Vector3(0, -300f, 0);
        EventTriggerListener.Get(again.gameObject).onClick = OnClkAgain;
    }

    public void OnClkAgain(GameObject go)
    {
        TrainingCtl.instance.mSound.PlayShort("button_up");
        TrainingCtl.instance.Reset();
    }
}
