using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 5-100 ... 5-307 of tests 2_1 to 2_3 (tests 2_1 to 2_3); format: see PrefabTable.Menus.cs.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions5Entries()
    {
        yield break;
    }
}
