using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 4-100 ... 4-404 (tests 1_1 to 1_4); format: see PrefabTable.Menus.cs.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions4Entries()
    {
        yield break;
    }
}
