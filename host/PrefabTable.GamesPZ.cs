using System.Collections.Generic;

// Scene data kept from the absent prefabs of games P-Z (format: see PrefabTable.Menus.cs).
public static partial class PrefabTable
{
    static IEnumerable<string[]> GamesPZEntries()
    {
        yield break;
    }
}
