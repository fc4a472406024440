/*
 * Turns Unity's pointer click, down and up events on one object into plain delegate calls that
 * receive that object, and Get adds the listener on demand.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

/// <summary>
/// 点击事件监听：EventTriggerListener.Get(go).onClick = ... ，回调参数是被点的物体
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;

    /// <summary>
    /// 取物体上的监听，没有就加一个
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        // Reuses an existing listener, so repeated Get calls on one object share one set of
        // delegates, and assigning onClick again replaces the earlier handler.
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (null == listener)
            listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // The base call keeps any EventTrigger entries set on this component firing as well.
        base.OnPointerClick(eventData);
        if (null != onClick)
            onClick(gameObject);
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (null != onDown)
            onDown(gameObject);
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (null != onUp)
            onUp(gameObject);
    }
}
