/*
 * Finds every Dialog below it, inactive ones included, and hides them all in Awake. It also
 * reports whether any of them is open and plays the tick sound that dialogs share.
 */
using UnityEngine;

public class DialogSystem : MonoBehaviour
{
    private Dialog[] dialogs;

    [SerializeField] AudioSource commonAudioSource;
    [SerializeField] AudioClip tickAudioClip;

    public bool IsAnyDialogOpened
    {
        get
        {
            for (int i = 0; i < dialogs.Length; i++)
            {
                // Depends on each Dialog's IsOpened flag, which only its Open and Close change;
                // dialogs is filled in Awake, so this must not be read earlier.
                if (dialogs[i].IsOpened) { return true; }
            }
            return false;
        }
    }

    void Awake()
    {
        dialogs = GetComponentsInChildren<Dialog>(true);
        for (int i = 0; i < dialogs.Length; i++)
        {
            dialogs[i].gameObject.SetActive(false);
        }
    }

    public void PlayTickSound()
    {
        commonAudioSource.PlayOneShot(tickAudioClip);
    }
}
