/*
 * Turns a pointer click on this object into the onClicked event, which other components subscribe
 * to, and logs the object's name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Clickable : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onClicked;

    public void OnPointerClick(PointerEventData eventData)
    {
        onClicked.Invoke();
        Debug.Log(gameObject.name + " clicked!");
    }
}
