// Part of the Unity engine stand-in: a button callback that a prefab wired in the editor (kept in the host's prefab
// table): a click calls the named method on the nearest script above that has it.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class PrefabClick : MonoBehaviour, IPointerClickHandler
    {
        public string method;

        public void OnPointerClick(PointerEventData eventData)
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.GetComponents<MonoBehaviour>())
                    if (!(c is PrefabClick) && Scene.FindMethod(c.GetType(), method) != null) { Scene.CallMessage(c, method, null); return; }
            Debug.LogError("PrefabClick: no receiver for " + method);
        }
    }
}
