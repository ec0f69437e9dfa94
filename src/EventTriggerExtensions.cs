/*
 * Lets code subscribe to an EventTrigger event with a typed callback by appending a new entry
 * whose handler casts the event data to PointerEventData.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public static class EventTriggerExtensions
{
    public static void AddListener(this EventTrigger trigger, EventTriggerType eventType, System.Action<PointerEventData> listener)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        // Only pointer event types fit here, because any other event data makes this cast throw an
        // InvalidCastException.
        entry.callback.AddListener((data) => listener((PointerEventData)data));
        trigger.triggers.Add(entry);
    }
}
