using System.Collections.Generic;

// Scene data kept from the absent prefabs of the parent centre, feedback, medal wall, shop and their popups: scripts, laid-out children ("+path:Type(field=value)"),
// editor references ("@[path:]Type.field=target") and editor-wired clicks ("path=Method").
public static partial class PrefabTable
{
    static IEnumerable<string[]> ParentEntries()
    {
        yield break;
    }
}
