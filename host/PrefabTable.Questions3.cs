using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 3-100 ... 3-404 (tests 0_1 to 0_4); format: see PrefabTable.Menus.cs.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions3Entries()
    {
        yield break;
    }
}
