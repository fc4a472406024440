using System.Collections.Generic;
using System.Linq;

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
        // JuiceAndCup: the teacher's spines, bottles, juice stream, three cups and her button (its click pours); each animal's spines.
        const string t = "@JuiceAndCupTeacher.";
        yield return new[] { "juiceandcup_prefab/Teacher", "JuiceAndCupTeacher", "+body:Spine.Unity.SkeletonGraphic", "+drink:Spine.Unity.SkeletonGraphic",
            "+hand:Spine.Unity.SkeletonGraphic", "+bottle_in", "+bottle_out", "+-bottle_0:Image", "+-bottle_1:Image", "+-waster:Image", "+-click:Image,Button",
            "+cup0:Image", "+cup1:Image", "+cup2:Image", t + "mBody=body", t + "mDrink=drink", t + "mHand=hand", t + "mBottleIn=bottle_in",
            t + "mBottleOut=bottle_out", t + "mBottle0=bottle_0", t + "mBottle1=bottle_1", t + "mWaster=waster", t + "mClick=click", t + "mCups=cup0|cup1|cup2", "click=OnClk" };
        foreach (var n in new[] { "AnimalCow", "AnimalPanda", "AnimalRabbit", "AnimalSheep" })
            yield return new[] { "juiceandcup_prefab/" + n, "JuiceAndCupAnimal", "@JuiceAndCupAnimal.mCatFront=cat_front", "@JuiceAndCupAnimal.mCatCe=cat_ce",
                "@JuiceAndCupAnimal.mHandFront=hand_front", "@JuiceAndCupAnimal.mHandCe=hand_ce" };
        // HappyFarm: the farm scene with its eleven items (farm/<n>, each a HappyFarmOption whose button opens number n), the write layer
        // and the done marks. Its key is also in the Games list, which must not overwrite it.
        var farm = new List<string> { "ScenePrefab/HappyFarm", "HappyFarmCtl", "+mBg:RawImage", "+layer" };
        for (int n = 0; n <= 10; n++)
        {
            farm.Add("+farm/" + n + ":Image,Button,HappyFarmOption(mNum=" + n + "),RectTransform(localPosition=" + (n * 120 - 600) + " -100 0)");
            farm.Add("+farm/" + n + "/Image:Image");
            farm.Add("+farm/" + n + "/Shadow:Image");
            farm.Add("+-tag/" + n + ":Image");
            farm.Add("farm/" + n + "=OnClkNum");
        }
        farm.Add("@HappyFarmCtl.mLayer=layer");
        farm.Add("@HappyFarmCtl.mSuccessTag=" + string.Join("|", System.Linq.Enumerable.Range(0, 11).Select(n => "tag/" + n)));
        yield return farm.ToArray();
        // HappyFarm's number n (happyfarm_prefab/<n>): the digit model, n items to count (the last becomes the pen) and one stroke of
        // four markers 0-3 the pen is drawn along, each an Image (its sprite's name is read when the stroke starts and when the
        // pen reaches it; the real digits' strokes are art not in the repository).
        for (int n = 0; n <= 10; n++)
        {
            var w = new List<string> { "happyfarm_prefab/" + n, "+.:HappyFarmWrite(mNum=" + n + ";mNumBihua=1;mBiHuaCoherent=True)", "+model", "+model/mask", "+raw:RawImage",
                "@HappyFarmWrite.mRaw=raw", "+0-bihua" };
            // for 0 the single item already lies on the stroke's start with its collider
            if (n == 0) w.Add("+bitou0:Image,BoxCollider(size=100 100 1),RectTransform(localPosition=0 150 0)");
            for (int i = 0; i < n; i++) w.Add("+bitou" + i + ":Image,RectTransform(localPosition=" + (i * 110 - 550) + " -280 0)");
            for (int j = 0; j < 4; j++) w.Add("+0-bihua/" + j + ":Image(sprite=mirror_1),SphereCollider(radius=20),RectTransform(localPosition=0 " + (150 - j * 100) + " 0)");
            yield return w.ToArray();
        }
    }
}
