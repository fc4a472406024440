using System.Collections.Generic;

// Scene data kept from the absent prefabs of games P-Z (format: see PrefabTable.Menus.cs).
public static partial class PrefabTable
{
    static IEnumerable<string[]> GamesPZEntries()
    {
        // PushWheel: each animal prefab (standing and pushing) is one Spine SkeletonGraphic; WAnimalObjectCtrl takes
        // the two from its holder with GetComponentsInChildren, and the wheel is made in code.
        foreach (var a in new[] { "Bear", "Elephant", "Monkey", "Rabbit" })
        {
            yield return new[] { "pushwheel_prefab/" + a, "+.:Spine.Unity.SkeletonGraphic" };
            yield return new[] { "pushwheel_prefab/" + a + "_push", "+.:Spine.Unity.SkeletonGraphic" };
        }
        // RotatingShape: station<n> (left and right turntables): the editor's references and button calls. Station 1 has
        // one question (tap its bg), 2 has six, 3 and 4 four with a Button each; the answer panel's choices are
        // line0..3 (stations 1, 2) or 0..6 / 0..7 (stations 3, 4).
        for (int st = 1; st <= 4; st++)
        {
            string s = "RotatingShapeStation" + st;
            var e = new List<string> { "rotatingshape_prefab/station" + st, s, "@" + s + ".mRtran=.", "@" + s + ".mRtranRoot=root",
                "@" + s + ".mImageAnswer=answer", "@" + s + ".mImageBg=root/bg" };
            if (st == 1) e.Add("root/bg=OnClkBtn");
            for (int i = 0; i < (st == 2 ? 6 : st > 2 ? 4 : 0); i++)
                e.Add(st == 2 ? "root/question" + i + "=OnClkBtn(.)" : "root/question" + i + "/Button=OnClkBtn(root/question" + i + ")");
            for (int k = 0; k < (st <= 2 ? 4 : st == 3 ? 7 : 8); k++)
                e.Add("answer/" + (st <= 2 ? "line" + k : "" + k) + "=OnClkSelect(.)");
            yield return e.ToArray();
        }
        // WoodShadow: each figure "<blocks>-<k>" holds its blocks (root/0..) with their cell shadows, and its shadow;
        // mkey starts with the block count, mPosYes/mPosNo are the blocks' places built up and fallen apart.
        foreach (var key in new[] { "2-0", "2-1", "2-2", "3-0", "3-1", "3-2", "4-0", "4-1", "4-2" })
        {
            int n = key[0] - '0';
            var e = new List<string> { "woodshadow_prefab/" + key, "+shadow:Image", "@WoodShadowGroup.mShadow=shadow" };
            var yes = new List<string>(); var no = new List<string>(); var zero = new List<string>(); var shapes = new List<string>();
            for (int i = 0; i < n; i++)
            {
                e.Add("+root/" + i + ":Image");
                e.Add("+-root/" + i + "/cell_shadow:Image");
                shapes.Add("root/" + i);
                yes.Add("0 " + (i * 60) + " 0"); no.Add((i * 90 - 60) + " -40 0"); zero.Add("0 0 0");
            }
            e.Add("+.:WoodShadowGroup(mkey=" + key + ";mPosYes=" + string.Join("|", yes) + ";mPosNo=" + string.Join("|", no) +
                  ";mAngleYes=" + string.Join("|", zero) + ";mAngleNo=" + string.Join("|", zero) + ")");
            e.Add("@WoodShadowGroup.mShapes=" + string.Join("|", shapes));
            yield return e.ToArray();
        }
        // StudyOneTwo: each road obstacle "<1|2>-<key>" holds the button the child taps to clear it (StudyOneTwoType1 wires
        // every Button under it).
        foreach (var n in new[] { "1", "2" })
            foreach (var key in new[] { "popsicle", "hit0", "hit1", "hit2", "hit3", "chook", "duck", "pig", "sheep" })
                yield return new[] { "studyonetwo_prefab/" + n + "-" + key, "+btn:Image,Button" };
        // WeightLifting: the scene prefab holds only its controller (a plate dropped on a pan asks every hit's parent,
        // the root among them, for an AnimalSpineCtr).
        yield return new[] { "ScenePrefab/WeightLifting", "WeightLiftingCtr", "+." };
        // --- P-Z game-over batch B ---
        // StudyOneTwo level 4: each hungry animal "<1|2>-<animal>" also holds its Spine, a child named for the animal
        // (TShowAnimalQues picks the voice by that name); these later entries replace the plain ones above.
        foreach (var n in new[] { "1", "2" })
            foreach (var key in new[] { "chook", "duck", "pig", "sheep" })
                yield return new[] { "studyonetwo_prefab/" + n + "-" + key, "+btn:Image,Button", "+" + key + ":Spine.Unity.SkeletonGraphic" };
        // --- end batch B ---
    }
}
