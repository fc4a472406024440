// Part of the Unity engine stand-in: a button callback that a prefab wired in the editor (kept in the host's prefab
// table): a click calls the named method on the nearest script above that has it, "Method(arg)" with its argument.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class PrefabClick : MonoBehaviour, IPointerClickHandler
    {
        public string method;

        public void OnPointerClick(PointerEventData eventData)
        {
            // "Method(arg)": the editor's argument of the call (string, int, float or bool).
            string name = method, arg = null;
            int p = method.IndexOf('(');
            if (p > 0) { name = method.Substring(0, p); arg = method.Substring(p + 1, method.Length - p - 2); }
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.GetComponents<MonoBehaviour>())
                {
                    var m = c is PrefabClick ? null : Scene.FindMethod(c.GetType(), name);
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    // a GameObject argument: "." the clicked object, else a path under the receiver; a component argument: that object's one
                    if (arg != null && ps.Length > 0 && (ps[0].ParameterType == typeof(GameObject) || typeof(Component).IsAssignableFrom(ps[0].ParameterType)))
                    {
                        var go = arg == "." ? gameObject : c.transform.Find(arg).gameObject;
                        Scene.CallMessage(c, name, ps[0].ParameterType == typeof(GameObject) ? (object)go : go.GetComponent(ps[0].ParameterType));
                        return;
                    }
                    Scene.CallMessage(c, name, arg == null || ps.Length == 0 ? null : System.Convert.ChangeType(arg, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture));
                    return;
                }
            Debug.LogError("PrefabClick: no receiver for " + method);
        }
    }
}
