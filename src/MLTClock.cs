/*
 * Builds an analog clock face from four sprites (background, hour hand, minute hand, center cap).
 * setData creates the images, then sets each hand's angle from the given hour and minute.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLTClock : MonoBehaviour
{
    public MLTClock()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setData(int h, int m)
    {
        float rotate_m = -m * 6;
        float ff = 15f;
        if (rotate_m == 0)
        {
            ff = 0;
        }
        // Minutes turn at 6 degrees each. The hour hand gets 30 degrees per hour plus a fixed
        // 15-degree offset whenever the minute is not zero, so 3:30 gives a minute angle of -180
        // and an hour angle of -105, while 3:00 gives -90. The values are negative so the hands
        // turn clockwise. Pivots at the bottom center make each hand rotate around the clock
        // center.
        float rotate_h = -(h * 30 + ff);
        Image imgbg = UguiMaker.newImage("bg", transform, "monkeylearntime_sprite", "clock_bg");
        Image imgH = UguiMaker.newImage("clock_h", transform, "monkeylearntime_sprite", "clock_h");
        imgH.rectTransform.pivot = new Vector2(0.5f, 0f);
        imgH.transform.localEulerAngles = new Vector3(0, 0, rotate_h);
        Image imgM = UguiMaker.newImage("clock_m", transform, "monkeylearntime_sprite", "clock_m");
        imgM.rectTransform.pivot = new Vector2(0.5f, 0f);
        imgM.transform.localEulerAngles = new Vector3(0, 0, rotate_m);
        Image imgX = UguiMaker.newImage("clock_center", transform, "monkeylearntime_sprite", "clock_center");
    }
}
