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
        // by a 100-unit ray from the camera through the dropped piece: in this pixel-scale world both zones must come
        // within 100 units of the screen centre, so "outside" adjoins "inside" there), and the pieces a/b/cSelectAnimal<id>
        // carrying their id and parts.
        yield return new[] { "knowinoutside_prefab/BoomSpace", "+ball", "+ball/0:Image,Rigidbody", "+inside:BoxCollider(size=450 330 1)",
            "+outside:BoxCollider(size=350 330 1),RectTransform(localPosition=400 0 0)" };
        foreach (var scene in new[] { "farm", "shopping" })
            yield return new[] { "knowinoutside_prefab/" + scene, "+space", "+inside:BoxCollider(size=450 330 1),RectTransform(localPosition=-175 40 0)",
                "+outside:BoxCollider(size=350 330 1),RectTransform(localPosition=225 40 0)" };
        var ids = new Dictionary<string, int[]> { { "aSelectanimal", new[] { 1, 2, 5, 6, 14 } }, { "bSelectAnimal", new[] { 2, 3, 6, 9, 12 } }, { "cSelectAnimal", new[] { 0, 1, 2, 3, 4, 5 } } };
        foreach (var kv in ids)
            foreach (var id in kv.Value)
                yield return new[] { "knowinoutside_prefab/" + kv.Key + id, "+.:KnowInOutSideSelect(mdata_id=" + id + ")", "+animal:Spine.Unity.SkeletonGraphic",
                    "+box:Image,BoxCollider(size=150 150 1)", "+shadow:Image", "+pic0:Image", "+-pic1:Image" };
        // --- K-L game-over data ---
        // LearnTallOrShort level 2: the basketball dog has front, back (with its shooting hand) and side Spine views
        // and nothing else, so a drop ray over the dog finds no place (LearnTallOrShortPlace) on it.
        yield return new[] { "learntallorshort_prefab/dogball", "+spine_z:Spine.Unity.SkeletonGraphic", "+spine_b:Spine.Unity.SkeletonGraphic",
            "+spine_h:Spine.Unity.SkeletonGraphic", "+spine_c:Spine.Unity.SkeletonGraphic" };
        // LearnLeftMiddleRight: each rider is a Spine figure (child "spine") and nothing else, so a drop ray over the
        // dragged rider finds no car (LearnLMRCar) on it.
        foreach (var n in new[] { "bruin", "cow", "owl", "pigeon", "horse", "leopard", "pig", "tiger" })
            yield return new[] { "learnleftmiddleright_prefab/" + n, "+spine:Spine.Unity.SkeletonGraphic" };
        // LikeTrain: the rider animals are Spine figures (child "spine") and nothing else, so a raycast over a rider finds
        // no car or car part (LikeTrainCar, LikeTrainLunZi...) on it.
        foreach (var n in new[] { "biddy", "dog", "duck", "giraffe", "horse" })
            yield return new[] { "liketrain_prefab/" + n, "+spine:Spine.Unity.SkeletonGraphic" };
        // KnowShape level 3: a picture (mIndex) whose four parts are outlines "box/<i>" (drop targets) over the places
        // "place/<i>", with the filled parts "show/<i>" hidden until placed and the Spine figure shown when whole; its
        // right panel holds the four loose shapes "<i>" to drag, each a KnowShapeGuanka3Right with its collider.
        for (int n = 0; n < 3; n++)
        {
            var left = new List<string> { "knowshape_prefab/guanka3left" + n, "+.:KnowShapeGuanka3Left(mIndex=" + n + ")", "+bg:Image", "+box", "+place", "+show",
                "+-spine:Spine.Unity.SkeletonGraphic", "@KnowShapeGuanka3Left.mRtran=.", "@KnowShapeGuanka3Left.mSpine=spine" };
            var right = new List<string> { "knowshape_prefab/guanka3right" + n };
            for (int i = 0; i < 4; i++)
            {
                string at = "RectTransform(localPosition=" + (i % 2 * 200 - 100) + " " + (i / 2 * 200 - 100) + " 0)";
                left.Add("+box/" + i + ":Image,BoxCollider(size=150 150 1)," + at);
                left.Add("+place/" + i + ":Image," + at);
                left.Add("+-show/" + i + ":Image," + at);
                right.Add("+" + i + ":Image,BoxCollider(size=150 150 1),KnowShapeGuanka3Right,RectTransform(localPosition=" + (i % 2 * 250 + 250) + " " + (i / 2 * 250 - 150) + " 0)");
            }
            yield return left.ToArray();
            yield return right.ToArray();
        }
        // --- end K-L ---
    }
}
