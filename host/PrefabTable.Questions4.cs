using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 4-* (4-year-olds, tests 1_*); format: see PrefabTable.Menus.cs.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions4Entries()
    {
        yield break;
    }
}
