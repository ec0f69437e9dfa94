/*
 * Plays the ending sequence. Awake starts the configured fade. The Start coroutine then waits
 * photoDuration and moves, scales and tilts the newsbar to the origin, full size and wholeAngle
 * together. After holding for wholeDuration, it shrinks the newsbar to nothing while spinning it
 * to releaseEndAngle.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class EndingController : MonoBehaviour
{
    [SerializeField] FadeManager fadeManager;

    [Header("Walkthrough Timing")]
    [SerializeField] Transform newsbar;
    [SerializeField] float photoDuration;
    [Space]
    [SerializeField] float transitionWholeDuration;
    [SerializeField] float wholeDuration;
    [Space]
    [SerializeField] float releaseDuration;

    [SerializeField] float wholeAngle = 3.5f;
    [SerializeField] float releaseEndAngle = 180;

    private void Awake()
    {
        fadeManager.DoFade();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(photoDuration);

        newsbar.DOMove(Vector3.zero, transitionWholeDuration)
            .SetEase(Ease.InOutCubic);
        newsbar.DOScale(Vector3.one, transitionWholeDuration)
            .SetEase(Ease.InOutCubic);
        newsbar.DORotate(new Vector3(0, 0, wholeAngle), transitionWholeDuration)
            .SetEase(Ease.InOutCubic);

        // This wait is counted from when the transition began, so a wholeDuration shorter than
        // transitionWholeDuration starts the release while the transition is still running.
        yield return new WaitForSeconds(wholeDuration);

        newsbar.DOScale(Vector3.zero, releaseDuration)
            .SetEase(Ease.InCubic);
        // The spin lasts transitionWholeDuration, not releaseDuration, so the shrink and the spin
        // can end at different times.
        newsbar.DORotate(new Vector3(0, 0, releaseEndAngle), transitionWholeDuration)
            .SetEase(Ease.InExpo);
    }
    void Update()
    {

    }
}
