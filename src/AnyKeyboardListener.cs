/*
 * Raises toInvoke once in each frame in which any key or mouse button is first pressed.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnyKeyboardListener : MonoBehaviour
{
    public UnityEvent toInvoke;

    void Update()
    {
        if (Input.anyKeyDown)
        {
            toInvoke.Invoke();
        }
    }
}
