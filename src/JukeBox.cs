/*
 * Controls clicks on the jukebox through its collider: Start makes it unclickable, SetClickable
 * enables it from outside, and a click disables it again.
 */
using UnityEngine;

public class JukeBox : MonoBehaviour
{
    [SerializeField] Clickable clickable;
    private Collider2D clickCollider;
    private Hoverable hoverable;

    void Awake()
    {
        clickCollider = GetComponent<Collider2D>();
        hoverable = GetComponentInChildren<Hoverable>();

        clickable.onClicked.AddListener(OnJukeboxClicked);
    }

    private void Start()
    {
        SetClickable(false);
    }

    private void OnJukeboxClicked()
    {
        clickCollider.enabled = false;
    }

    public void SetClickable(bool value)
    {
        clickCollider.enabled = value;
        if (!value)
        {
            // A disabled collider receives no pointer exit, so the highlight is cleared here
            // instead.
            hoverable.OnPointerExit(null);
        }
    }
}
