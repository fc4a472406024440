using System.Collections.Generic;

// Scene data kept from the absent test question prefabs 3-* (3-year-olds, tests 0_*); format: see PrefabTable.Menus.cs.
public static partial class PrefabTable
{
    static IEnumerable<string[]> Questions3Entries()
    {
        yield break;
    }
}
