using System.Collections.Generic;

// Scene data kept from the absent prefabs of games A-C (format: see PrefabTable.Menus.cs).
public static partial class PrefabTable
{
    static IEnumerable<string[]> GamesABCEntries()
    {
        // The pop-up keypad (InputToolCtl.Init(type, ...), Show): pointer, panel, hide button and its keys 0-9, delete (-1), confirm (-2).
        foreach (var asset in new[] { "tool_intput_tool_prefab0", "tool_intput_tool_prefab1", "tool_intput_tool_prefab2", "tool_intput_tool_prefab" })
        {
            var e = new List<string> { "tool_intput_tool_prefab/" + asset, "InputToolCtl", "+sanjiaoxing:Image", "+inputobj/bg:Image", "+hide_btn:Image,Button" };
            for (int n = -2; n <= 9; n++)
            {
                string key = "+inputobj/" + (n == -1 ? "del" : n == -2 ? "ok" : n.ToString());
                e.Add(key + ":InputToolBtn(number=" + n + ")");
                e.Add(key + "/bg:Image");
                e.Add(key + "/num:Image");
            }
            yield return e.ToArray();
        }
        // CatchEggs level 1: the basket's egg slots space/0-5, each an egg the child drags (collider parent named "space").
        var lanzi = new List<string> { "catcheggs_prefab/mLanzi", "CatchEggsGuanka1Lanzi" };
        for (int i = 0; i <= 5; i++) lanzi.Add("+space/" + i + ":Image,BoxCollider");
        yield return lanzi.ToArray();
        // CuboidIsMe level 3: scene_<n>_<m> holds n cuboids (CuboidIsMeShape mID 2) and one other shape, each a tappable 150 box in a row.
        for (int n = 1; n <= 5; n++)
            for (int m = 1; m <= 5; m++)
            {
                var scene = new List<string> { "cuboidisme_prefab/scene_" + n + "_" + m };
                for (int i = 0; i <= n; i++)
                    scene.Add("+shape_" + i + ":Image,CuboidIsMeShape(mID=" + (i == (m - 1) % (n + 1) ? 1 : 2) + "),BoxCollider2D(size=150 150),RectTransform(localPosition=" + (200 * i - 100 * n) + " 0 0)");
                yield return scene.ToArray();
            }
    }
}
