using System.Collections.Generic;

// Scene data kept from the absent prefabs of games D-J (format: see PrefabTable.Menus.cs).
public static partial class PrefabTable
{
    static IEnumerable<string[]> GamesDJEntries()
    {
        yield break;
    }
}
