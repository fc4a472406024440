using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 3-2 ... 3-13 (the comprehensive test 0_5); format: see PrefabTable.Menus.cs.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions3ComprehensiveEntries()
    {
        yield break;
    }
}
