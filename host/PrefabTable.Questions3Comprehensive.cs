using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 3-2 ... 3-13 (the comprehensive test 0_5); format: see PrefabTable.Menus.cs.
// Screens are designed on 2732x1536 (origin at the centre); the OK button comes in at the bottom right.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions3ComprehensiveEntries()
    {
        // 3-2: the figure "ren" (its sprite ren0..2 drawn at random) and three hats to tap, layout_hat/hat0..2.
        var e = Question0_5("3-2", "+ren:Image," + Rect(-700, -50, 400, 600), "+layout_hat:" + Rect(400, -50, 0, 0));
        for (int i = 0; i < 3; i++) e.Add("+layout_hat/hat" + i + ":Image," + Rect(450 * i - 450, 0, 350, 300));
        yield return e.ToArray();

        // 3-3: three things a0..a2 to drag onto the shelves b0..b2, each a box whose "space" takes one thing.
        e = Question0_5("3-3");
        for (int i = 0; i < 3; i++)
        {
            e.Add("+a" + (2 - i) + ":DragItem," + Rect(700 * i - 700, 350, 250, 250));
            e.Add("+a" + (2 - i) + "/imgMain:Image," + Rect(0, 0, 250, 250));
            e.Add("+b" + i + ":Image," + Rect(700 * i - 700, -250, 400, 400));
            e.Add("+b" + i + "/space:DragItemStation,BoxCollider(size=310 311 1)," + Rect(0, 0, 310, 311));
        }
        yield return e.ToArray();

        // 3-4: three plates desk/0..2/bgyuan; a tap on a plate shows its next dot (ten children "point" around the rim,
        // its middle left free), a tap on a dot hides it.
        e = Question0_5("3-4", "+desk:" + Rect(0, -50, 0, 0));
        for (int i = 0; i < 3; i++)
        {
            e.Add("+desk/" + i + ":" + Rect(800 * i - 800, 0, 600, 600));
            e.Add("+desk/" + i + "/bgyuan:Image," + Rect(0, 0, 600, 600));
            for (int k = 0; k < 10; k++)
            {
                double a = 2 * System.Math.PI * k / 10;
                string at = Rect((int)(220 * System.Math.Sin(a)), (int)(220 * System.Math.Cos(a)), 80, 80);
                e.Add((k == 0 ? "+" : "++") + "desk/" + i + "/bgyuan/point:Image," + at);
            }
        }
        yield return e.ToArray();

        // 3-5: the number card frame/Text and the groups layout/2..5 to tap; the selection frame mSelectImg, hidden.
        e = Question0_5("3-5", "+frame:Image," + Rect(-800, 0, 400, 400), "+frame/Text:Text," + Rect(0, 0, 300, 300), "+layout:" + Rect(400, 0, 0, 0),
            "+-select:Image(raycastTarget=false)," + Rect(0, 0, 420, 420), "@Game3_5.mSelectImg=select");
        for (int i = 2; i <= 5; i++) e.Add("+layout/" + i + ":Image," + Rect(i % 2 * 500 - 250, i < 4 ? 250 : -250, 400, 400));
        yield return e.ToArray();

        // 3-6: two groups layout/3 and layout/4 to tap; the selection frame mSelectImg, hidden.
        e = Question0_5("3-6", "+layout:" + Rect(0, -50, 0, 0), "+layout/3:Image," + Rect(-500, 0, 700, 700),
            "+layout/4:Image," + Rect(500, 0, 700, 700),
            "+-select:Image(raycastTarget=false)," + Rect(0, 0, 740, 740), "@Game3_6.mSelectImg=select");
        yield return e.ToArray();

        // 3-7: two stages side by side, each a spoken prompt with its pictures below it: title0 (cars title0/group/car0,
        // car1) on screen and title1 (tails title1/group/wei0, wei1) right of it, slid in after the first answer.
        e = new List<string>(Question("3-7", "+title0:Image,TitleSound," + Rect(0, 620, 1600, 200), "+title0/group:" + Rect(0, -670, 0, 0),
            "+title1:Image,TitleSound," + Rect(2732, 620, 1600, 200), "+title1/group:" + Rect(0, -670, 0, 0) ));
        for (int i = 0; i < 2; i++)
        {
            e.Add("+title0/group/car" + i + ":Image," + Rect(1000 * i - 500, 0, 800, 500));
            e.Add("+title1/group/wei" + i + ":Image," + Rect(1000 * i - 500, 0, 600, 600));
        }
        yield return e.ToArray();

        // 3-8: a picture "bg" (a tap on it puts a ring) with the three places to ring, 2D colliders bg/0..2; OK counts
        // the places under each ring's point.
        e = Question0_5("3-8", "+bg:Image,BoxCollider(size=2200 1100 1)," + Rect(0, -80, 2200, 1100));
        int[,] spots = { { -600, 200 }, { 0, -250 }, { 700, 0 } };
        for (int i = 0; i < 3; i++) e.Add("+bg/" + i + ":BoxCollider2D(size=200 200)," + Rect(spots[i, 0], spots[i, 1], 200, 200));
        yield return e.ToArray();

        // 3-9: a 2x2 board of slots a0 a1 / b0 b1 (each a drop place) and its pieces _a0 ... _b1 beside it.
        e = Question0_5("3-9");
        string[] grid = { "a0", "a1", "b0", "b1" };
        for (int i = 0; i < 4; i++)
        {
            e.Add("+" + grid[i] + ":Image,DragItemStation,BoxCollider(size=300 300 1)," + Rect(i % 2 * 300 - 700, i < 2 ? 150 : -150, 300, 300));
            e.Add("+_" + grid[3 - i] + ":Image,DragItem," + Rect(i % 2 * 400 + 300, i < 2 ? 200 : -200, 300, 300));
        }
        yield return e.ToArray();

        // 3-11, 3-12: pairs a0/a1, b0/b1 (c0/c1) in rows, each choice wired to ClkSelect with its hidden "select" frame.
        foreach (var q in new[] { "3-11", "3-12" })
        {
            e = Question0_5(q, "+bg:Image," + Rect(0, -50, 2400, 1200));
            string rows = q == "3-11" ? "abc" : "ab";
            for (int r = 0; r < rows.Length; r++)
                for (int k = 0; k < 2; k++)
                {
                    string p = "bg/" + rows[r] + k;
                    e.Add("+" + p + ":Image," + Rect(800 * k - 400, (rows.Length - 1) * 175 - 350 * r, 600, 300));
                    e.Add("+-" + p + "/select:Image(raycastTarget=false)," + Rect(0, 0, 640, 340));
                    e.Add(p + "=ClkSelect(.)");
                }
            yield return e.ToArray();
        }

        // 3-13: the sun and the moon to drag (each its own imgMain) onto the row layout/a0..a5, whose hidden "sprite"
        // takes a copy of the picture dropped on it.
        e = Question0_5("3-13", "+sun:Image(sprite=sun),DragItem," + Rect(-300, -450, 250, 250), "@sun:DragItem.imgMain=sun",
            "+moon:Image(sprite=moon),DragItem," + Rect(300, -450, 250, 250), "@moon:DragItem.imgMain=moon", "+layout:" + Rect(0, 150, 0, 0));
        for (int i = 0; i < 6; i++)
        {
            e.Add("+layout/a" + i + ":Image,DragItemStation,BoxCollider(size=300 300 1)," + Rect(380 * i - 950, 0, 300, 300));
            e.Add("+-layout/a" + i + "/sprite:Image," + Rect(0, 0, 250, 250));
        }
        yield return e.ToArray();
    }

    // A question prefab <id>/<id> with its Game class and its spoken prompt "title" at the top.
    static List<string> Question0_5(string id, params string[] children)
    {
        return new List<string>(Question(id, "+title:Image,TitleSound," + Rect(0, 620, 1600, 200), children));
    }
}
