/*
 * Exposes FadeManager actions as parameterless methods: a one-off fade, and starting, stopping or
 * toggling a random color cycle whose handle is kept here.
 */
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Events;

public class RandomScript_StartFade : MonoBehaviour
{
    public FadeManager manager;

    public float duration;
    public Color beginColor;
    public Color endColor;

    public float minAlpha;
    public float maxAlpha;
    public float minDuration;
    public float maxDuration;

    IKillable cyclingHandle;

    public void Do()
    {
        manager.DoFade(duration, beginColor, endColor);
    }

    public void DoStartCycling()
    {
        cyclingHandle = manager.StartRandomCycling(minDuration, maxDuration, minAlpha, maxAlpha);
    }

    public void DoKillCycling()
    {
        cyclingHandle?.Kill();
        // Clearing the handle lets DoSwitchCycling start a new cycle the next time it is called.
        cyclingHandle = null;

    }

    public void DoSwitchCycling()
    {
        // The handle alone tracks whether a cycle is running.
        if(cyclingHandle == null)
        {
            DoStartCycling();
        }
        else
        {
            DoKillCycling();
        }
    }
}
