using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 5-* (5-year-olds, tests 2_*); format: see PrefabTable.Menus.cs.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions5Entries()
    {
        yield break;
    }
}
