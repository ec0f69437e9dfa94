/*
 * Controls clicks on the map through its collider: Start makes it unclickable, SetClickable
 * enables it from outside, and a click disables it again.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    [SerializeField] Clickable clickable;
    private Collider2D clickCollider;
    private Hoverable hoverable;

    void Awake()
    {
        clickCollider = GetComponent<Collider2D>();
        hoverable = GetComponentInChildren<Hoverable>();

        clickable.onClicked.AddListener(OnMapClicked);
    }

    private void Start()
    {
        SetClickable(false);
    }

    private void OnMapClicked()
    {
        clickCollider.enabled = false;
    }

    public void SetClickable(bool value)
    {
        clickCollider.enabled = value;
        if (!value)
        {
            // Cleared by hand because a disabled collider gets no pointer exit event.
            hoverable.OnPointerExit(null);
        }
    }
}
