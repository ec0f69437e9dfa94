/*
 * Runs color tweens on the fader sprite. DoFade shows the fader, tweens it from one color to
 * another, and on completion sets its active state and raises an optional callback; the
 * parameterless overload takes every value from fadeArgs. StartRandomCycling chains tweens to
 * random colors until the returned handle is killed, after which the fader fades to transparent
 * and is hidden. The manager holds that fade-out tween so that a new cycle can cancel it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Serialization;
using UnityEngine.UIElements;

public class FadeManager : MonoBehaviour
{
    public SpriteRenderer fader;
    public FadeArgs fadeArgs;

    // The fade-out of a killed cycle; a new cycle stops it, so that it can't hide that cycle.
    Tween cycleFadeOut;

    void Update()
    {
        
    }

    public void DoFade()
        => DoFade(
                fadeArgs.duration,
                fadeArgs.beginColor,
                fadeArgs.endColor,
                fadeArgs.onFadeCompleted,
                fadeArgs.activeWhenEnded);

    public void DoFade(
        float duration,
        Color beginColor,
        Color endColor,
        UnityEvent onFadeCompleted = null,
        bool activeWhenEnded = false)
    {
        // Activated first so the tween is visible even if an earlier fade left the fader hidden.
        fader.gameObject.SetActive(true);
        fader.color = beginColor;
        fader
            .DOColor(endColor, duration)
            .OnComplete(()=> {
                // With activeWhenEnded left false, which is the default, the fader disappears once
                // the fade completes.
                fader.gameObject.SetActive(activeWhenEnded);
                onFadeCompleted?.Invoke();
            })
            .Play();
    }

    [System.Serializable]
    public class FadeArgs
    {
        public float duration;
        public Color beginColor;
        public Color endColor;
        public UnityEvent onFadeCompleted;
        public bool activeWhenEnded;
    }

    /// <summary>
    /// Handle for one random cycle; core is replaced by each new segment, so it always refers to
    /// the segment that is currently running.
    /// </summary>
    private class KillableTween : IKillable
    {
        public Tweener core;
        public FadeManager manager;
        public SpriteRenderer fader;
        public float killFadeDuration;

        public void Kill()
        {
            void cleanup()
            {
                fader.gameObject.SetActive(false);
            }

            if (core != null)
            {
                core.Kill();
                // A zero killFadeDuration hides the fader at once, without a fade.
                if (killFadeDuration > 0)
                {
                    // Fades from the current color, possibly mid-segment, to the same color at
                    // zero alpha and then hides the fader; the tween is kept on the manager so
                    // that the next cycle can stop it.
                    manager.cycleFadeOut = fader.DOColor(fader.color.With(a: 0), killFadeDuration).OnComplete(cleanup).Play();
                }
                else
                {
                    cleanup();
                }
            }
        }
    }

    public IKillable StartRandomCycling(float minSegmentDuration, float maxSegmentDuration, float minAlpha, float maxAlpha)
    {
        KillableTween ret;

        // Color channels range from 0 to 1 and alpha from minAlpha to maxAlpha, so for example 0.2
        // and 0.5 give any color at 20 to 50 percent opacity.
        Color randomColor()
            => RandomUtils.RandomColor(new Color(0, 0, 0, minAlpha), new Color(1, 1, 1, maxAlpha));

        void StartRandomSegment()
        {
            Color randomCol = randomColor();
            var randomDuration = UnityEngine.Random.Range(minSegmentDuration, maxSegmentDuration);

            // Each segment starts the next one when it completes, so the chain runs until Kill
            // stops core.
            ret.core
                = fader.DOColor(randomCol, randomDuration)
                    .SetEase(Ease.Flash)
                    .OnComplete(StartRandomSegment)
                    .Play();
        }

        // Stops a fade-out left by a killed cycle, then restarts the fader from transparent black.
        cycleFadeOut?.Kill();
        fader.gameObject.SetActive(true);
        fader.color = new Color(0, 0, 0, 0);

        // Killing the cycle takes 0.6 seconds to fade out.
        const float FADE_OUT_DURATION = 0.60f;
        ret = new KillableTween()
        {
            manager = this,
            fader = fader,
            killFadeDuration = FADE_OUT_DURATION,
        };
        StartRandomSegment();

        return ret;
    }
}
