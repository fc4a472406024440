using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 5-400 ... 5-407, 5-306, 5-1 ... 5-18 (test 2_4 and the comprehensive test 2_5); format: see PrefabTable.Menus.cs.
// Positions are on the questions' 2732x1536 design canvas (origin at its centre).
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions5Level4AndComprehensiveEntries()
    {
        // --- test 2_4 ---
        yield return Q5_400();
        yield return Q5_401();
        // 5-403: the answer box under the prompt, filled from the keypad (8).
        yield return Question("5-403", Lv4Title(), "+input:Image," + Rect(0, 0, 300, 200), "+input/Text:Text," + Rect(0, 0, 280, 180));
        yield return Q5_404();
        yield return Q5_405();
        yield return Q5_406();
        yield return Q5_407();
        yield return Q5_306();
        // --- test 2_5 ---
        yield return Q5_1();
        yield return Q5_2();
        yield return Q5_3();
        yield return Q5_4();
        // 5-5: the right-hand group slides in from off screen; the count goes into the prompt's box (15).
        yield return Question("5-5", "+title:TitleSound," + Rect(0, 620, 2000, 150), "+title/input:Image," + Rect(700, 0, 200, 140), "+title/input/text:Text," + Rect(0, 0, 180, 120),
            "+right:Image," + Rect(2732, 50, 1100, 700));
        // 5-6: the count goes into the prompt's box (13).
        yield return Question("5-6", "+title:TitleSound," + Rect(0, 620, 2000, 150), "+title/input:Image," + Rect(700, 0, 200, 140), "+title/input/text:Text," + Rect(0, 0, 180, 120));
        yield return Q5_7();
        yield return Q5_8();
        yield return Q5_9();
        yield return Q5_10();
        // 5-11: one of the scenes "7", "8", "10" is shown; its count goes into the prompt's box (the public textInput).
        yield return Question("5-11", "+title:TitleSound," + Rect(0, 620, 2000, 150), "+title/input:Image," + Rect(700, 0, 200, 140), "+title/input/text:Text," + Rect(0, 0, 180, 120),
            "@Game5_11.textInput=title/input/text", "+-7:Image," + Rect(0, 100, 1600, 700), "+-8:Image," + Rect(0, 100, 1600, 700), "+-10:Image," + Rect(0, 100, 1600, 700));
        yield return Q5_12();
        yield return Q5_13();
        yield return Q5_14();
        yield return Q5_15();
        // 5-16: three pictures to choose from, editor-wired to Clk(id); the third (2) is right.
        yield return Question("5-16", Lv4Title(), "+0:Image," + Rect(-700, 0, 500, 500), "0=Clk(0)", "+1:Image," + Rect(0, 0, 500, 500), "1=Clk(1)",
            "+2:Image," + Rect(700, 0, 500, 500), "2=Clk(2)");
        yield return Q5_17();
        yield return Q5_18();
    }

    static string Lv4Title(string path = "title") { return "+" + path + ":Image,TitleSound," + Rect(0, 620, 2000, 150); }

    // A month page: its title and the 5x7 day cells "day/<row>-<column>" (Sunday first), cells w x h.
    static void Lv4Calendar(List<string> e, string page, int w, int h)
    {
        e.Add("+" + page + "/title:Text," + Rect(0, (5 * h) / 2 + h / 2 + 20, 7 * w, h));
        e.Add("+" + page + "/day");
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 7; j++)
                e.Add("+" + page + "/day/" + i + "-" + j + ":Text," + Rect((j - 3) * w, (2 - i) * h - h / 2, w - 10, h - 10));
    }

    // 5-400: six clocks layout/a0..a5 (one shown), each with its time (ItemTempParam: hour, minutes) and under it the
    // digital readout anchor/bg with the blanks "?" 0 (hour) and 1 (minutes), opened by buttons the code lays over them.
    static string[] Q5_400()
    {
        var e = new List<string>(Question("5-400", Lv4Title(), "+layout" ));
        string[][] times = { new[] { "3", "00" }, new[] { "6", "30" }, new[] { "9", "15" }, new[] { "12", "45" }, new[] { "8", "05" }, new[] { "2", "50" } };
        for (int i = 0; i < 6; i++)
        {
            string a = "layout/a" + i;
            e.Add("+" + a + ":Image,ItemTempParam(tempStr1=" + times[i][0] + ";tempStr2=" + times[i][1] + ")," + Rect(0, 130, 700, 700));
            e.Add("+" + a + "/anchor:" + Rect(0, -430, 400, 140));
            e.Add("+" + a + "/anchor/bg:Image," + Rect(0, 0, 400, 140));
            e.Add("+" + a + "/anchor/bg/0:Text(text=?)," + Rect(-75, 0, 130, 110));
            e.Add("+" + a + "/anchor/bg/1:Text(text=?)," + Rect(75, 0, 130, 110));
        }
        return e.ToArray();
    }

    // 5-401: the digital time time/0:time/1 (h:30) and the clock whose hands turn about its centre: clock/0 the minute
    // hand, clock/1 the hour hand (drawn on top); both point at 12, their colliders run from the centre along the hand.
    static string[] Q5_401()
    {
        return Question("5-401", Lv4Title(), "+time:Image," + Rect(-800, 0, 500, 200), "+time/0:Text," + Rect(-90, 0, 160, 160), "+time/1:Text," + Rect(90, 0, 160, 160),
            "+clock:Image," + Rect(300, -60, 900, 900),
            "+clock/0:Image,BoxCollider(size=40 380 1;center=0 190 0),RectTransform(pivot=0.5 0;sizeDelta=40 380)",
            "+clock/1:Image,BoxCollider(size=56 240 1;center=0 120 0),RectTransform(pivot=0.5 0;sizeDelta=56 240)");
    }

    // 5-404: eight things to share between the pans left/pan and right/pan (2D colliders, drop stations; 4 each),
    // with the count of each typed into left|right/input/Text (tapped to open the keypad).
    static string[] Q5_404()
    {
        var e = new List<string>(Question("5-404", Lv4Title(), "+things" ));
        for (int i = 0; i < 8; i++) e.Add("+things/" + i + ":Image,DragItem," + Rect(-875 + 250 * i, 380, 150, 150));
        foreach (var s in new[] { "left", "right" })
        {
            int x = s == "left" ? -600 : 600;
            e.Add("+" + s + ":" + Rect(x, -120, 700, 700));
            e.Add("+" + s + "/pan:Image,BoxCollider2D(size=640 320),DragItemStation," + Rect(0, 0, 640, 320));
            e.Add("+" + s + "/input:Image," + Rect(0, -310, 200, 140));
            e.Add("+" + s + "/input/Text:Text," + Rect(0, 0, 180, 120));
        }
        return e.ToArray();
    }

    // 5-405: stage 0 types the answer into title0/input/Text (11); stage 1 (title1, sliding in) colours cells of the
    // rows title1/0 and title1/1 by tapping them (6 and 3).
    static string[] Q5_405()
    {
        var e = new List<string>(Question("5-405", "+title0:TitleSound," + Rect(0, 300, 2000, 600), "+title0/input:Image," + Rect(0, 0, 300, 200),
            "+title0/input/Text:Text," + Rect(0, 0, 280, 180), "+title1:TitleSound," + Rect(2732, 0, 2000, 1200), "+title1/0:" + Rect(0, 200, 1800, 160), "+title1/1:" + Rect(0, -200, 1800, 160) ));
        for (int r = 0; r < 2; r++)
            for (int i = 0; i < 10; i++) e.Add("+title1/" + r + "/" + i + ":Image," + Rect(-810 + 180 * i, 0, 160, 160));
        return e.ToArray();
    }

    // 5-406: this month's calendar rilibg (moved to the centre for stage 1) beside the four day tiles the code lifts
    // off it; the weekday prompt title1 (with its text) slides in for stage 1.
    static string[] Q5_406()
    {
        var e = new List<string>(Question("5-406", "+title0:Image,TitleSound," + Rect(0, 620, 2000, 150), "+title1:Image,TitleSound," + Rect(2732, 620, 2000, 150),
            "+title1/text:Text," + Rect(0, 0, 1800, 140), "+rilibg:Image," + Rect(-450, -30, 1150, 1050) ));
        Lv4Calendar(e, "rilibg", 160, 150);
        return e.ToArray();
    }

    // 5-407: January to June of this year, bg0/Scroll/Mask/ScrollRect/rilibg1..6, laid out in two rows of three so
    // every day can be tapped; the answer is the 1st of May.
    static string[] Q5_407()
    {
        const string root = "bg0/Scroll/Mask/ScrollRect";
        var e = new List<string>(Question("5-407", Lv4Title(), "+bg0", "+bg0/Scroll", "+bg0/Scroll/Mask", "+" + root ));
        for (int m = 1; m <= 6; m++)
        {
            e.Add("+" + root + "/rilibg" + m + ":Image," + Rect(-900 + 900 * ((m - 1) % 3), m <= 3 ? 260 : -340, 800, 560));
            Lv4Calendar(e, root + "/rilibg" + m, 100, 80);
        }
        return e.ToArray();
    }

    // 5-306: four sums root/a0..a3 (two a stage), each with a blank Text named as its answer, editor-wired to
    // ClkText(Text) to open the keypad.
    static string[] Q5_306()
    {
        var e = new List<string>(Question("5-306", Lv4Title(), "+root" ));
        string[] answers = { "5", "7", "4", "9" };
        for (int i = 0; i < 4; i++)
        {
            string t = "root/a" + i + "/" + answers[i];
            e.Add("+-root/a" + i + ":Image," + Rect(2732, -50, 800, 600));
            e.Add("+" + t + ":Text," + Rect(0, -200, 200, 140));
            e.Add(t + "=ClkText(.)");
        }
        return e.ToArray();
    }

    // 5-1: ten clothes layout/0..9 (Item5_1: their seven traits) to sort into the bins input_left / input_right (3D
    // colliders) by one trait at a time; the trait icons icon/icon_<trait>, the count found mCountPass/Text, the
    // give-up button next_game.
    static string[] Q5_1()
    {
        var e = new List<string>(Question("5-1", Lv4Title(), "+icon:" + Rect(0, 460, 2200, 160) ));
        string[] icons = { "xingxing", "lingzi", "xiuzi", "maozi", "yanse", "daxiao", "tiaowen" };
        for (int i = 0; i < 7; i++) e.Add("+icon/icon_" + icons[i] + ":Image," + Rect(-900 + 300 * i, 0, 140, 140));
        e.Add("+mCountPass:Image," + Rect(1150, 460, 200, 140));
        e.Add("+mCountPass/Text:Text(text=0)," + Rect(0, 0, 180, 120));
        e.Add("+input_left:Image,InputStation,BoxCollider(size=1150 500 1)," + Rect(-640, -433, 1150, 500));
        e.Add("+input_right:Image,InputStation,BoxCollider(size=1150 500 1)," + Rect(640, -433, 1150, 500));
        e.Add("+next_game:Image,Button," + Rect(-1200, -700, 220, 120));
        e.Add("+layout");
        // traits of each piece: xing_xing, ling_zi, xiu_zi, mao_zi, yan_se, da_xiao, tiao_wen (1 or 2)
        string[] traits = { "1121212", "1211122", "2112112", "1222211", "2221222", "1212121", "2212211", "2122221", "2222122", "1221112" };
        string[] fields = { "xing_xing", "ling_zi", "xiu_zi", "mao_zi", "yan_se", "da_xiao", "tiao_wen" };
        for (int i = 0; i < 10; i++)
        {
            var f = new List<string>();
            for (int k = 0; k < 7; k++) f.Add(fields[k] + "=" + traits[i][k]);
            e.Add("+layout/" + i + ":Image,DragItem,Item5_1(" + string.Join(";", f.ToArray()) + ")," + Rect(-1125 + 250 * i, 150, 180, 180));
        }
        return e.ToArray();
    }

    // 5-2: the fruit picture from/allfruit and the four fruit buttons from/btn/0..3 with their count boxes (editor-wired
    // ClkFrom(i) for the keypad; 3, 2, 5, 7), then the see-through overlays title2_btn<i> (most) and title3_btn<i>
    // (fewest), then the difference typed into title4's blank (TitleSound number slot 0).
    static string[] Q5_2()
    {
        var e = new List<string>(Question("5-2", Lv4Title("title1"), "+title2:Image,TitleSound," + Rect(2732, 620, 2000, 150),
            "+-title3:Image,TitleSound," + Rect(2732, 620, 2000, 150), "+-title4:Image,TitleSound," + Rect(2732, 620, 2000, 150), "+title4/num:Text," + Rect(600, 0, 160, 120),
            "@title4:TitleSound.mNumTexts=title4/num", "+from", "+from/allfruit:Image," + Rect(0, 200, 2000, 500), "+from/btn:" + Rect(0, -250, 2000, 300) ));
        for (int i = 0; i < 4; i++)
        {
            string b = "from/btn/" + i;
            e.Add("+" + b + ":Image," + Rect(-750 + 500 * i, 0, 300, 220));
            e.Add("+" + b + "/Text:Text," + Rect(60, 0, 140, 120));
            e.Add(b + "=ClkFrom(" + i + ")");
        }
        for (int i = 0; i < 4; i++)
            foreach (var k in new[] { "title2_btn", "title3_btn" })
            {
                e.Add("+-from/btn/" + k + i + ":Image");
                e.Add("from/btn/" + k + i + "=" + (k == "title2_btn" ? "ClkTitle2(" : "ClkTitle3(") + i + ")");
            }
        return e.ToArray();
    }

    // 5-3: 23 fruit places fruits/0..22 (the code shows the fruits), the counts from/btn/0..2/Text, and the bar chart:
    // columns from2/slider/0..2 (FormItem, a 3D collider ten units of 104 high over the baseline from2/layout_h/end)
    // with their bars.
    static string[] Q5_3()
    {
        var e = new List<string>(Question("5-3", Lv4Title(), "+fruits:" + Rect(-750, 150, 1000, 800) ));
        for (int k = 0; k <= 22; k++) e.Add("+-fruits/" + k + ":Image," + Rect(-375 + 150 * (k % 6), 300 - 170 * (k / 6), 120, 120));
        e.Add("+from:" + Rect(-750, -560, 1000, 200));
        for (int i = 0; i < 3; i++)
        {
            e.Add("+from/btn/" + i + ":Image," + Rect(-300 + 300 * i, 0, 250, 160));
            e.Add("+from/btn/" + i + "/Text:Text," + Rect(60, 0, 120, 120));
        }
        e.Add("+from2:" + Rect(600, -80, 1100, 1200));
        e.Add("+from2/layout_h");
        e.Add("+from2/layout_h/end:" + Rect(0, -500, 1000, 4));
        for (int i = 0; i < 3; i++)
        {
            e.Add("+from2/slider/" + i + ":FormItem,BoxCollider(size=200 1040 1;center=0 520 0),RectTransform(localPosition=" + (-350 + 350 * i) + " -500 0;pivot=0.5 0;sizeDelta=200 1040)");
            e.Add("+from2/slider/" + i + "/bar:Image,RectTransform(pivot=0.5 0;sizeDelta=160 0)");
        }
        return e.ToArray();
    }

    // 5-4: twenty fish fishs/0..19 (the code hides all but the random count); the count goes into the prompt's box.
    static string[] Q5_4()
    {
        var e = new List<string>(Question("5-4", "+title:TitleSound," + Rect(0, 620, 2000, 150), "+title/input:Image," + Rect(700, 0, 200, 140),
            "+title/input/text:Text," + Rect(0, 0, 180, 120), "+fishs" ));
        for (int k = 0; k < 20; k++) e.Add("+fishs/" + k + ":Image," + Rect(-600 + 300 * (k % 5), 330 - 180 * (k / 5), 200, 140));
        return e.ToArray();
    }

    // 5-7: the picture with the marker picture/mark (3D collider) slid along its bottom row; the answer (5) typed into
    // the public textInput beside it.
    static string[] Q5_7()
    {
        return Question("5-7", Lv4Title(), "+picture:Image," + Rect(-300, 60, 1400, 1100), "+picture/mark:Image,BoxCollider(size=160 120 1)," + Rect(-509, -451, 160, 120),
            "+input:Image," + Rect(700, 60, 240, 160), "+input/text:Text," + Rect(0, 0, 220, 140), "@Game5_7.textInput=input/text");
    }

    // 5-8: the pattern row layout/0..9 (cells 0..6 alternate shape1/shape2, 7..9 blank), editor-wired to ClkShape(i);
    // the colours color1/color2 (SelectColor) and the frame that moves onto the chosen one.
    static string[] Q5_8()
    {
        var e = new List<string>(Question("5-8", Lv4Title(), "+layout:" + Rect(0, 150, 2400, 240) ));
        for (int i = 0; i <= 9; i++)
        {
            e.Add("+layout/" + i + ":Image(sprite=shape" + (i >= 7 ? 0 : i % 2 + 1) + ")," + Rect(-1035 + 230 * i, 0, 200, 200));
            e.Add("layout/" + i + "=ClkShape(" + i + ")");
        }
        e.AddRange(new[] { "+color1:Image," + Rect(-300, -400, 240, 240), "color1=SelectColor(1)", "+color2:Image," + Rect(300, -400, 240, 240), "color2=SelectColor(2)",
            "+select:Image," + Rect(0, -2000, 280, 280), "@Game5_8.imgSelect=select", "@Game5_8.imgColor1=color1", "@Game5_8.imgColor2=color2" });
        return e.ToArray();
    }

    // 5-9: four balance scenes 1..4 (one shown at random), each with its two prompts title0/title1 and the red/green
    // buttons (green right), and the pictures its animation changes.
    static string[] Q5_9()
    {
        var e = new List<string>(Question("5-9"));
        for (int k = 1; k <= 4; k++)
        {
            e.Add("+-" + k);
            e.Add("+" + k + "/title0:Image,TitleSound," + Rect(0, 620, 2000, 150));
            e.Add("+" + k + "/title1:Image,TitleSound," + Rect(2732, 620, 2000, 150));
        }
        e.AddRange(new[] { "+1/0:Image," + Rect(-400, 0, 600, 500), "+1/0/Image:Image(color=1 1 1 0)", "+1/2:Image," + Rect(400, 0, 600, 500), "+1/2/Image:Image(color=1 1 1 0)",
            "+2/1:Image," + Rect(0, 0, 1200, 600), "+2/1/Image:Image," + Rect(-200, 100, 200, 300), "+4/1:GridLayoutGroup," + Rect(0, 0, 1200, 400) });
        for (int s = 0; s < 2; s++)
            for (int a = 0; a < 4; a++) e.Add("+" + (a == 0 ? "" : "-") + "3/" + s + "/" + a + ":Image," + Rect(0, 0, 300, 400));
        e.Add("+3/0:" + Rect(-500, 0, 600, 600));
        e.Add("+3/1:" + Rect(500, 0, 600, 600));
        for (int k = 1; k <= 4; k++)
        {
            e.Add("+" + k + "/btnRed:Image,ColorBtnCtl," + Rect(-300, -613, 300, 200));
            e.Add("+" + k + "/btnGreen:Image,ColorBtnCtl," + Rect(300, -613, 300, 200));
        }
        return e.ToArray();
    }

    // 5-10: four shapes 1..4 (editor-wired to ClkShape(id)) each with its circle Image drawn by fillAmount (none at first).
    static string[] Q5_10()
    {
        var e = new List<string>(Question("5-10", Lv4Title() ));
        for (int k = 1; k <= 4; k++)
        {
            e.Add("+" + k + ":Image," + Rect(-1200 + 600 * k, 0, 400, 400));
            e.Add("+" + k + "/Image:Image(fillAmount=0)," + Rect(0, 0, 460, 460));
            e.Add(k + "=ClkShape(" + k + ")");
        }
        return e.ToArray();
    }

    // 5-12: the three answers a0..a2 (editor-wired to ClkShape(i); laid out by the code) and the shapes b0..b2, one
    // shown each round.
    static string[] Q5_12()
    {
        var e = new List<string>(Question("5-12", Lv4Title() ));
        for (int i = 0; i < 3; i++)
        {
            e.Add("+a" + i + ":Image," + Rect(0, -396, 400, 400));
            e.Add("a" + i + "=ClkShape(" + i + ")");
            e.Add("+-b" + i + ":Image," + Rect(0, 92, 500, 500));
        }
        return e.ToArray();
    }

    // 5-13: four left hands left0..3 and four right hands right0..3 (one of each shown; InputStation, the drop is
    // judged by the hand's size), each with the bracelet "shoulian" and the ring "jiezhi" hidden on it; the two
    // things to drag.
    static string[] Q5_13()
    {
        var e = new List<string>(Question("5-13", Lv4Title() ));
        foreach (var h in new[] { "left", "right" })
            for (int k = 0; k < 4; k++)
            {
                e.Add("+-" + h + k + ":Image,InputStation," + Rect(0, 70, 500, 600));
                e.Add("+-" + h + k + "/shoulian:Image(color=1 1 1 0)," + Rect(0, -100, 200, 120));
                e.Add("+-" + h + k + "/jiezhi:Image(color=1 1 1 0)," + Rect(0, 150, 100, 100));
            }
        e.Add("+shoulian:Image,DragItem," + Rect(-200, -520, 200, 200));
        e.Add("+jiezhi:Image,DragItem," + Rect(200, -520, 200, 200));
        return e.ToArray();
    }

    // 5-14: three people ren0..2 to seat in the places input0..2 (InputStation, 3D colliders).
    static string[] Q5_14()
    {
        var e = new List<string>(Question("5-14", Lv4Title() ));
        for (int i = 0; i < 3; i++)
            e.Add("+input" + i + ":Image,InputStation,BoxCollider(size=260 360 1)," + Rect(-600 + 600 * i, 150, 260, 360));
        for (int i = 0; i < 3; i++)
            e.Add("+ren" + i + ":Image,DragItem," + Rect(-400 + 400 * i, -430, 200, 300));
        return e.ToArray();
    }

    // 5-15: the three children scene/h0..2 (3D colliders, with their heads) and the seats scene/sit/<row>-<column>
    // (5 rows x 6, InputStation); the heads h0..h2 that are dragged onto the seats, hidden until picked up.
    static string[] Q5_15()
    {
        var e = new List<string>(Question("5-15", Lv4Title(), "+scene" ));
        for (int k = 0; k < 3; k++)
        {
            e.Add("+scene/h" + k + ":Image,BoxCollider(size=180 300 1)," + Rect(-1050, 300 - 320 * k, 180, 300));
            e.Add("+scene/h" + k + "/head:Image," + Rect(0, 80, 140, 140));
        }
        e.Add("+scene/sit:" + Rect(250, -50, 1300, 1100));
        for (int r = 1; r <= 5; r++)
            for (int c = 1; c <= 6; c++)
                e.Add("+scene/sit/" + r + "-" + c + ":Image,InputStation,BoxCollider(size=170 170 1)," + Rect(-500 + 200 * (c - 1), 400 - 200 * (r - 1), 170, 170));
        for (int k = 0; k < 3; k++) e.Add("+-h" + k + ":Image,DragItem," + Rect(0, 0, 150, 150));
        return e.ToArray();
    }

    // 5-17: this month's calendar rilibg (its title the public textTitle); the code blanks three days; the five
    // number cards 0..4 (card Image, number Text) to drag onto the blanks.
    static string[] Q5_17()
    {
        var e = new List<string>(Question("5-17", Lv4Title(), "+rilibg:Image," + Rect(-350, -30, 1150, 1050), "@Game5_17.textTitle=rilibg/title" ));
        Lv4Calendar(e, "rilibg", 160, 150);
        for (int i = 0; i < 5; i++)
        {
            e.Add("+" + i + ":DragItem," + Rect(900, 440 - 220 * i, 180, 180));
            e.Add("+" + i + "/Image:Image," + Rect(0, 0, 180, 180));
            e.Add("+" + i + "/Text:Text," + Rect(0, 0, 160, 160));
        }
        return e.ToArray();
    }

    // 5-18: the prompt title/text on its background title/bg (editor-wired to ReplayTipSound); this month's calendar rilibg; three questions (the
    // code slides the next one in at x -442): yesterday's and tomorrow's month with the slots day/weekday
    // (InputStation, 3D colliders) whose text reads "?" while empty, then a date month/day (laid out in a row by
    // RtranLayout) and its weekday slot. The code makes the tiles to drag.
    static string[] Q5_18()
    {
        var e = new List<string>(Question("5-18", "+title:TitleSound," + Rect(0, 620, 2000, 150), "+title/bg:Image," + Rect(0, 0, 1600, 102),
            "title/bg=ReplayTipSound(.)", "+title/text:Text," + Rect(0, 0, 1500, 100), "+rilibg:Image," + Rect(-700, 190, 1100, 760) ));
        Lv4Calendar(e, "rilibg", 150, 120);
        for (int q = 0; q < 3; q++)
        {
            string p = "question" + q;
            int x = q == 0 ? -442 : 2732;
            e.Add("+-" + p + (q == 2 ? ":RtranLayout(mSpace=30)," + Rect(x, -480, 1100, 200) : ":" + Rect(x, -480, 1100, 200)));
            e.Add("+" + p + "/month:Text," + Rect(-400, 0, 160, 140));
            if (q == 2) e.Add("+" + p + "/day:Text," + Rect(-150, 0, 160, 140));
            foreach (var s in q == 2 ? new[] { "weekday" } : new[] { "day", "weekday" })
            {
                e.Add("+" + p + "/" + s + ":Image,InputStation,BoxCollider(size=180 180 1)," + Rect(s == "day" ? -100 : 300, 0, 180, 180));
                e.Add("+" + p + "/" + s + "/text:Text(text=?)," + Rect(0, 0, 170, 170));
            }
        }
        return e.ToArray();
    }
}
