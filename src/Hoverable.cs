/*
 * Shows an optional highlight sprite while the pointer is over this object; Awake activates the
 * sprite's object once, and after that only its renderer is toggled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Hoverable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] SpriteRenderer hoverRenderer;

    private void Awake()
    {
        // Without a hoverRenderer, every handler here does nothing.
        if (hoverRenderer)
        {
            hoverRenderer.gameObject.SetActive(true);
            hoverRenderer.enabled = false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (hoverRenderer)
        {
            hoverRenderer.enabled = true;
        }
    }

    /// <summary>
    /// eventData is unused, which is why other components can pass null to clear the highlight.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (hoverRenderer)
        {
            hoverRenderer.enabled = false;
        }
    }
}
