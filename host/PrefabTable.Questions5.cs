using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 5-100 ... 5-307 of tests 2_1 to 2_3; format: see PrefabTable.Menus.cs.
// Question screens are designed on 2732x1536, origin at the centre.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions5Entries()
    {
        // 5-100: six things "shape-colour-size" under game, dragged onto the plates game/diezi0-2.
        var e = Q5("5-100", "+game");
        string[] things = { "0-0-1", "0-1-2", "1-1-1", "1-2-2", "2-2-1", "2-0-2" };
        for (int i = 0; i < things.Length; i++) e.Add("+game/" + things[i] + ":Image,DragItem," + Rect(400 * i - 1000, 300, 160, 160));
        for (int i = 0; i < 3; i++) e.Add("+game/diezi" + i + ":Image,DragItemStation,BoxCollider(size=600 350 1)," + Rect(800 * i - 800, -400, 600, 350));
        yield return e.ToArray();

        // 5-101: the three boxes game/diezi0-2 with their space (the nine blocks are built above them).
        e = Q5("5-101", "+game");
        for (int i = 0; i < 3; i++) { e.Add("+game/diezi" + i + ":Image,DragItemStation,BoxCollider(size=650 300 1)," + Rect(850 * i - 850, -550, 650, 300)); e.Add("+game/diezi" + i + "/space"); }
        yield return e.ToArray();

        // 5-102: the picture's blank game/group1/a3 whose Text the keypad fills.
        yield return Q5("5-102", "+game", "+game/group1:" + Rect(0, 150, 1600, 500), "+game/group1/a3:Image," + Rect(500, 0, 200, 200), "+game/group1/a3/Text:Text").ToArray();

        // 5-103: the shelf the five books (built below it) are dragged onto.
        yield return Q5("5-103", "+bg:Image,DragItemStation,BoxCollider(size=1700 600 1)," + Rect(0, 0, 1700, 600)).ToArray();

        // 5-104: fourteen pictures s0-s13 in two rows, each a picture Image and its circle quan over it.
        e = Q5("5-104");
        for (int i = 0; i <= 13; i++)
        {
            e.Add("+s" + i + ":" + Rect(340 * (i % 7) - 1020, i < 7 ? 200 : -250));
            e.Add("+s" + i + "/Image:Image," + Rect(0, 0, 260, 260));
            e.Add("+s" + i + "/quan:Image," + Rect(0, 0, 300, 300));
        }
        yield return e.ToArray();

        // 5-106: two stages, each a title with the number the keypad fills (the animals are built).
        yield return Q5("5-106", "-title", "+title0:Image,TitleSound," + Rect(0, 500, 1600, 200), "+title0/input:Text," + Rect(500, 0, 150, 150),
            "+title1:Image,TitleSound," + Rect(2732, 500, 1600, 200), "+title1/input:Text," + Rect(500, 0, 150, 150)).ToArray();

        // 5-107: the prompts for 6/7/8 (each its title), the number in game/frame0/Text and five pairs i-0 + i-1 tapped to type.
        e = Q5("5-107", "-title", "+game", "+game/frame0:" + Rect(0, 0, 1400, 1000), "+game/frame0/Text:Text," + Rect(0, 420, 200, 150));
        foreach (var n in new[] { "6", "7", "8" }) e.Add("+" + n + "/title:Image,TitleSound," + Rect(0, 650, 1600, 160));
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 2; j++)
            {
                string p = "game/frame0/" + i + "-" + j;
                e.Add("+" + p + ":Image," + Rect(j * 400 - 200, 250 - 150 * i, 150, 130));
                e.Add("+" + p + "/Text:Text");
                e.Add(p + "=ClkText(" + p + "/Text)");
            }
        yield return e.ToArray();

        // 5-108: the rings and palette are built; only the title.
        yield return Q5("5-108").ToArray();

        // 5-202: the cups' four frames 0/0-3 and 1/0-3 (later frames hidden), then the red and green buttons slide up.
        e = Q5("5-202", "+btnRed:Image,ColorBtnCtl," + Rect(-300, -1000, 250, 250), "+btnGreen:Image,ColorBtnCtl," + Rect(300, -1000, 250, 250));
        for (int c = 0; c < 2; c++)
            for (int i = 0; i < 4; i++) e.Add("+" + (i == 0 ? "" : "-") + c + "/" + i + ":Image," + Rect(0, 100, 300, 400));
        e.Add("+0:" + Rect(-500, 0)); e.Add("+1:" + Rect(500, 0));
        yield return e.ToArray();

        // 5-307: two comparisons 0 and 1, each with its symbol slot input (its Image shown once chosen); the picker Mask/bg1 with fuhao0-2.
        e = Q5("5-307", "+-Mask:Image(color=1 1 1 0)," + Rect(0, 0, 2732, 1536), "+Mask/bg1:Image," + Rect(0, 0, 700, 200), "Mask=ClkHideInputPlane");
        for (int k = 0; k < 2; k++)
        {
            e.Add("+" + k + ":" + Rect(0, 250 - 450 * k, 1400, 300));
            e.Add("+" + k + "/input:Image," + Rect(0, 0, 200, 200));
            e.Add("+-" + k + "/input/Image:Image");
            e.Add(k + "/input=ClkInput(" + k + "/input/Image)");
            e.Add("+Mask/bg1/fuhao" + k + ":Image," + Rect(220 * k - 220, 0, 180, 180));
            e.Add("Mask/bg1/fuhao" + k + "=ClkSelectFuhao(" + k + ")");
        }
        e.Add("+Mask/bg1/fuhao2:Image," + Rect(220, 0, 180, 180));
        e.Add("Mask/bg1/fuhao2=ClkSelectFuhao(2)");
        yield return e.ToArray();

        // 5-201: four boxes inputParent/input0-3, each two digits left + right tapped to type.
        e = Q5("5-201", "+inputParent");
        for (int i = 0; i < 4; i++)
        {
            e.Add("+inputParent/input" + i + ":" + Rect(600 * i - 900, 0, 500, 300));
            foreach (var s in new[] { "left", "right" })
            {
                e.Add("+inputParent/input" + i + "/" + s + ":Image," + Rect(s == "left" ? -120 : 120, 0, 180, 180));
                e.Add("+inputParent/input" + i + "/" + s + "/Text:Text");
            }
        }
        yield return e.ToArray();

        // 5-205: six things dragged into question/layout (its ? shown while empty).
        e = Q5("5-205", "+question:" + Rect(0, 150, 800, 400), "+question/layout:Image,DragItemStation,BoxCollider(size=700 300 1)," + Rect(0, 0, 700, 300), "+question/wenhao:Image," + Rect(0, 0, 150, 150));
        for (int i = 0; i < 6; i++) e.Add("+thing" + i + ":Image,DragItem," + Rect(300 * i - 750, -450, 150, 150));
        yield return e.ToArray();

        // 5-206: two animals (mAnimal0/1: shadow, body, and the head shown while carried) dragged into the grid's cells "row-column".
        e = Q5("5-206", "+grid:Image," + Rect(400, -50, 1100, 660), "@Game5_206.mAnimal0=animal0", "@Game5_206.mAnimal1=animal1");
        for (int a = 0; a < 2; a++)
        {
            e.Add("+animal" + a + ":DragItem," + Rect(-1000, 250 - 500 * a, 200, 200));
            e.Add("+animal" + a + "/shadow:Image," + Rect(0, -80, 200, 60));
            e.Add("+animal" + a + "/body:Image,BoxCollider(size=200 200 1)," + Rect(0, 0, 200, 200));
            e.Add("+-animal" + a + "/head:Image,BoxCollider(size=200 200 1)," + Rect(0, 0, 200, 200));
        }
        for (int r = 1; r <= 3; r++)
            for (int c = 1; c <= 5; c++) e.Add("+grid/" + r + "-" + c + ":DragItemStation,BoxCollider(size=220 220 1)," + Rect(220 * c - 660, 440 - 220 * r, 220, 220));
        yield return e.ToArray();

        // 5-207, 5-300: three options 0-2, each tapped to frame it (its select, clear until chosen).
        foreach (var id in new[] { "5-207", "5-300" })
        {
            e = Q5(id);
            for (int i = 0; i < 3; i++)
            {
                e.Add("+" + i + ":Image," + Rect(700 * i - 700, 0, 500, 500));
                e.Add("+" + i + "/select:Image(color=1 1 1 0)," + Rect(0, 0, 540, 540));
                e.Add(i + "=ClkSelect(.)");
            }
            yield return e.ToArray();
        }

        // 5-301: two stages (title0, then title1 slides in) choosing one of the pictures layout/0-3.
        e = Q5("5-301", "-title", "+title0:Image,TitleSound," + Rect(0, 650, 1600, 160), "+title1:Image,TitleSound," + Rect(2732, 650, 1600, 160), "+layout");
        for (int i = 0; i < 4; i++) e.Add("+layout/" + i + ":Image,ItemTempParam," + Rect(550 * i - 825, 0, 400, 400));
        yield return e.ToArray();

        // 5-303: two sums RawImage/0 and RawImage/1, each two blanks "?" tapped to type.
        e = Q5("5-303", "+RawImage:RawImage," + Rect(0, 0, 1600, 900));
        for (int r = 0; r < 2; r++)
            for (int k = 0; k < 2; k++)
            {
                string p = "RawImage/" + r + "/input" + k;
                e.Add("+" + p + ":Image," + Rect(300 * k - 150, 200 - 400 * r, 200, 200));
                e.Add("+" + p + "/Text:Text(text=?)");
                e.Add(p + "=ClkInputText(" + p + "/Text)");
            }
        yield return e.ToArray();

        // 5-302: two stages of six pictures a0-a5, guanka1 and then guanka2 sliding in.
        e = Q5("5-302", "+guanka1", "+guanka2:" + Rect(2732, 0));
        for (int g = 1; g <= 2; g++)
            for (int i = 0; i < 6; i++) e.Add("+guanka" + g + "/a" + i + ":Image,ItemTempParam," + Rect(400 * (i % 3) - 400, i < 3 ? 200 : -250, 300, 300));
        yield return e.ToArray();

        // 5-304: two stages of number bonds to 10 (title0, then title1): up/0 + up/1, and two rows down/0-1 of three cells;
        // the blanks "?" are tapped to type, the total 10 stands last (title0) or first (title1).
        e = Q5("5-304", "-title");
        for (int t = 0; t < 2; t++)
        {
            string s = "title" + t;
            e.Add("+" + s + ":Image,TitleSound," + Rect(t * 2732, 650, 1600, 160));
            e.Add("+" + s + "/timu:" + Rect(0, -750));
            for (int k = 0; k < 2; k++) e.Add("+" + s + "/timu/up/" + k + ":Text(text=?)," + Rect(300 * k - 150, 450, 180, 180));
            for (int r = 0; r < 2; r++)
                for (int k = 0; k < 3; k++)
                    e.Add("+" + s + "/timu/down/" + r + "/" + k + ":Text(text=" + (k == (t == 0 ? 2 : 0) ? "10" : "?") + ")," + Rect(300 * k - 300 + 900 * r - 450, 0, 180, 180));
        }
        yield return e.ToArray();

        // 5-305: two variants 0/1 (one shown at random), each three pictures; the right one is named "true".
        e = Q5("5-305");
        for (int v = 0; v < 2; v++)
        {
            e.Add("+-" + v);
            string[] names = { v == 0 ? "true" : "false0", "false" + (v == 0 ? 0 : 1), v == 0 ? "false1" : "true" };
            for (int i = 0; i < 3; i++) { e.Add("+" + v + "/" + names[i] + ":Image," + Rect(700 * i - 700, 0, 500, 500)); e.Add(v + "/" + names[i] + "=ClkAnswer(.)"); }
        }
        yield return e.ToArray();

        // 5-105: the left and right boxes lbg, rbg (the six things are built above them).
        yield return Q5("5-105", "+lbg:Image,DragItemStation,BoxCollider(size=1000 400 1)," + Rect(-700, -450, 1000, 400),
            "+rbg:Image,DragItemStation,BoxCollider(size=1000 400 1)," + Rect(700, -450, 1000, 400)).ToArray();

        // 5-203: six pictures; those named yes* are the ones to pick.
        e = Q5("5-203");
        string[] tiles = { "yes0", "no0", "yes1", "no1", "no2", "yes2" };
        for (int i = 0; i < 6; i++) e.Add("+" + tiles[i] + ":Image,ItemTempParam," + Rect(500 * (i % 3) - 500, i < 3 ? 200 : -250, 350, 350));
        yield return e.ToArray();

        // 5-204: the grid bg/fill/0-3/0-4 coloured by taps, each row's count in its fruit label bg/fruit/fruit0-3/Text.
        e = Q5("5-204", "+bg:" + Rect(0, -50, 1800, 1000));
        for (int i = 0; i < 4; i++)
        {
            e.Add("+bg/fruit/fruit" + i + ":Image," + Rect(-700, 330 - 220 * i, 180, 180));
            e.Add("+bg/fruit/fruit" + i + "/Text:Text(text=0)");
            for (int j = 0; j < 5; j++) e.Add("+bg/fill/" + i + "/" + j + ":Image," + Rect(220 * j - 300, 330 - 220 * i, 200, 200));
        }
        yield return e.ToArray();

        // 5-208: the red (no) and green (yes) buttons.
        yield return Q5("5-208", "+red:Image,ColorBtnCtl," + Rect(-300, -550, 250, 250), "+green:Image,ColorBtnCtl," + Rect(300, -550, 250, 250)).ToArray();
    }

    // A question prefab <id>/<id> with its Game<id> and its spoken title at the top ("-title" leaves the title out), then the parts given.
    static List<string> Q5(string id, params string[] parts)
    {
        var e = new List<string>(Question(id));
        if (parts.Length == 0 || parts[0] != "-title") e.Add("+title:Image,TitleSound," + Rect(0, 650, 1600, 160));
        foreach (var p in parts) if (p != "-title") e.Add(p);
        return e;
    }

}
