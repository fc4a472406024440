/*
 * Logs the selected object's name as an error on a select event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerDelegate : MonoBehaviour
{
    public void InputFieldOnSelect(BaseEventData e)
    {
        Debug.LogError(e.selectedObject.gameObject.name);
    }
}
