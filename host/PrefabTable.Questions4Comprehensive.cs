using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 4-1 ... 4-16 (the comprehensive test 1_5); format: see PrefabTable.Menus.cs.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions4ComprehensiveEntries()
    {
        yield break;
    }
}
