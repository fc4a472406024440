using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 3-100 ... 3-404 (tests 0_1 to 0_4); format: see PrefabTable.Menus.cs.
// Questions are laid out on the 2732x1536 design (origin at the centre): the spoken title (TitleSound) at the top, the
// OK button's corner (bottom right) and the keypad's strip (bottom) left free. A title of a later round waits off the
// screen on the right (x 2732) until the question slides it in.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions3Entries()
    {
        // 3-100: three pictures a0..a2 to tap (ItemTempParam) that are also the stations the marker is judged on (a0 is
        // right); the marker "quan" (mQuan) over them, hidden until the first tap.
        yield return Question("3-100", Title("title"), Row("a", 3, -100, 400, 400, "BoxCollider(size=400 400 1),ItemTempParam,DragItemStation"),
            Pic("-quan", 0, 0, 160, 160), "@Game3_100.mQuan=quan");
        // 3-101: pieces 0..2 to drag into the empty slots b0..b2 above them, in another order (a slot's name holds its piece's).
        yield return Question("3-101", Title("title"), Station("b2", -700, 100, 360, 360), Station("b0", 0, 100, 360, 360), Station("b1", 700, 100, 360, 360),
            Row("", 3, -450, 260, 260, "DragItem"));
        // 3-102: a picture with three tick marks bg/0..2, see-through until tapped (editor-wired ClkBtn); bg/1 and bg/2 are right.
        yield return Question("3-102", Title("title"), Pic("bg", 0, -100, 2200, 700),
            Wired(Row("bg/", 3, 0, 400, 400, image: "Image(color=1 0 0.76 0)"), "ClkBtn(.)"));
        // 3-103: three monkeys monkeys/0..2 (editor-wired ClkMonkey) and the frame mSelect, hidden; monkey 1 is right.
        yield return Question("3-103", Title("title"), Pic("-select", 0, 0, 100, 100), "@Game3_103.mSelect=select", "+monkeys",
            Wired(Row("monkeys/", 3, -100, 400, 500), "ClkMonkey(.)"));
        // 3-104: stations a0..a3 with their empty "anchor", and the pieces x0..x3 (a piece's second letter names its
        // station) in another order below.
        var q104 = new List<string> { Title("title") };
        for (int i = 0; i < 4; i++)
        {
            q104.Add(Station("a" + i, -1020 + 680 * i, 150, 400, 400));
            q104.Add("+a" + i + "/anchor");
            q104.Add(Pic("x" + (3 - i), -1020 + 680 * i, -450, 240, 240, "DragItem"));
        }
        yield return Question("3-104", q104);
        // 3-105: seven pictures a0..a6 to mark (ItemTempParam); a2, a4, a5, a6 are right.
        yield return Question("3-105", Title("title"), Row("a", 7, -100, 300, 300, "ItemTempParam"));
        // 3-106: two rounds of one number typed into "input/text" (2 each time): the pigs b0/b1 and b0/b2 come in, the
        // second round's title waits on the right.
        yield return Question("3-106", Title("title0"), Title("title1", 2732), "+b0", Pic("b0/b1", 2732, 57, 300, 300), Pic("b0/b2", 96, -1536, 300, 300),
            Pic("input", 0, -200, 300, 200), "+input/text:Text,RectTransform(sizeDelta=300 200)");

        // 3-200: two yes/no rounds, each title with its red and green button (red, "false", is right in both).
        var q200 = new List<string>();
        for (int r = 0; r < 2; r++)
        {
            string t = "title" + r;
            q200.Add(Title(t, r * 2732));
            q200.Add(Pic(t + "/btnRed", -300, -1000, 300, 300, "ColorBtnCtl"));
            q200.Add(Pic(t + "/btnGreen", 300, -1000, 300, 300, "ColorBtnCtl"));
        }
        yield return Question("3-200", q200);
        // 3-201: two rounds behind one OK on the same four shapes root/a0..a3 (a2 is right, then a0).
        yield return Question("3-201", Title("title0"), Title("title1", 2732), "+root", Row("root/a", 4, -100, 400, 400));
        // 3-202: the picture bg/2, shown at start, holds the animals (editor-wired ClickAnimal) of which "true" is right;
        // mSelect is the frame, hidden.
        yield return Question("3-202", Title("title"), Pic("bg", 0, -100, 2400, 900), Pic("-select", 0, 0, 100, 100), "@Game3_202.mSelect=select",
            "+-bg/2", Wired(new[] { Pic("bg/2/false0", -700, 0, 400, 400), Pic("bg/2/true", 0, 0, 400, 400), Pic("bg/2/false1", 700, 0, 400, 400) },
                "ClickAnimal(.)"));
        // 3-203: three buttons bg/0..2 on a picture; the marker mSelect goes where the child taps, over button 2 is right.
        yield return Question("3-203", Title("title"), Pic("bg", 0, -100, 2400, 900), Row("bg/", 3, 0, 500, 500, "Button"),
            Pic("-select", 0, 0, 160, 160), "@Game3_203.mSelect=select");
        // 3-204: two pictures right0 (right) and right1.
        yield return Question("3-204", Title("title"), Pic("right0", -500, -100, 600, 600), Pic("right1", 500, -100, 600, 600));
        // 3-205: round one picks the fish title0/0..4 (editor-wired ClkFish, 3 is right) with the frame mSelectImg; round
        // two (title1, the duck) takes a number (4) into title1/0/input from the keypad (tapping it: ClkText).
        yield return Question("3-205", Title("title0"), Wired(Row("title0/", 5, -700, 300, 300), "ClkFish(.)"), Pic("-select", 0, 0, 100, 100),
            Title("title1", 2732), Pic("title1/duck", -600, -700, 400, 400), Pic("title1/0", 400, -700, 300, 200),
            "+title1/0/input:Text,Button,RectTransform(sizeDelta=300 200)", "title1/0/input=ClkText(.)",
            "@Game3_205.mSelectImg=select", "@Game3_205.mSelectText=title1/0/input");

        // 3-300: four rounds of dragging an animal (layout/duck, then dog, cow, fish sliding in from the right) into the
        // scene's areas: the pen "weilan", the land "outside", the water "shui" (2D colliders the answer is judged on,
        // and stations a drop stays on). The animals wait above the areas.
        var q300 = new List<string> { Title("title0"), Title("title1", 2732), Title("title2", 2732), Title("title3", 2732) };
        string[] areas = { "weilan", "outside", "shui" };
        for (int i = 0; i < 3; i++)
            q300.Add(Station(areas[i], -850 + 850 * i, -300, 700, 600, true));
        q300.Add("+layout");
        string[] animals = { "duck", "dog", "cow", "fish" };
        for (int i = 0; i < 4; i++) q300.Add(Pic("layout/" + animals[i], i == 0 ? 0 : 2732, 300, 250, 250, "DragItem"));
        yield return Question("3-300", q300);
        // 3-301: three pairs of animals bg/a0..c1 to ring (ItemTempParam), each ring "quan" hidden; a1, b0, c0 are right.
        var q301 = new List<string> { Title("title"), Pic("bg", 0, -100, 2400, 1000) };
        for (int i = 0; i < 6; i++)
        {
            string a = "bg/" + "abc"[i / 2] + i % 2;
            q301.Add(Pic(a, -800 + 800 * (i / 2), 200 - 500 * (i % 2), 350, 350, "ItemTempParam"));
            q301.Add(Pic("-" + a + "/quan", 0, 0, 400, 400));
        }
        yield return Question("3-301", q301);
        // 3-302 and 3-303: two rounds choosing one of the animals a0..a3 (editor-wired Clk) with the frame mSelectImg.
        foreach (string id in new[] { "3-302", "3-303" })
            yield return Question(id, Title("title0"), Title("title1", 2732), Wired(Row("a", 4, -100, 400, 400), "Clk(.)"), Pic("-select", 0, 0, 100, 100),
                "@Game" + id.Replace('-', '_') + ".mSelectImg=select");
        // 3-304: animals a0..a2 to drag onto their empty homes b0..b2, laid out above them in another order.
        yield return Question("3-304", Title("title"), Station("b1", -700, 150, 400, 400), Station("b2", 0, 150, 400, 400), Station("b0", 700, 150, 400, 400),
            Row("a", 3, -450, 250, 250, "DragItem"));
        // 3-305: two houses 0 and 1, each with the floors 0 (below) and 1, empty; the animals "<house>-<floor>" below them.
        var q305 = new List<string> { Title("title") };
        for (int h = 0; h < 2; h++)
        {
            q305.Add("+" + h + ":RectTransform(localPosition=" + (h * 1000 - 700) + " 0 0)");
            for (int f = 0; f < 2; f++) q305.Add(Station(h + "/" + f, 0, f * 320 - 220, 560, 300));
        }
        q305.Add(Pic("1-0", -500, -600, 200, 200, "DragItem"));
        q305.Add(Pic("0-1", 0, -600, 200, 200, "DragItem"));
        q305.Add(Pic("1-1", 500, -600, 200, 200, "DragItem"));
        yield return Question("3-305", q305);
        // 3-306: one yes/no answer, the red (mRed) and green (mGreen, right) buttons.
        yield return Question("3-306", Title("title"), Pic("btnRed", -300, -300, 300, 300, "ColorBtnCtl"), Pic("btnGreen", 300, -300, 300, 300, "ColorBtnCtl"),
            "@Game3_306.mRed=btnRed", "@Game3_306.mGreen=btnGreen");

        // 3-400: two rounds choosing one of the pictures layout/0..3 (editor-wired ClkFish; 3 is right, then 1) with the
        // frame mSelectImg.
        yield return Question("3-400", Title("title0"), Title("title1", 2732), "+layout", Wired(Row("layout/", 4, -100, 400, 400), "ClkFish(.)"),
            Pic("-select", 0, 0, 100, 100), "@Game3_400.mSelectImg=select");
        // 3-401: the slots 0..2 in a row (3D for the drop, 2D for the snap and the check) and the pieces of the same names
        // in a column on their right; the check tests the point under each piece for the slot it lies on.
        var q401 = new List<string> { Title("title") };
        for (int i = 0; i < 3; i++)
        {
            q401.Add(Station("slots/" + i, -950 + 550 * i, 0, 400, 400, true));
            q401.Add(Pic(((i + 2) % 3).ToString(), 900, 350 - 350 * i, 250, 250, "DragItem"));
        }
        yield return Question("3-401", q401);
        // 3-402: a row sort/2, 0, 1 at its slots, to be put in order 0-1-2 by dragging (across).
        yield return Question("3-402", Title("title"), "+sort", Pic("sort/2", -715, 0, 300, 300), Pic("sort/0", -97, 0, 300, 300), Pic("sort/1", 522, 0, 300, 300));
        // 3-403: a column sort/2, 0, 1 (pivot at the foot) at its slots, to be put in order 0-1-2 from the top by dragging.
        yield return Question("3-403", Title("title"), "+sort", Pic("sort/2", -853, 149, 200, 200, rect: ";pivot=0.5 0"),
            Pic("sort/0", -853, -276, 200, 200, rect: ";pivot=0.5 0"), Pic("sort/1", -853, -701, 200, 200, rect: ";pivot=0.5 0"));
        // 3-404: four pictures layout/a0..a3 (editor-wired ClkItem) with their marks "select", hidden; a1 and a2 are right.
        var q404 = new List<string> { Title("title"), "+layout" };
        q404.AddRange(Wired(Row("layout/a", 4, -100, 400, 400), "ClkItem(.)"));
        for (int i = 0; i < 4; i++) q404.Add(Pic("-layout/a" + i + "/select", 0, 0, 440, 440));
        yield return Question("3-404", q404);

        // The layout helpers of this file.
        // An image ("image" gives its own values) at (x, y) of w x h, with more components and more RectTransform values;
        // a path "-a/b" is inactive.
        string Pic(string path, int x, int y, int w, int h, string more = "", string image = "Image", string rect = "")
        {
            return "+" + path + ":" + image + "," + (more.Length > 0 ? more + "," : "") + "RectTransform(localPosition=" + x + " " + y + " 0;sizeDelta=" + w + " " + h + rect + ")";
        }

        // A drop station (DragItemStation) hit by the 3D ray under the pointer; "flat": also a 2D collider.
        string Station(string path, int x, int y, int w, int h, bool flat = false)
        {
            return Pic(path, x, y, w, h, "BoxCollider(size=" + w + " " + h + " 1)," + (flat ? "BoxCollider2D(size=" + w + " " + h + ")," : "") + "DragItemStation");
        }

        // The spoken title (tap to hear it again) at the top, at x.
        string Title(string name, int x = 0) { return Pic(name, x, 620, 2000, 200, "TitleSound"); }

        // n images "<prefix>0".."<prefix>n-1" of w x h spread across the screen at y.
        string[] Row(string prefix, int n, int y, int w, int h, string more = "", string image = "Image")
        {
            var l = new string[n];
            for (int i = 0; i < n; i++) l[i] = Pic(prefix + i, (2200 * i + 1100) / n - 1100, y, w, h, more, image);
            return l;
        }

        // The images as buttons, each with its editor-wired click "path=Method(arg)".
        List<string> Wired(string[] pics, string method)
        {
            var l = new List<string>();
            foreach (var p in pics)
            {
                l.Add(p + ",Button");
                l.Add(p.Substring(1, p.IndexOf(':') - 1).TrimStart('-') + "=" + method);
            }
            return l;
        }
    }
}
