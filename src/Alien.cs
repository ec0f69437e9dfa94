/*
 * Marks the alien dismissed on its first click, turning off its collider so no further clicks
 * arrive and clearing its hover highlight by hand.
 */
using UnityEngine;

public class Alien : MonoBehaviour
{
    public bool IsDismissed { get; private set; }

    [SerializeField] private Clickable clickable;
    private Collider2D clickCollider;
    private Hoverable hoverable;

    void Awake()
    {
        clickCollider = GetComponent<Collider2D>();
        hoverable = GetComponentInChildren<Hoverable>();

        clickable.onClicked.AddListener(OnAlienClicked);
    }

    private void OnAlienClicked()
    {
        clickCollider.enabled = false;
        // Called directly because a disabled collider gets no real pointer exit, which would leave
        // the highlight showing.
        hoverable.OnPointerExit(null);

        IsDismissed = true;
    }
}
