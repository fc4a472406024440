using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 4-100 ... 4-404 (tests 1_1 to 1_4); format: see PrefabTable.Menus.cs.
// Positions are on the 2732x1536 question screen (origin at its centre); a later stage's title starts off screen at x=2732.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions4Entries()
    {
        // 4-100: circle the pictures named with an "x" (tapped items get a ring).
        yield return Question("4-100", "+title:TitleSound", L4.Row("", new[] { "x0", "a0", "x1", "a1", "a2", "x2", "a3", "x3" }, 0, 300, 220, ":Image,ItemTempParam"));
        // 4-101: drag seven of the "a0" animals into the nine cells of the space (two other kinds mixed in).
        yield return Question("4-101", "+title:TitleSound", "+animal/space:DragItemStation,BoxCollider(size=900 900 1),RectTransform(localPosition=-650 0 0)",
            L4.Grid("animal/space/", 9, 3, 300, 0, 0, ""),
            L4.Grid("", new[] { "a0_0", "a1_0", "a0_1", "a0_2", "a0_3", "a2_0", "a0_4", "a0_5", "a0_6", "a1_1", "a0_7", "a0_8" }, 4, 250, 650, 0, ":Image,DragItem", 180));
        // 4-102: drag pieces (pictures a0/a1) into the three empty slots b0/0..2 (a2): a0, a0, a1.
        var p102 = new List<string> { "+title:TitleSound", "+layout" };
        string[] s102 = { "a0", "a1", "a0", "a1" };
        for (int i = 0; i < 4; i++)
        {
            p102.Add("+layout/" + i + ":DragItem,RectTransform(sizeDelta=200 200;localPosition=" + (-600 + 400 * i) + " -400 0)");
            p102.Add("+layout/" + i + "/imgMain:Image(sprite=" + s102[i] + "),RectTransform(sizeDelta=200 200)");
        }
        yield return Question("4-102", p102.ToArray(), "+b0:RectTransform(localPosition=0 200 0)", L4.Row("b0/", L4.Names(3), 0, 500, 300, ":Image(sprite=a2),DragItemStation,BoxCollider(size=300 300 1)"));
        // 4-103: tap the right box (b7) among ten; the frame mSelect moves onto the tapped one.
        yield return Question("4-103", "+title:TitleSound", "+-select:Image", "@Game4_103.mSelect=select",
            L4.Grid("layout/", L4.Names("b", 10), 5, 500, 0, 0, ":Image", 300));
        // 4-104: three rounds (title0..2), each a tap on one of bg/left, middle, right (highlight by alpha): left, right, middle.
        var p104 = new List<string> { "+title0:TitleSound", "+title1:TitleSound,RectTransform(localPosition=2732 0 0)", "+title2:TitleSound,RectTransform(localPosition=2732 0 0)" };
        string[] s104 = { "left", "middle", "right" };
        for (int i = 0; i < 3; i++)
        {
            p104.Add("+bg/" + s104[i] + ":Image(color=1 0.992 0 0),Button,RectTransform(sizeDelta=400 400;localPosition=" + (-700 + 700 * i) + " 0 0)");
            p104.Add("bg/" + s104[i] + "=ClkAnimal(.)");
        }
        yield return Question("4-104", p104.ToArray());

        // 4-200: two rounds of a row of five bars (title0/sort, title1/sort) to drag into order: 4..0, then 0..4.
        yield return Question("4-200", "+title0:TitleSound", "+title1:TitleSound,RectTransform(localPosition=2732 0 0)",
            L4.SortRow("title0/sort/", new[] { "1", "3", "0", "4", "2" }, -999.4f, 48.7f, 360, -300),
            L4.SortRow("title1/sort/", new[] { "2", "4", "1", "3", "0" }, -999.4f, 48.7f, 360, -300));
        // 4-201: drag each mark a0..a2 onto its picture 0..2 (a1 on 0, a2 on 1, a0 on 2).
        yield return Question("4-201", "+title:TitleSound", L4.Row("", L4.Names(3), 200, 700, 350, ":Image,DragItemStation,BoxCollider(size=350 350 1)"),
            L4.Row("", L4.Names("a", 3), -400, 500, 150, ":Image,DragItem"));
        // 4-202: three rows layout/a0..a2 of eight cells to tap (f0 -> f1): 5, 7 and 4 of them.
        var p202 = new List<string> { "+title:TitleSound" };
        for (int r = 0; r < 3; r++) p202.AddRange(L4.Row("layout/a" + r + "/", L4.Names(8), 300 - 300 * r, 300, 200, ":Image(sprite=f0),ItemTempParam"));
        yield return Question("4-202", p202.ToArray());
        // 4-203: type how many apples are in the basket (8); then one flies off, type how many are left (7).
        yield return Question("4-203", "+title0:TitleSound", "+title0/input:Text,RectTransform(sizeDelta=200 200;localPosition=0 200 0)",
            "+title1:TitleSound,RectTransform(localPosition=2732 0 0)", "+title1/input1:Text,RectTransform(sizeDelta=200 200;localPosition=0 200 0)",
            "+title1/lanzi:RectTransform(localPosition=-300 -100 0)", L4.Row("title1/lanzi/", L4.Names(8), 0, 100, 90, ":Image"));
        // 4-204: two rounds (title0, title1) of circling shapes a0..a14: a5, a8, a10, a12, then a7, a9, a14.
        yield return Question("4-204", "+title0:TitleSound", "+title1:TitleSound,RectTransform(localPosition=2732 0 0)",
            L4.Grid("", L4.Names("a", 15), 5, 500, 0, 50, ":Image,ItemTempParam", 220));
        // 4-205: six pictures a0..a5 in a row; drag them into the slots layout/1..6 in the reverse order (slot 1 gets a5).
        var p205 = new List<string> { "+title:TitleSound" };
        for (int i = 0; i < 6; i++) p205.Add("+a" + i + ":Image,DragItem,RectTransform(sizeDelta=200 " + (150 + 40 * i) + ";localPosition=" + (-1000 + 400 * i) + " -450 0)");
        yield return Question("4-205", p205.ToArray(), L4.Row("layout/", new[] { "1", "2", "3", "4", "5", "6" }, 150, 400, 0, ":DragItemStation,BoxCollider(center=150 100 0;size=360 500 1)"));
        // 4-206: drag the pictures 0..3 into the slots b0/layout2/0..3 of the same name.
        yield return Question("4-206", "+title:TitleSound", L4.Row("b0/layout2/", L4.Names(4), 200, 500, 350, ":Image,DragItemStation,BoxCollider(size=350 350 1)"),
            L4.Row("", new[] { "2", "0", "3", "1" }, -400, 400, 180, ":Image,DragItem"));
        // 4-207: drag copies of the carrot into the baskets layout/0..2 until each holds the number on its label.
        var p207 = new List<string> { "+title:TitleSound", "+item:DragItem,RectTransform(pivot=0.5 0;sizeDelta=148 500;localPosition=1100 -600 0)",
            "+item/imgMain:Image,RectTransform(pivot=0.5 0;sizeDelta=148 500)" };
        string[] n207 = { "3", "2", "4" };
        for (int i = 0; i < 3; i++)
        {
            p207.Add("+layout/" + i + ":Image,DragItemStation,BoxCollider(size=500 600 1),RectTransform(sizeDelta=500 600;localPosition=" + (-900 + 600 * i) + " 0 0)");
            p207.Add("+layout/" + i + "/input_space");
            p207.Add("+layout/" + i + "/Text:Text(text=" + n207[i] + "),RectTransform(sizeDelta=200 100;localPosition=0 -350 0)");
        }
        yield return Question("4-207", p207.ToArray());

        // 4-300: put the ten pictures on the pans layout0/pan0 and pan2 (ten cells each): four on pan0, six on pan2.
        yield return Question("4-300", "+title:TitleSound", L4.Pan("layout0/pan0", -700, 10), L4.Pan("layout0/pan2", 700, 10),
            L4.Row("", L4.Names("a", 10), -450, 250, 150, ":Image,DragItem"));
        // 4-301: sort the eight pictures "<a|b>-<0|2>-<1|2>" onto the pans pan0 and pan1 (eight cells each) by one of the three traits.
        yield return Question("4-301", "+title:TitleSound", L4.Pan("pan0", -700, 8), L4.Pan("pan1", 700, 8),
            L4.Row("", new[] { "a-0-1", "b-2-2", "a-2-1", "b-0-1", "a-0-2", "b-2-1", "a-2-2", "b-0-2" }, -450, 300, 150, ":Image,DragItem"));
        // 4-302: type the number (9) on the keypad; it shows in Text.
        yield return Question("4-302", "+title:TitleSound", "+Text:Text,RectTransform(sizeDelta=200 200;localPosition=0 200 0)");
        // 4-303, 4-304: drag the five tiles sort/0..4 into the order 0..4.
        yield return Question("4-303", "+title:TitleSound", L4.SortRow("sort/", new[] { "2", "4", "0", "3", "1" }, -991.1f, 104.3f, 300, -400));
        yield return Question("4-304", "+title:TitleSound", L4.SortRow("sort/", new[] { "3", "0", "4", "1", "2" }, -945.1f, 157.29f, 250, -400));
        // 4-305: drag cards onto the desk (desk/layout) until it holds five.
        yield return Question("4-305", "+title:TitleSound", "+desk:RectTransform(localPosition=0 150 0)",
            "+desk/layout:Image,DragItemStation,BoxCollider(size=1600 500 1),RectTransform(sizeDelta=1600 500)", L4.Row("", L4.Names("a", 8), -450, 300, 200, ":Image,DragItem"));

        // 4-400: three rows layout1/a0..a2 of ten cells to tap (bg0 -> bg1): 8, 9 and 6 of them.
        var p400 = new List<string> { "+title:TitleSound" };
        for (int r = 0; r < 3; r++) p400.AddRange(L4.Row("layout1/a" + r + "/", L4.Names(10), 300 - 300 * r, 250, 200, ":Image(sprite=bg0),ItemTempParam"));
        yield return Question("4-400", p400.ToArray());
        // 4-401: yes/no on the buttons mRed, mGreen (green is right).
        yield return Question("4-401", "+title:TitleSound", "+btnRed:Image,ColorBtnCtl,RectTransform(sizeDelta=300 300;localPosition=-400 -300 0)",
            "+btnGreen:Image,ColorBtnCtl,RectTransform(sizeDelta=300 300;localPosition=400 -300 0)", "@Game4_401.mRed=btnRed", "@Game4_401.mGreen=btnGreen");
        // 4-402: drag tiles from mTranLayout1 (layout1: a0, a1, a0, a2) into the slots layout0/0..2: a0 a0 a1 or a1 a0 a0.
        var t402 = L4.Row("layout1/", new[] { "a0", "a1", "a0", "a2" }, 0, 500, 250, ":Image,DragItem");
        t402[2] = "+" + t402[2];   // a second a0
        yield return Question("4-402", "+title:TitleSound", "+layout1:RectTransform(localPosition=0 -400 0)", "@Game4_402.mTranLayout1=layout1", t402,
            "+layout0:RectTransform(localPosition=0 200 0)", L4.Row("layout0/", L4.Names(3), 0, 500, 300, ":Image,DragItemStation,BoxCollider(size=300 300 1)"));
        // 4-403: tap rings onto the picture bg (3D collider) over its four marked places bg/0..3 (2D shapes).
        yield return Question("4-403", "+title:TitleSound", "+bg:Image,BoxCollider(size=2000 1000 1),RectTransform(sizeDelta=2000 1000)",
            "+bg/0:PolygonCollider2D,RectTransform(localPosition=-700 200 0;localScale=200 200 1)", "+bg/1:PolygonCollider2D,RectTransform(localPosition=-200 -250 0;localScale=200 200 1)",
            "+bg/2:PolygonCollider2D,RectTransform(localPosition=300 250 0;localScale=200 200 1)", "+bg/3:PolygonCollider2D,RectTransform(localPosition=750 -200 0;localScale=200 200 1)");
        // 4-404: drag digits (layout, a column at the right) into the "?" slots Image/<n>/Text: each slot takes its parent's number.
        var p404 = new List<string> { "+title:TitleSound", "+layout", "+Image:Image,RectTransform(sizeDelta=1800 300;localPosition=-200 100 0)" };
        string[] d404 = { "3", "6", "7", "8" };
        for (int i = 0; i < 4; i++)
        {
            string d = "layout/" + d404[i];
            p404.Add("+" + d + ":Image,DragItem,RectTransform(sizeDelta=150 150;localPosition=0 " + (450 - 300 * i) + " 0)");
            p404.Add("@" + d + ":DragItem.imgMain=" + d);
            p404.Add("+" + d + "/Text:Text(text=" + d404[i] + ")");
        }
        string[] a404 = { "3", "6", "8" };
        for (int i = 0; i < 3; i++)
        {
            p404.Add("+Image/" + a404[i] + ":RectTransform(localPosition=" + (-600 + 600 * i) + " 0 0)");
            p404.Add("+Image/" + a404[i] + "/Text:Text(text=?),BoxCollider(size=150 150 1),RectTransform(sizeDelta=150 150)");
        }
        yield return Question("4-404", p404.ToArray());
    }

    // Helpers of the entries above (a class of their own beside the other question files' helpers).
    static class L4
    {
        internal static string[] Names(int n) { return Names("", n); }
        internal static string[] Names(string prefix, int n)
        {
            var r = new string[n];
            for (int i = 0; i < n; i++) r[i] = prefix + i;
            return r;
        }

        // Children <path><name> in a row centred on x=0 at height y, <step> apart, each <size> square with the given components.
        internal static List<string> Row(string path, string[] names, float y, float step, float size, string comps)
        {
            var e = new List<string>();
            for (int i = 0; i < names.Length; i++)
                e.Add("+" + path + names[i] + comps + (comps.Length == 0 ? ":" : ",") + "RectTransform(sizeDelta=" + size + " " + size + ";localPosition=" +
                      (step * (i - (names.Length - 1) * 0.5f)) + " " + y + " 0)");
            return e;
        }
        // The same in a grid of <cols> columns (rows <step> apart downwards) centred on (x, y).
        internal static List<string> Grid(string path, int n, int cols, float step, float x, float y, string comps, float size = 0) { return Grid(path, Names(n), cols, step, x, y, comps, size); }
        internal static List<string> Grid(string path, string[] names, int cols, float step, float x, float y, string comps, float size = 0)
        {
            var e = new List<string>();
            int rows = (names.Length + cols - 1) / cols;
            for (int i = 0; i < names.Length; i++)
                e.Add("+" + path + names[i] + comps + (comps.Length == 0 ? ":" : ",") + "RectTransform(sizeDelta=" + size + " " + size + ";localPosition=" +
                      (x + step * (i % cols - (cols - 1) * 0.5f)) + " " + (y + step * ((rows - 1) * 0.5f - i / cols)) + " 0)");
            return e;
        }
        // A row to sort by dragging: bars standing on their bottom edge, laid out in the order given as the class lays them out.
        internal static List<string> SortRow(string path, string[] names, float start, float gap, float width, float y)
        {
            var e = new List<string>();
            for (int i = 0; i < names.Length; i++)
                e.Add("+" + path + names[i] + ":Image,RectTransform(pivot=0.5 0;sizeDelta=" + width + " " + (200 + 50 * int.Parse(names[i])) + ";localPosition=" +
                      (int)(start + width * 0.5f + (width + gap) * i) + " " + y + " 0)");
            return e;
        }
        // A pan at (x, 250) whose station holds <cells> cells in two rows.
        internal static List<string> Pan(string path, float x, int cells)
        {
            var e = new List<string> { "+" + path + ":RectTransform(localPosition=" + x + " 250 0)",
                "+" + path + "/station:Image,DragItemStation,BoxCollider(size=900 500 1),RectTransform(sizeDelta=900 500)" };
            e.AddRange(Grid(path + "/station/", cells, cells / 2, 160, 0, 0, ""));
            return e;
        }
    }
}
