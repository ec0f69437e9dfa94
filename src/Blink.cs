/*
 * Makes a sprite blink on and off at random intervals, either by toggling its renderer or by
 * fading its alpha with DOTween. Update flips the state once Time.time passes nextChangeTime, and
 * each flip draws the next deadline from the on range or the off range.
 */
using DG.Tweening;
using UnityEngine;

public class Blink : MonoBehaviour
{
    [SerializeField] float minOffDuration = 3;
    [SerializeField] float maxOffDuration = 6;
    [SerializeField] float minOnDuration = 3;
    [SerializeField] float maxOnDuration = 6;

    [Space]
    [SerializeField] bool useFades;
    [SerializeField] float fadeDuration;

    private SpriteRenderer spriteRenderer;

    bool state;
    float nextChangeTime;
    Tween fade;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        // Starts off, and the first off period is drawn from 0 to maxOffDuration, so the sprite
        // can appear almost at once.
        SetState(false, true);
    }

    void Update()
    {
        if (Time.time > nextChangeTime)
            SwitchState();
    }

    void SwitchState()
    {
        SetState(!state);
    }

    void SetState(bool newState, bool first = false)
    {
        state = newState;

        ActivateRenderer(state);

        GetNextChangeTime(first);
    }

    void GetNextChangeTime(bool first)
    {
        // For example, on entering the on state with a range of 3 to 6, the next switch comes 3 to
        // 6 seconds from now.
        nextChangeTime = Time.time + (state ? Random.Range(minOnDuration, maxOnDuration) : Random.Range(first ? 0 : minOffDuration, maxOffDuration));
    }

    void ActivateRenderer(bool value)
    {
        // without fade
        if (!useFades)
        {
            spriteRenderer.enabled = value;
            return;
        }

        // with fade; a fade still running from the last switch is stopped, so that its end can't
        // disable the renderer again
        fade?.Kill();
        if (value)
        {
            // A fade-in starts from fully transparent white, so the sprite appears gradually.
            spriteRenderer.enabled = true;
            var col = Color.white;
            col.a = 0;
            spriteRenderer.color = col;
            fade = spriteRenderer.DOColor(Color.white, fadeDuration);
        }
        else
        {
            // During a fade-out the renderer stays enabled until the tween completes, and only
            // then is it disabled.
            spriteRenderer.enabled = true;
            var col = Color.white;
            col.a = 0;
            fade = spriteRenderer.DOColor(col, fadeDuration).OnComplete(() =>
            {
                spriteRenderer.enabled = false;
            });
        }
    }
}
