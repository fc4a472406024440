/*
 * Holds one star level's layout: the star positions, the line keys pairing start and end stars,
 * and the position and scale used to show them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DayAndNightStarData {

    public List<Vector3> star_poss;     //关卡一，每一个星星的位置
    public List<string> line_keys;      //关卡一，每一个连线的 起点星星名-终点星星名

    public float show_scale = 1;        //白天或黑夜时这些星星的缩放
    public Vector3 show_pos = Vector3.zero; //白天或黑夜时这些星星的位置

    /// <summary>
    /// The lists are stored by reference, not copied.
    /// </summary>
    public DayAndNightStarData(List<Vector3> poss, List<string> line, Vector3 _show_pos , float _show_scale) {
        star_poss = poss;
        line_keys = line;
        show_pos = _show_pos;
        show_scale = _show_scale;
    }
}
