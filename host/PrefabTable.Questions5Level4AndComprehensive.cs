using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 5-400 ... 5-407, 5-306, 5-1 ... 5-18 (test 2_4 and the comprehensive test 2_5); format: see PrefabTable.Menus.cs.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions5Level4AndComprehensiveEntries()
    {
        yield break;
    }
}
