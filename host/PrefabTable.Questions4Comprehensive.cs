using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 4-1 ... 4-16 (the comprehensive test 1_5); format: see PrefabTable.Menus.cs.
// Screens are designed on 2732x1536 with the origin in the middle; titles sit at the top, what a later stage slides in waits at x 2732.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions4ComprehensiveEntries()
    {
        string Title(string path, int x = 0) { return "+" + path + ":Image,TitleSound," + Rect(x, 650, 1800, 160); }
        List<string> Titled(string id, params string[] titles)
        {
            var e = new List<string>(Question(id));
            foreach (var t in titles) e.Add(Title(t.TrimStart('>'), t.StartsWith(">") ? 2732 : 0));
            return e;
        }

        // 4-1: spot the differences, one of two layouts 0/1: pictures a (left) and b (right), each a RawImage with a 2D
        // collider, over the five differences a/0..4 and b/0..4 at the same places in both.
        var q = Titled("4-1", "title");
        int[][][] spots =
        {
            new[] { new[] { -400, 300 }, new[] { 300, 250 }, new[] { -200, -100 }, new[] { 350, -250 }, new[] { 0, -350 } },
            new[] { new[] { -350, -300 }, new[] { 250, 320 }, new[] { 0, 50 }, new[] { -420, 200 }, new[] { 400, -150 } },
        };
        for (int l = 0; l < 2; l++)
            for (int s = 0; s < 2; s++)
            {
                string pic = l + "/" + (s == 0 ? "a" : "b");
                q.Add("+" + pic + ":RawImage,BoxCollider2D(size=1200 900)," + Rect(s == 0 ? -650 : 650, -50, 1200, 900));
                for (int i = 0; i < 5; i++) q.Add("+" + pic + "/" + i + ":Image," + Rect(spots[l][i][0], spots[l][i][1], 160, 160));
            }
        yield return q.ToArray();

        // 4-2: count the toys: 20 toy places (the cars and the balls of the two groups), and two boards form/0 (cars) and
        // form/1 (balls), each with 12 dots point0..11 in two rows, leaving the board's middle to tap a dot on.
        q = Titled("4-2", "title");
        for (int i = 0; i < 20; i++) q.Add("+toy/" + i + ":Image," + Rect(-1150 + 200 * (i % 5), 300 - 200 * (i / 5), 150, 150));
        for (int m = 0; m < 2; m++)
        {
            q.Add("+form/" + m + ":Image," + Rect(550, 250 - 550 * m, 1300, 450));
            for (int n = 0; n < 12; n++) q.Add("+form/" + m + "/point" + n + ":Image," + Rect(-550 + 220 * (n % 6), n < 6 ? 150 : -150, 100, 100));
        }
        yield return q.ToArray();

        // 4-3: the question picture and the five choices 0..4 (the class sets their pictures and places).
        q = Titled("4-3", "title");
        q.Add("+question:Image," + Rect(0, 250, 300, 300));
        for (int i = 0; i < 5; i++) q.Add("+" + i + ":Image");
        yield return q.ToArray();

        // 4-4: two counts typed into title0-0/input and title0-1/input (the second slides in with 0/come), then the
        // animal groups 1/0..4 to pick from, eight heads 0..7 each.
        q = Titled("4-4", "title0-0", ">title0-1", ">title1");
        q.Add("+title0-0/input:Text");
        q.Add("+title0-1/input:Text");
        q.Add("+0/come:Image," + Rect(2732, -100, 400, 400));
        q.Add("+1:" + Rect(2732, 0, 100, 100));
        for (int i = 0; i < 5; i++)
        {
            q.Add("+1/" + i + ":Image," + Rect(-1100 + 550 * i, -100, 500, 300));
            for (int j = 0; j < 8; j++) q.Add("+1/" + i + "/" + j + ":Image," + Rect(-165 + 110 * (j % 4), j < 4 ? 55 : -55, 100, 100));
        }
        yield return q.ToArray();

        // 4-5: equal or not (code-built buttons), then pick a plate: 1/pan0..2 (pan0 holds the thing 0 it loses).
        q = Titled("4-5", "title1", ">title2");
        for (int i = 0; i < 3; i++) q.Add("+1/pan" + i + ":Image," + Rect(0, 0, 500, 400));
        q.Add("+1/pan0/0:Image," + Rect(0, 100, 150, 150));
        yield return q.ToArray();

        // 4-6: the animal row is code-built; then two ordinals typed into title1-0/input and title1-1/input.
        q = Titled("4-6", "title0", ">title1-0", ">title1-1");
        q.Add("+title1-0/input:Text");
        q.Add("+title1-1/input:Text");
        yield return q.ToArray();

        // 4-7: five cards sort/0..4 in a column at x -760, from the bottom up; each card's picture Image starts at the card's
        // left edge (its collider is laid to the right of the card's origin).
        q = Titled("4-7", "title");
        for (int i = 0; i < 5; i++)
        {
            q.Add("+sort/" + i + ":" + Rect(-760, -550 + 250 * i, 100, 100));
            q.Add("+sort/" + i + "/Image:Image," + Rect(100 + 50 * i, 0, 200 + 100 * i, 150));
        }
        yield return q.ToArray();

        // 4-8: a bead string shengzi/0..8 in the colours 0,1,2 repeated (tempInt0); beads 4, 6 and 8 are blanks to
        // colour (xuxian, no colour yet), coloured from the pots color0..2 below.
        q = Titled("4-8", "title");
        for (int i = 0; i < 3; i++) q.Add("+color" + i + ":Image,BoxCollider(size=180 180 1)," + Rect(-300 + 300 * i, -450, 180, 180));
        for (int i = 0; i < 9; i++)
        {
            bool blank = i == 4 || i == 6 || i == 8;
            q.Add("+shengzi/" + i + ":Image,ItemTempParam(tempInt0=" + i % 3 + (blank ? ";tempInt1=-1" : "") + "),BoxCollider(size=160 160 1)," + Rect(-1000 + 250 * i, 100, 160, 160));
            if (blank) q.Add("+shengzi/" + i + "/xuxian:Image");
        }
        yield return q.ToArray();

        // 4-9: three pictures bg0/0..2, a tap marks the one tapped (its select).
        q = Titled("4-9", "title");
        for (int i = 0; i < 3; i++)
        {
            q.Add("+bg0/" + i + ":Image," + Rect(-700 + 700 * i, -50, 500, 500));
            q.Add("+-bg0/" + i + "/select:Image," + Rect(0, 0, 550, 550));
            q.Add("bg0/" + i + "=ClkHead(bg0/" + i + "/select)");
        }
        yield return q.ToArray();

        // 4-10: layout 0 of eight shapes 0/layout/0..7 (their Image's sprite: a name with "xing" is a shape with corners).
        q = Titled("4-10", "0/title");
        string[] shapes = { "sanjiaoxing", "zhengfangxing", "changfangxing", "tixing", "wubianxing", "yuan", "tuoyuan", "banyuan" };
        for (int i = 0; i < 8; i++)
        {
            q.Add("+0/layout/" + i + ":" + Rect(-900 + 600 * (i % 4), i < 4 ? 200 : -250, 300, 300));
            q.Add("+0/layout/" + i + "/Image:Image(sprite=" + shapes[i] + ")," + Rect(0, 0, 300, 300));
        }
        yield return q.ToArray();

        // 4-11: the shapes and both button sets are code-built.
        yield return Titled("4-11", "title0", ">title1").ToArray();

        // 4-12: stage 0: the shape 0/mShape, its side count typed into the field 0/text0..2 (the one of the shape, a tap
        // shows the keypad); stage 1 (1 slides in): three counts into 1/text0..2.
        q = Titled("4-12", "0/title0", "0/title1", "0/title2", "1/title");
        q.Add("+0/mShape:Image," + Rect(-500, 0, 300, 300));
        for (int i = 0; i < 3; i++)
        {
            q.Add("+0/text" + i + ":Image," + Rect(400, 0, 200, 150));
            q.Add("+0/text" + i + "/input:Text");
            q.Add("0/text" + i + "=ClkTextInput");
            q.Add("+1/text" + i + ":Image," + Rect(-600 + 600 * i, 0, 200, 150));
            q.Add("+1/text" + i + "/input:Text");
        }
        q.Add("+1:" + Rect(2732, 0, 100, 100));
        yield return q.ToArray();

        // 4-13: three rounds, each a piece 0/1/2 (slid in by the class) to drop on its place: target/0..2 with colliders.
        q = Titled("4-13", "title0", ">title1", ">title2");
        for (int i = 0; i < 3; i++)
        {
            q.Add("+" + i + ":Image,DragItem," + Rect(2732, 0, 300, 300));
            q.Add("+target/" + i + ":Image,InputStation,BoxCollider(size=350 350 1)," + Rect(-1100 + 450 * i, -100, 350, 350));
        }
        yield return q.ToArray();

        // 4-14: five animals layout/0..4 in a row (the class begins at its stage 2, title2; title3 follows).
        q = Titled("4-14", "title2", ">title3");
        for (int i = 0; i < 5; i++) q.Add("+layout/" + i + ":Image," + Rect(-1000 + 500 * i, -100, 300, 300));
        yield return q.ToArray();

        // 4-15: six animals Animals/Animal0..5 (three are kept): the body ren (standing on the animal's origin), the
        // head dragged to a seat, the sign paizi/Text; the seats "floor-seat" 1-1 ... 3-4 with colliders, floor 1 lowest.
        q = Titled("4-15", "title");
        for (int i = 0; i < 6; i++)
        {
            string a = "Animals/Animal" + i;
            q.Add("+" + a + ":" + Rect(-850, 0, 100, 100));
            q.Add("+" + a + "/ren:Image,RectTransform(pivot=0.5 0;sizeDelta=200 300)");
            q.Add("+-" + a + "/head:Image,BoxCollider(size=150 150 1)," + Rect(0, 0, 150, 150));
            q.Add("+" + a + "/paizi/Text:Text," + Rect(0, -50, 200, 80));
        }
        for (int f = 1; f <= 3; f++)
            for (int s = 1; s <= 4; s++)
                q.Add("+seat/" + f + "-" + s + ":Image,BoxCollider(size=250 300 1)," + Rect(-200 + 350 * (s - 1), -450 + 400 * (f - 1), 250, 300));
        yield return q.ToArray();

        // 4-16: four pictures sort/0..3 in a row at y 0, ordered 0..3 from the left.
        q = Titled("4-16", "title");
        for (int i = 0; i < 4; i++) q.Add("+sort/" + i + ":Image," + Rect(-900 + 600 * i, 0, 350, 350));
        yield return q.ToArray();
    }
}
