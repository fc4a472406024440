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
    }
}
