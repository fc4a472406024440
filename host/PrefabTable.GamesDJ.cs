using System.Collections.Generic;

// Scene data kept from the absent prefabs of games D-J (format: see PrefabTable.Menus.cs).
public static partial class PrefabTable
{
    static IEnumerable<string[]> GamesDJEntries()
    {
        // HappyFish: each sea animal (happyfish_prefab/<FishNamesEnum>) is a spine with the collider FishPlay's tap raycast hits.
        foreach (var n in System.Enum.GetNames(typeof(FishNamesEnum)))
            yield return new[] { "happyfish_prefab/" + n, "+.:Spine.Unity.SkeletonGraphic,BoxCollider(size=150 100 1)" };
        // FavoriteFood: each animal (favoritefood_prefab/spine_<animal>) has a child "spine", a spine with the collider the dropped food hits.
        foreach (var n in new[] { "cat", "cow", "dog", "horse", "monkey", "sheep", "tiger", "chook", "rabbit" })
            yield return new[] { "favoritefood_prefab/spine_" + n, "+spine:Spine.Unity.SkeletonGraphic,BoxCollider(size=250 300 1)" };
        // FruitParty: the box of nine fruits (children 0-8) with the collider a dragged fruit is dropped on.
        var box = new List<string> { "fruitparty_prefab/fruit_box", "FruitPartyBox", "+.:Image,BoxCollider(size=360 300 1)" };
        for (int i = 0; i < 9; i++) box.Add("+" + i + ":Image");
        yield return box.ToArray();
        // FindTheHouseNumber: each animal (findthehousenumber_prefab/spine<id>) carries its FindTheHouseNumberAnimal with the spine and its
        // animation names, and the question mark "ques".
        foreach (var id in new[] { 2, 3, 5, 6, 11, 12 })
            yield return new[] { "findthehousenumber_prefab/spine" + id, "+.:FindTheHouseNumberAnimal(spine_idle=Idle;spine_correct=Correct;spine_error=Error)",
                "+spine:Spine.Unity.SkeletonGraphic", "+ques:Image", "@FindTheHouseNumberAnimal.mSpine=spine" };
    }
}
