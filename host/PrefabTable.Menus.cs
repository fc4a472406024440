using System.Collections.Generic;

// Scene data kept from the absent prefabs of the login, TwoPack, ThreePack, course select, preview, game over: scripts, laid-out children ("+path:Type(field=value)"),
// editor references ("@[path:]Type.field=target") and editor-wired clicks ("path=Method").
public static partial class PrefabTable
{
    static IEnumerable<string[]> MenuEntries()
    {
        yield break;
    }
}
