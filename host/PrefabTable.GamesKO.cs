using System.Collections.Generic;

// Scene data kept from the absent prefabs of games K-O (format: see PrefabTable.Menus.cs).
public static partial class PrefabTable
{
    static IEnumerable<string[]> GamesKOEntries()
    {
        // MonsterBattle's flowers (picked up, planted, and the guns): a Spine figure whose child "spine" holds the
        // SkeletonGraphic; nothing else, so a raycast over a flower finds no pit (MonsterBattleFlowerKeng) on it.
        foreach (var n in new[] { "flower_1", "flower_2" })
            yield return new[] { "monsterbattle_prefab/" + n, "+spine:Spine.Unity.SkeletonGraphic" };
        // KnowInOutSide's pet: its five Spine figures (one per action) are editor references of KnowInOutSideAnimal.
        var pet = new List<string> { "knowinoutside_prefab/spine_animal", "KnowInOutSideAnimal" };
        foreach (var a in new[] { "Ball", "Eat", "Read", "Walk", "Write" }) pet.Add("@KnowInOutSideAnimal.mSpine" + a + "=mSpine" + a);
        yield return pet.ToArray();
        // KnowShape level 2: a picture (car, house, flower, bridge) with one part of each shape: its gap "box<i>-<shape>"
        // and the part "show<i>"; the Spine figure shown when the picture is whole.
        for (int n = 0; n < 4; n++)
        {
            var left = new List<string> { "knowshape_prefab/guanka2left" + n, "+.:KnowShapeGuanka2Left(mIndex=" + n + ")", "+bg:Image",
                "+-spine:Spine.Unity.SkeletonGraphic", "@KnowShapeGuanka2Left.mSpine=spine" };
            for (int i = 0; i < 4; i++)
            {
                string at = "RectTransform(localPosition=" + (i % 2 * 200 - 100) + " " + (i / 2 * 200 - 100) + " 0)";
                left.Add("+box" + i + "-" + i + ":Image," + at);
                left.Add("+show" + i + ":Image," + at);
            }
            yield return left.ToArray();
        }
        // KnowInOutSide level 2: the three scenes (ball pit, farm, shop) with their drop zones "inside"/"outside" (found
        // by a ray through the dropped piece), and the pieces a/b/cSelectAnimal<id> carrying their id and parts.
        yield return new[] { "knowinoutside_prefab/BoomSpace", "+ball", "+ball/0:Image,Rigidbody", "+inside:BoxCollider(size=450 330 1)",
            "+outside:BoxCollider(size=300 330 1),RectTransform(localPosition=480 0 0)" };
        foreach (var scene in new[] { "farm", "shopping" })
            yield return new[] { "knowinoutside_prefab/" + scene, "+space", "+inside:BoxCollider(size=450 330 1),RectTransform(localPosition=-175 40 0)",
                "+outside:BoxCollider(size=300 330 1),RectTransform(localPosition=300 40 0)" };
        var ids = new Dictionary<string, int[]> { { "aSelectanimal", new[] { 1, 2, 5, 6, 14 } }, { "bSelectAnimal", new[] { 2, 3, 6, 9, 12 } }, { "cSelectAnimal", new[] { 0, 1, 2, 3, 4, 5 } } };
        foreach (var kv in ids)
            foreach (var id in kv.Value)
                yield return new[] { "knowinoutside_prefab/" + kv.Key + id, "+.:KnowInOutSideSelect(mdata_id=" + id + ")", "+animal:Spine.Unity.SkeletonGraphic",
                    "+box:Image,BoxCollider(size=150 150 1)", "+shadow:Image", "+pic0:Image", "+-pic1:Image" };
    }
}
