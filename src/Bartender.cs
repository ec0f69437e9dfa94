/*
 * Controls clicks on the bartender through its collider: Start makes it unclickable, other code
 * enables it through SetClickable, and a click turns it off again.
 */
using UnityEngine;
using UnityEngine.Events;

public class Bartender : MonoBehaviour
{
    [SerializeField] Clickable clickable;
    private Collider2D clickCollider;
    private Hoverable hoverable;

    void Awake()
    {
        clickCollider = GetComponent<Collider2D>();
        hoverable = GetComponentInChildren<Hoverable>();

        clickable.onClicked.AddListener(OnBartenderClicked);
    }

    private void Start()
    {
        SetClickable(false);
    }

    private void OnBartenderClicked()
    {
        clickCollider.enabled = false;
    }

    public void SetClickable(bool value)
    {
        clickCollider.enabled = value;
        if (!value)
        {
            // Forced because a disabled collider gets no pointer exit, which would leave the hover
            // sprite visible.
            hoverable.OnPointerExit(null);
        }
    }
}
