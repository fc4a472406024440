using System.Collections.Generic;

// Scene data kept from the absent prefabs of games K-O (format: see PrefabTable.Menus.cs).
public static partial class PrefabTable
{
    static IEnumerable<string[]> GamesKOEntries()
    {
        yield break;
    }
}
